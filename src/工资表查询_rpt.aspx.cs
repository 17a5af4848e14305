/*
 * Loads one page of 工资表 rows for a report window. It uses the SQL, page number and page size that
 * 工资表查询 left in Session, and the year and month stored through that page's static 年份 and 月份.
 * Page_Load also fills m with the session's user and department values and today's date. dtoc
 * formats date fields for display.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
namespace 人力资源管理
{
    public class 工资表查询_Rpt : System.Web.UI.Page
    {
        public 工资表查询_表 主表 = new 工资表查询_表();
        public struct memvar
        {
            public string 部门名称, 部门编码;
            public string 用户名称, 用户编码;
            public string 用户级别, 用户说明;
            public string 年, 月, 日, 当前日期;
            public string 年份, 月份;
        }
        public memvar m;
        public string 年份;
        public string 月份;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["login"] == null || Session["login"].ToString() != "true")
            {
                Response.Write("<script>top.location.href='Default.aspx';</script>");
                Response.End();
            }
            else
            {
                if (!系统.权限检查(Title, Session["username"].ToString(), Session["userclass"].ToString()))
                {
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
                    // Read through 工资表查询's session-backed properties, so these are the values that
                    // page last stored for this user.
                    年份 = 工资表查询.年份;
                    m.年份 = 工资表查询.年份;
                    月份 = 工资表查询.月份;
                    m.月份 = 工资表查询.月份;
                    // Throws if this page is opened before 工资表查询 has stored a query in this
                    // session.
                    string sql = Session["sql"].ToString();
                    // Session holds strings such as "2". A missing key gives null, which
                    // Convert.ToInt16 turns into 0.
                    主表.page = Convert.ToInt16(Session["page"]);
                    主表.pagesize = Convert.ToInt16(Session["pagesize"]);
                    主表.打开(sql);
                    主表.关闭();
                }
            }

        }

        protected string dtoc(object field)
        {
            // DBNull prints as an empty string. Other values go through Convert.ToDateTime and
            // print as four-digit year, month and day joined by dots, the layout of 当前日期.
            if (field == DBNull.Value)
                return "";
            else
            {
                DateTime time = Convert.ToDateTime(field);
                return time.ToString("yyyy.MM.dd");
            }
        }
    }
}
