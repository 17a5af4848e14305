/*
 * A DataTable that fills itself from the configured SQL Server connection and keeps the connection
 * and adapter of its last load in fields. 打开 fills the rows, leaves the connection open and
 * attaches a SqlCommandBuilder so that 保存 can write edits back. 查询 and 刷新 fill and then close. 删除
 * runs any non-query statement, and 关闭 closes whichever connection was created last. Exceptions
 * are swallowed, so every method reports failure as -1.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Data.SqlClient;

namespace 人力资源管理
{


    public class UserLimit_表 : System.Data.DataTable
    {
        private string 连接 = System.Configuration.ConfigurationManager.ConnectionStrings["默认连接_3Q516YHW2"].ConnectionString;
        /// <summary>
        /// Holds the rows added by the last fill, or 1 after a 删除 that ran, or -1 after a failure;
        /// it starts at -1 before any call.
        /// </summary>
        public int count = -1;

        private System.Data.SqlClient.SqlCommand sqlCmd = new System.Data.SqlClient.SqlCommand();
        private System.Data.SqlClient.SqlCommandBuilder scb;
        private System.Data.SqlClient.SqlDataAdapter 数据适配器;
        private System.Data.SqlClient.SqlConnection 数据连接;
        public int 打开(string sql)
        {
            数据连接 = new System.Data.SqlClient.SqlConnection(连接);
            数据适配器 = new System.Data.SqlClient.SqlDataAdapter();
            数据适配器.SelectCommand = new System.Data.SqlClient.SqlCommand(sql, 数据连接);
            scb = new System.Data.SqlClient.SqlCommandBuilder(数据适配器);

            try
            {
                数据连接.Open();
                // Clear drops the earlier rows so that a reload replaces them rather than
                // appending to them.
                Clear();
                // The connection stays open after this fill; 关闭 is what closes it.
                count = 数据适配器.Fill(this);

            }
            catch
            {
                count = -1;
            }
            return count;
        }


        public int 查询(String sql)
        {
            数据连接 = new System.Data.SqlClient.SqlConnection(连接);
            数据适配器 = new System.Data.SqlClient.SqlDataAdapter();
            数据适配器.SelectCommand = new System.Data.SqlClient.SqlCommand(sql, 数据连接);

            try
            {
                数据连接.Open();
                Clear();
                count = 数据适配器.Fill(this);
                数据连接.Close();

            }
            catch
            {
                count = -1;
                数据连接.Close();
            }
            return count;
        }

        public int 删除(String sql)
        {
            数据连接 = new System.Data.SqlClient.SqlConnection(连接);

            try
            {
                数据连接.Open();
                sqlCmd.Connection = 数据连接;
                sqlCmd.CommandText = sql;
                sqlCmd.ExecuteNonQuery();
                // Set to 1 whether the statement touched no rows or many, because the affected-row
                // count is not read.
                count = 1;
                数据连接.Close();
            }
            catch
            {
                count = -1;
                数据连接.Close();
            }
            return count;
        }


        public int 保存()
        {


            try
            {
                // Update relies on the commands generated by the builder made in 打开. After 查询 or
                // 刷新 the adapter has no builder, and before any load the adapter is null. In those
                // states, changed rows make this call throw and 保存 returns -1.
                count = 数据适配器.Update(this);
                return count;
            }
            catch
            {
                return -1;
            }

        }


        public int 关闭()
        {
            try
            {
                // Returns -1 if no load has run yet, because Close on the null field throws.
                数据连接.Close();
                return 0;
            }
            catch
            {
                return -1;
            }
        }



        public int 刷新(string cSql)
        {

            数据连接 = new System.Data.SqlClient.SqlConnection(连接);
            数据适配器 = new System.Data.SqlClient.SqlDataAdapter();
            数据适配器.SelectCommand = new System.Data.SqlClient.SqlCommand(cSql, 数据连接);
            Clear();
            try
            {
                数据连接.Open();
                Clear();
                count = 数据适配器.Fill(this);
                数据连接.Close();

            }
            catch
            {
                count = -1;
                数据连接.Close();
            }
            return count;

        }

    }

}
