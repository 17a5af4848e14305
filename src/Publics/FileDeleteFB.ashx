<%@ WebHandler Language="C#" CodeBehind="FileDeleteFB.ashx.cs" Class="人力资源管理.FileDeleteFB" %>
