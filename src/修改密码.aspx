<%@ Page Language="C#" AutoEventWireup="true" Title="修改密码" CodeBehind="修改密码.aspx.cs" Inherits="人力资源管理.修改密码" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><script src="common.js"></script></head>
<body>
<form id="form1" runat="server">
<h1>修改密码</h1>
<p>用户名称 <asp:TextBox ID="TextBox1" runat="server" ReadOnly="true" /></p>
<p>原密码 <asp:TextBox ID="TextBox2" runat="server" TextMode="Password" /></p>
<p>新密码 <asp:TextBox ID="TextBox3" runat="server" TextMode="Password" /></p>
<p>确认新密码 <asp:TextBox ID="TextBox4" runat="server" TextMode="Password" /></p>
<p><asp:Button ID="Button1" runat="server" Text="确定" OnClick="Button1_Click" />
<asp:Button ID="Button2" runat="server" Text="返回" OnClientClick="history.go(-1); return false;" /></p>
<asp:HiddenField ID="HiddenField1" runat="server" />
</form>
</body>
</html>
