<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="MailSend.aspx.cs" Inherits="人力资源管理.SOA.MailSend" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>已发送邮件</title><script src="../common.js"></script></head>
<body>
<form id="form1" runat="server">
<h1>已发送邮件</h1>
<p>主题 <asp:TextBox ID="S_主题" runat="server" />
每页行数 <asp:DropDownList ID="每页行数" runat="server"><asp:ListItem>10</asp:ListItem><asp:ListItem>20</asp:ListItem><asp:ListItem>30</asp:ListItem><asp:ListItem>50</asp:ListItem></asp:DropDownList>
<asp:Button ID="Button1" runat="server" Text="查询" OnClick="Button1_Click" />
<asp:Button ID="Button2" runat="server" Text="删除" OnClick="Button2_Click" OnClientClick="收集选中()" /></p>
<table border="1">
<tr><th></th><th>收件人</th><th>主题</th><th>发送时间</th><th>附件</th></tr>
<% foreach (System.Data.DataRow r in 主表.Rows) { %>
<tr><td><input type="checkbox" class="选中" value="<%= r["id"] %>" /></td>
<td><%= HttpUtility.HtmlEncode(brief(r["收件人s"].ToString())) %></td>
<td><a href="MailView.aspx?ID=<%= r["id"] %>"><%= HttpUtility.HtmlEncode(r["主题"].ToString()) %></a></td>
<td><%= r["发送时间"] %></td>
<td><% if (r["附件名称"].ToString() != "") { %><a href="AttaDownload.ashx?ID=<%= 加密(r["id"].ToString()) %>"><%= HttpUtility.HtmlEncode(r["附件名称"].ToString()) %></a><% } %></td></tr>
<% } %>
</table>
<p><asp:Button ID="Button4" runat="server" Text="首页" Enabled="false" OnClick="Button4_Click" />
<asp:Button ID="Button5" runat="server" Text="上页" Enabled="false" OnClick="Button5_Click" />
<asp:Button ID="Button6" runat="server" Text="下页" Enabled="false" OnClick="Button6_Click" />
<asp:Button ID="Button7" runat="server" Text="末页" Enabled="false" OnClick="Button7_Click" /></p>
<asp:HiddenField ID="页码" runat="server" />
<asp:HiddenField ID="信息提示" runat="server" />
<asp:HiddenField ID="删除清单" runat="server" />
</form>
<script>
function 收集选中() {
  var ids = [];
  document.querySelectorAll('input.选中:checked').forEach(function (c) { ids.push(c.value); });
  document.getElementById('删除清单').value = ids.join(',');
}
</script>
</body>
</html>
