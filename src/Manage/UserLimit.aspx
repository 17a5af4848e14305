<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="UserLimit.aspx.cs" Inherits="人力资源管理.UserLimit" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>用户权限管理</title></head>
<body>
<form id="form1" runat="server">
<h1>用户权限管理</h1>
<h2>部门</h2>
<ul><% for (int n = 0; n < 部门表.Rows.Count; n++) { %><li><a href="#" onclick="document.getElementById('页码').value='<%= n %>';document.forms[0].submit();return false;"><%: 部门表.Rows[n]["部门名称"] %></a></li><% } %></ul>
<h2>用户</h2>
<ul><% foreach (System.Data.DataRow r in 用户表.Rows) { %><li><a href="UserLimitList.aspx?UserName=<%: Uri.EscapeDataString(r["用户名称"].ToString()) %>"><%: r["用户名称"] %></a></li><% } %></ul>
<h2>级别</h2>
<ul><% foreach (System.Data.DataRow r in 级别表.Rows) { %><li><a href="ClassLimitList.aspx?UserClass=<%: Uri.EscapeDataString(r["用户级别"].ToString()) %>"><%: r["用户级别"] %></a></li><% } %></ul>
<asp:HiddenField ID="页码" runat="server" />
</form>
</body>
</html>
