<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="标准工资管理_xls.aspx.cs" Inherits="人力资源管理.标准工资管理_Xls" Title="标准工资管理" ContentType="application/vnd.ms-excel" %>
<% Response.AddHeader("Content-Disposition", "attachment;filename=" + fileName); %>
<html>
<head runat="server"><meta charset="utf-8" /><title>标准工资管理</title></head>
<body>
<table border="1">
<tr><th colspan="9">部门：<%: 部门 %> 标准工资</th></tr>
<tr><% foreach (string c in new[] { "编号", "部门", "姓名", "基本工资", "岗位津贴", "职务津贴", "工龄工资", "交通费", "工资合计" }) { %><th><%= c %></th><% } %></tr>
<% foreach (System.Data.DataRow r in 主表.Rows) { %>
<tr><% foreach (string c in new[] { "编号", "部门", "姓名", "基本工资", "岗位津贴", "职务津贴", "工龄工资", "交通费", "工资合计" }) { %><td><%: r[c] %></td><% } %></tr>
<% } %>
</table>
</body>
</html>
