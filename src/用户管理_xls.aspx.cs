/*
 * Prepares a user list export for super users only. It fills m from the session and today's date,
 * reruns the query saved in Session sql into 主表, and builds a dated .xls file name encoded for the
 * requesting browser. With no saved query, it stops after filling m.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace 人力资源管理
{
    public class 用户管理_xls : System.Web.UI.Page
    {

        public String fileName;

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
        }
        public 用户管理_xls.memvar m = new 用户管理_xls.memvar();
        public 用户管理_表 主表 = new 用户管理_表();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["login"] == null || Session["login"].ToString() != "true")
            {
                Response.Redirect("/Default.aspx");
                Response.End();
            }
            else if (Session["userclass"] == null || Session["userclass"].ToString().Trim() != "超级用户")
            {
                Response.Write("<script>alert('缺少访问权限 ！（只有超级用户才能使用此功能）');</script>");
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
                m.年 = System.DateTime.Now.Year.ToString("D4");
                m.月 = System.DateTime.Now.Month.ToString("D2");
                m.日 = System.DateTime.Now.Day.ToString("D2");
                m.当前日期 = m.年 + "." + m.月 + "." + m.日;

                // Without a saved query, 主表 stays empty and fileName stays null.
                if (Session["sql"] == null) return;
                String sql = Session["sql"].ToString();
                主表.查询(sql);
                主表.关闭();

                // The name is built from the padded date parts; for example, month 3 and day 7
                // give _03_07 just before the extension.
                fileName = "用户管理_" + m.年 + "_" + m.月 + "_" + m.日 + ".xls";
                // ToLower makes the browser checks below case-insensitive.
                String userAgent = Request.ServerVariables["http_user_agent"].ToLower();

                // User agents containing "firefox" get the =?GB2312?B?…?= encoded word, and the
                // last branch applies UTF-8 URL encoding with '+' turned back into spaces.
                if (userAgent.IndexOf("firefox") >= 0)
                {
                    Base64 Ba = new Base64();
                    fileName = "=?GB2312?B?" + Ba.ToBase64(fileName) + "?=";
                }
                else if (userAgent.IndexOf("safari") >= 0 && userAgent.IndexOf(" version/5") >= 0)
                {
                    return;
                }
                else
                {
                    //中文名文件会出错
                    fileName = System.Web.HttpUtility.UrlEncode(fileName, System.Text.Encoding.UTF8);
                    fileName = fileName.Replace("+", " ");
                }
            }
        }
    }
}
