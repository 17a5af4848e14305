<%@ Page Title="数据结构清单" Language="C#" AutoEventWireup="true" CodeBehind="数据结构清单.aspx.cs" Inherits="人力资源管理.数据结构清单" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /></head>
<body>
<form id="form1" runat="server">
<h1>数据结构清单</h1>
<p><asp:Button ID="Button1" runat="server" Text="下载" OnClick="LinkButton1_Click" /></p>
</form>
</body>
</html>
