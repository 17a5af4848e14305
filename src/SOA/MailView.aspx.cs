/*
 * Shows a single message to its sender or recipient. A logged-in session's fields are copied into
 * m, and the ID query parameter selects the row. The same ownership condition as the mail lists is
 * applied, with the user name given to 打开 for @username. When a row is found its body goes into
 * the HTML hidden field; otherwise the browser steps back. The markup helper receive reads the
 * loaded row.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

namespace 人力资源管理.SOA
{
    public class MailView : System.Web.UI.Page
    {
        protected HtmlForm eMailForm;
        protected HiddenField HTML;
        protected HiddenField 草稿标识;
        protected HiddenField 信息提示;
        protected HiddenField 页码;
        protected HiddenField 操作;

        public 邮件查看_表 主表 = new 邮件查看_表();
        public memvar m = new memvar();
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
        public string sql;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["login"] == null || Session["login"].ToString() != "true")
            {
                Response.Write("<script>top.location.href='../Default.aspx';</script>");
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

                int mailId;
                // A missing or non-numeric ID leaves mailId at 0, so the query looks for ID 0.
                // Only an integer ever reaches the SQL text.
                int.TryParse(Request.QueryString["ID"], out mailId);
                sql = "select * from 系统_工作邮件 where ID = " + mailId + " and (isnull(收件人,'') = @username or isnull(发件人,'') = @username and isnull(收件人,'') = '')";

                // The user name is passed with the statement to fill the @username placeholder.
                主表.打开(sql, m.用户名称);
                if (主表.Rows.Count > 0)
                    HTML.Value = 主表.Rows[0]["正文"].ToString();
                else 
                    Response.Write("<script>history.go(-1);</script>");
            }
        }
        public string 加密(string cText)
        {
            cText = 系统.加密(cText);
            return cText.Replace("+", "_");
        }
        protected string receive()
        {
            // Requires that a row was loaded. When the single-recipient column 收件人 is empty, the
            // 收件人s column is returned instead.
            if (主表.Rows[0]["收件人"].ToString() == "")
            {
                return 主表.Rows[0]["收件人s"].ToString();
            }
            else
            {
                return 主表.Rows[0]["收件人"].ToString();
            }
        }
    }
}
