<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SubMenu.aspx.cs" Inherits="人力资源管理.SubMenu4" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>系统管理</title></head>
<body>
<h1>系统管理</h1>
<ul>
<li><a href="../Manage/UserManagement.aspx" target="<%= target %>">UserManagement</a> · <a href="../用户管理.aspx" target="<%= target %>">用户管理</a></li>
<li><a href="../Manage/BranchManagement.aspx" target="<%= target %>">BranchManagement</a> · <a href="../部门管理.aspx" target="<%= target %>">部门管理</a></li>
<li><a href="../Manage/ClassManagement.aspx" target="<%= target %>">ClassManagement</a> · <a href="../级别管理.aspx" target="<%= target %>">级别管理</a></li>
<li><a href="../Manage/UserLimit.aspx" target="<%= target %>">用户权限管理</a></li>
<li><a href="../Account/ChangePassword.aspx" target="<%= target %>">ChangePassword</a> · <a href="../修改密码.aspx" target="<%= target %>">修改密码</a></li>
<li><a href="../Account/UserInfo.aspx" target="<%= target %>">用户信息修改</a></li>
<li><a href="../SOA/MailSend.aspx" target="<%= target %>">已发送邮件</a> · <a href="../SOA/MailDel.aspx" target="<%= target %>">已删除邮件</a></li>
<li><a href="../用户使用说明.aspx" target="<%= target %>">用户使用说明</a> · <a href="../用户帮助文件脚本.aspx" target="<%= target %>">用户帮助文件脚本</a> · <a href="../用户应用程序文档.aspx" target="<%= target %>">用户应用程序文档</a></li>
<li><a href="../系统功能文档.aspx" target="<%= target %>">系统功能文档</a> · <a href="../数据结构清单.aspx" target="<%= target %>">数据结构清单</a> · <a href="../数据源清单.aspx" target="<%= target %>">数据源清单</a></li>
<li><a href="../Custom/About.aspx" target="<%= target %>">About</a></li>
</ul>
<p><a href="MainMenu.aspx">返回</a></p>
</body>
</html>
