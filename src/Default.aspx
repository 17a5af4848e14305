<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Default.aspx.cs" Inherits="人力资源管理.Default" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>人力资源管理</title></head>
<body>
<form id="form1" runat="server">
<h1>人力资源管理</h1>
<p>用户名称 <asp:TextBox ID="evk_username" runat="server" /></p>
<p>用户密码 <asp:TextBox ID="password" runat="server" TextMode="Password" /></p>
<p><asp:Button ID="submit" runat="server" Text="登录" OnClick="Button1_Click" />
<asp:Button ID="Button2" runat="server" Text="注册" OnClick="Button2_Click" /></p>
<asp:HiddenField ID="信息提示" runat="server" />
</form>
<script>var s = document.getElementById('信息提示').value; if (s) alert(s);</script>
</body>
</html>
