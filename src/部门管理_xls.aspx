<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="部门管理_xls.aspx.cs" Inherits="人力资源管理.部门管理_xls" %>
<% if (fileName != null) { Response.ContentType = "application/vnd.ms-excel"; Response.AddHeader("Content-Disposition", "attachment;filename=" + fileName); } %>
<html>
<head><meta charset="utf-8" /></head>
<body>
<table border="1">
<caption>部门管理 <%: m.当前日期 %> <%: m.用户名称 %></caption>
<tr><% foreach (System.Data.DataColumn c in 主表.Columns) { %><th><%: c.ColumnName %></th><% } %></tr>
<% foreach (System.Data.DataRow r in 主表.Rows) { %>
<tr><% foreach (object v in r.ItemArray) { %><td><%: v %></td><% } %></tr>
<% } %>
</table>
</body>
</html>
