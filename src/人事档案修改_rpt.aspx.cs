/*
 * Shows a report for the single 人事档案 record whose 编号 equals Session["KeyValue"]. After a login
 * check and 系统.权限检查 against the page Title, Page_Load copies session values and the padded date
 * parts into m and takes 部门 from 人事档案修改.部门. It then fills 主表 through 人事档案修改_rpt_表.查询 and closes
 * the connection. dtoc and ttoc format date fields for display and return an empty string for
 * DBNull. 加密 produces values that the handlers' "_" to "+" decoding can reverse.
 */
using System;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

namespace 人力资源管理
{
    public class 人事档案修改_rpt : System.Web.UI.Page
    {
        public 人事档案修改_rpt_表 主表 = new 人事档案修改_rpt_表();
        public string 部门;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["login"] == null || Session["login"].ToString() != "true")
            {
                // A missing or non-"true" login sends the whole window to the start page.
                Response.Write("<script>top.location.href='Default.aspx';</script>");
                Response.End();
            }
            else if (!系统.权限检查(Title, Session["username"].ToString(), Session["userclass"].ToString()))
            {
                // This branch is reached when 系统.权限检查 rejects this page's Title for the session
                // user.
                Response.Write("<script>alert('缺少访问权限 ！（请联系管理员）');</script>");
                Response.Write("<script>history.go(-1);</script>");
                Response.End();
            }
            else
            {
                m.部门名称 = Session["sectionname"].ToString();
                m.部门编码 = Session["sectionnumb"].ToString();
                m.用户名称 = Session["username"].ToString();
                m.用户编码 = Session["usernumb"].ToString();
                m.用户级别 = Session["userclass"].ToString();
                m.用户说明 = Session["usercomment"].ToString();
                m.年 = DateTime.Now.Year.ToString("D4");
                m.月 = DateTime.Now.Month.ToString("D2");
                m.日 = DateTime.Now.Day.ToString("D2");
                m.当前日期 = m.年 + "." + m.月 + "." + m.日;
                部门 = 人事档案修改.部门;
                // The same value goes into the 部门 field and into m.部门.
                m.部门 = 人事档案修改.部门;

                string selectCmd = "select * from 人事档案 where 编号= @KeyValue";
                // Convert.ToString turns a missing session value into "", so the query matches no
                // row instead of throwing.
                主表.查询(selectCmd, new SqlParameter("@KeyValue", Convert.ToString(Session["KeyValue"])));
                主表.关闭();
            }
        }
        /// <summary>
        /// 格式化日期显示格式
        /// </summary>
        /// <param name="field"></param>
        /// <returns></returns>
        protected string dtoc(Object field)
        {
            // DBNull gives an empty string; any other value is converted and shown as four-digit
            // year, month and day joined by dots. A plain null converts to DateTime.MinValue and
            // shows as "0001.01.01".
            if (field == System.DBNull.Value)
            {
                return "";
            }
            else
            {
                DateTime d = Convert.ToDateTime(field);
                return d.ToString("yyyy.MM.dd");
            }
        }
        /// <summary>
        /// 格式化日期显示格式（2010.07.05 09:52:18）
        /// </summary>
        /// <param name="field"></param>
        /// <returns></returns>
        protected string ttoc(Object field)
        {
            // Same as dtoc, but adds the time in 24-hour form, so 21:05:07 stays "21:05:07".
            if (field == System.DBNull.Value)
            {
                return "";
            }
            else
            {
                DateTime d = Convert.ToDateTime(field);
                return d.ToString("yyyy.MM.dd HH:mm:ss");
            }
        }

        /// <summary>
        /// Holds session values, date parts and the 部门 copied in Page_Load.
        /// </summary>
        public struct memvar
        {
            public string 部门名称;
            public string 部门编码;
            public string 用户名称;
            public string 用户编码;
            public string 用户级别;
            public string 用户说明;
            public string 年;
            public string 月;
            public string 日;
            public string 当前日期;
            public string 部门;
        }
        public memvar m;
        /// <summary>
        /// Replaces each "+" in the 系统.加密 result with "_", because "+" in a query string decodes as
        /// a space; FileDeleteF and AttaDownload map "_" back before decrypting.
        /// </summary>
        public string 加密(string cText)
        {
            cText = 系统.加密(cText);
            return cText.Replace("+", "_");
        }
    }
    /// <summary>
    /// A DataTable that fills itself: 查询 creates a new connection and adapter and loads the rows,
    /// and 关闭 closes that connection.
    /// </summary>
    public class 人事档案修改_rpt_表 : DataTable
    {
        public double rowCount;    //全部记录条数
        public int pageCount;    //总页数
        public string sqlCount;
        public int page = 0;
        public int pagesize = 1;
        public int count = -1;
        private SqlCommand sqlCmd = new SqlCommand();
        private SqlDataAdapter 数据适配器;
        private SqlConnection 数据连接;
        /// <summary>
        /// 打开查询
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public int 查询(string sql)
        {
            return 查询(sql, new SqlParameter[0]);
        }
        /// <summary>
        /// 打开带参数的查询
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="参数"></param>
        /// <returns></returns>
        public int 查询(string sql, params SqlParameter[] 参数)
        {
            数据连接 = new SqlConnection(ConfigurationManager.ConnectionStrings["默认连接_3Q516YHW2"].ConnectionString);
            数据适配器 = new SqlDataAdapter();
            数据适配器.SelectCommand = new SqlCommand(sql, 数据连接);
            数据适配器.SelectCommand.Parameters.AddRange(参数);

            try
            {
                数据连接.Open();
                // Fill adds the returned rows to any already present and returns how many it
                // added; any failure gives -1.
                count = 数据适配器.Fill(this);
            }
            catch
            {
                count = -1;
            }
            return count;
        }

        /// <summary>
        /// 关闭数据连接
        /// </summary>
        /// <returns></returns>
        public int 关闭()
        {
            try
            {
                // A null 数据连接, meaning 查询 was never called, throws, and the catch turns that into
                // -1.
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
