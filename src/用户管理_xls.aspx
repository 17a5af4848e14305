<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="用户管理_xls.aspx.cs" Inherits="人力资源管理.用户管理_xls" %>
<% if (fileName != null) { Response.ContentType = "application/vnd.ms-excel"; Response.AddHeader("Content-Disposition", "attachment;filename=" + fileName); } %>
<html>
<head><meta charset="utf-8" /></head>
<body>
<table border="1">
<caption>用户管理 <%: m.当前日期 %> <%: m.用户名称 %></caption>
<% string[] 列 = { "用户名称", "用户编码", "用户级别", "用户说明", "用户标识", "部门名称", "部门编码", "姓名", "性别", "出生日期", "工作单位", "职务", "电话", "电子邮件" }; %>
<tr><% foreach (string c in 列) { %><th><%: c %></th><% } %></tr>
<% foreach (System.Data.DataRow r in 主表.Rows) { %>
<tr><% foreach (string c in 列) { %><td><%: r[c] %></td><% } %></tr>
<% } %>
</table>
</body>
</html>
