<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="About.aspx.cs" Inherits="人力资源管理.Custom.About" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>About</title></head>
<body>
<h1>About</h1>
<p>浏览器：<%: userAgent %></p>
</body>
</html>
