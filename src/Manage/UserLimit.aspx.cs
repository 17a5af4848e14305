/*
 * Serves this page only to a logged-in super user; anyone else is redirected to the root, or shown
 * an alert and sent back. It loads all departments and uses the hidden 页码 value as the index of
 * the chosen department to load that department's users. It also loads all user levels. The first
 * request, while 页码 is still empty, is logged once and starts at index 0.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace 人力资源管理
{
    public class UserLimit : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.HiddenField 页码;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["login"] == null || Session["login"].ToString() != "true")
            {
                Response.Redirect("/Default.aspx");
            }
            else if (Session["userclass"] == null || Session["userclass"].ToString().Trim() != "超级用户")
            {
                Response.Write("<script>alert('缺少访问权限 ！（只有超级用户才能使用此功能）');</script>");
                Response.Write("<script>history.go(-1);</script>");
            }
            else
            {
                // Cleared here because the file handlers pass Session pageTitle to 系统.权限检查.
                Session["pageTitle"] = "";
                部门表.查询("select 部门名称 from 系统_部门 order by 部门编码");
                // An empty or non-numeric 页码 makes TryParse set i to 0, so the first department is
                // used.
                int.TryParse(页码.Value, out i);
                // An index past the end leaves 用户表 unfilled; for example, 页码 "5" with 3
                // departments.
                if (i < 部门表.Rows.Count)
                {
                    // Doubling single quotes keeps a department name that contains a quote inside
                    // the SQL string literal.
                    用户表.查询("select 用户名称 from 系统_用户 where 部门名称='" + 部门表.Rows[i]["部门名称"].ToString().Replace("'", "''") + "' order by 用户编码");
                }
                级别表.查询("select 用户级别 from 系统_级别");
                if (页码.Value == "")
                {
                    系统.系统日志(Session["username"].ToString(), "用户权限管理");
                    页码.Value = "0";
                }
            }
        }
        public UserLimit_表 部门表 = new UserLimit_表();
        public UserLimit_表 用户表 = new UserLimit_表();
        public UserLimit_表 级别表 = new UserLimit_表();
        private int i = 0;
        public UserLimit()
        {
        }
    }
}
