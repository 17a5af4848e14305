<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="标准工资管理.aspx.cs" Inherits="人力资源管理.标准工资管理" Title="标准工资管理" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><title>标准工资管理</title><script src="common.js"></script></head>
<body>
<form id="form1" runat="server">
<h1>标准工资管理</h1>
<p>部门 <asp:DropDownList ID="S_部门" runat="server" DataSourceID="SqlDataSource1" DataTextField="部门" DataValueField="部门" />
<asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:默认连接_3Q516YHW2 %>" ProviderName="<%$ ConnectionStrings:默认连接_3Q516YHW2.ProviderName %>" />
每页行数 <asp:DropDownList ID="每页行数" runat="server"><asp:ListItem>10</asp:ListItem><asp:ListItem>20</asp:ListItem><asp:ListItem>50</asp:ListItem></asp:DropDownList>
<asp:Button ID="Button1" runat="server" Text="查询" OnClick="Button1_Click" /></p>
<table border="1">
<tr><th>编号</th><th>姓名</th><th>基本工资</th><th>岗位津贴</th><th>职务津贴</th><th>工龄工资</th><th>交通费</th><th>工资合计</th></tr>
<% foreach (System.Data.DataRow r in 主表.Rows) { %>
<tr onclick="选择行(this,'<%: HttpUtility.JavaScriptStringEncode(r["编号"].ToString()) %>')"><td><input name="_编号" value="<%: r["编号"] %>"<%= r.RowState == System.Data.DataRowState.Added ? "" : " readonly" %> /></td><td><input name="_姓名" value="<%: r["姓名"] %>" /></td><% foreach (string c in new[] { "基本工资", "岗位津贴", "职务津贴", "工龄工资", "交通费", "工资合计" }) { %><td><input name="_<%= c %>" value="<%: r[c] %>" /></td><% } %></tr>
<% } %>
</table>
<p>第 <%= 主表.page + 1 %> / <%= 主表.pageCount %> 页，共 <%= 主表.rowCount %> 行</p>
<p><asp:Button ID="Button2" runat="server" Text="增加" OnClick="Button2_Click" />
<asp:Button ID="Button3" runat="server" Text="删除" OnClick="Button3_Click" />
<asp:Button ID="Button9" runat="server" Text="保存" OnClick="Button9_Click" />
<asp:Button ID="Button4" runat="server" Text="首页" OnClick="Button4_Click" Enabled="False" />
<asp:Button ID="Button5" runat="server" Text="上页" OnClick="Button5_Click" Enabled="False" />
<asp:Button ID="Button6" runat="server" Text="下页" OnClick="Button6_Click" Enabled="False" />
<asp:Button ID="Button7" runat="server" Text="尾页" OnClick="Button7_Click" Enabled="False" />
<asp:Button ID="Button8" runat="server" Text="导出Excel" OnClick="Button8_Click" />
<asp:Button ID="Button10" runat="server" Text="打印" OnClick="Button10_Click" /></p>
<asp:HiddenField ID="关键字值" runat="server" />
<asp:HiddenField ID="页码" runat="server" />
<asp:HiddenField ID="自动_编码" runat="server" />
<asp:HiddenField ID="信息提示" runat="server" />
</form>
</body>
</html>
