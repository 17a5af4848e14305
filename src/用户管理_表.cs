/*
 * A paged DataTable on the same connection string, with ten rows per page by default, plus the
 * editing calls of the other wrappers. 打开 counts the rows, resolves page and fills one page
 * through an adapter with a SqlCommandBuilder attached. 保存 then sends changes made to those rows
 * back through that adapter. 删除 runs a non-query on a connection of its own and closes it.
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
    public class 用户管理_表 : System.Data.DataTable
    {
        //连接字符串
        private string 连接 = ConfigurationManager.ConnectionStrings["默认连接_3Q516YHW2"].ConnectionString;

        public double rowCount;
        public int pageCount;
        public string sqlCount;
        public int page = 0;
        /// <summary>
        /// With 10 rows per page, 25 rows give ceiling(2.5) = 3 pages. Page 2 then fills rows 21 to
        /// 25 and returns 5.
        /// </summary>
        public int pagesize = 10;
        public int count = -1;
        SqlCommand sqlCmd = new SqlCommand();
        private SqlCommandBuilder scb;
        private SqlDataAdapter 数据适配器;
        private SqlConnection 数据连接;
        
        //打开
        public int 打开(string sql)
        {
            sqlCount=sql;
            // Builds the count query as 人事档案查询_表 does: text from " order by " on is cut, and the
            // select list before " from " becomes count(*), so the query must contain " from ".
            if(sql.ToLower().IndexOf(" order by ")>=0)
            {
                sqlCount=sql.Substring(0,sql.ToLower().IndexOf(" order by "));
            }
            sqlCount = "select count(*) "+sqlCount.Substring(sql.ToLower().IndexOf(" from "));
            数据连接 = new SqlConnection(连接);
            数据适配器 = new SqlDataAdapter();
            数据适配器.SelectCommand = new SqlCommand(sql, 数据连接);
            // The builder is what lets 保存 write back, so 打开 has to be the last fill before 保存. 查询
            // replaces the adapter with one that has no builder.
            scb=new SqlCommandBuilder(数据适配器);
            try
            {
                数据连接.Open();
                sqlCmd.Connection = 数据连接;
                sqlCmd.CommandText = sqlCount;
                object Val = sqlCmd.ExecuteScalar();
                if(Val!=null)
                {
                    rowCount=(int)Val;
                    pageCount=(int)System.Math.Ceiling(rowCount/pagesize);
                    // A negative page means the last page. With no rows, pageCount is 0, so the
                    // first check gives -1 and the second sets 0.
                    if(page<0) page=pageCount-1;
                    if(page<0) page=0;
                }
                this.Clear();
                this.count = 数据适配器.Fill(page * pagesize, pagesize, this);
            }
            catch
            {
                // There is no finally here, so the connection stays open after both success and
                // failure until 关闭 is called.
                this.count = -1;
            }
            return count;
        }

        /// <summary>
        /// Fills the first rowCount rows, where the parameter hides the field of the same name.
        /// page and pageCount are not touched.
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
                // There is no Clear first and no Close, so rows accumulate across calls and the
                // connection waits for 关闭.
                this.count = 数据适配器.Fill(this);
            }
            catch
            {
                this.count = -1;
            }
            return count;
        }

        //执行sql语句
        public int 删除(string sql)
        {
            // This replaces the 数据连接 field, so afterwards 关闭 reaches this connection, not one left
            // open by 打开.
            数据连接 = new SqlConnection(连接);
            try
            {
                数据连接.Open();
                sqlCmd.Connection = 数据连接;
                sqlCmd.CommandText = sql; //设置命令文本（T-SQL语句或存储过程）   
                sqlCmd.ExecuteNonQuery();  //执行返回货影响行数
                // 1 is set whatever ExecuteNonQuery reports, so the result shows only success or
                // failure.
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

        //一次更新所有行
        public int 保存()
        {
            try
            {
                // Does not close the connection; call 关闭 afterwards.
                this.count = 数据适配器.Update(this);
                return count;
            }
            catch
            {
                return -1;
            }
        }

        //关闭所有连接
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

        //刷新数据绑定
        public int 刷新(string cSql)
        {
            数据适配器.SelectCommand.CommandText = cSql;
            this.Clear();
            try
            {
                // Reuses the stored page and pagesize without a new count, so pageCount stays as
                // 打开 left it. Fill opens and closes the connection itself only when it finds it
                // closed.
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
