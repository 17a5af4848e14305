/*
 * Loads one 人事档案 record for this page. Page_Load first sends any session whose login value is not
 * "true" back to Default.aspx. It then turns away users that 系统.权限检查 refuses for this page's
 * Title. Only after both checks does it copy the session's department and user details and today's
 * date into m, and pass 主表.查询 a query for the row whose 编号 equals Session["KeyValue"]. dtoc and
 * ttoc turn date cells into text, or an empty string for DBNull.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
namespace 人力资源管理
{
    /// <summary>
    /// 人事档案录入_rpt 的摘要说明。
    /// </summary>
    public class 人事档案录入_rpt : Page
    {
        public 人事档案录入_rpt_表 主表 = new 人事档案录入_rpt_表();

        public memvar m;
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
            
        }
		
        //窗片加载...
        protected void Page_Load(object sender, System.EventArgs e)
        {
			// Response.End stops the request here, so none of the session reads below run for a
			// visitor who is not logged in.
			if (Session["login"] == null || Session["login"].ToString() != "true") {
				Response.Write("<script>top.location.href='Default.aspx';</script>");
				Response.End();
			}

			if (!系统.权限检查(Title, Session["username"].ToString(), Session["userclass"].ToString())) {
				Response.Write("<script>alert('缺少访问权限 ！（请联系管理员）');</script>");
				Response.Write("<script>history.go(-1);</script>");
				Response.End();
			}
			
			m.部门名称 = Session["sectionname"].ToString();
			m.部门编码 = Session["sectionnumb"].ToString();
			m.用户名称 = Session["username"].ToString();
			m.用户编码 = Session["usernumb"].ToString();
			m.用户级别 = Session["userclass"].ToString();
			m.用户说明 = Session["usercomment"].ToString();
			m.年 = System.DateTime.Now.Year.ToString("D4");
			m.月 = System.DateTime.Now.Month.ToString("D2");
			m.日 = System.DateTime.Now.Day.ToString("D2");
			// Each part is zero-padded, so month 3 and day 7 end in ".03.07".
			m.当前日期 = m.年 + "." + m.月 + "." + m.日;
			// Single quotes in the key are doubled so it stays inside the SQL literal. A missing
			// KeyValue becomes an empty string through Convert.ToString.
			var cSql = "select * from 人事档案 where 编号= '" + Convert.ToString(Session["KeyValue"]).Replace("'", "''") + "'";
			主表.查询(cSql);
			主表.关闭();
        }

        //格式化日期字段
        protected string dtoc(object field)
        {
            if (field == System.DBNull.Value) {
                return "";
            }
            DateTime myDate;
            myDate = Convert.ToDateTime(field);
            return myDate.ToString("yyyy.MM.dd");
        }

        //格式化日期时间字段
        protected string ttoc(object field)
        {
            if (field == System.DBNull.Value) {
                return "";
            }
            DateTime myDate;
            myDate = Convert.ToDateTime(field);
            return myDate.ToString("yyyy.MM.dd HH:mm:ss");
        }

        //加密函数
        public string 加密(string cText)
        {
            cText = 系统.加密(cText);
            // Every '+' in the result of 系统.加密 becomes '_', because '+' is read as a space when
            // decoded from a query string.
            return cText.Replace("+", "_");
        }
    }
}
