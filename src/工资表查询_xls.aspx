<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="工资表查询_xls.aspx.cs" Inherits="人力资源管理.工资表查询_Xls" Title="工资表查询" ContentType="application/vnd.ms-excel" %>
<% Response.AddHeader("Content-Disposition", "attachment;filename=" + fileName); %>
<html>
<head runat="server"><meta charset="utf-8" /><title>工资表查询</title></head>
<body>
<table border="1">
<tr><th colspan="14"><%: 年份 %>年<%: 月份 %>月 工资表</th></tr>
<tr><% foreach (string c in new[] { "编号", "部门", "姓名", "基本工资", "岗位津贴", "职务津贴", "交通费", "工龄工资", "奖金", "应发合计", "个人所得税", "实发合计", "年", "月" }) { %><th><%= c %></th><% } %></tr>
<% foreach (System.Data.DataRow r in 主表.Rows) { %>
<tr><% foreach (string c in new[] { "编号", "部门", "姓名", "基本工资", "岗位津贴", "职务津贴", "交通费", "工龄工资", "奖金", "应发合计", "个人所得税", "实发合计", "年", "月" }) { %><td><%: r[c] %></td><% } %></tr>
<% } %>
</table>
</body>
</html>
