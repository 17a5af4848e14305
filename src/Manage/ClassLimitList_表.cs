/*
 * Wraps a DataTable around a SQL Server connection from the 默认连接_3Q516YHW2 connection string, so
 * that page code can load rows, change them in memory and write them back. 打开 fills the table
 * through an adapter with a SqlCommandBuilder attached, and 保存 later uses that builder to make its
 * write commands. 查询 fills through a new adapter that has no builder. 刷新 reruns whichever adapter
 * was set last with new SQL, and 删除 runs a single non-query statement on a connection of its own.
 * Failures caught inside the try blocks come back as -1.
 */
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
    public class ClassLimitList_表 : System.Data.DataTable
    {
        //连接字符串
        private string 连接 = ConfigurationManager.ConnectionStrings["默认连接_3Q516YHW2"].ConnectionString;

        /// <summary>
        /// Holds the rows filled by 打开, 查询 or 刷新, the rows written by 保存, or 1 after a successful
        /// 删除. It is -1 before any call and after a failure caught by 打开, 查询, 删除 or 刷新.
        /// </summary>
        public int count = -1;
        private SqlCommandBuilder scb;
        private SqlDataAdapter 数据适配器;
        private SqlConnection 数据连接;
        SqlCommand sqlCmd = new SqlCommand();

        //打开
        public int 打开(string sql)
        {
            数据连接 = new SqlConnection(连接);
            数据适配器 = new SqlDataAdapter();
            数据适配器.SelectCommand = new SqlCommand(sql, 数据连接);
            // The builder is what lets 保存 write edits back. It can only produce UPDATE and DELETE
            // when the select returns a primary key or a unique column.
            scb = new SqlCommandBuilder(数据适配器);
            try
            {
                数据连接.Open();
                this.Clear();
                this.count = 数据适配器.Fill(this);
            }
            catch
            {
                this.count = -1;
                数据连接.Close();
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
                // Appends rows without clearing, so calling it twice duplicates the rows.
                this.count = 数据适配器.Fill(this);
                数据连接.Close();
            }
            catch
            {
                this.count = -1;
                数据连接.Close();
            }
            return count;
        }

        //执行sql语句
        public int 删除(string sql)
        {
            数据连接 = new SqlConnection(连接);
            try
            {
                数据连接.Open();
                sqlCmd.Connection = 数据连接;
                sqlCmd.CommandText = sql; //设置命令文本（T-SQL语句或存储过程）   
                sqlCmd.ExecuteNonQuery();  //执行返回货影响行数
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
                // Works only after 打开, since 查询 leaves an adapter with no builder. Any changed row
                // then makes Update fail, and this returns -1.
                this.count = 数据适配器.Update(this);
                数据连接.Close();
                return count;
            }
            catch
            {
                关闭();
                return -1;
            }
        }


        //关闭数据连接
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
                this.count = 数据适配器.Fill(this);
            }
            catch
            {
                this.count = -1;
            }
            return count;
        }
    }
}
