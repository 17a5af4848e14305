<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="工资表查询.aspx.cs" Inherits="人力资源管理.工资表查询" Title="工资表查询" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><title>工资表查询</title><script src="common.js"></script></head>
<body>
<form id="form1" runat="server">
<h1>工资表查询</h1>
<p>年份 <asp:DropDownList ID="S_年份" runat="server"><asp:ListItem>2020</asp:ListItem><asp:ListItem>2021</asp:ListItem><asp:ListItem>2022</asp:ListItem><asp:ListItem>2023</asp:ListItem><asp:ListItem>2024</asp:ListItem><asp:ListItem>2025</asp:ListItem><asp:ListItem>2026</asp:ListItem><asp:ListItem>2027</asp:ListItem><asp:ListItem>2028</asp:ListItem><asp:ListItem>2029</asp:ListItem><asp:ListItem>2030</asp:ListItem></asp:DropDownList>
月份 <asp:DropDownList ID="S_月份" runat="server"><asp:ListItem>1</asp:ListItem><asp:ListItem>2</asp:ListItem><asp:ListItem>3</asp:ListItem><asp:ListItem>4</asp:ListItem><asp:ListItem>5</asp:ListItem><asp:ListItem>6</asp:ListItem><asp:ListItem>7</asp:ListItem><asp:ListItem>8</asp:ListItem><asp:ListItem>9</asp:ListItem><asp:ListItem>10</asp:ListItem><asp:ListItem>11</asp:ListItem><asp:ListItem>12</asp:ListItem></asp:DropDownList>
每页行数 <asp:DropDownList ID="每页行数" runat="server"><asp:ListItem>10</asp:ListItem><asp:ListItem>20</asp:ListItem><asp:ListItem>50</asp:ListItem></asp:DropDownList>
<asp:Button ID="Button1" runat="server" Text="查询" OnClick="Button1_Click" /></p>
<table border="1">
<tr><th>编号</th><th>部门</th><th>姓名</th><th>基本工资</th><th>岗位津贴</th><th>职务津贴</th><th>交通费</th><th>工龄工资</th><th>奖金</th><th>应发合计</th><th>个人所得税</th><th>实发合计</th><th>年</th><th>月</th></tr>
<% foreach (System.Data.DataRow r in 主表.Rows) { %>
<tr><% foreach (string c in new[] { "编号", "部门", "姓名", "基本工资", "岗位津贴", "职务津贴", "交通费", "工龄工资", "奖金", "应发合计", "个人所得税", "实发合计", "年", "月" }) { %><td><%: r[c] %></td><% } %></tr>
<% } %>
</table>
<p>第 <%= 主表.page + 1 %> / <%= 主表.pageCount %> 页，共 <%= 主表.rowCount %> 行</p>
<p><asp:Button ID="Button4" runat="server" Text="首页" OnClick="Button4_Click" Enabled="False" />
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
