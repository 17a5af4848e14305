/*
 * Builds the data for a personnel record report. After the login and 系统.权限检查 checks, it copies the
 * user's department and account details from the session into m and stamps today's date as
 * year.month.day. It takes 姓名 from the static 人事档案查询.姓名 and loads the 人事档案 row whose 编号 equals
 * Session KeyValue. dtoc, ttoc and 加密 are helpers that format single values.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;


namespace 人力资源管理
{
    public class 人事档案查询_rpt : System.Web.UI.Page
    {

        public String 姓名;

        public struct memvar
        {
            public String 部门名称;
            public String 部门编码;
            public String 用户名称;
            public String 用户编码;
            public String 用户级别;
            public String 用户说明;
            public String 年;
            public String 月;
            public String 日;
            public String 当前日期;
            public String 姓名;
        }
        public 人事档案查询_rpt.memvar m = new 人事档案查询_rpt.memvar();
        public 人事档案查询_rpt_表 主表 = new 人事档案查询_rpt_表();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["login"] == null || Session["login"].ToString() != "true")
            {
                Response.Write("<script>top.location.href='Default.aspx';</script>");
                Response.End();
            }
            else if (!系统.权限检查(Title, Session["username"].ToString(), Session["userclass"].ToString()))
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
                // D4 and D2 pad with zeros, so month 3 becomes "03" and 当前日期 always has the same
                // width.
                m.年 = System.DateTime.Now.Year.ToString("D4");
                m.月 = System.DateTime.Now.Month.ToString("D2");
                m.日 = System.DateTime.Now.Day.ToString("D2");
                m.当前日期 = m.年 + "." + m.月 + "." + m.日;

                姓名 = 人事档案查询.姓名;
                m.姓名 = 人事档案查询.姓名;

                // Doubling single quotes keeps a value such as a'b inside the string literal.
                // Convert.ToString turns a missing KeyValue into an empty string.
                String sql = "select * from 人事档案 where 编号= '" + Convert.ToString(Session["KeyValue"]).Replace("'", "''") + "'";

                主表.查询(sql);
                // 查询 leaves its connection open, so 关闭 is called right after it.
                主表.关闭();


            }


        }


        /// <summary>
        /// DBNull gives an empty string; any other value is converted and shown as year.month.day.
        /// </summary>
        protected String dtoc(object field)
        {
            if (field == System.DBNull.Value)
                return "";
            else
            {
                System.DateTime h = System.Convert.ToDateTime(field);
                return h.ToString("yyyy.MM.dd");
            }
        }


        protected String ttoc(object field)
        {
            if (field == System.DBNull.Value)
                return "";
            else
            {
                System.DateTime h = System.Convert.ToDateTime(field);
                return h.ToString("yyyy.MM.dd HH:mm:ss");
            }
        }

        /// <summary>
        /// Swaps '+' for '_' because '+' in a query string is read as a space. The handlers reverse
        /// the swap before calling 系统.解密.
        /// </summary>
        public String 加密(String cText)
        {
            cText = 系统.加密(cText);
            return cText.Replace("+", "_");
        }

    }
}
