/*
 * Handler that returns, in an HTML response, the 日志 text stored in 系统_工作日志 for the logged-in user
 * and the date given in the date query value.
 */
using System;
using System.Configuration;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;

namespace 人力资源管理.SOA
{
    public class GetDiary : IHttpHandler, IRequiresSessionState
    {
        public void ProcessRequest(HttpContext context)
        {
            if (context.Session["login"] == null || context.Session["login"].ToString() != "true") //检查是否登录
            {
                context.Response.Write("<script>top.location.href='../Default.aspx';</script>");
                context.Response.End();
            }
            else
            {
                string strSql,dt = context.Request.QueryString["date"].ToString();
                // The Chinese date markers become dots and the day marker is dropped, so Y年M月D日 is
                // looked up as Y.M.D with no zero padding added.
                dt = dt.Replace("年", ".").Replace("月", ".").Replace("日", "");
                strSql = "select 日志 from 系统_工作日志 where 用户名称=@username and 日期=@date";
                SqlConnection Connection = new SqlConnection(ConfigurationManager.ConnectionStrings["默认连接_3Q516YHW2"].ConnectionString);
                SqlCommand  SqlCmd = new SqlCommand();
                SqlCmd.Parameters.AddWithValue("@username", Convert.ToString(context.Session["username"]));
                SqlCmd.Parameters.AddWithValue("@date", dt);
                try
                {
                    Connection.Open();
                    SqlCmd.Connection = Connection;
                    SqlCmd.CommandText = strSql;
                    object noteTemp = SqlCmd.ExecuteScalar();
                    Connection.Close();
                    context.Response.ContentType = "text/html";
                    // No matching row yields an empty body, and a NULL 日志 also prints empty
                    // because DBNull converts to an empty string.
                    if (noteTemp == null)
                    { context.Response.Write(""); }
                    else
                    { context.Response.Write(noteTemp.ToString()); }
                }
                catch
                { Connection.Close(); context.Response.Write("(访问失败)"); }
            }
        }
        /// <summary>
        /// The handler keeps no instance state, so one instance may serve many requests.
        /// </summary>
        public bool IsReusable
        {
            get
            {
                return true;
            }
        }
    }
}
