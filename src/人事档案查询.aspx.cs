/*
 * Shows one 人事档案 record at a time for the name typed into S_姓名, with buttons that step through the
 * matches. The hidden field 页码 carries the current record index between postbacks, and while it is
 * empty it marks the first load. Each handler turns 页码 into 主表.page and calls openDataTable. It
 * then enables or disables the paging buttons from 主表.pageCount, and fills or clears the form. The
 * searched name is kept in a cookie for a year and in Session, and Button10 puts the shown
 * record's number in Session and opens 人事档案查询_rpt.aspx in a new window.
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
    public partial class 人事档案查询 : System.Web.UI.Page
    {
        /// <summary>
        /// Its pagesize defaults to 1, so a page is one record and 页码 is a record index: with 3
        /// matches, 页码 runs from "0" to "2".
        /// </summary>
        public 人事档案查询_表 主表 = new 人事档案查询_表();
        /// <summary>
        /// Holds a snapshot of the user's Session details and today's date, rebuilt on each
        /// authorised load. D2 pads to two digits, so month 3 becomes "03", and 当前日期 joins year,
        /// month and day with dots.
        /// </summary>
        public struct memvar
        {
            public string 部门名称;
            public string 用户名称;
            public string 部门编码;
            public string 用户编码;
            public string 用户说明;

            public string 年;
            public string 月;
            public string 日;
            public string 当前日期;

            public string 姓名;
        }
        public string tableName = "人事档案";
        public memvar m;

        /// <summary>
        /// Kept per user in the Session, for the report page to read.
        /// </summary>
        public static string 姓名 { get { return (string)HttpContext.Current.Session["人事档案查询_姓名"]; } set { HttpContext.Current.Session["人事档案查询_姓名"] = value; } }

        /// <summary>
        /// Runs on every request, postbacks included. The login and permission checks end the
        /// response before anything else runs. Only the first visit, while 页码 is still empty,
        /// writes the access log and loads record 0.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["login"] == null || Session["login"].ToString() != "true")
            {
                Response.Write("<script>top.location.href='Default.aspx';</script>");
                Response.End();
            }
            else if (!系统.权限检查(this.Title, Session["username"].ToString(), Session["userclass"].ToString()))
            {
                Response.Write("<script>alert('缺少访问权限 ！（请联系管理员）');</script>");
                Response.Write("<script>history.go(-1);</script>");
                Response.End();
            }
            else
            {
                // Stored so that handlers such as FileDeleteXB can check permission against this
                // page's title.
                Session["pageTitle"] = this.Title;
                this.信息提示.Value = "";
                m.部门名称 = Session["sectionname"].ToString();
                m.部门编码 = Session["sectionnumb"].ToString();
                m.用户名称 = Session["username"].ToString();
                m.用户编码 = Session["usernumb"].ToString();
                m.用户说明 = Session["usercomment"].ToString();
                m.年 = System.DateTime.Now.Year.ToString("D4");
                m.月 = System.DateTime.Now.Month.ToString("D2");
                m.日 = System.DateTime.Now.Day.ToString("D2");
                m.当前日期 = m.年 + "." + m.月 + "." + m.日;
                if (Request.Browser.IsMobileDevice)
                {
                    this.Button10.Visible = false;
                }

                //读Cookie
                if (Request.Cookies["RSDACX_XM"] != null && this.页码.Value == "")
                {
                    // The cookie only seeds the search box on first load, so on postbacks the name
                    // the user typed wins.
                    S_姓名.Text = HttpUtility.UrlDecode(Request.Cookies["RSDACX_XM"].Value);
                }

                // Written on each authorised load, so Session holds the name currently in the box
                // even before a search has run.
                姓名 = this.S_姓名.Text;

                m.姓名 = this.S_姓名.Text;


                if (this.页码.Value == "")
                {
                    系统.系统日志(Session["username"].ToString(), "人事档案查询");
                    this.页码.Value = "0";
                    //浏览数据
                    this.openDataTable();
                    // With one record per page, pageCount > 1 means more than one match, so
                    // Button6 and Button7 start enabled.
                    if (this.主表.pageCount > 1)
                    {
                        this.Button6.Enabled = true;
                        this.Button7.Enabled = true;
                    }
                    if (this.主表.Rows.Count >= 1)
                    {
                        this.display();
                    }
                }
            }
        }

        /// <summary>
        /// Copies row 0 of 主表 into the form controls, so callers check Rows.Count first. Text
        /// columns are trimmed, and date columns show as yyyy.MM.dd, or blank when NULL. A NULL 婚否
        /// leaves the box unchecked. The shown 编号 is also left in Session["keyValue"].
        /// </summary>
        protected void display()
        {
            #region 数据显示
            this._编号.Text = this.主表.Rows[0]["编号"].ToString().Trim();
            this._部门.Text = this.主表.Rows[0]["部门"].ToString().Trim();
            this._姓名.Text = this.主表.Rows[0]["姓名"].ToString().Trim();
            this._身份证.Text = this.主表.Rows[0]["身份证"].ToString().Trim();
            this._性别.Text = this.主表.Rows[0]["性别"].ToString().Trim();
            if (this.主表.Rows[0]["出生日期"] != System.DBNull.Value)
            {
                this._出生日期.Text = ((DateTime)this.主表.Rows[0]["出生日期"]).ToString("yyyy.MM.dd");
            }
            else
            {
                this._出生日期.Text = "";
            }

            this._民族.Text = this.主表.Rows[0]["民族"].ToString().Trim();
            this._年龄.Text = this.主表.Rows[0]["年龄"].ToString();
            if (this.主表.Rows[0]["婚否"] != System.DBNull.Value)
            {
                if ((bool)this.主表.Rows[0]["婚否"])
                {
                    this._婚否.Checked = true;
                }
                else
                {
                    this._婚否.Checked = false;
                }
            }
            else
            {
                this._婚否.Checked = false;
            }
            this._学历.Text = this.主表.Rows[0]["学历"].ToString().Trim();
            this._毕业学校.Text = this.主表.Rows[0]["毕业学校"].ToString().Trim();
            this._所学专业.Text = this.主表.Rows[0]["所学专业"].ToString().Trim();
            this._发表论文.Text = this.主表.Rows[0]["发表论文"].ToString().Trim();
            this._职称.Text = this.主表.Rows[0]["职称"].ToString().Trim();
            this._外语.Text = this.主表.Rows[0]["外语"].ToString().Trim();
            this._工龄.Text = this.主表.Rows[0]["工龄"].ToString();
            this._通讯地址.Text = this.主表.Rows[0]["通讯地址"].ToString().Trim();
            this._电话.Text = this.主表.Rows[0]["电话"].ToString().Trim();
            this._电子邮件.Text = this.主表.Rows[0]["电子邮件"].ToString().Trim();
            if (this.主表.Rows[0]["工作日期"] != System.DBNull.Value)
            {
                this._工作日期.Text = ((DateTime)this.主表.Rows[0]["工作日期"]).ToString("yyyy.MM.dd");
            }
            else
            {
                this._工作日期.Text = "";
            }

            this._基本工资.Text = this.主表.Rows[0]["基本工资"].ToString();
            this._岗位津贴.Text = this.主表.Rows[0]["岗位津贴"].ToString();
            this._职务津贴.Text = this.主表.Rows[0]["职务津贴"].ToString();
            this._工龄工资.Text = this.主表.Rows[0]["工龄工资"].ToString();
            this._交通费.Text = this.主表.Rows[0]["交通费"].ToString();
            this._工资合计.Text = this.主表.Rows[0]["工资合计"].ToString();
            this._备注.Text = this.主表.Rows[0]["备注"].ToString().Trim();
            this._录入人.Text = this.主表.Rows[0]["录入人"].ToString().Trim();
            if (this.主表.Rows[0]["录入日期"] != System.DBNull.Value)
            {
                this._录入日期.Text = ((DateTime)this.主表.Rows[0]["录入日期"]).ToString("yyyy.MM.dd");
            }
            else
            {
                this._录入日期.Text = "";
            }
            #endregion

            if (this.主表.Rows.Count > 0)
            {
                Session["keyValue"] = this.主表.Rows[0]["编号"].ToString();
            }
            else
            {
                Session["keyValue"] = "";
            }
        }

        /// <summary>
        /// Blanks the same controls that display fills, for when a search or step returns no row.
        /// Session["keyValue"] is left as it was.
        /// </summary>
        protected void clear()
        {
            #region 数据清空
            this._编号.Text = "";
            this._部门.Text = "";
            this._姓名.Text = "";
            this._身份证.Text = "";
            this._性别.Text = "";
            this._出生日期.Text = "";
            this._民族.Text = "";
            this._年龄.Text = "";
            this._婚否.Checked = false;
            this._学历.Text = "";
            this._毕业学校.Text = "";
            this._所学专业.Text = "";
            this._发表论文.Text = "";
            this._职称.Text = "";
            this._外语.Text = "";
            this._工龄.Text = "";
            this._通讯地址.Text = "";
            this._电话.Text = "";
            this._电子邮件.Text = "";
            this._工作日期.Text = "";
            this._基本工资.Text = "";
            this._岗位津贴.Text = "";
            this._职务津贴.Text = "";
            this._工龄工资.Text = "";
            this._交通费.Text = "";
            this._工资合计.Text = "";
            this._备注.Text = "";
            this._录入人.Text = "";
            this._录入日期.Text = "";
            #endregion
        }

        /// <summary>
        /// Each ' in the typed name is doubled, so the name stays one string literal: a'b becomes
        /// 'a''b'. 打开 counts the matches, resolves 主表.page and loads just that record, and it has
        /// already closed the connection. The 关闭 after it is a second Close, which SqlConnection
        /// allows.
        /// </summary>
        protected int openDataTable()
        {
            string s = "SELECT * FROM 人事档案 WHERE 姓名='" + this.S_姓名.Text.Replace("'", "''") + "'";
            int c = this.主表.打开(s);
            this.主表.关闭();
            return c;
        }

        /// <summary>
        /// Starts a new search from record 0. Button4 and Button5 go off, and Button6 and Button7
        /// go on only when several records match. The name is saved in the cookie for the next
        /// visit.
        /// </summary>
        protected void Button1_Click(object sender, EventArgs e)
        {
            this.页码.Value = "0";
            this.主表.page = 0;
            openDataTable();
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

            //记cookie
            Response.Cookies["RSDACX_XM"].Value = HttpUtility.UrlEncode(this.S_姓名.Text);
            Response.Cookies["RSDACX_XM"].Expires = DateTime.Now.AddYears(1);//保存一年
            if (this.主表.Rows.Count >= 1)
            {
                this.display();
            }
            else
            {
                this.clear();
            }
            this.信息提示.Value = "";
        }

        /// <summary>
        /// Reloads record 0 the same way a search does, but leaves the cookie and 信息提示 untouched.
        /// </summary>
        protected void Button4_Click(object sender, EventArgs e)
        {
            this.页码.Value = "0";
            this.主表.page = 0;
            openDataTable();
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
            if (this.主表.Rows.Count >= 1)
            {
                this.display();
            }
            else
            {
                this.clear();
            }
        }

        /// <summary>
        /// Steps back one record, never below 0. When this lands on 0, Button4 and Button5 are
        /// turned off: 页码 "1" becomes "0" and both go off.
        /// </summary>
        protected void Button5_Click(object sender, EventArgs e)
        {
            if (Convert.ToInt16(this.页码.Value) > 0)
            {
                this.页码.Value = (Convert.ToInt16(this.页码.Value) - 1).ToString();
            }
            else
            {
                this.页码.Value = "0";
            }
            this.主表.page = Convert.ToInt16(this.页码.Value);
            openDataTable();
            if (Convert.ToInt16(this.页码.Value) <= 0)
            {
                this.Button4.Enabled = false;
                this.Button5.Enabled = false;
            }
            // Button6 and Button7 come back on whenever there is more than one record, since
            // stepping back always leaves a later one.
            if (this.主表.pageCount > 1)
            {
                this.Button6.Enabled = true;
                this.Button7.Enabled = true;
            }
            if (this.主表.Rows.Count >= 1)
            {
                this.display();
            }
            else
            {
                this.clear();
            }
        }

        /// <summary>
        /// Steps forward one record without a bound check here, and instead turns the buttons off
        /// at the last index. With 3 matches (pageCount 3), going from 1 to 2 meets 2 &gt;= 3 - 1,
        /// which disables Button6 and Button7.
        /// </summary>
        protected void Button6_Click(object sender, EventArgs e)
        {
            this.页码.Value = (Convert.ToInt16(this.页码.Value) + 1).ToString();
            this.主表.page = Convert.ToInt16(this.页码.Value);
            openDataTable();
            if ((this.主表.pageCount > 1))
            {
                this.Button4.Enabled = true;
                this.Button5.Enabled = true;
            }
            if (Convert.ToInt16(this.页码.Value) >= this.主表.pageCount - 1)
            {
                this.Button6.Enabled = false;
                this.Button7.Enabled = false;
            }
            if (this.主表.Rows.Count >= 1)
            {
                this.display();
            }
            else
            {
                this.clear();
            }
        }

        /// <summary>
        /// Asks for page -1, which 打开 turns into pageCount - 1. The resolved index is then copied
        /// into 页码: with 3 matches it becomes "2", and with none it becomes "0".
        /// </summary>
        protected void Button7_Click(object sender, EventArgs e)
        {
            this.主表.page = -1;
            openDataTable();
            if ((this.主表.pageCount > 1))
            {
                this.Button4.Enabled = true;
                this.Button5.Enabled = true;
            }
            this.Button6.Enabled = false;
            this.Button7.Enabled = false;
            this.页码.Value = this.主表.page.ToString();
            if (this.主表.Rows.Count >= 1)
            {
                this.display();
            }
            else
            {
                this.clear();
            }
        }

        /// <summary>
        /// Acts only after a first load has set 页码. It reloads the current record and, if a row
        /// comes back, stores _编号.Text in Session["KeyValue"]. That text is still the value posted
        /// back from the last display, because display runs after it here.
        /// </summary>
        protected void Button10_Click(object sender, EventArgs e)
        {
            if (this.页码.Value != "")
            {
                this.主表.page = Convert.ToInt16(this.页码.Value);
                openDataTable();
                if (this.主表.Rows.Count >= 1)
                {
                    Session["KeyValue"] = this._编号.Text.Trim();
                    // Because the script key is fixed, the window.open script is registered at
                    // most once per response.
                    this.Page.ClientScript.RegisterStartupScript(this.Page.GetType(), "Report_42G13KBUS", "<script language=\"javascript\">window.open(\"人事档案查询_rpt.aspx\"); </script>");
                    this.display();
                }
                else
                {
                    this.clear();
                }
            }
        }
        #region 加密
        /// <summary>
        /// Replaces each "+" from 系统.加密 with "_", because a raw "+" in a query string is read as a
        /// space. FileDeleteXB undoes the swap before 系统.解密.
        /// </summary>
        public string 加密(string cText)
        {
            cText = 系统.加密(cText);
            return cText.Replace("+", "_");
        }
        #endregion
    }

}
