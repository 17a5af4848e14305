<%@ WebHandler Language="C#" CodeBehind="FileDownloadFB.ashx.cs" Class="人力资源管理.Publics.FileDownloadFB" %>
