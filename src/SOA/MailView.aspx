<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="MailView.aspx.cs" Inherits="人力资源管理.SOA.MailView" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>查看邮件</title></head>
<body>
<form id="eMailForm" runat="server">
<% if (主表.Rows.Count > 0) { %>
<p>发件人：<%= HttpUtility.HtmlEncode(主表.Rows[0]["发件人"].ToString()) %></p>
<p>收件人：<%= HttpUtility.HtmlEncode(receive()) %></p>
<p>主题：<%= HttpUtility.HtmlEncode(主表.Rows[0]["主题"].ToString()) %></p>
<p>发送时间：<%= 主表.Rows[0]["发送时间"] %></p>
<% if (主表.Rows[0]["附件名称"].ToString() != "") { %>
<p>附件：<a href="AttaDownload.ashx?ID=<%= 加密(主表.Rows[0]["ID"].ToString()) %>"><%= HttpUtility.HtmlEncode(主表.Rows[0]["附件名称"].ToString()) %></a></p>
<% } %>
<div id="正文"></div>
<% } %>
<asp:HiddenField ID="HTML" runat="server" />
</form>
<script>document.getElementById('正文') && (document.getElementById('正文').innerHTML = document.getElementById('HTML').value);</script>
</body>
</html>
