<%@ Page Title="系统功能文档" Language="C#" AutoEventWireup="true" CodeBehind="系统功能文档.aspx.cs" Inherits="人力资源管理.系统功能文档" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /></head>
<body>
<form id="form1" runat="server">
<h1>系统功能文档</h1>
<p><asp:Button ID="Button1" runat="server" Text="下载" OnClick="LinkButton1_Click" /></p>
</form>
</body>
</html>
