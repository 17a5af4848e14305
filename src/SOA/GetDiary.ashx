<%@ WebHandler Language="C#" CodeBehind="GetDiary.cs" Class="人力资源管理.SOA.GetDiary" %>
