<%@ WebHandler Language="C#" CodeBehind="FileDelete.ashx.cs" Class="人力资源管理.FileDeleteF" %>
