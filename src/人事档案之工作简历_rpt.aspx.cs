/*
 * Loads the data for a personnel-file work-history report. After the login check and the
 * permission check against the page title, the session fields and date go into m. 部门 is copied
 * from 人事档案之工作简历. 主表 gets the 人事档案 row matching Session["KeyValue"], and 子表 gets the 工作简历 rows
 * matching Session["RelationValue"], each closed after querying. The dtoc and ttoc helpers format
 * date fields for display and turn DBNull into an empty string.
 */
using System;
using System.Linq;

namespace 人力资源管理
{
    /// <summary>
    /// Both tables use the same table class, one for the person record and one for the related
    /// work-history rows.
    /// </summary>
    public class 人事档案之工作简历_rpt : System.Web.UI.Page
    {
        public 人事档案之工作简历_rpt_表 主表 = new 人事档案之工作简历_rpt_表();
        public 人事档案之工作简历_rpt_表 子表 = new 人事档案之工作简历_rpt_表();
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
            public string 部门;
        }
        public string 部门; 
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["login"] == null || Session["login"].ToString() != "true")
            {
                Response.Write("<script>top.location.href='Default.aspx';</script>");
                Response.End();
                return;
            }
            // Permission is checked by the page's Title together with the session user name and
            // class.
            if (!系统.权限检查(this.Title, Session["username"].ToString(), Session["userclass"].ToString()))
            {
                Response.Write("<script>alert('缺少访问权限 ！（请联系管理员）');</script>");
                Response.Write("<script>history.go(-1);</script>");
                Response.End();
                return;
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
            m.当前日期 = m.年 + "." + m.月 + "." + m.日;
            // The department comes from a static member of the 人事档案之工作简历 type, not from the
            // session.
            部门 = 人事档案之工作简历.部门;
            m.部门 = 人事档案之工作简历.部门;
            // The key value is set in the session by the page that opens this report.
            string selStmt = "select * from 人事档案 where 编号= '" + Session["KeyValue"] + "'";
            主表.查询(selStmt);
            主表.关闭();
            
            // The work-history rows are matched on 编号, using the separate relation value held in
            // the session.
            string qryStmt = "SELECT * FROM 工作简历 WHERE " + "编号" + "='" + Session["RelationValue"] + "'";
            子表.查询(qryStmt);      
            子表.关闭();
        }
        //日期转换为:yyyy.MM.dd
        protected string dtoc(object field)
        {
            if (field == DBNull.Value) return "";
            // Any value that Convert.ToDateTime accepts is formatted. A non-date value throws
            // here.
            DateTime t = System.Convert.ToDateTime(field);
            return t.ToString("yyyy.MM.dd");
        }
        //日期转换为:yyyy.MM.dd HH:mm:ss
        protected string ttoc(object field)
        {
            if (field == DBNull.Value) return "";
            DateTime t = System.Convert.ToDateTime(field);
            // HH is a 24-hour clock, so 9:05 pm prints as 21:05:00 after the date.
            return t.ToString("yyyy.MM.dd HH:mm:ss");
        }
        public string 加密(string cText)
        {
            cText = 系统.加密(cText);
            // '+' becomes '_', matching the reverse swap in FileDownloadF.
            return cText.Replace("+", "_");
        }
    }
}
