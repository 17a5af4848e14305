<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="员工工资查询.aspx.cs" Inherits="人力资源管理.员工工资查询" Title="员工工资查询" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><title>员工工资查询</title><script src="common.js"></script></head>
<body>
<form id="form1" runat="server">
<h1>员工工资查询</h1>
<p>姓名 <asp:TextBox ID="S_姓名" runat="server" />
<asp:Button ID="Button1" runat="server" Text="查询" OnClick="Button1_Click" />
<asp:Button ID="Button4" runat="server" Text="首个" OnClick="Button4_Click" Enabled="False" />
<asp:Button ID="Button5" runat="server" Text="上一个" OnClick="Button5_Click" Enabled="False" />
<asp:Button ID="Button6" runat="server" Text="下一个" OnClick="Button6_Click" Enabled="False" />
<asp:Button ID="Button7" runat="server" Text="末个" OnClick="Button7_Click" Enabled="False" />
<asp:Button ID="Button10" runat="server" Text="打印" OnClick="Button10_Click" />
第 <%= 页码.Value == "" ? 0 : Convert.ToInt32(页码.Value) + 1 %> / <%= 页数.Value %> 人</p>
<table border="1">
<tr><td>编号</td><td><asp:TextBox ID="_编号" runat="server" ReadOnly="true" /></td><td>部门</td><td><asp:TextBox ID="_部门" runat="server" ReadOnly="true" /></td><td>姓名</td><td><asp:TextBox ID="_姓名" runat="server" ReadOnly="true" /></td></tr>
<tr><td>身份证</td><td><asp:TextBox ID="_身份证" runat="server" ReadOnly="true" /></td><td>性别</td><td><asp:TextBox ID="_性别" runat="server" ReadOnly="true" /></td><td>出生日期</td><td><asp:TextBox ID="_出生日期" runat="server" ReadOnly="true" /></td></tr>
<tr><td>民族</td><td><asp:TextBox ID="_民族" runat="server" ReadOnly="true" /></td><td>年龄</td><td><asp:TextBox ID="_年龄" runat="server" ReadOnly="true" /></td><td>婚否</td><td><asp:CheckBox ID="_婚否" runat="server" Enabled="false" /></td></tr>
<tr><td>学历</td><td><asp:TextBox ID="_学历" runat="server" ReadOnly="true" /></td><td>毕业学校</td><td><asp:TextBox ID="_毕业学校" runat="server" ReadOnly="true" /></td><td>所学专业</td><td><asp:TextBox ID="_所学专业" runat="server" ReadOnly="true" /></td></tr>
<tr><td>职称</td><td><asp:TextBox ID="_职称" runat="server" ReadOnly="true" /></td><td>外语</td><td><asp:TextBox ID="_外语" runat="server" ReadOnly="true" /></td><td>工龄</td><td><asp:TextBox ID="_工龄" runat="server" ReadOnly="true" /></td></tr>
<tr><td>通讯地址</td><td><asp:TextBox ID="_通讯地址" runat="server" ReadOnly="true" /></td><td>电话</td><td><asp:TextBox ID="_电话" runat="server" ReadOnly="true" /></td><td>电子邮件</td><td><asp:TextBox ID="_电子邮件" runat="server" ReadOnly="true" /></td></tr>
<tr><td>工作日期</td><td><asp:TextBox ID="_工作日期" runat="server" ReadOnly="true" /></td><td>录入人</td><td><asp:TextBox ID="_录入人" runat="server" ReadOnly="true" /></td><td>录入日期</td><td><asp:TextBox ID="_录入日期" runat="server" ReadOnly="true" /></td></tr>
<tr><td>基本工资</td><td><asp:TextBox ID="_基本工资" runat="server" ReadOnly="true" /></td><td>岗位津贴</td><td><asp:TextBox ID="_岗位津贴" runat="server" ReadOnly="true" /></td><td>职务津贴</td><td><asp:TextBox ID="_职务津贴" runat="server" ReadOnly="true" /></td></tr>
<tr><td>工龄工资</td><td><asp:TextBox ID="_工龄工资" runat="server" ReadOnly="true" /></td><td>交通费</td><td><asp:TextBox ID="_交通费" runat="server" ReadOnly="true" /></td><td>工资合计</td><td><asp:TextBox ID="_工资合计" runat="server" ReadOnly="true" /></td></tr>
</table>
<h2>工资表</h2>
<table border="1">
<tr><% foreach (string c in new[] { "年", "月", "部门", "基本工资", "岗位津贴", "职务津贴", "交通费", "工龄工资", "奖金", "应发合计", "个人所得税", "实发合计" }) { %><th><%= c %></th><% } %></tr>
<% foreach (System.Data.DataRow r in 子表.Rows) { %>
<tr><% foreach (string c in new[] { "年", "月", "部门", "基本工资", "岗位津贴", "职务津贴", "交通费", "工龄工资", "奖金", "应发合计", "个人所得税", "实发合计" }) { %><td><%: r[c] %></td><% } %></tr>
<% } %>
</table>
<asp:HiddenField ID="关键字值" runat="server" />
<asp:HiddenField ID="自动_编码" runat="server" />
<asp:HiddenField ID="页码" runat="server" />
<asp:HiddenField ID="页数" runat="server" />
<asp:HiddenField ID="信息提示" runat="server" />
</form>
</body>
</html>
