<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SubMenu1.aspx.cs" Inherits="人力资源管理.SubMenu1" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>人事档案</title></head>
<body>
<h1>人事档案</h1>
<ul>
<li><a href="../人事档案修改.aspx" target="<%= target %>">人事档案修改</a></li>
<li><a href="../人事档案查询.aspx" target="<%= target %>">人事档案查询</a></li>
<li><a href="../人事档案之工作简历.aspx" target="<%= target %>">人事档案之工作简历</a></li>
</ul>
<p><a href="MainMenu.aspx">返回</a></p>
</body>
</html>
