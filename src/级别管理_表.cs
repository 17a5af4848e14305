/*
 * DataTable subclass that loads SQL results into itself through the 默认连接_3Q516YHW2 connection
 * string and keeps paging state. 打开 loads one page of pagesize rows and sets rowCount and
 * pageCount. Its overload loads all rows or the first N, and 查询 adds rows without paging. 保存 and
 * 刷新 reuse the adapter left by the last 打开 or 查询, so one of those must run first. Most methods
 * return -1 on failure and also keep their result in count.
 */
using System;
using System.Linq;
using System.Data.SqlClient;
using System.Configuration;

namespace 人力资源管理
{
    public class 级别管理_表 : System.Data.DataTable
    {
        /// <summary>
        /// page is zero-based; pagesize is the number of rows per page.
        /// </summary>
        public int page = 0, pagesize = 10;
        public int count = -1;
        /// <summary>
        /// rowCount is a double so the page division below is not integer division.
        /// </summary>
        public double rowCount;
        public int pageCount;
        private SqlConnection 数据连接;
        private SqlDataAdapter 数据适配器;
        private SqlCommandBuilder scb;
        private SqlCommand sqlCmd = new SqlCommand();

        //打开
        public int 打开(string sql)
        {
            string cntSQL = sql;
            if (sql.ToLower().IndexOf(" order by ") >= 0)
            {
                cntSQL = sql.Substring(0, sql.ToLower().IndexOf(" order by "));
            }
            // Only the text from " from " onward is kept, so select a,b from T where x order by a
            // becomes select count(*) from T where x. The SQL must contain " from " with spaces,
            // or Substring throws before the try.
            cntSQL = "select count(*) " + cntSQL.Substring(sql.ToLower().IndexOf(" from "));
            数据连接 = new SqlConnection(ConfigurationManager.ConnectionStrings["默认连接_3Q516YHW2"].ConnectionString);
            数据适配器 = new SqlDataAdapter();
            数据适配器.SelectCommand = new SqlCommand(sql, 数据连接);
            scb = new SqlCommandBuilder(数据适配器);
            try
            {
                数据连接.Open();
                sqlCmd.Connection = 数据连接;
                sqlCmd.CommandText = cntSQL;
                object obj = sqlCmd.ExecuteScalar();
                if (obj != null)
                {
                    rowCount = (int)obj;
                    // 25 rows with pagesize 10 give 2.5, rounded up to 3 pages.
                    pageCount = (int)Math.Ceiling(rowCount / pagesize);
                }
                // A negative page selects the last page: page -1 with 3 pages becomes 2, and Fill
                // skips 20 rows and reads up to 10. With no rows the page falls back to 0.
                if (page < 0) page = pageCount - 1;
                if (page < 0) page = 0;
                this.Clear();
                count = 数据适配器.Fill(page * pagesize, pagesize, this);
            }
            catch
            {
                count = -1;
            }
            return count;
        }

        //打开方法的重载,提取全部( rowCount <= 0)或Top rowCount的记录 
        public int 打开(string sql, int rowCount)
        {
            数据连接 = new SqlConnection(ConfigurationManager.ConnectionStrings["默认连接_3Q516YHW2"].ConnectionString);
            数据适配器 = new SqlDataAdapter();
            数据适配器.SelectCommand = new SqlCommand(sql, 数据连接);
            scb = new SqlCommandBuilder(数据适配器);
            try
            {
                数据连接.Open();
                sqlCmd.Connection = 数据连接;
                this.Clear();
                // A rowCount of 0 or less loads everything; 5 loads at most the first five rows.
                if (rowCount <= 0)
                    count = 数据适配器.Fill(this);
                else
                    count = 数据适配器.Fill(0, rowCount, this);
            }
            catch
            {
                count = -1;
            }
            return count;
        }

        //查询
        public int 查询(string sql)
        {
            数据连接 = new SqlConnection(ConfigurationManager.ConnectionStrings["默认连接_3Q516YHW2"].ConnectionString);
            数据适配器 = new SqlDataAdapter();
            数据适配器.SelectCommand = new SqlCommand(sql, 数据连接);
            try
            {
                数据连接.Open();
                // The table is not cleared first, so these rows are loaded on top of any already
                // present.
                count = 数据适配器.Fill(this);
            }
            catch
            {
                count = -1;
            }
            return count;
        }

        //删除
        public int 删除(string sql)
        {
            数据连接 = new SqlConnection(ConfigurationManager.ConnectionStrings["默认连接_3Q516YHW2"].ConnectionString);
            try
            {
                数据连接.Open();
                sqlCmd.Connection = 数据连接;
                sqlCmd.CommandText = sql;
                sqlCmd.ExecuteNonQuery();
                // count is set to 1 whatever number of rows the command affected.
                count = 1;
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

        //更改
        public int 更新(string sql)
        {
            数据连接 = new SqlConnection(ConfigurationManager.ConnectionStrings["默认连接_3Q516YHW2"].ConnectionString);
            try
            {
                数据连接.Open();
                sqlCmd.Connection = 数据连接;
                sqlCmd.CommandText = sql;
                sqlCmd.ExecuteNonQuery();
                count = 1;
            }
            catch
            {
                count = -1;
            }
            return count;
        }

        //保存
        public int 保存()
        {
            try
            {
                // Update relies on the command builder attached in 打开; an adapter made by 查询 has
                // no builder attached.
                count = 数据适配器.Update(this);
                return count;
            }
            catch
            {
                return -1;
            }
        }

        //关闭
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

        //刷新(根据已改变的查询条件)
        public int 刷新(string cSql)
        {
            // Reuses the current adapter with new select text and the same page window; rowCount
            // and pageCount are not recomputed.
            数据适配器.SelectCommand.CommandText = cSql;
            this.Clear();
            try
            {
                count = 数据适配器.Fill(page * pagesize, pagesize, this);
            }
            catch
            {
                count = -1;
            }
            return count;
        }
    }
}
