<%@ WebHandler Language="C#" CodeBehind="FileDownloadX.ashx.cs" Class="人力资源管理.Publics.FileDownloadx" %>
