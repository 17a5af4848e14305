<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="NewUser.aspx.cs" Inherits="人力资源管理.Account.NewUser" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>用户注册</title><script src="../common.js"></script></head>
<body>
<form id="form1" runat="server">
<h1>用户注册</h1>
<p>用户名称 <asp:TextBox ID="TextBox1" runat="server" onchange="检查用户名(this.value)" /> <span id="用户名提示"></span></p>
<p>部门 <asp:DropDownList ID="S_部门" runat="server" DataSourceID="SqlDataSource1" DataTextField="部门名称" DataValueField="部门编码" />
<asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:默认连接_3Q516YHW2 %>" ProviderName="<%$ ConnectionStrings:默认连接_3Q516YHW2.ProviderName %>" SelectCommand="SELECT 部门名称, 部门编码 FROM 系统_部门 ORDER BY 部门编码" /></p>
<p>用户密码 <asp:TextBox ID="TextBox2" runat="server" TextMode="Password" /></p>
<p>确认密码 <asp:TextBox ID="TextBox3" runat="server" TextMode="Password" /></p>
<p><asp:Button ID="Button1" runat="server" Text="注册" OnClick="Button1_Click" />
<a href="../Default.aspx">返回登录</a></p>
<asp:HiddenField ID="HiddenField1" runat="server" />
</form>
<script>
function 检查用户名(name) {
  var x = new XMLHttpRequest();
  x.open('GET', 'GetUserCount.ashx?username=' + encodeURIComponent(encodeURIComponent(name)));
  x.onload = function () { document.getElementById('用户名提示').textContent = x.responseText; };
  x.send();
}
</script>
</body>
</html>
