<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="人事档案修改.aspx.cs" Inherits="人力资源管理.人事档案修改" Title="人事档案修改" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><script src="common.js"></script></head>
<body>
<form id="form1" runat="server">
<h1>人事档案修改</h1>
<p><%= HttpUtility.HtmlEncode(m.用户名称) %> <%= m.当前日期 %></p>
<p>部门 <asp:DropDownList ID="S_部门" runat="server" DataSourceID="SqlDataSource1" DataTextField="部门" DataValueField="部门" />
<asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:默认连接_3Q516YHW2 %>" ProviderName="<%$ ConnectionStrings:默认连接_3Q516YHW2.ProviderName %>" SelectCommand="SELECT 部门 FROM 人事档案 GROUP BY 人事档案.部门" />
<asp:Button ID="Button1" runat="server" Text="查询" OnClick="Button1_Click" /></p>
<p><asp:Button ID="Button4" runat="server" Text="首记录" Enabled="False" OnClick="Button4_Click" />
<asp:Button ID="Button5" runat="server" Text="上一条" Enabled="False" OnClick="Button5_Click" />
<asp:Button ID="Button6" runat="server" Text="下一条" Enabled="False" OnClick="Button6_Click" />
<asp:Button ID="Button7" runat="server" Text="末记录" Enabled="False" OnClick="Button7_Click" />
<asp:Button ID="Button2" runat="server" Text="修改" OnClick="Button2_Click" />
<asp:Button ID="Button3" runat="server" Text="删除" OnClick="Button3_Click" OnClientClick="return confirm('确定删除此人事档案吗？');" />
<asp:Button ID="Button10" runat="server" Text="打印" OnClick="Button10_Click" /></p>
<table>
<tr><td>编号</td><td><asp:TextBox ID="_编号" runat="server" /></td><td>部门</td><td><asp:TextBox ID="_部门" runat="server" /></td></tr>
<tr><td>姓名</td><td><asp:TextBox ID="_姓名" runat="server" /></td><td>身份证</td><td><asp:TextBox ID="_身份证" runat="server" /></td></tr>
<tr><td>性别</td><td><asp:RadioButton ID="RadioButton1" runat="server" GroupName="性别" Text="男" /> <asp:RadioButton ID="RadioButton2" runat="server" GroupName="性别" Text="女" /></td><td>出生日期</td><td><asp:TextBox ID="_出生日期" runat="server" /></td></tr>
<tr><td>民族</td><td><asp:TextBox ID="_民族" runat="server" /></td><td>年龄</td><td><asp:TextBox ID="_年龄" runat="server" /></td></tr>
<tr><td>婚否</td><td><asp:CheckBox ID="_婚否" runat="server" Text="已婚" /></td><td>学历</td><td><asp:TextBox ID="_学历" runat="server" /></td></tr>
<tr><td>毕业学校</td><td><asp:TextBox ID="_毕业学校" runat="server" /></td><td>所学专业</td><td><asp:TextBox ID="_所学专业" runat="server" /></td></tr>
<tr><td>职称</td><td><asp:TextBox ID="_职称" runat="server" /></td><td>外语</td><td><asp:TextBox ID="_外语" runat="server" /></td></tr>
<tr><td>工龄</td><td><asp:TextBox ID="_工龄" runat="server" /></td><td>通讯地址</td><td><asp:TextBox ID="_通讯地址" runat="server" /></td></tr>
<tr><td>电话</td><td><asp:TextBox ID="_电话" runat="server" /></td><td>电子邮件</td><td><asp:TextBox ID="_电子邮件" runat="server" /></td></tr>
<tr><td>工作日期</td><td><asp:TextBox ID="_工作日期" runat="server" /></td><td>基本工资</td><td><asp:TextBox ID="_基本工资" runat="server" /></td></tr>
<tr><td>岗位津贴</td><td><asp:TextBox ID="_岗位津贴" runat="server" /></td><td>职务津贴</td><td><asp:TextBox ID="_职务津贴" runat="server" /></td></tr>
<tr><td>工龄工资</td><td><asp:TextBox ID="_工龄工资" runat="server" /></td><td>交通费</td><td><asp:TextBox ID="_交通费" runat="server" /></td></tr>
<tr><td>工资合计</td><td><asp:TextBox ID="_工资合计" runat="server" /></td><td>录入人</td><td><asp:TextBox ID="_录入人" runat="server" /></td></tr>
<tr><td>录入日期</td><td><asp:TextBox ID="_录入日期" runat="server" /></td><td>备注</td><td><asp:TextBox ID="_备注" runat="server" TextMode="MultiLine" /></td></tr>
<tr><td>照片1</td><td><img id="图片1" src="Publics/ImageFromDB.ashx?Table=<%=加密(tableName)%>&Field=<%=加密("照片1")%>&Key=<%=加密("编号")%>" alt="照片1" /><br />
<asp:FileUpload ID="_照片1" runat="server" /> <a href="#" onclick="document.getElementById('H_照片1').value='已删除';document.getElementById('图片1').style.display='none';return false;">删除照片1</a></td>
<td>照片2</td><td><img id="图片2" src="Publics/ImageFromDB.ashx?Table=<%=加密(tableName)%>&Field=<%=加密("照片2")%>&Key=<%=加密("编号")%>" alt="照片2" /><br />
<asp:FileUpload ID="_照片2" runat="server" /> <a href="#" onclick="document.getElementById('H_照片2').value='已删除';document.getElementById('图片2').style.display='none';return false;">删除照片2</a></td></tr>
</table>
<p>附件 <a href="#" onclick="window.open('Publics/FileUpload.aspx?Table=<%=加密(tableName)%>&Field=<%=加密("附件")%>&Key=<%=加密("编号")%>');return false;">上传</a>
<a href="Publics/FileDownloadX.ashx?Table=<%=加密(tableName)%>&Field=<%=加密("附件")%>&Key=<%=加密("编号")%>">下载</a>
<a href="#" onclick="var x = new XMLHttpRequest(); x.open('GET', 'Publics/FileManagement_annexX.ashx?Table=<%=加密(tableName)%>&Field=<%=加密("附件")%>&Key=<%=加密("编号")%>'); x.send(); return false;">删除</a></p>
<asp:HiddenField ID="页码" runat="server" />
<asp:HiddenField ID="信息提示" runat="server" />
<asp:HiddenField ID="H_照片1" runat="server" />
<asp:HiddenField ID="H_照片2" runat="server" />
</form>
</body>
</html>
