/*
 * A DataTable that loads a slice of mail rows for one user and counts pages of mail. 打开 runs the
 * caller's query with @username bound and fills pageSize records, starting at record index page.
 * When pageSize is 1, it marks the single loaded row as read by setting 查看标识 to 1 and writing it
 * back. 计数 counts every row with a non-empty 收件人 and divides that into pages.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace 人力资源管理.SOA
{
    public class 邮件查看_表 : System.Data.DataTable
    {
        /// <summary>
        /// Used as a zero-based record offset, not a page number; page 20 with pageSize 10 fills
        /// records 20 to 29.
        /// </summary>
        public int page = 0;
        public int count = -1;
        public string sqlError = "";
        public int pageSize = 1;
        public double rowCount;
        public int pageCount;
        public string sqlCount;

        private System.Data.SqlClient.SqlCommand sqlCmd = new System.Data.SqlClient.SqlCommand();
        private System.Data.SqlClient.SqlCommandBuilder scb;
        private System.Data.SqlClient.SqlDataAdapter 数据适配器;
        private System.Data.SqlClient.SqlConnection 数据连接;

        public int 打开(string sql, string 用户名称)
        {
            数据连接 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["默认连接_3Q516YHW2"].ConnectionString);
            数据适配器 = new System.Data.SqlClient.SqlDataAdapter();
            数据适配器.SelectCommand = new System.Data.SqlClient.SqlCommand(sql, 数据连接);
            数据适配器.SelectCommand.Parameters.AddWithValue("@username", 用户名称);
            scb = new System.Data.SqlClient.SqlCommandBuilder(数据适配器);

            try
            {
                数据连接.Open();
                Clear();
                count = this.数据适配器.Fill(page, pageSize, this);
                if (pageSize == 1)
                {
                    // The write-back needs the query to return a key column so that the
                    // SqlCommandBuilder can generate the UPDATE. An empty slice makes Rows[0]
                    // throw, and the catch sets count to -1.
                    Rows[0]["查看标识"] = 1;
                    数据适配器.Update(this);
                }
                数据连接.Close();
                // Computed from the rows in this slice only; with pageSize 10 and 7 rows loaded,
                // ceil(0.7) gives 1.
                pageCount = (int)Math.Ceiling((Double)count / pageSize);
            }
            catch
            {
                count = -1;
            }
            finally
            {
                数据连接.Close();
            }
            return count;
        }
        public int 计数()
        {

            // isnull(收件人,'') != '' excludes both NULL and empty 收件人, and the count is not limited
            // to one user.
            sqlCount = "select count(*) from 系统_工作邮件 where isnull(收件人,'') != ''";

            数据连接 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["默认连接_3Q516YHW2"].ConnectionString);
            数据适配器 = new System.Data.SqlClient.SqlDataAdapter();
            scb = new System.Data.SqlClient.SqlCommandBuilder(数据适配器);

            try
            {
                数据连接.Open();
                sqlCmd.Connection = 数据连接;
                sqlCmd.CommandText = sqlCount;
                object obj = sqlCmd.ExecuteScalar();
                数据连接.Close();
                if (obj != null)
                {
                    pageCount = (int)obj;
                    // For example, 23 rows with pageSize 10 give ceil(2.3) = 3 pages, and with the
                    // default pageSize of 1 the result is 23.
                    pageCount = (int)Math.Ceiling((Double)pageCount / pageSize);
                }
                else
                {
                    pageCount = -1;
                }
            }
            catch
            {
                pageCount = -1;
            }
            return pageCount;
        }
    }
}
