/*
 * Serves a paged grid of 系统_部门 rows that can be edited in place, extended with a blank row,
 * deleted by name, paged through and exported. Every button handler first calls save, which writes
 * the posted field arrays back to the table. It then sets 主表's page and pagesize and reloads
 * through openDataTable, and finally enables or disables the paging buttons. 主表 is created fresh
 * for each request, so state between postbacks lives only in the hidden fields 页码 and 关键字值, the
 * 每页行数 dropdown and a page-size cookie. Page_Load admits only logged-in sessions whose trimmed
 * userclass equals 超级用户.
 */
namespace 人力资源管理
{
    using System;
    using System.Data;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    public class BranchManagement : Page
    {
        protected Button Button1;
        protected Button Button2;
        protected Button Button3;
        protected Button Button4;

        protected Button Button5;

        protected Button Button6;

        protected Button Button7;

        protected Button Button8;

        protected Button Button9;

        /// <summary>
        /// Rows-per-page choice: every handler parses its Text with Convert.ToInt16 into
        /// 主表.pagesize, and Button1 also stores it in a cookie.
        /// </summary>
        protected DropDownList 每页行数;

        protected HtmlForm form1;

        /// <summary>
        /// Cleared on every load; save writes a failure message here when a row cannot be written
        /// back.
        /// </summary>
        protected HiddenField HiddenField1;

        /// <summary>
        /// Carries the name of the row to delete; Button3 reads it from Request.Form rather than
        /// from this control.
        /// </summary>
        protected HiddenField 关键字值;

        /// <summary>
        /// Zero-based current page as text. It is empty only before the first load, which is how
        /// Page_Load tells a first visit from a postback.
        /// </summary>
        protected HiddenField 页码;
        protected HiddenField 自动_编码;

        /// <summary>
        /// A new instance exists for each request, so its page and pagesize start at 0 and 10 until
        /// a handler or save sets them.
        /// </summary>
        public BranchManagement_表 主表 = new BranchManagement_表();
        /// <summary>
        /// Filled by Page_Load from the session and today's date.
        /// </summary>
        public memvar m;

        /// <summary>
        /// Applies a new page size. After saving edits it jumps to page 0, keeps the size in a
        /// one-year cookie that Page_Load reads back, and reloads. First and previous are disabled
        /// because page 0 is showing; next and last are enabled only when there is more than one
        /// page.
        /// </summary>
        protected void Button1_Click(object sender, EventArgs e)
        {
            this.save();
            this.页码.Value = "0";
            this.主表.page = 0;
            this.主表.pagesize = Convert.ToInt16(this.每页行数.Text);
            base.Response.Cookies["BRANCHMANAGEMENT_page_line"].Value = this.每页行数.Text;
            base.Response.Cookies["BRANCHMANAGEMENT_page_line"].Expires = DateTime.Now.AddYears(1);
            this.openDataTable();
            this.Button4.Enabled = false;
            this.Button5.Enabled = false;
            if (this.主表.pageCount > 1)
            {
                this.Button6.Enabled = true;
                this.Button7.Enabled = true;
            }
            else
            {
                this.Button6.Enabled = false;
                this.Button7.Enabled = false;
            }
            this.Button8.Enabled = true;
            this.Button9.Enabled = true;
        }

        /// <summary>
        /// Appends a blank row. page = -1 makes 打开 load the last page; if that page is already
        /// full, it is cleared and page and pageCount are raised, so the blank row starts a page of
        /// its own. Example: 20 rows at 10 per page give page 1 of 2 with 10 rows, which becomes
        /// page 2 of 3 holding only the blank row. Nothing is written here; only save writes posted
        /// values.
        /// </summary>
        protected void Button2_Click(object sender, EventArgs e)
        {
            this.save();
            this.主表.pagesize = Convert.ToInt16(this.每页行数.Text);
            this.主表.page = -1;
            this.openDataTable();
            if (this.主表.Rows.Count == this.主表.pagesize)
            {
                this.主表.Clear();
                this.主表.page++;
                this.主表.pageCount++;
            }
            DataRow row = this.主表.NewRow();
            this.主表.Rows.Add(row);
            if (this.主表.pageCount > 1)
            {
                this.Button4.Enabled = true;
                this.Button5.Enabled = true;
            }
            this.Button6.Enabled = false;
            this.Button7.Enabled = false;
            // Stores the page actually shown, which may be the new page made above.
            this.页码.Value = this.主表.page.ToString();
        }

        /// <summary>
        /// Deletes the department whose name was posted, then reloads the current page. If that
        /// emptied the last page, the stored index is past the end and the last remaining page is
        /// loaded instead. Example: 21 rows at 10 per page while viewing page 2; after the delete
        /// pageCount is 2, so 页码 becomes 1.
        /// </summary>
        protected void Button3_Click(object sender, EventArgs e)
        {
            this.save();
            // Single quotes in the name are doubled so the name stays one SQL string literal.
            string sql = "delete from 系统_部门 where 部门名称='" + (base.Request.Form["关键字值"] ?? "").Replace("'", "''") + "'";
            this.主表.删除(sql);
            this.主表.pagesize = Convert.ToInt16(this.每页行数.Text);
            this.主表.page = Convert.ToInt16(this.页码.Value);
            this.openDataTable();
            // The pageCount > 0 test keeps an emptied table at page 0 instead of moving to -1.
            if (Convert.ToInt16(this.页码.Value) >= this.主表.pageCount && this.主表.pageCount > 0)
            {
                this.页码.Value = (this.主表.pageCount - 1).ToString();
                this.主表.page = Convert.ToInt16(this.页码.Value);
                this.openDataTable();
            }
            if (this.主表.pageCount <= 1)
            {
                this.Button4.Enabled = false;
                this.Button5.Enabled = false;
                this.Button6.Enabled = false;
                this.Button7.Enabled = false;
            }
            // On the last page there is no next page to move to.
            if (this.主表.pageCount == (Convert.ToInt16(this.页码.Value) + 1))
            {
                this.Button6.Enabled = false;
                this.Button7.Enabled = false;
            }
        }

        /// <summary>
        /// Goes to the first page, with the same button states as Button1 but without changing the
        /// page size.
        /// </summary>
        protected void Button4_Click(object sender, EventArgs e)
        {
            this.save();
            this.页码.Value = "0";
            this.主表.page = 0;
            this.主表.pagesize = Convert.ToInt16(this.每页行数.Text);
            this.openDataTable();
            this.Button4.Enabled = false;
            this.Button5.Enabled = false;
            if (this.主表.pageCount > 1)
            {
                this.Button6.Enabled = true;
                this.Button7.Enabled = true;
            }
            else
            {
                this.Button6.Enabled = false;
                this.Button7.Enabled = false;
            }
        }

        /// <summary>
        /// Steps back one page, never below 0; first and previous are disabled once page 0 is
        /// reached.
        /// </summary>
        protected void Button5_Click(object sender, EventArgs e)
        {
            this.save();
            if (Convert.ToInt16(this.页码.Value) > 0)
            {
                this.页码.Value = (Convert.ToInt16(this.页码.Value) - 1).ToString();
            }
            else
            {
                this.页码.Value = "0";
            }
            this.主表.page = Convert.ToInt16(this.页码.Value);
            this.主表.pagesize = Convert.ToInt16(this.每页行数.Text);
            this.openDataTable();
            if (Convert.ToInt16(this.页码.Value) <= 0)
            {
                this.Button4.Enabled = false;
                this.Button5.Enabled = false;
            }
            if (this.主表.pageCount > 1)
            {
                this.Button6.Enabled = true;
                this.Button7.Enabled = true;
            }
        }

        /// <summary>
        /// Steps forward one page, and disables next and last once the index reaches pageCount - 1.
        /// </summary>
        protected void Button6_Click(object sender, EventArgs e)
        {
            this.save();
            this.页码.Value = (Convert.ToInt16(this.页码.Value) + 1).ToString();
            this.主表.page = Convert.ToInt16(this.页码.Value);
            this.主表.pagesize = Convert.ToInt16(this.每页行数.Text);
            this.openDataTable();
            if (this.主表.pageCount > 1)
            {
                this.Button4.Enabled = true;
                this.Button5.Enabled = true;
            }
            if (Convert.ToInt16(this.页码.Value) >= (this.主表.pageCount - 1))
            {
                this.Button6.Enabled = false;
                this.Button7.Enabled = false;
            }
        }

        /// <summary>
        /// Goes to the last page: 打开 turns page = -1 into pageCount - 1, and that resolved index is
        /// written back to 页码.
        /// </summary>
        protected void Button7_Click(object sender, EventArgs e)
        {
            this.save();
            this.主表.page = -1;
            this.主表.pagesize = Convert.ToInt16(this.每页行数.Text);
            this.openDataTable();
            if (this.主表.pageCount > 1)
            {
                this.Button4.Enabled = true;
                this.Button5.Enabled = true;
            }
            this.Button6.Enabled = false;
            this.Button7.Enabled = false;
            this.页码.Value = this.主表.page.ToString();
        }

        /// <summary>
        /// Hands the unpaged query to BranchManagement_xls.aspx through Session["sql"] and
        /// redirects there.
        /// </summary>
        protected void Button8_Click(object sender, EventArgs e)
        {
            this.save();
            string sql = "select * from 系统_部门 order by 部门编码";
            base.Session["sql"] = sql;
            base.Response.Redirect("BranchManagement_xls.aspx");
        }

        /// <summary>
        /// Reloads after saving. When no rows were posted, save does not set page or pagesize, so
        /// 主表 loads with its initial values.
        /// </summary>
        protected void Button9_Click(object sender, EventArgs e)
        {
            this.save();
            this.openDataTable();
        }

        /// <summary>
        /// Loads the page chosen by 主表.page and pagesize, ordered by 部门编码, then closes the
        /// connection that 打开 leaves open. Returns the number of rows loaded, or -1 on failure.
        /// </summary>
        protected int openDataTable()
        {
            string sql = "select * from 系统_部门 order by 部门编码";
            int count = this.主表.打开(sql);
            this.主表.关闭();
            return count;
        }

        /// <summary>
        /// Sessions that are not logged in send the top window to ../Default.aspx; non-super users
        /// get an alert and a step back. Response.End stops the request, so no click handler runs.
        /// Otherwise the session user is copied into m, export is hidden on mobile devices, and on
        /// the first visit only the saved page size is restored, the visit is logged and page 0 is
        /// loaded.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if ((base.Session["login"] == null) || (base.Session["login"].ToString() != "true"))
            {
                base.Response.Write("<script>top.location.href='../Default.aspx';</script>");
                base.Response.End();
            }
            else if ((base.Session["userclass"] == null) || (base.Session["userclass"].ToString().Trim() != "超级用户"))
            {
                base.Response.Write("<script>alert('缺少访问权限 ！（只有超级用户才能使用此功能）');</script>");
                base.Response.Write("<script>history.go(-1);</script>");
                base.Response.End();
            }
            else
            {
                base.Session["pageTitle"] = "";
                this.m.部门名称 = base.Session["sectionname"].ToString();
                this.m.部门编码 = base.Session["sectionnumb"].ToString();
                this.m.用户名称 = base.Session["username"].ToString();
                this.m.用户编码 = base.Session["usernumb"].ToString();
                this.m.用户级别 = base.Session["userclass"].ToString();
                this.m.用户说明 = base.Session["usercomment"].ToString();
                // The year is padded to 4 digits and the month and day to 2, then joined with dots
                // in 当前日期.
                this.m.年 = DateTime.Now.Year.ToString("D4");
                this.m.月 = DateTime.Now.Month.ToString("D2");
                this.m.日 = DateTime.Now.Day.ToString("D2");
                this.m.当前日期 = this.m.年 + "." + this.m.月 + "." + this.m.日;
                if (base.Request.Browser.IsMobileDevice)
                {
                    this.Button8.Visible = false;
                }
                this.HiddenField1.Value = "";
                // Applied only before 页码 is set, so on postbacks the dropdown's current value is
                // kept.
                if ((base.Request.Cookies["BRANCHMANAGEMENT_page_line"] != null) && (this.页码.Value == ""))
                {
                    this.每页行数.Text = base.Request.Cookies["BRANCHMANAGEMENT_page_line"].Value;
                }
                if (this.页码.Value == "")
                {
                    系统.系统日志(base.Session["username"].ToString(), "部门管理");
                    this.主表.pagesize = Convert.ToInt16(this.每页行数.Text);
                    this.页码.Value = "0";
                    this.openDataTable();
                    // Next and last are enabled here only when a second page exists.
                    if (this.主表.pageCount > 1)
                    {
                        this.Button6.Enabled = true;
                        this.Button7.Enabled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Writes edited grid rows back to 系统_部门. Posted fields arrive as parallel arrays named
        /// _部门名称, _部门编码 and so on, and index i of each belongs to the same row. Each row is looked
        /// up by 部门名称, and a new row is added when none matches, so a row whose name was edited is
        /// inserted rather than updated. Afterwards page and pagesize are restored so the caller's
        /// openDataTable shows the same page.
        /// </summary>
        protected void save()
        {
            if (base.Request.Form.GetValues("_部门名称") != null)
            {
                for (int i = 0; i < base.Request.Form.GetValues("_部门名称").Length; i++)
                {
                    // 打开 with a limit of 1 fills at most one match; a return of 0 means no
                    // department has this name.
                    if (this.主表.打开("select *  FROM 系统_部门 WHERE 部门名称='" + (base.Request.Form.GetValues("_部门名称")[i] ?? "").Replace("'", "''") + "'", 1) == 0)
                    {
                        DataRow row = this.主表.NewRow();
                        this.主表.Rows.Add(row);
                    }
                    // Each column has its own try, so a missing field array or a bad value skips
                    // only that column and the rest are still written.
                    try
                    {
                        this.主表.Rows[0]["部门名称"] = base.Request.Form.GetValues("_部门名称")[i].ToString();
                    }
                    catch
                    {
                    }
                    try
                    {
                        this.主表.Rows[0]["部门编码"] = base.Request.Form.GetValues("_部门编码")[i].ToString();
                    }
                    catch
                    {
                    }
                    try
                    {
                        this.主表.Rows[0]["负责人"] = base.Request.Form.GetValues("_负责人")[i].ToString();
                    }
                    catch
                    {
                    }
                    try
                    {
                        this.主表.Rows[0]["电话"] = base.Request.Form.GetValues("_电话")[i].ToString();
                    }
                    catch
                    {
                    }
                    try
                    {
                        this.主表.Rows[0]["通信地址"] = base.Request.Form.GetValues("_通信地址")[i].ToString();
                    }
                    catch
                    {
                    }
                    try
                    {
                        this.主表.Rows[0]["员工人数"] = Convert.ToDouble(base.Request.Form.GetValues("_员工人数")[i]);
                    }
                    catch
                    {
                    }
                    try
                    {
                        this.主表.Rows[0]["备注"] = base.Request.Form.GetValues("_备注")[i].ToString();
                    }
                    catch
                    {
                    }
                    // 保存 returns -1 when the write fails.
                    if (this.主表.保存() == -1)
                    {
                        this.HiddenField1.Value = "未能完成修改 ！";
                    }
                    // Closes the connection that 打开 opened for this row before the next row is
                    // looked up.
                    this.主表.关闭();
                }
                // Clears the single-row lookups so the following openDataTable starts from an
                // empty table.
                this.主表.Clear();
                this.主表.page = Convert.ToInt16(this.页码.Value);
                this.主表.pagesize = Convert.ToInt16(this.每页行数.Text);
            }
        }

        /// <summary>
        /// Holds a per-request copy of the signed-in user's session values and today's date, filled
        /// by Page_Load.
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
    }
}
