<%@ WebHandler Language="C#" CodeBehind="ImageFromDB.ashx.cs" Class="人力资源管理.ImageFromDB" %>
