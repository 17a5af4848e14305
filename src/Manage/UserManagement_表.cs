/*
 * A DataTable that loads rows from SQL Server a page at a time and writes edits back. Both 打开
 * overloads build a fresh connection, adapter and SqlCommandBuilder and fill this table, so 保存 can
 * later send changes through that adapter; 查询 fills without a builder. Callers set page and
 * pagesize before the paged 打开, which fills in rowCount, pageCount and count. The loaders leave
 * their connection open, so callers follow with 关闭, while 删除 closes its own.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Web.UI;

namespace 人力资源管理 
{
public class UserManagement_表 : DataTable {
        string 连接 = ConfigurationManager.ConnectionStrings["默认连接_3Q516YHW2"].ConnectionString;
        public int page = 0;        //当前页码
        public int pagesize = 10;   //每页行数
        /// <summary>
        /// Holds the result of the last fill or delete; -1 after any failure.
        /// </summary>
        public int count = -1;      //连接状态
        public double rowCount;     //记录数
        public int pageCount;       //页码数
        public string sqlCount;     //统计总记录数
        //定义其它控件
        SqlDataAdapter 数据适配器;
        SqlCommand sqlCmd = new System.Data.SqlClient.SqlCommand();
        SqlConnection 数据连接;
        SqlCommandBuilder scb;  //自动生成update的SQL语句，必须加上表的主键

        //--------------------------- 打开表分页显示函数 ----------------------------//
        public int 打开(string sql) {
            //设置数据库连接参数
            sqlCount = sql;
            // The count query is the select with any " order by " tail removed and the column list
            // replaced by count(*). For example, "SELECT * FROM T WHERE a=1 order by b" becomes
            // "select count(*) FROM T WHERE a=1".
            if (sql.ToLower().IndexOf(" order by ") >= 0)
            {
                sqlCount = sql.Substring(0, sql.ToLower().IndexOf(" order by "));
            }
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

                object obj = sqlCmd.ExecuteScalar();
                if (obj != null)
                {
                    //取记录行数
                    rowCount = (int)obj;
                    //取总页数
                    pageCount = (int)System.Math.Ceiling(rowCount / pagesize);
                    //最后一页
                    if (page < 0) page = pageCount - 1;
                    // With no rows, pageCount is 0, so a page of -1 resolves to -1 and is clamped
                    // here to 0.
                    if (page < 0) page = 0;
                }
                //取数据集
                this.Clear();
                // Fill skips page*pagesize records and adds at most pagesize; for example, page 2
                // at size 10 loads the 21st to 30th rows.
                this.count = 数据适配器.Fill(page * pagesize, pagesize, this);
            }
            catch
            {
                this.count = -1;
            } 
            return count;
        }
        //--------------------------- 打开单表显示函数 ---------------------------//
        public int 打开(string sql, int rowCount) {
            //设置数据库连接参数
            数据连接 = new SqlConnection(连接);
            数据适配器 = new SqlDataAdapter();
            数据适配器.SelectCommand = new SqlCommand(sql, 数据连接);
            scb = new SqlCommandBuilder(数据适配器);
            try
            {
                数据连接.Open();
                sqlCmd.Connection = 数据连接;
                this.Clear();
                // Loads at most rowCount rows from the start and leaves the paging fields alone;
                // the parameter hides the rowCount field of the same name.
                this.count = 数据适配器.Fill(0, rowCount, this);
            }
            catch
            {
                this.count = -1;
            }

            return count;
        }        
       //----------------------------- 查询(只显示不可修改)函数 ----------------------------//
        public int 查询(string sql)  
        {
            数据连接 = new SqlConnection(连接);
            数据适配器 = new SqlDataAdapter();
            // This adapter has no command builder, so it cannot generate commands for changed
            // rows, and a later 保存 would go through it.
            数据适配器.SelectCommand = new SqlCommand(sql, 数据连接);
            try
            {
                数据连接.Open();
                this.count = 数据适配器.Fill(this);
            }
            catch
            {
                this.count = -1;
            }
            return count;
        }
        //---------------------------- 删除函数 ----------------------------//
        public int 删除(string sql)  //主要用于 删除 的删除 
        { 
                数据连接 = new SqlConnection(连接);
                try
                {
                    数据连接.Open();
                    sqlCmd.Connection = 数据连接;
                    sqlCmd.CommandText = sql;
                    // Runs any non-query statement and reports 1 on success, whatever the number
                    // of rows affected.
                    sqlCmd.ExecuteNonQuery();
                    this.count = 1; 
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
        
        //----------------------------- 更新保存函数 ----------------------------//
        public int 保存() {
                //更改已经打开的库数据
                try
                {
                    // Update sends this table's added, changed and deleted rows through the
                    // commands built by scb and returns the number of rows affected; any exception
                    // becomes -1.
                    count = 数据适配器.Update(this);
                    return count;
                }
                catch
                {
                    return -1;
                }
        }

        //----------------------------- 关闭函数 ----------------------------//
        public int 关闭() {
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

        //---------------------------- 刷新函数 ----------------------------//
        public int 刷新(string cSql) {
            // Reuses the adapter from the last load and the current page without recounting, so 打开
            // or 查询 must have run first.
            数据适配器.SelectCommand.CommandText  = cSql;
            this.Clear();
            try
            {
                this.count = 数据适配器.Fill(page * pagesize, pagesize, this);
            }
            catch
            {
                this.count = -1;
            }
            return count;
        }
    }
}
