<%@ Page Title="用户应用程序文档" Language="C#" AutoEventWireup="true" CodeBehind="用户应用程序文档.aspx.cs" Inherits="人力资源管理.用户应用程序文档" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /></head>
<body>
<form id="form1" runat="server">
<h1>用户应用程序文档</h1>
<p><asp:Button ID="Button1" runat="server" Text="下载" OnClick="LinkButton1_Click" /></p>
</form>
</body>
</html>
