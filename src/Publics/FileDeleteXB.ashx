<%@ WebHandler Language="C#" CodeBehind="FileDeleteXB.ashx.cs" Class="人力资源管理.FileDeleteXB" %>
