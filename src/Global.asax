<%@ Application Language="C#" %>
<script runat="server">
// Mono 读 multipart 表单时把字段名按 Latin-1 解码（中文名成了乱码，文件与文本框都收不到）：
// 在页面读取之前按 UTF-8 补上正确的名字（人事档案修改、人事档案之工作简历 的照片上传）
void Application_PreRequestHandlerExecute(object sender, EventArgs e)
{
  if ((Request.ContentType ?? "").StartsWith("multipart/form-data"))
  {
    System.Text.Encoding latin1 = System.Text.Encoding.GetEncoding(28591);
    System.Reflection.BindingFlags 非公开 = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
    System.Reflection.PropertyInfo 只读 = typeof(System.Collections.Specialized.NameObjectCollectionBase).GetProperty("IsReadOnly", 非公开);
    只读.SetValue(Request.Form, false, null);
    foreach (string k in Request.Form.AllKeys)
      if (k != null && k != System.Text.Encoding.UTF8.GetString(latin1.GetBytes(k)))
        foreach (string v in Request.Form.GetValues(k)) Request.Form.Add(System.Text.Encoding.UTF8.GetString(latin1.GetBytes(k)), v);
    只读.SetValue(Request.Form, true, null);
    System.Reflection.MethodInfo 加入 = typeof(System.Collections.Specialized.NameObjectCollectionBase).GetMethod("BaseAdd", 非公开);
    foreach (string k in Request.Files.AllKeys)
      if (k != System.Text.Encoding.UTF8.GetString(latin1.GetBytes(k)))
        加入.Invoke(Request.Files, new object[] { System.Text.Encoding.UTF8.GetString(latin1.GetBytes(k)), Request.Files[k] });
  }
}

// Mono 下，登录页在 try/catch/finally 中调用的 Response.Redirect 会在线程上留下未复位的中止请求，
// 之后同一线程上的请求会在任意位置被中止（HTTP 500 "Unable to reset abort"）：请求结束时复位它
void Application_EndRequest(object sender, EventArgs e)
{
  if ((System.Threading.Thread.CurrentThread.ThreadState & System.Threading.ThreadState.AbortRequested) != 0)
    System.Threading.Thread.ResetAbort();
}
</script>
