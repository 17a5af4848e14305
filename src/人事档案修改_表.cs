/*
 * Provides a paged, updatable DataTable that defaults to one row per page and reads its connection
 * string from configuration on every call. 打开 counts the matching rows and fills the current page,
 * keeping the connection open with a command builder attached, so 保存 can write edits back before
 * 关闭 closes it. When 保存 or 删除 fails, the error text is kept in sqlError, flattened onto one line.
 */
namespace 人力资源管理
{
    using System;
    using System.Configuration;
    using System.Data;
    using System.Data.SqlClient;

    public class 人事档案修改_表 : DataTable
    {
        private SqlConnection 数据连接;
        private SqlDataAdapter 数据适配器;
        public int count = -1;
        public int page = 0;
        public int pageCount;
        /// <summary>
        /// With one row per page, page is also the index of the row shown: page 4 loads the fifth
        /// row.
        /// </summary>
        public int pagesize = 1;
        public double rowCount;
        private SqlCommandBuilder scb;
        public string sqlCount;
        /// <summary>
        /// Empty until 保存 or 删除 fails; then holds that exception's message.
        /// </summary>
        public string sqlError = "";
        private SqlCommand sqlCmd = new SqlCommand();

        /// <summary>
        /// Writes added, changed and deleted rows through the adapter and command builder from the
        /// last 打开. Returns the number of rows affected, or -1.
        /// </summary>
        public int 保存()
        {
            try
            {
                this.count = this.数据适配器.Update(this);
                return this.count;
            }
            catch (Exception exception)
            {
                // Carriage returns are removed and each line feed becomes the two characters
                // backslash and n, so a two-line message ends up on one line with a literal \n
                // between the parts.
                this.sqlError = exception.Message.ToString();
                this.sqlError = this.sqlError.Replace("\r", "");
                this.sqlError = this.sqlError.Replace("\n", @"\n");
                return -1;
            }
        }

        /// <summary>
        /// Runs sql as a non-query. Returns 1 on success whatever the row count, or -1 on failure
        /// with sqlError set.
        /// </summary>
        public int 删除(string sql)
        {
            this.数据连接 = new SqlConnection(ConfigurationManager.ConnectionStrings["默认连接_3Q516YHW2"].ConnectionString);
            try
            {
                this.数据连接.Open();
                this.sqlCmd.Connection = this.数据连接;
                this.sqlCmd.CommandText = sql;
                this.sqlCmd.ExecuteNonQuery();
                this.count = 1;
            }
            catch (Exception exception)
            {
                this.sqlError = exception.Message.ToString();
                this.sqlError = this.sqlError.Replace("\r", "");
                this.sqlError = this.sqlError.Replace("\n", @"\n");
                this.count = -1;
            }
            return this.count;
        }

        /// <summary>
        /// Derives the count query as the department table class does. Example: "select * from T
        /// where x=1 order by y" gives "select count(*)  from T where x=1", and with pagesize 1, 7
        /// matching rows make 7 pages.
        /// </summary>
        public int 打开(string sql)
        {
            this.sqlCount = sql;
            if (sql.ToLower().IndexOf(" order by ") >= 0)
            {
                this.sqlCount = sql.Substring(0, sql.ToLower().IndexOf(" order by "));
            }
            this.sqlCount = "select count(*) " + this.sqlCount.Substring(sql.ToLower().IndexOf(" from "));
            this.数据连接 = new SqlConnection(ConfigurationManager.ConnectionStrings["默认连接_3Q516YHW2"].ConnectionString);
            this.数据适配器 = new SqlDataAdapter();
            this.数据适配器.SelectCommand = new SqlCommand(sql, this.数据连接);
            this.scb = new SqlCommandBuilder(this.数据适配器);
            try
            {
                this.数据连接.Open();
                this.sqlCmd.Connection = this.数据连接;
                this.sqlCmd.CommandText = this.sqlCount;
                object obj = this.sqlCmd.ExecuteScalar();
                if (obj != null)
                {
                    this.rowCount = (int) obj;
                    this.pageCount = (int) Math.Ceiling(this.rowCount / this.pagesize);
                    // A negative page selects the last page. With no rows, pageCount is 0, this
                    // step gives -1, and the next check lifts it to 0.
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
                // Skips page * pagesize rows and takes pagesize; the connection stays open for 保存.
                this.count = this.数据适配器.Fill(this.page * this.pagesize, this.pagesize, new DataTable[] { this });
            }
            catch
            {
                this.count = -1;
            }
            return this.count;
        }

        /// <summary>
        /// Fills up to rowCount rows from the first, with no count query; page and pageCount are
        /// untouched.
        /// </summary>
        public int 打开(string sql, int rowCount)
        {
            this.数据连接 = new SqlConnection(ConfigurationManager.ConnectionStrings["默认连接_3Q516YHW2"].ConnectionString);
            this.数据适配器 = new SqlDataAdapter();
            this.数据适配器.SelectCommand = new SqlCommand(sql, this.数据连接);
            this.scb = new SqlCommandBuilder(this.数据适配器);
            try
            {
                this.数据连接.Open();
                this.sqlCmd.Connection = this.数据连接;
                base.Clear();
                this.count = this.数据适配器.Fill(0, rowCount, new DataTable[] { this });
            }
            catch
            {
                this.count = -1;
            }
            return this.count;
        }

        /// <summary>
        /// Fills every row, appending to any rows already present because nothing clears the table,
        /// and attaches no command builder.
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
            return this.count;
        }

        /// <summary>
        /// Closes the connection from the latest 打开, 删除 or 查询. Returns -1 if that throws, for
        /// instance when no connection has been created yet.
        /// </summary>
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
        /// Replaces the SQL of the existing adapter and reloads the current page. It needs a prior
        /// 打开 or 查询 and does not recount.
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
            return this.count;
        }
    }
}
