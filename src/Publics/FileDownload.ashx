<%@ WebHandler Language="C#" CodeBehind="FileDownload.cs" Class="人力资源管理.Publics.FileDownload" %>
