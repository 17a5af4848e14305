<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="部门管理.aspx.cs" Inherits="人力资源管理.部门管理" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>部门管理</title><script src="common.js"></script></head>
<body>
<form id="form1" runat="server">
<h1>部门管理</h1>
<p>每页行数 <asp:DropDownList ID="每页行数" runat="server"><asp:ListItem>10</asp:ListItem><asp:ListItem>15</asp:ListItem><asp:ListItem>20</asp:ListItem><asp:ListItem>30</asp:ListItem><asp:ListItem>50</asp:ListItem></asp:DropDownList>
<asp:Button ID="Button1" runat="server" Text="保存" OnClick="Button1_Click" />
<asp:Button ID="Button9" runat="server" Text="刷新" OnClick="Button9_Click" /></p>
<table border="1">
<tr><th>部门名称</th><th>部门编码</th><th>负责人</th><th>电话</th><th>通信地址</th><th>员工人数</th><th>备注</th></tr>
<% foreach (System.Data.DataRow r in 主表.Rows) { %>
<tr data-key="<%: r["部门名称"] %>" onclick="选择行(this, this.getAttribute('data-key'))">
<td><input name="_部门名称" value="<%: r["部门名称"] %>" /></td>
<td><input name="_部门编码" value="<%: r["部门编码"] %>" /></td>
<td><input name="_负责人" value="<%: r["负责人"] %>" /></td>
<td><input name="_电话" value="<%: r["电话"] %>" /></td>
<td><input name="_通信地址" value="<%: r["通信地址"] %>" /></td>
<td><input name="_员工人数" value="<%: r["员工人数"] %>" /></td>
<td><input name="_备注" value="<%: r["备注"] %>" /></td>
</tr>
<% } %>
</table>
<p>第 <%= 主表.page + 1 %> / <%= 主表.pageCount %> 页，共 <%= 主表.rowCount %> 行
<asp:Button ID="Button4" runat="server" Text="首页" Enabled="false" OnClick="Button4_Click" />
<asp:Button ID="Button5" runat="server" Text="上页" Enabled="false" OnClick="Button5_Click" />
<asp:Button ID="Button6" runat="server" Text="下页" Enabled="false" OnClick="Button6_Click" />
<asp:Button ID="Button7" runat="server" Text="尾页" Enabled="false" OnClick="Button7_Click" /></p>
<p><asp:Button ID="Button2" runat="server" Text="新增" OnClick="Button2_Click" />
<asp:Button ID="Button3" runat="server" Text="删除" OnClick="Button3_Click" OnClientClick="return confirm('删除选中的行？');" />
<asp:Button ID="Button8" runat="server" Text="导出 Excel" OnClick="Button8_Click" /></p>
<asp:HiddenField ID="页码" runat="server" />
<asp:HiddenField ID="关键字值" runat="server" />
<asp:HiddenField ID="自动_编码" runat="server" />
<asp:HiddenField ID="HiddenField1" runat="server" />
</form>
</body>
</html>
