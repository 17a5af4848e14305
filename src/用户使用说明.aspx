<%@ Page Title="用户使用说明" Language="C#" AutoEventWireup="true" CodeBehind="用户使用说明.aspx.cs" Inherits="人力资源管理.用户使用说明" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /></head>
<body>
<form id="form1" runat="server">
<h1>用户使用说明</h1>
<p><asp:Button ID="Button1" runat="server" Text="下载" OnClick="LinkButton1_Click" /></p>
</form>
</body>
</html>
