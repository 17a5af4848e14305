<%@ WebHandler Language="C#" CodeBehind="FileDownloadF.ashx.cs" Class="人力资源管理.Publics.FileDownloadF" %>
