/*
 * Handler that tells the logged-in user how many mails in 系统_工作邮件 are addressed to them and are
 * still unread and undeleted, as a short Chinese message.
 */
using System.Configuration;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;

namespace 人力资源管理.SOA
{
    public class GetMailCount : IHttpHandler, IRequiresSessionState
    {
        public void ProcessRequest(HttpContext context)
        {
            if (context.Session["login"] == null || context.Session["login"].ToString() != "true") //检查是否登录
            {
                context.Response.Redirect("../Default.aspx");
                context.Response.End();
            }
            else
            {
                string userName = context.Session["username"].ToString();
                // isnull makes NULL flags count as 0, so rows never marked as read or deleted are
                // included.
                string strSql = "select count(*) from 系统_工作邮件 where 收件人=@username and isnull(查看标识,0)=0 and isnull(删除标识,0)=0";
                SqlConnection Connection = new SqlConnection(ConfigurationManager.ConnectionStrings["默认连接_3Q516YHW2"].ConnectionString);
                SqlCommand SqlCmd = new SqlCommand();
                SqlCmd.Parameters.AddWithValue("@username", userName);
                try
                {
                    Connection.Open();
                    SqlCmd.Connection = Connection;
                    SqlCmd.CommandText = strSql;
                    object obj = SqlCmd.ExecuteScalar();
                    Connection.Close();
                    if (obj == null)
                    { context.Response.Write(""); }
                    else
                    { context.Response.Write("您有 " + obj.ToString()+" 封新邮件"); }
                }
                catch
                {
                    Connection.Close();
                    // On a database error a single space is written instead of the message.
                    context.Response.Write(" ");
                }
            }
        }
        /// <summary>
        /// No fields are kept between requests, so the instance can be reused.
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
