<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="员工工资查询_rpt.aspx.cs" Inherits="人力资源管理.员工工资查询_rpt" Title="员工工资查询" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><title>员工工资查询</title></head>
<body>
<h1>员工工资</h1>
<p>制表人：<%: m.用户名称 %>　日期：<%: m.当前日期 %></p>
<% if (主表.Rows.Count > 0) { System.Data.DataRow p = 主表.Rows[0]; %>
<table border="1">
<tr><td>编号</td><td><%: p["编号"] %></td><td>部门</td><td><%: p["部门"] %></td><td>姓名</td><td><%: p["姓名"] %></td></tr>
<tr><td>性别</td><td><%: p["性别"] %></td><td>出生日期</td><td><%: dtoc(p["出生日期"]) %></td><td>工作日期</td><td><%: dtoc(p["工作日期"]) %></td></tr>
<tr><td>基本工资</td><td><%: p["基本工资"] %></td><td>岗位津贴</td><td><%: p["岗位津贴"] %></td><td>职务津贴</td><td><%: p["职务津贴"] %></td></tr>
<tr><td>工龄工资</td><td><%: p["工龄工资"] %></td><td>交通费</td><td><%: p["交通费"] %></td><td>工资合计</td><td><%: p["工资合计"] %></td></tr>
</table>
<% } %>
<table border="1">
<tr><% foreach (string c in new[] { "年", "月", "部门", "基本工资", "岗位津贴", "职务津贴", "交通费", "工龄工资", "奖金", "应发合计", "个人所得税", "实发合计" }) { %><th><%= c %></th><% } %></tr>
<% foreach (System.Data.DataRow r in 子表.Rows) { %>
<tr><% foreach (string c in new[] { "年", "月", "部门", "基本工资", "岗位津贴", "职务津贴", "交通费", "工龄工资", "奖金", "应发合计", "个人所得税", "实发合计" }) { %><td><%: r[c] %></td><% } %></tr>
<% } %>
</table>
</body>
</html>
