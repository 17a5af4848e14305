<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="FileUploadF.aspx.cs" Inherits="人力资源管理.FileUploadF" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>上传附件</title><base target="_self" /></head>
<body>
<form id="form1" runat="server">
<p><asp:FileUpload ID="FileUpload1" runat="server" /></p>
<p><asp:Button ID="Button1" runat="server" Text="上传" OnClick="Button1_Click" />
<asp:Button ID="Button2" runat="server" Text="取消" OnClick="Button2_Click" /></p>
</form>
</body>
</html>
