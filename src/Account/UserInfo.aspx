<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="UserInfo.aspx.cs" Inherits="人力资源管理.UserInfo" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>用户信息修改</title><script src="../common.js"></script></head>
<body>
<form id="form1" runat="server">
<h1>用户信息修改</h1>
<p>用户名称 <asp:TextBox ID="TextBox1" runat="server" ReadOnly="true" /></p>
<p>姓名 <asp:TextBox ID="TextBox2" runat="server" /></p>
<p>性别 <asp:RadioButton ID="RadioButton1" runat="server" GroupName="性别" Text="男" />
<asp:RadioButton ID="RadioButton2" runat="server" GroupName="性别" Text="女" /></p>
<p>出生日期 <asp:TextBox ID="TextBox3" runat="server" /></p>
<p>工作单位 <asp:TextBox ID="TextBox4" runat="server" /></p>
<p>职务 <asp:TextBox ID="TextBox5" runat="server" /></p>
<p>电话 <asp:TextBox ID="TextBox6" runat="server" /></p>
<p>传真 <asp:TextBox ID="TextBox7" runat="server" /></p>
<p>电子邮件 <asp:TextBox ID="TextBox8" runat="server" /></p>
<p><asp:Button ID="Button1" runat="server" Text="保存" OnClick="Button1_Click" />
<asp:Button ID="Button2" runat="server" Text="返回" OnClientClick="history.go(-1); return false;" /></p>
<asp:HiddenField ID="HiddenField1" runat="server" />
</form>
</body>
</html>
