<%@ WebHandler Language="C#" CodeBehind="GetMailCount.cs" Class="人力资源管理.SOA.GetMailCount" %>
