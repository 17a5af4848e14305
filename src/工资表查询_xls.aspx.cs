/*
 * Page that prepares a salary query result for export as an .xls download. After the login check
 * and 系统.权限检查 with the page Title, it fills m with session and date values and copies 年份 and 月份
 * from 工资表查询. It runs the SQL left in Session["sql"] into 主表 and builds fileName for the markup,
 * encoded per user agent.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace 人力资源管理
{
    public class 工资表查询_Xls : System.Web.UI.Page
    {
        public string fileName;
        public 工资表查询_表 主表 = new 工资表查询_表();
        /// <summary>
        /// Holds per-request values for the markup, set only after both checks pass.
        /// </summary>
        public 工资表查询_Xls.memvar m;
        public string 年份;
        public string 月份;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["login"] == null || Session["login"].ToString() != "true") //检查是否登录
            {
                Response.Write("<script>top.location.href='Default.aspx';</script>");
                Response.End();
            }
            else if (!系统.权限检查(Title, Session["username"].ToString(),
                                                Session["userclass"].ToString()))//检查菜单权限（通过用户的级别判断访问是否有权限）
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
                m.年 = System.DateTime.Now.Year.ToString("D4");
                // D4 and D2 pad with zeros, so month 5 gives 05 and 当前日期 takes the form
                // YYYY.MM.DD.
                m.月 = System.DateTime.Now.Month.ToString("D2");
                m.日 = System.DateTime.Now.Day.ToString("D2");
                m.当前日期 = m.年 + "." + m.月 + "." + m.日;
                年份 = 工资表查询.年份;
                月份 = 工资表查询.月份;
                // Without stored SQL, 主表 stays empty and fileName stays null.
                if (Session["sql"] == null) return;
                string strSql = Session["sql"].ToString();
                主表.查询(strSql);
                // The name carries the padded year, month and day, as 工资表查询_YYYY_MM_DD.xls.
                fileName = "工资表查询_" + m.年 + "_" + m.月 + "_" + m.日 + ".xls";
                string userAgent = Request.ServerVariables["http_user_agent"].ToLower();
                if (userAgent.IndexOf("firefox") >= 0)//兼容不同浏览器在页面保持名字一致
                {
                    口令加密.Base64 b64 = new 口令加密.Base64();
                    fileName = "=?GB2312?B?" + b64.ToBase64(fileName) + "?=";
                }
                else if (userAgent.IndexOf("safari") >= 0 && userAgent.IndexOf(" version/5") >= 0)
                {
                    return;
                }
                else
                { fileName = System.Web.HttpUtility.UrlEncode(fileName, System.Text.Encoding.UTF8); fileName = fileName.Replace("+", " "); }
            }
        }

        public struct memvar
        {
            public string 部门名称, 部门编码, 用户名称, 用户编码, 用户级别, 用户说明,当前日期,年,月,日;
        }
    }
}
