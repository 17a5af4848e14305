<%@ Page Language="C#" %>
<% if (Session["login"] == null || Session["login"].ToString() != "true") { Response.Write("<script>top.location.href='../Default.aspx'</script>"); Response.End(); } %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>人力资源管理</title></head>
<body>
<h1>人力资源管理</h1>
<p><%= HttpUtility.HtmlEncode(Session["username"]) %></p>
<p id="新邮件"></p>
<ul>
<li><a href="SubMenu1.aspx">人事档案</a></li>
<li><a href="SubMenu3.aspx">工资管理</a></li>
<li><a href="SubMenu.aspx">系统管理</a></li>
<li><a href="../Default.aspx">退出</a></li>
</ul>
<script>
var x = new XMLHttpRequest();
x.open('GET', '../SOA/GetMailCount.ashx');
x.onload = function () { document.getElementById('新邮件').textContent = x.responseText; };
x.send();
</script>
</body>
</html>
