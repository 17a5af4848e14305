<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SubMenu3.aspx.cs" Inherits="人力资源管理.SubMenu3" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>工资管理</title></head>
<body>
<h1>工资管理</h1>
<ul>
<li><a href="../标准工资管理.aspx" target="<%= target %>">标准工资管理</a></li>
<li><a href="../工资表制作.aspx" target="<%= target %>">工资表制作</a></li>
<li><a href="../工资表查询.aspx" target="<%= target %>">工资表查询</a></li>
<li><a href="../员工工资查询.aspx" target="<%= target %>">员工工资查询</a></li>
</ul>
<p><a href="MainMenu.aspx">返回</a></p>
</body>
</html>
