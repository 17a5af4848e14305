/*
 * A DataTable that holds report rows: 查询 fills it from the 默认连接_3Q516YHW2 database, and 关闭 closes
 * the connection afterwards.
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
    public class 人事档案录入_rpt_表 : System.Data.DataTable
    {
        public double rowCount;
        public int pageCount;
        public string sqlCount;
        private SqlDataAdapter 数据适配器;
        private SqlConnection 数据连接;

        public int page = 0;
        public int pagesize = 1;
        public int count = -1;
        SqlCommand sqlCmd = new SqlCommand();

        //查询
        public int 查询(string sql)
        {
            string 连接 = ConfigurationManager.ConnectionStrings["默认连接_3Q516YHW2"].ConnectionString; //连接字符串

            数据连接 = new SqlConnection(连接);
            数据适配器 = new SqlDataAdapter();
            数据适配器.SelectCommand = new SqlCommand(sql, 数据连接);
            try
            {
                数据连接.Open();
                // Nothing here closes the connection, either after Fill or after a failure. 关闭 is
                // the only Close, so each 查询 is paired with 关闭. There is no Clear first, so
                // repeated calls append rows.
                this.count = 数据适配器.Fill(this);
            }
            catch
            {
                this.count = -1;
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
    }
}
