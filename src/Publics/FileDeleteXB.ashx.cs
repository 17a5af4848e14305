/*
 * Sets one column, and its companion column with the same name plus a trailing underscore, to NULL
 * in a single row chosen by key. The table, column, key column and key value all arrive encrypted
 * in the query string. The handler needs the login flag in Session and a pass from 系统.权限检查 for the
 * page title that a page left in Session["pageTitle"]. The row is selected, changed in memory and
 * written back through a SqlCommandBuilder attached to the same adapter.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Configuration;

namespace 人力资源管理
{
    public class FileDeleteXB : IHttpHandler, IRequiresSessionState
    {
        DataTable 主表 = new DataTable();//数据集

        private SqlCommandBuilder scb;
        private SqlDataAdapter 数据适配器;
        private SqlConnection 数据连接;

        public void ProcessRequest(System.Web.HttpContext context)
        {
            if (context.Session["login"] == null || context.Session["login"].ToString() != "true")
            {
                context.Response.Write("<script>top.location.href='../Default.aspx';</script>");
                context.Response.End();
                return;
            }

            if (!系统.权限检查(context.Session["pageTitle"].ToString(), context.Session["username"].ToString(), context.Session["userclass"].ToString()))
            {
                context.Response.Write("<script>alert('缺少访问权限 ！（请联系管理员）');</script>");
                context.Response.Write("<script>history.go(-1);</script>");
                context.Response.End();
                return;
            }

            string Table = context.Request.QueryString["Table"].ToString();
            // Encrypted values travel with "+" written as "_" (see 加密 in 人事档案查询), so the swap back
            // has to come before 系统.解密.
            Table = 系统.解密(Table.Replace("_", "+"));
            string Field = context.Request.QueryString["Field"].ToString();
            Field = 系统.解密(Field.Replace("_", "+"));
            string Key = context.Request.QueryString["Key"].ToString();
            Key = 系统.解密(Key.Replace("_", "+"));
            string keyValue = context.Request.QueryString["keyValue"].ToString();
            keyValue = 系统.解密(keyValue.Replace("_", "+"));

            SqlCommandBuilder 标识符 = new SqlCommandBuilder();
            string qKey = 标识符.QuoteIdentifier(Key);
            string qField = 标识符.QuoteIdentifier(Field);
            // QuoteIdentifier puts brackets round each name and doubles any "]" in it. For Field X
            // the query reads [X] and [X_], while the key value goes in as the @keyValue
            // parameter.
            string qField_ = 标识符.QuoteIdentifier(Field + "_");
            string qTable = 标识符.QuoteIdentifier(Table);

            string sql = "SELECT " + qKey + "," + qField + "," + qField_ + " FROM " + qTable + " WHERE " + qKey + "=@keyValue";

            string 连接 = ConfigurationManager.ConnectionStrings["默认连接_3Q516YHW2"].ConnectionString;
            数据连接 = new SqlConnection(连接);
            数据适配器 = new SqlDataAdapter();
            数据适配器.SelectCommand = new SqlCommand(sql, 数据连接);
            数据适配器.SelectCommand.Parameters.AddWithValue("@keyValue", keyValue);
            // The builder derives the UPDATE used below from this select, which needs the key
            // column to be a primary or unique key of the table.
            scb = new SqlCommandBuilder(数据适配器);
            try
            {
                数据连接.Open();
                数据适配器.Fill(主表);
                // When the key matches no row, Rows[0] throws and the catch sends the browser back
                // a page.
                主表.Rows[0][Field] = DBNull.Value; //删除图片
                主表.Rows[0][Field + "_"] = DBNull.Value;
                数据适配器.Update(主表);
            }
            catch
            {
                context.Response.Write("<script>history.go(-1);</script>");
            }
            finally
            {
                数据连接.Close();
            }
        }

        public bool IsReusable
        {
            get
            {
                return false;
            }
        }
    }
}
