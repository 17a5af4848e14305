<%@ WebHandler Language="C#" CodeBehind="AttaDownload.ashx.cs" Class="人力资源管理.SOA.AttaDownload" %>
