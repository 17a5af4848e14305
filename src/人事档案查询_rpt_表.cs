/*
 * A DataTable that fills itself from a SQL query and leaves the connection open until 关闭 is
 * called.
 */
using System;
using System.Data.SqlClient;

namespace 人力资源管理
{

    public class 人事档案查询_rpt_表 : System.Data.DataTable
    {
        public int page = 0;
        public int pagesize = 1;
        public int count = -1;
        public double rowCount;
        public int pageCount;
        public String sqlCount;

        private System.Data.SqlClient.SqlDataAdapter 数据适配器;
        private System.Data.SqlClient.SqlConnection 数据连接;
        private System.Data.SqlClient.SqlCommand sqlCmd = new System.Data.SqlClient.SqlCommand();

        /// <summary>
        /// Rows are not cleared first, so a second call appends to the first. count is the number
        /// of rows added, or -1 if opening or filling failed.
        /// </summary>
        public int 查询(String sql)
        {
            数据连接 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["默认连接_3Q516YHW2"].ConnectionString);
            数据适配器 = new System.Data.SqlClient.SqlDataAdapter();
            数据适配器.SelectCommand = new System.Data.SqlClient.SqlCommand(sql, 数据连接);

            try
            {
                数据连接.Open();
                count = 数据适配器.Fill(this);

            }
            catch
            {
                count = -1;
            }
            return count;
        }


        /// <summary>
        /// Returns -1 when no connection was ever created, because Close on the null field throws.
        /// </summary>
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

    }

}
