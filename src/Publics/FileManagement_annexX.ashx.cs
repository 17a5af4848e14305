/*
 * Clears one pair of columns on a single record after the login and permission checks pass. Table,
 * field and key names come encrypted in the query string, and the key value comes from
 * Session["keyValue"]. The matching row is loaded, the field and the column named field plus "_"
 * are set to DBNull, and the change is written back through an adapter with generated commands.
 * Any failure sends the browser back one page.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI; 

namespace 人力资源管理
{
    /// <summary>
    /// Summary description for FileManagement_annexX
    /// 
    /// 用途：作用于FileManagement_annex.aspx下，删除附件,同时删除数据库相关数据
    /// </summary>
    public class FileDeleteX : IHttpHandler, IRequiresSessionState
    {
        DataTable 主表 = new DataTable();
        SqlDataAdapter 数据适配器;
        SqlConnection 数据连接;
        SqlCommandBuilder scb;  //自动生成update的SQL语句，必须加上表的主键

        public void ProcessRequest(HttpContext context)
        {
            if (context.Session["login"] == null || context.Session["login"].ToString() != "true")
            {
                context.Response.Write("<script>top.location.href='../Default.aspx';</script>");
                context.Response.End();
            }
            else if (!系统.权限检查(context.Session["pageTitle"].ToString(),
                context.Session["username"].ToString(), context.Session["userclass"].ToString()))
            {
                context.Response.Write("<script>alert('缺少访问权限 ！（请联系管理员）');</script>");
                context.Response.Write("<script>history.go(-1);</script>");
                context.Response.End();
            }
            else
            {
                //解密表、字段、键字段

                //当前表
                string 表 =  context.Request.QueryString["Table"].ToString();
                // "_" in each parameter is turned back into "+" before decoding; the same is done
                // for the field and key below.
                表 = 系统.解密(表.Replace("_", "+"));

                //字段名
                string 字段 = context.Request.QueryString["Field"].ToString();
                字段 = 系统.解密(字段.Replace("_", "+"));

                //键字段
                string 键 = context.Request.QueryString["Key"].ToString();
                键 = 系统.解密(键.Replace("_", "+"));

                //编码
                string 编码 = context.Session["keyValue"].ToString();

                // A builder with no adapter is used only to quote the decoded names as bracketed
                // identifiers. The key value itself goes in as parameter @编码, and selecting the
                // key column lets scb build the update.
                SqlCommandBuilder 标识符 = new SqlCommandBuilder();  //表名、字段名作为标识符加括号
                string 查询 = "SELECT " + 标识符.QuoteIdentifier(键) + "," + 标识符.QuoteIdentifier(字段) + "," + 标识符.QuoteIdentifier(字段 + "_") + " FROM " + 标识符.QuoteIdentifier(表) + " WHERE " + 标识符.QuoteIdentifier(键) + "=@编码"; 
                数据连接 = new SqlConnection(ConfigurationManager.ConnectionStrings["默认连接_3Q516YHW2"].ConnectionString);
                数据适配器 = new SqlDataAdapter();
                数据适配器.SelectCommand = new SqlCommand(查询, 数据连接);
                数据适配器.SelectCommand.Parameters.AddWithValue("@编码", 编码);
                scb = new SqlCommandBuilder(数据适配器);

                try
                {
                    数据连接.Open();  //打开数据库连接
                    数据适配器.Fill(主表);
                    // Rows[0] takes the first matching row; if nothing matches, indexing throws
                    // and the catch sends the browser back.
                    主表.Rows[0][字段] = System.DBNull.Value;
                    主表.Rows[0][字段 + "_"] = System.DBNull.Value;
                    数据适配器.Update(主表);
                }
                catch
                {
                    context.Response.Write("<script>history.go(-1);</script>");
                }
                finally
                {
                    // The connection is closed whether or not the update succeeded.
                    数据连接.Close();  //关闭数据连接
                }
            }
        }

        public bool IsReusable
        {
            get
            {
                // Instances are not reused, so the 主表 field starts empty on every request.
                return false;
            }
        }
    }
}
