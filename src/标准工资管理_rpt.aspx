<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="标准工资管理_rpt.aspx.cs" Inherits="人力资源管理.标准工资管理_Rpt" Title="标准工资管理" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><title>标准工资管理</title></head>
<body>
<h1>标准工资</h1>
<p>部门：<%: 部门 %>　制表人：<%: m.用户名称 %>　日期：<%: m.当前日期 %></p>
<table border="1">
<tr><% foreach (string c in new[] { "编号", "部门", "姓名", "基本工资", "岗位津贴", "职务津贴", "工龄工资", "交通费", "工资合计" }) { %><th><%= c %></th><% } %></tr>
<% foreach (System.Data.DataRow r in 主表.Rows) { %>
<tr><% foreach (string c in new[] { "编号", "部门", "姓名", "基本工资", "岗位津贴", "职务津贴", "工龄工资", "交通费", "工资合计" }) { %><td><%: r[c] %></td><% } %></tr>
<% } %>
</table>
</body>
</html>
