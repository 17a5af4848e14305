<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="UserManagement.aspx.cs" Inherits="人力资源管理.UserManagement" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>用户管理</title><script src="../common.js"></script></head>
<body>
<form id="form1" runat="server">
<h1>用户管理</h1>
<asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:默认连接_3Q516YHW2 %>" ProviderName="<%$ ConnectionStrings:默认连接_3Q516YHW2.ProviderName %>" SelectCommand="SELECT 部门名称,部门编码 FROM 系统_部门 ORDER BY 部门编码" />
<p>部门 <asp:DropDownList ID="S_部门" runat="server" DataSourceID="SqlDataSource1" DataTextField="部门名称" DataValueField="部门名称" OnPreRender="S_部门_Prerender" />
<asp:Button ID="Button9" runat="server" Text="查询" OnClick="Button9_Click" />
每页行数 <asp:DropDownList ID="每页行数" runat="server"><asp:ListItem>10</asp:ListItem><asp:ListItem>15</asp:ListItem><asp:ListItem>20</asp:ListItem><asp:ListItem>30</asp:ListItem><asp:ListItem>50</asp:ListItem></asp:DropDownList>
<asp:Button ID="Button1" runat="server" Text="保存" OnClick="Button1_Click" /></p>
<table border="1">
<tr><th>用户名称</th><th>用户编码</th><th>用户级别</th><th>用户说明</th><th>停用</th><th>姓名</th><th>性别</th><th>出生日期</th><th>工作单位</th><th>职务</th><th>电话</th><th>电子邮件</th></tr>
<% foreach (System.Data.DataRow r in 主表.Rows) { %>
<tr data-key="<%: r["用户名称"] %>" onclick="选择行(this, this.getAttribute('data-key'))">
<td><input name="_用户名称" value="<%: r["用户名称"] %>" /></td>
<td><input name="_用户编码" value="<%: r["用户编码"] %>" /></td>
<td><select name="_用户级别"><option<%= r["用户级别"].ToString() == "" ? " selected" : "" %>></option><% foreach (System.Data.DataRow j in 级别表.Rows) { %><option<%= j["用户级别"].ToString() == r["用户级别"].ToString() ? " selected" : "" %>><%: j["用户级别"] %></option><% } %></select></td>
<td><input name="_用户说明" value="<%: r["用户说明"] %>" /></td>
<td><input type="checkbox" name="_用户标识" value="<%: r["用户名称"] %>"<%= r["用户标识"].ToString() == "1" ? " checked" : "" %> /></td>
<td><input name="_姓名" value="<%: r["姓名"] %>" /></td>
<td><input name="_性别" value="<%: r["性别"] %>" /></td>
<td><input name="_出生日期" value="<%: r["出生日期"] is DateTime ? ((DateTime)r["出生日期"]).ToString("yyyy-MM-dd") : r["出生日期"] %>" /></td>
<td><input name="_工作单位" value="<%: r["工作单位"] %>" /></td>
<td><input name="_职务" value="<%: r["职务"] %>" /></td>
<td><input name="_电话" value="<%: r["电话"] %>" /></td>
<td><input name="_电子邮件" value="<%: r["电子邮件"] %>" /></td>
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
<asp:HiddenField ID="信息提示" runat="server" />
</form>
</body>
</html>
