/*
 * Pages through 工资表 rows for the year and month picked in S_年份 and S_月份. The current page is kept
 * in the hidden field 页码, so the first, previous, next and last buttons can move from it on each
 * postback. An empty 页码 marks the first request: cookies restore year, month and rows per page,
 * and page 0 is loaded. The same year/month query is built in openDataTable, Button8 and Button10
 * and handed through Session["sql"] to the Excel and report pages. The static 年份 and 月份 keep the
 * selection in session for 工资表查询_Rpt.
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
    public partial class 工资表查询 : System.Web.UI.Page
    {
        public 工资表查询_表 主表 = new 工资表查询_表();
        // 年份、月份按用户存于Session，供报表、Excel页读取
        public static string 年份 { get { return (string)HttpContext.Current.Session["工资表查询_年份"]; } set { HttpContext.Current.Session["工资表查询_年份"] = value; } }
        public static string 月份 { get { return (string)HttpContext.Current.Session["工资表查询_月份"]; } set { HttpContext.Current.Session["工资表查询_月份"] = value; } }
        /// <summary>
        /// Snapshot of the session's user and department values plus today's date parts, refilled
        /// on every authorized load.
        /// </summary>
        public struct memvar
        {
            public string 部门名称, 部门编码;
            public string 用户名称, 用户编码;
            public string 用户级别, 用户说明;
            public string 年, 月, 日, 当前日期;
            public string 年份, 月份;
        }
        public memvar m;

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
                    // Saved so popups such as FileUploadXB can check permission against this
                    // page's title.
                    Session["pageTitle"] = Title;

                    m.部门名称 = Session["sectionname"].ToString();
                    m.部门编码 = Session["sectionnumb"].ToString();
                    m.用户名称 = Session["username"].ToString();
                    m.用户编码 = Session["usernumb"].ToString();
                    m.用户级别 = Session["userclass"].ToString();
                    m.用户说明 = Session["usercomment"].ToString();
                    // D4 and D2 zero-pad, so 当前日期 always has the form yyyy.MM.dd; for example,
                    // month 3 gives "03".
                    m.年 = DateTime.Now.Year.ToString("D4");
                    m.月 = DateTime.Now.Month.ToString("D2");
                    m.日 = DateTime.Now.Day.ToString("D2");
                    m.当前日期 = m.年 + "." + m.月 + "." + m.日;

                    // The Excel export and report buttons are hidden on mobile browsers.
                    if (Request.Browser.IsMobileDevice)
                    {
                        this.Button8.Visible = false;
                        Button10.Visible = false;
                    }


                    // 页码 is empty only before this page's first load sets it. Cookie restoring
                    // therefore happens once and never overwrites a posted-back choice.
                    if (页码.Value == "")
                    {
                        系统.isNewRow = false;
                        if (Request.Cookies["GZBCX_NF"] != null)
                        {
                            string SelectText;
                            int I;

                            // The cookie holds the list index written by Button1, and a numeric
                            // index is tried first. A value that fails to parse or to select falls
                            // back to matching item text; for example, "abc" is looked up by text.
                            SelectText = HttpUtility.UrlDecode(Request.Cookies["GZBCX_NF"].Value).Trim();
                            try
                            {
                                this.S_年份.SelectedIndex = Convert.ToInt16(SelectText);
                            }
                            catch
                            {
                                for (I = 0; I < this.S_年份.Items.Count; I++)
                                {
                                    if (this.S_年份.Items[I].Text.Trim() == SelectText)
                                    {
                                        this.S_年份.SelectedIndex = I;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    if (页码.Value == "")
                    {
                        系统.isNewRow = false;
                        if (Request.Cookies["GZBCX_YF"] != null)
                        {
                            string SelectText;
                            int I;

                            // Same restore as the year: index first, text match as fallback.
                            SelectText = HttpUtility.UrlDecode(Request.Cookies["GZBCX_YF"].Value).Trim();
                            try
                            {
                                this.S_月份.SelectedIndex = Convert.ToInt16(SelectText);
                            }
                            catch
                            {
                                for (I = 0; I < this.S_月份.Items.Count; I++)
                                {
                                    if (this.S_月份.Items[I].Text.Trim() == SelectText)
                                    {
                                        this.S_月份.SelectedIndex = I;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    // Rows per page comes from its cookie only on the first request; later the
                    // posted dropdown value is kept.
                    if (Request.Cookies["GZBCX_page_line"] != null && 页码.Value == "")
                    {
                        每页行数.Text = Request.Cookies["GZBCX_page_line"].Value;
                    }

                    系统.系统日志(Session["username"].ToString(), "工资表查询");

                    if (页码.Value == "")
                    {
                        // Rows per page must parse as Int16 here, or Convert throws.
                        主表.pagesize = Convert.ToInt16(每页行数.Text);
                        页码.Value = "0";
                        // Only the first request loads data in Page_Load; postbacks leave loading
                        // to the button handlers.
                        openDataTable();
                        if (主表.pageCount > 1)
                        {
                            Button6.Enabled = true;
                            Button7.Enabled = true;
                        }
                    }
                    else
                    {
                        主表.pagesize = Convert.ToInt16(每页行数.Text);
                        try
                        {
                            // An unparsable 页码 falls back to page 0.
                            主表.page = Convert.ToInt16(页码.Value);
                        }
                        catch
                        {
                            主表.page = 0;
                        }
                    }

                    信息提示.Value = "";
                    // Written at the end of every authorized load, so on postback these hold the
                    // posted selection. DropDownList.Text is its selected value.
                    年份 = S_年份.Text;
                    m.年份 = S_年份.Text;

                    月份 = S_月份.Text;
                    m.月份 = S_月份.Text;
                }
            }
        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            // A new query always restarts at page 0. Rows per page, year index and month index are
            // saved as cookies that last one year.
            页码.Value = "0";
            主表.page = 0;
            主表.pagesize = Convert.ToInt16(每页行数.Text);
            Response.Cookies["GZBCX_page_line"].Value = 每页行数.Text;
            Response.Cookies["GZBCX_page_line"].Expires = DateTime.Now.AddYears(1);

            Response.Cookies["GZBCX_NF"].Value = HttpUtility.UrlEncode(S_年份.SelectedIndex.ToString());
            Response.Cookies["GZBCX_NF"].Expires = DateTime.Now.AddYears(1);

            Response.Cookies["GZBCX_YF"].Value = HttpUtility.UrlEncode(S_月份.SelectedIndex.ToString());
            Response.Cookies["GZBCX_YF"].Expires = DateTime.Now.AddYears(1);

            openDataTable();

            // On page 0 there is no earlier page, so first and previous are disabled. Next and
            // last are enabled only when 主表 reports more than one page.
            Button4.Enabled = false;
            Button5.Enabled = false;
            if (主表.pageCount > 1)
            {
                Button6.Enabled = true;
                Button7.Enabled = true;
            }
            else
            {
                Button6.Enabled = false;
                Button7.Enabled = false;
            }
            // Excel export becomes available once a query has run.
            Button8.Enabled = true;
        }

        protected void Button4_Click(object sender, EventArgs e)
        {
            页码.Value = "0";
            主表.page = 0;
            主表.pagesize = Convert.ToInt16(每页行数.Text);

            openDataTable();
            Button4.Enabled = false;
            Button5.Enabled = false;
            if (主表.pageCount > 1)
            {
                Button6.Enabled = true;
                Button7.Enabled = true;
            }
            else
            {
                Button6.Enabled = false;
                Button7.Enabled = false;
            }
        }

        protected void Button5_Click(object sender, EventArgs e)
        {
            // Decrements but never below 0: 页码 "2" becomes "1", and "0" stays "0".
            if (Convert.ToInt16(页码.Value) > 0)
            {
                页码.Value = (Convert.ToInt16(页码.Value) - 1).ToString();
            }
            else
            {
                页码.Value = "0";
            }
            主表.page = Convert.ToInt16(页码.Value);
            主表.pagesize = Convert.ToInt16(每页行数.Text);
            openDataTable();
            // Reaching page 0 disables first and previous; next and last are re-enabled when there
            // is more than one page.
            if (Convert.ToInt16(页码.Value) <= 0)
            {
                Button4.Enabled = false;
                Button5.Enabled = false;
            }
            if (主表.pageCount > 1)
            {
                Button6.Enabled = true;
                Button7.Enabled = true;
            }
        }

        protected void Button6_Click(object sender, EventArgs e)
        {
            // The upper bound comes from the buttons: next and last are disabled once the new page
            // reaches pageCount - 1. For example, with 3 pages, moving from page 1 to page 2
            // disables them.
            页码.Value = (Convert.ToInt16(页码.Value) + 1).ToString();
            主表.page = Convert.ToInt16(页码.Value);
            主表.pagesize = Convert.ToInt16(每页行数.Text);

            openDataTable();
            if (主表.pageCount > 1)
            {
                Button4.Enabled = true;
                Button5.Enabled = true;
            }
            if (Convert.ToInt16(页码.Value) >= 主表.pageCount - 1)
            {
                Button6.Enabled = false;
                Button7.Enabled = false;
            }
        }

        protected void Button7_Click(object sender, EventArgs e)
        {
            // Passes -1 instead of a computed index, then copies 主表.page back into 页码 after
            // opening. The hidden field therefore holds whatever page 主表 ends on.
            主表.page = -1;
            主表.pagesize = Convert.ToInt16(每页行数.Text);
            openDataTable();
            if (主表.pageCount > 1)
            {
                Button4.Enabled = true;
                Button5.Enabled = true;
            }
            Button6.Enabled = false;
            Button7.Enabled = false;
            页码.Value = 主表.page.ToString();
        }

        protected void Button8_Click(object sender, EventArgs e)
        {
            string sql;

            // Must stay identical to the query in openDataTable so the Excel file matches the rows
            // on screen; only the SQL text travels, in Session["sql"].
            sql = "SELECT * FROM 工资表 " +
                "WHERE 年='" + S_年份.Text.Replace("'", "''") + "' and 月='" + S_月份.Text.Replace("'", "''") + "'";

            Session["sql"] = sql;
            Response.Redirect("工资表查询_xls.aspx");
        }

        protected void Button10_Click(object sender, EventArgs e)
        {
            string sql;

            sql = "SELECT * FROM 工资表 " +
                "WHERE 年='" + S_年份.Text.Replace("'", "''") + "' and 月='" + S_月份.Text.Replace("'", "''") + "'";

            // 工资表查询_Rpt reads sql, page and pagesize from these keys, so it prints the page
            // currently on screen.
            Session["sql"] = sql;
            Session["pagesize"] = 每页行数.Text;
            Session["page"] = 页码.Value;
            // The report opens in a new window from a startup script. openDataTable runs again so
            // this page still re-renders its current rows.
            this.Page.ClientScript.RegisterStartupScript(this.Page.GetType(), "Report_42G13KCRZ", "<script language=\"javascript\">window.open(\"工资表查询_rpt.aspx\"); </script>");
            openDataTable();
        }


        protected int openDataTable()
        {
            string SQL_Select;
            int n;

            // Single quotes in the selected values are doubled so each value stays inside its SQL
            // string literal; a'b is sent as 'a''b'.
            SQL_Select = "SELECT * FROM 工资表 " +
                "WHERE 年='" + S_年份.Text.Replace("'", "''") + "' and 月='" + S_月份.Text.Replace("'", "''") + "'";

            n = 主表.打开(SQL_Select);
            主表.关闭();
            系统.isNewRow = false;

            return n;
        }

        /// <summary>
        /// 加密文本
        /// </summary>
        /// <param name="cText"></param>
        /// <returns></returns>
        public string 加密(string cText)
        {
            cText = 系统.加密(cText);
            // Swaps "+" for "_" so the encrypted text survives a query string; FileUploadXB swaps
            // it back before 系统.解密.
            return cText.Replace("+", "_");
        }
    }
}
