<%@ WebHandler Language="C#" CodeBehind="FileManagement_annexX.ashx.cs" Class="人力资源管理.FileDeleteX" %>
