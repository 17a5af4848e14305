/*
 * Tells a caller whether a user name is free, as plain text. The handler reads the username query
 * parameter and counts matching rows in 系统_用户 with a parameterized query. It then writes one of
 * two messages, or a single space if opening the connection or running the query throws.
 */
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Data.SqlClient;

namespace 人力资源管理.Account
{
    /// <summary>
    /// Summary description for GetUserCount
    /// 用于获取重复用户名的显示信息
    /// </summary>
    public class GetUserCount : IHttpHandler, IRequiresSessionState
    {

        public void ProcessRequest(HttpContext context)
        {
            string username = context.Request.QueryString["username"];
            username = HttpUtility.UrlDecode(username);

            //判断用户名称是否存在
            SqlConnection mycnn;
            SqlCommand mycmd = new SqlCommand();
            string sql;
            sql = "select count(*) from 系统_用户 where 用户名称=@用户名称";//检查用户名称是否存在
            // A missing username parameter is bound as an empty string, so the query still runs
            // and counts users whose name is empty.
            mycmd.Parameters.AddWithValue("@用户名称", username ?? "");
            mycnn = new SqlConnection(ConfigurationManager.ConnectionStrings["默认连接_3Q516YHW2"].ConnectionString);
            try
            {
                mycnn.Open();  //进行数据连接
                mycmd.Connection = mycnn;
                mycmd.CommandText = sql;
                object result = mycmd.ExecuteScalar();
                mycnn.Close();
                // count(*) returns an int, so the cast holds; zero matching rows is the only case
                // reported as available.
                if (result == null || (int)result == 0)
                {
                    context.Response.Write("用户名可用");
                }
                else
                {
                    context.Response.Write("用户名已被注册");
                }
            }
            catch
            {
                mycnn.Close();
                context.Response.Write(" ");
                return;
            }                      
        }

        public bool IsReusable
        {
            get
            {
                return true;
            }
        }
    }
}
