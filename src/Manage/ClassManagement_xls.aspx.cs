/*
 * Produces the spreadsheet export that ClassManagement's Button8 starts. After the same login and
 * super-user checks, it runs the select text stored in Session["sql"] through 主表.查询. It then
 * builds a file name dated with the padded year, month and day, and encodes that name to suit the
 * requesting browser.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using System.Text;

namespace 人力资源管理
{
    public class ClassManagement_xls : System.Web.UI.Page
    {
        public string fileName;
        public ClassManagement_表 主表 = new ClassManagement_表();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["login"] == null || Session["login"].ToString() != "true")
            {
                Response.Write("<script>top.location.href='Default.aspx'</script>");
            }
            else if (Session["userclass"].ToString() == null || Session["userclass"].ToString() != "超级用户")
            {
                Response.Write("<script>alert('缺少访问权限 ！（只有超级用户才能使用此功能）');</script>");
                Response.Write("<script>history.go(-1);</script>");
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
                // Without Session["sql"] the method returns early, leaving 主表 empty and fileName
                // null.
                if (Session["sql"] == null) return;
                string selectCmd = Session["sql"].ToString();
                主表.查询(selectCmd);
                主表.关闭();

                fileName = "ClassManagement_" + m.年 + "_" + m.月 + "_" + m.日 + ".xls";
                String UserAgent = Request.ServerVariables["http_user_agent"].ToLower();
                // Firefox gets the name as a =?GB2312?B?...?= encoded word. Safari with "
                // version/5" in its agent string keeps the plain name, because the return skips
                // encoding. Other browsers get UTF-8 URL encoding.
                if (UserAgent.IndexOf("firefox") >= 0)
                {
                    Base64 bas = new Base64();
                    fileName = "=?GB2312?B?" + bas.ToBase64(fileName) + "?=";
                }
                else if (UserAgent.IndexOf("safari") >= 0 && UserAgent.IndexOf(" version/5") >= 0)
                {
                    return;
                }
                else
                {
                    fileName = HttpUtility.UrlEncode(fileName, System.Text.UTF8Encoding.UTF8);
                    // UrlEncode writes spaces as "+", and this line turns them back into spaces.
                    fileName = fileName.Replace("+", " ");
                }
            }
        }
        /// <summary>
        /// Holds the session values and date parts copied in Page_Load.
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
        }
        public memvar m;
    }

}
