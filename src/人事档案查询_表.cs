/*
 * A DataTable that loads one page of a query at a time. 打开 first runs a count(*) form of the query
 * to work out pageCount, turns a negative page into the last page, and then fills only the current
 * page's rows. The caller sets page and pagesize before 打开 and reads rowCount and pageCount
 * afterwards; 人事档案查询 uses it with pagesize 1. The second 打开 overload fills the first N rows, 查询
 * fills everything, and 刷新 reruns the stored adapter at the current page.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace 人力资源管理
{
    public class 人事档案查询_表 : System.Data.DataTable
    {
        //连接字符串
        private string 连接 = ConfigurationManager.ConnectionStrings["默认连接_3Q516YHW2"].ConnectionString;

        public double rowCount;
        public int pageCount;
        public string sqlCount;
        private SqlCommandBuilder scb;
        private SqlDataAdapter 数据适配器;
        private SqlConnection 数据连接;

        public int page = 0;
        public int pagesize = 1;
        public int count = -1;
        SqlCommand sqlCmd = new SqlCommand();

        //打开
        public int 打开(string sql)
        {
            // Builds the count query by cutting everything from " order by " on and replacing the
            // select list. "SELECT * FROM T WHERE x ORDER BY y" becomes "select count(*)  FROM T
            // WHERE x", so the query has to contain " from ".
            sqlCount = sql;
            if (sql.ToLower().IndexOf(" order by ") >= 0)
            {
                sqlCount = sql.Substring(0, sql.ToLower().IndexOf(" order by "));
            }
            // The index comes from sql, not sqlCount. The two agree whenever " from " comes before
            // " order by ", because the cut above only removes text after it.
            sqlCount = "select count(*) " + sqlCount.Substring(sql.ToLower().IndexOf(" from "));
            数据连接 = new SqlConnection(连接);
            数据适配器 = new SqlDataAdapter();
            数据适配器.SelectCommand = new SqlCommand(sql, 数据连接);
            scb = new SqlCommandBuilder(数据适配器);
            try
            {
                数据连接.Open();
                sqlCmd.Connection = 数据连接;
                sqlCmd.CommandText = sqlCount;
                object Val = sqlCmd.ExecuteScalar();
                if (Val != null)
                {
                    rowCount = (int)Val;
                    // rowCount is a double, so the division is not truncated: 3 rows at pagesize 2
                    // gives ceiling(1.5) = 2 pages. With 0 rows, pageCount is 0, so a negative
                    // page first becomes -1 and the next line sets it to 0.
                    pageCount = (int)System.Math.Ceiling(rowCount / pagesize);
                    if (page < 0) page = pageCount - 1;
                    if (page < 0) page = 0;
                }
                this.Clear();
                // Fill skips page * pagesize rows on the client and keeps the next pagesize rows.
                // For example, page 2 at pagesize 1 returns only the third row.
                this.count = 数据适配器.Fill(page * pagesize, pagesize, this);
            }
            catch
            {
                this.count = -1;
            }
            finally
            {
                数据连接.Close();
            }
            return count;
        }

        /// <summary>
        /// The rowCount parameter hides the field of the same name, and page, pageCount and the
        /// field keep their values. The connection stays open until 关闭.
        /// </summary>
        public int 打开(string sql, int rowCount)
        {
            数据连接 = new SqlConnection(连接);
            数据适配器 = new SqlDataAdapter();
            数据适配器.SelectCommand = new SqlCommand(sql, 数据连接);
            scb = new SqlCommandBuilder(数据适配器);
            try
            {
                数据连接.Open();
                sqlCmd.Connection = 数据连接;
                this.Clear();
                this.count = 数据适配器.Fill(0, rowCount, this);
            }
            catch
            {
                this.count = -1;
            }
            return count;
        }

        //查询
        public int 查询(string sql)
        {
            数据连接 = new SqlConnection(连接);
            数据适配器 = new SqlDataAdapter();
            数据适配器.SelectCommand = new SqlCommand(sql, 数据连接);
            try
            {
                数据连接.Open();
                // There is no Clear here, so these rows add to whatever the table already holds.
                this.count = 数据适配器.Fill(this);
            }
            catch
            {
                this.count = -1;
            }
            finally
            {
                数据连接.Close();
            }
            return count;
        }

        //关闭连接
        public int 关闭()
        {
            try
            {
                数据连接.Close();
                return 0;
            }
            catch
            {
                return -1;
            }
        }

        //刷新
        public int 刷新(string cSql)
        {
            数据适配器.SelectCommand.CommandText = cSql;
            this.Clear();
            try
            {
                // Uses the stored page and pagesize without a fresh count, so pageCount keeps the
                // value from the last 打开.
                this.count = 数据适配器.Fill(page * pagesize, pagesize, this);
            }
            catch
            {
                this.count = -1;
            }
            finally
            {
                数据连接.Close();
            }
            return count;
        }
    }
}
