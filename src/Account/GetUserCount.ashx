<%@ WebHandler Language="C#" CodeBehind="GetUserCount.ashx.cs" Class="人力资源管理.Account.GetUserCount" %>
