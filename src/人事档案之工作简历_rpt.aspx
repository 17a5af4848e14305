<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="人事档案之工作简历_rpt.aspx.cs" Inherits="人力资源管理.人事档案之工作简历_rpt" Title="人事档案之工作简历" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /></head>
<body>
<h1>人事档案</h1>
<p>部门 <%= HttpUtility.HtmlEncode(部门) %> 打印人 <%= HttpUtility.HtmlEncode(m.用户名称) %> 日期 <%= m.当前日期 %></p>
<% if (主表.Rows.Count > 0) { System.Data.DataRow r = 主表.Rows[0]; %>
<table border="1">
<tr><td>编号</td><td><%= HttpUtility.HtmlEncode(r["编号"]) %></td><td>部门</td><td><%= HttpUtility.HtmlEncode(r["部门"]) %></td></tr>
<tr><td>姓名</td><td><%= HttpUtility.HtmlEncode(r["姓名"]) %></td><td>身份证</td><td><%= HttpUtility.HtmlEncode(r["身份证"]) %></td></tr>
<tr><td>性别</td><td><%= HttpUtility.HtmlEncode(r["性别"]) %></td><td>出生日期</td><td><%= dtoc(r["出生日期"]) %></td></tr>
<tr><td>民族</td><td><%= HttpUtility.HtmlEncode(r["民族"]) %></td><td>年龄</td><td><%= HttpUtility.HtmlEncode(r["年龄"]) %></td></tr>
<tr><td>婚否</td><td><%= r["婚否"] is bool && (bool)r["婚否"] ? "是" : "否" %></td><td>学历</td><td><%= HttpUtility.HtmlEncode(r["学历"]) %></td></tr>
<tr><td>毕业学校</td><td><%= HttpUtility.HtmlEncode(r["毕业学校"]) %></td><td>所学专业</td><td><%= HttpUtility.HtmlEncode(r["所学专业"]) %></td></tr>
<tr><td>职称</td><td><%= HttpUtility.HtmlEncode(r["职称"]) %></td><td>外语</td><td><%= HttpUtility.HtmlEncode(r["外语"]) %></td></tr>
<tr><td>工龄</td><td><%= HttpUtility.HtmlEncode(r["工龄"]) %></td><td>通讯地址</td><td><%= HttpUtility.HtmlEncode(r["通讯地址"]) %></td></tr>
<tr><td>电话</td><td><%= HttpUtility.HtmlEncode(r["电话"]) %></td><td>电子邮件</td><td><%= HttpUtility.HtmlEncode(r["电子邮件"]) %></td></tr>
<tr><td>工作日期</td><td><%= dtoc(r["工作日期"]) %></td><td>基本工资</td><td><%= HttpUtility.HtmlEncode(r["基本工资"]) %></td></tr>
<tr><td>岗位津贴</td><td><%= HttpUtility.HtmlEncode(r["岗位津贴"]) %></td><td>职务津贴</td><td><%= HttpUtility.HtmlEncode(r["职务津贴"]) %></td></tr>
<tr><td>工龄工资</td><td><%= HttpUtility.HtmlEncode(r["工龄工资"]) %></td><td>交通费</td><td><%= HttpUtility.HtmlEncode(r["交通费"]) %></td></tr>
<tr><td>工资合计</td><td><%= HttpUtility.HtmlEncode(r["工资合计"]) %></td><td>备注</td><td><%= HttpUtility.HtmlEncode(r["备注"]) %></td></tr>
<tr><td>录入人</td><td><%= HttpUtility.HtmlEncode(r["录入人"]) %></td><td>录入日期</td><td><%= dtoc(r["录入日期"]) %></td></tr>
<tr><td>照片1</td><td><img src="Publics/ImageFromDB.ashx?Table=<%=加密("人事档案")%>&Field=<%=加密("照片1")%>&Key=<%=加密("编号")%>" alt="照片1" /></td><td>照片2</td><td><img src="Publics/ImageFromDB.ashx?Table=<%=加密("人事档案")%>&Field=<%=加密("照片2")%>&Key=<%=加密("编号")%>" alt="照片2" /></td></tr>
</table>
<h2>工作简历</h2>
<table border="1">
<tr><th>工作单位</th><th>职务</th><th>入职日期</th><th>离职日期</th><th>认证</th></tr>
<% foreach (System.Data.DataRow d in 子表.Rows) { %>
<tr><td><%= HttpUtility.HtmlEncode(d["工作单位"]) %></td><td><%= HttpUtility.HtmlEncode(d["职务"]) %></td><td><%= dtoc(d["入职日期"]) %></td><td><%= dtoc(d["离职日期"]) %></td><td><%= d["认证"] is bool && (bool)d["认证"] ? "是" : "否" %></td></tr>
<% } %>
</table>
<% } %>
</body>
</html>
