<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="UserLimitList.aspx.cs" Inherits="人力资源管理.UserLimitList" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>用户权限</title><script src="../common.js"></script></head>
<body>
<form id="form1" runat="server">
<h1>用户权限</h1>
<p>用户名称 <asp:TextBox ID="TextBox1" runat="server" ReadOnly="true" /></p>
<% foreach (string 模块 in new[] { "修改密码", "人事档案录入", "人事档案修改", "人事档案查询", "人事档案之工作简历", "标准工资管理", "工资表制作", "工资表查询", "员工工资查询", "用户使用说明", "用户帮助文件脚本", "用户应用程序文档", "系统功能文档", "数据结构清单", "数据源清单" }) { %>
<label><input type="checkbox" name="check" value="<%: 模块 %>" <%= isChecked(模块) %> /> <%: 模块 %></label><br />
<% } %>
<p><asp:Button ID="Button1" runat="server" Text="全选" OnClientClick="全部(true); return false;" />
<asp:Button ID="Button2" runat="server" Text="全清" OnClientClick="全部(false); return false;" />
<asp:Button ID="Button3" runat="server" Text="保存" OnClick="Button3_Click" />
<a href="UserLimit.aspx">返回</a></p>
<asp:HiddenField ID="信息提示" runat="server" />
</form>
<script>function 全部(v) { document.getElementsByName('check').forEach(function (c) { c.checked = v; }); }</script>
</body>
</html>
