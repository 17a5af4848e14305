/*
 * Provides a read-only paged DataTable: it has no 保存 or 删除 and attaches no command builder. 打开
 * counts the matching rows, works out pageCount, and fills either the current page or, when
 * pagesize is negative, every row. Each loading method closes its connection in a finally block,
 * so no connection stays open between calls.
 */
namespace 人力资源管理
{
    using System;
    using System.Configuration;
    using System.Data;
    using System.Data.SqlClient;

    public class 员工工资查询_表 : DataTable
    {
        private SqlConnection 数据连接;
        private SqlDataAdapter 数据适配器;
        public int count = -1;
        public int page = 0;
        public int pageCount;
        /// <summary>
        /// One row per page by default; a negative value makes 打开 load all rows.
        /// </summary>
        public int pagesize = 1;
        public double rowCount;
        public string sqlCount;
        private SqlCommand sqlCmd = new SqlCommand();

        public int 打开(string sql)
        {
            this.sqlCount = sql;
            if (sql.ToLower().IndexOf(" order by ") >= 0)
            {
                this.sqlCount = sql.Substring(0, sql.ToLower().IndexOf(" order by "));
            }
            // The " from " index is looked up in sql; it is the same index in sqlCount because
            // only the tail from " order by " was cut.
            this.sqlCount = "select count(*) " + this.sqlCount.Substring(sql.ToLower().IndexOf(" from "));
            this.数据连接 = new SqlConnection(ConfigurationManager.ConnectionStrings["默认连接_3Q516YHW2"].ConnectionString);
            this.数据适配器 = new SqlDataAdapter();
            this.数据适配器.SelectCommand = new SqlCommand(sql, this.数据连接);
            try
            {
                this.数据连接.Open();
                this.sqlCmd.Connection = this.数据连接;
                this.sqlCmd.CommandText = this.sqlCount;
                object obj = this.sqlCmd.ExecuteScalar();
                if (obj != null)
                {
                    this.rowCount = (int) obj;
                    // With pagesize -1 and 5 rows, the division gives -5 pages; the fill below
                    // ignores page in that case.
                    this.pageCount = (int) Math.Ceiling(this.rowCount / this.pagesize);
                    if (this.page < 0)
                    {
                        this.page = this.pageCount - 1;
                    }
                    if (this.page < 0)
                    {
                        this.page = 0;
                    }
                }
                base.Clear();
                // A negative pagesize turns paging off, and every row is loaded.
                if (this.pagesize < 0)
                {
                    this.count = this.数据适配器.Fill(this);
                }
                else
                {
                    this.count = this.数据适配器.Fill(this.page * this.pagesize, this.pagesize, new DataTable[] { this });
                }
            }
            catch
            {
                this.count = -1;
            }
            finally
            {
                // Closed on every path; nothing in this class writes through the adapter
                // afterwards.
                this.数据连接.Close();
            }
            return this.count;
        }

        /// <summary>
        /// Loads the first rowCount rows, or every row when rowCount is negative.
        /// </summary>
        public int 打开(string sql, int rowCount)
        {
            this.数据连接 = new SqlConnection(ConfigurationManager.ConnectionStrings["默认连接_3Q516YHW2"].ConnectionString);
            this.数据适配器 = new SqlDataAdapter();
            this.数据适配器.SelectCommand = new SqlCommand(sql, this.数据连接);
            try
            {
                this.数据连接.Open();
                this.sqlCmd.Connection = this.数据连接;
                base.Clear();
                if (rowCount < 0)
                {
                    this.count = this.数据适配器.Fill(this);
                }
                else
                {
                    this.count = this.数据适配器.Fill(0, rowCount, new DataTable[] { this });
                }
            }
            catch
            {
                this.count = -1;
            }
            finally
            {
                this.数据连接.Close();
            }
            return this.count;
        }

        /// <summary>
        /// Appends every row returned by sql to the table without clearing it first.
        /// </summary>
        public int 查询(string sql)
        {
            this.数据连接 = new SqlConnection(ConfigurationManager.ConnectionStrings["默认连接_3Q516YHW2"].ConnectionString);
            this.数据适配器 = new SqlDataAdapter();
            this.数据适配器.SelectCommand = new SqlCommand(sql, this.数据连接);
            try
            {
                this.数据连接.Open();
                this.count = this.数据适配器.Fill(this);
            }
            catch
            {
                this.count = -1;
            }
            finally
            {
                this.数据连接.Close();
            }
            return this.count;
        }

        public int 关闭()
        {
            try
            {
                this.数据连接.Close();
                return 0;
            }
            catch
            {
                return -1;
            }
        }

        /// <summary>
        /// Runs new SQL on the adapter from the last 打开 or 查询 and reloads the current page. Fill
        /// opens the closed connection itself and closes it again.
        /// </summary>
        public int 刷新(string cSql)
        {
            this.数据适配器.SelectCommand.CommandText = cSql;
            base.Clear();
            try
            {
                this.count = this.数据适配器.Fill(this.page * this.pagesize, this.pagesize, new DataTable[] { this });
            }
            catch
            {
                this.count = -1;
            }
            finally
            {
                this.数据连接.Close();
            }
            return this.count;
        }
    }
}
