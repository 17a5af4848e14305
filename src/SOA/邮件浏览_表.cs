/*
 * A DataTable that fills itself with one page of a query's rows. 打开 derives a count query from the
 * given SQL, runs it to set rowCount and pageCount, resolves the page number, then fills the table
 * with that page. page and pageSize must be set before the call; the outcome is left in count and
 * sqlError.
 */
using System;
using System.Data;
using System.Configuration;

namespace 人力资源管理.SOA
{
    public class 邮件浏览_表 : System.Data.DataTable
    {
        public int page = 0;
        public int count = -1;
        public string sqlError = "";
        public int pageSize = 10;
        public double rowCount;
        public int pageCount;
        public string sqlCount;

        private System.Data.SqlClient.SqlCommand sqlCmd = new System.Data.SqlClient.SqlCommand();
        private System.Data.SqlClient.SqlDataAdapter 数据适配器;
        private System.Data.SqlClient.SqlConnection 数据连接;

        // 分页打开邮件列表，page < 0 表示最后一页
        public int 打开(string sql)
        {
            sqlCount = sql;
            if (sql.ToLower().IndexOf(" order by ") >= 0)
            {
                sqlCount = sql.Substring(0, sql.ToLower().IndexOf(" order by "));
            }
            // Everything from the first ' from ' onward is kept: 'select a from t where x=1 order
            // by a' becomes 'select count(*) from t where x=1'. Cutting off the order by only
            // removes the tail, so the index taken from sql still fits sqlCount.
            sqlCount = "select count(*) " + sqlCount.Substring(sql.ToLower().IndexOf(" from "));

            数据连接 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["默认连接_3Q516YHW2"].ConnectionString);
            数据适配器 = new System.Data.SqlClient.SqlDataAdapter();
            数据适配器.SelectCommand = new System.Data.SqlClient.SqlCommand(sql, 数据连接);

            try
            {
                数据连接.Open();
                sqlCmd.Connection = 数据连接;
                sqlCmd.CommandText = sqlCount;
                rowCount = (int)sqlCmd.ExecuteScalar();
                // rowCount is a double, so the division is not truncated: 25 rows at 10 per page
                // give Ceiling(2.5) = 3 pages.
                pageCount = (int)Math.Ceiling(rowCount / pageSize);
                if (page < 0) page = pageCount - 1;
                // With no rows pageCount is 0, so a last-page request would give -1; this clamps
                // it to 0.
                if (page < 0) page = 0;
                Clear();
                count = 数据适配器.Fill(page * pageSize, pageSize, this);
                sqlError = "";
            }
            catch (Exception oErr)
            {
                // count -1 marks a failed load; the message keeps its line breaks only as a
                // literal \n.
                count = -1;
                sqlError = oErr.Message.Replace("\r", "").Replace("\n", "\\n");
            }
            finally
            {
                数据连接.Close();
            }
            return count;
        }
    }
}
