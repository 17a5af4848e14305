/*
 * Shows one employee's personnel record and salary history on a page that requires login and
 * permission. The name in S_姓名 drives openDataTable. On the first request that name may come from
 * the YGGZCX_XM cookie. openDataTable fills 主表 from 人事档案 and then fills 子表 from 工资表, using the 編号
 * of 主表's first row. display copies that first row into the text boxes, and clear blanks them when
 * nothing matches. The hidden field 页码 carries the page index between postbacks; an empty 页码 marks
 * the first request.
 */
using System;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web;


namespace 人力资源管理
{
    public partial class 员工工资查询 : System.Web.UI.Page
    {
        /// <summary>
        /// Holds the 人事档案 rows matched by name; display only ever reads Rows[0].
        /// </summary>
        public 员工工资查询_表 主表 = new 员工工资查询_表();
        /// <summary>
        /// Holds the 工资表 rows for the 编号 found in 主表, or an empty result with the same columns when
        /// no person matches.
        /// </summary>
        public 员工工资查询_表 子表 = new 员工工资查询_表();
        /// <summary>
        /// Per-request snapshot of the session's department and user fields plus today's date as
        /// strings, filled in Page_Load only after both access checks pass.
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
        public memvar m = new memvar();

        /// <summary>
        /// Static, so one value is shared by every instance of this page in the application;
        /// Page_Load overwrites it with the current S_姓名 text on each request that passes the
        /// checks.
        /// </summary>
        public static string 姓名;

        protected void Page_Load(object sender, EventArgs e)
        {
            // A request without Session["login"] equal to "true" gets a script that reloads the
            // top window at Default.aspx, and Response.End stops the rest of the page from
            // running.
            if (Session["login"] == null || Session["login"].ToString() != "true")
            {
                Response.Write("<script>top.location.href='Default.aspx';</script>");
                Response.End();
            }
            else if (系统.权限检查(Title, Session["username"].ToString(), Session["userclass"].ToString()) == false)
            {
                Response.Write("<script>alert('缺少访问权限 ！（请联系管理员）');</script>");
                Response.Write("<script>history.go(-1);</script>");
                Response.End();
            }
            else
            {
                //获取计算机系统时间
                Session["pageTitle"] = Title;
                信息提示.Value = "";
                m.部门名称 = Session["sectionname"].ToString();
                m.部门编码 = Session["sectionnumb"].ToString();
                m.用户名称 = Session["username"].ToString();
                m.用户编码 = Session["usernumb"].ToString();
                m.用户说明 = Session["usercomment"].ToString();
                // Zero-padding keeps the date string a fixed width: month 3 becomes "03" and day 7
                // becomes "07", so 当前日期 ends in ".03.07".
                m.年 = System.DateTime.Now.Year.ToString("D4");
                m.月 = System.DateTime.Now.Month.ToString("D2");
                m.日 = System.DateTime.Now.Day.ToString("D2");
                m.当前日期 = m.年 + "." + m.月 + "." + m.日;
                // The print button (Button10) is hidden on mobile browsers.
                if (Request.Browser.IsMobileDevice == true)
                {
                    Button10.Visible = false;
                }

                // The cookie restores the last searched name only on the first request, while 页码
                // is still empty; on postbacks the name posted in S_姓名 is kept.
                if (Request.Cookies["YGGZCX_XM"] != null && 页码.Value == "")
                {
                    S_姓名.Text = HttpUtility.UrlDecode(Request.Cookies["YGGZCX_XM"].Value);
                }

                姓名 = S_姓名.Text;
                m.姓名 = S_姓名.Text;
                // Runs only on the first request: it logs the visit, sets page 0, and loads and
                // shows the first match. Postbacks skip this because each click handler reloads
                // the data itself.
                if (页码.Value == "")
                {
                    系统.系统日志(Session["username"].ToString(), "员工工资查询");

                    页码.Value = "0";
                    openDataTable();

                    if (主表.Rows.Count > 0)
                    {
                        display();
                    }                    
                }
                // Only enables next and last page here; disabling them is left to the click
                // handlers.
                if(主表.pageCount > 1)
                {
                    Button6.Enabled = true;
                    Button7.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Copies row 0 of 主表 into the form controls, so callers must make sure 主表 has at least one
        /// row, since Rows[0] throws otherwise.
        /// </summary>
        protected void display()
        {
            _编号.Text = 主表.Rows[0]["编号"].ToString().Trim();
            _部门.Text = 主表.Rows[0]["部门"].ToString().Trim();
            _姓名.Text = 主表.Rows[0]["姓名"].ToString().Trim();
            _身份证.Text = 主表.Rows[0]["身份证"].ToString().Trim();
            _性别.Text = 主表.Rows[0]["性别"].ToString().Trim();
            // DBNull is tested before each cast because casting DBNull.Value to DateTime or bool
            // throws. A null date becomes empty text, and a null 婚否 leaves the box unchecked.
            if (主表.Rows[0]["出生日期"] != System.DBNull.Value)
            {
                _出生日期.Text = ((DateTime)主表.Rows[0]["出生日期"]).ToString("yyyy.MM.dd");
            }
            else
            {
                _出生日期.Text = "";
            }
            _民族.Text = 主表.Rows[0]["民族"].ToString().Trim();
            _年龄.Text = 主表.Rows[0]["年龄"].ToString();
            if (主表.Rows[0]["婚否"] != System.DBNull.Value)
            {
                if ((bool)主表.Rows[0]["婚否"] == true)
                {
                    _婚否.Checked = true;
                }
                else
                {
                    _婚否.Checked = false;
                }
            }
            else
            {
                _婚否.Checked = false;
            }
            _学历.Text = 主表.Rows[0]["学历"].ToString().Trim();
            _毕业学校.Text = 主表.Rows[0]["毕业学校"].ToString().Trim();
            _所学专业.Text = 主表.Rows[0]["所学专业"].ToString().Trim();
            _职称.Text = 主表.Rows[0]["职称"].ToString().Trim();
            _外语.Text = 主表.Rows[0]["外语"].ToString().Trim();
            _工龄.Text = 主表.Rows[0]["工龄"].ToString();
            _通讯地址.Text = 主表.Rows[0]["通讯地址"].ToString().Trim();
            _电话.Text = 主表.Rows[0]["电话"].ToString().Trim();
            _电子邮件.Text = 主表.Rows[0]["电子邮件"].ToString().Trim();
            if (主表.Rows[0]["工作日期"] != System.DBNull.Value)
            {
                _工作日期.Text = ((DateTime)主表.Rows[0]["工作日期"]).ToString("yyyy.MM.dd");
            }
            else
            {
                _工作日期.Text = "";
            }
            _基本工资.Text = 主表.Rows[0]["基本工资"].ToString();
            _岗位津贴.Text = 主表.Rows[0]["岗位津贴"].ToString();
            _职务津贴.Text = 主表.Rows[0]["职务津贴"].ToString();
            _工龄工资.Text = 主表.Rows[0]["工龄工资"].ToString();
            _交通费.Text = 主表.Rows[0]["交通费"].ToString();
            _工资合计.Text = 主表.Rows[0]["工资合计"].ToString();
            _录入人.Text = 主表.Rows[0]["录入人"].ToString().Trim();
            if (主表.Rows[0]["录入日期"] != System.DBNull.Value)
            {
                _录入日期.Text = ((DateTime)主表.Rows[0]["录入日期"]).ToString("yyyy.MM.dd");
            }
            else
            {
                _录入日期.Text = "";
            }

            if (主表.Rows.Count > 0)
            {
                Session["keyValue"] = 主表.Rows[0]["编号"].ToString();
            }
            else
            {
                Session["keyValue"] = "";
            }
        }

        /// <summary>
        /// Blanks every field that display fills; it is used when a search or page change finds no
        /// person.
        /// </summary>
        protected void clear()
        {
            _编号.Text = "";
            _部门.Text = "";
            _姓名.Text = "";
            _身份证.Text = "";
            _性别.Text = "";
            _出生日期.Text = "";
            _民族.Text = "";
            _年龄.Text = "";
            _婚否.Checked = false;
            _学历.Text = "";
            _毕业学校.Text = "";
            _所学专业.Text = "";
            _职称.Text = "";
            _外语.Text = "";
            _工龄.Text = "";
            _通讯地址.Text = "";
            _电话.Text = "";
            _电子邮件.Text = "";
            _工作日期.Text = "";
            _基本工资.Text = "";
            _岗位津贴.Text = "";
            _职务津贴.Text = "";
            _工龄工资.Text = "";
            _交通费.Text = "";
            _工资合计.Text = "";
            _录入人.Text = "";
            _录入日期.Text = "";
        }

        /// <summary>
        /// Runs two queries in a fixed order. First the name search fills 主表, and its page count is
        /// copied into the 页数 hidden field. Then the salary query fills 子表, keyed on the first
        /// match's 编号. The method returns whatever 主表.打开 returned. Single quotes are doubled before
        /// going into the SQL text, so O'Neil is sent as 'O''Neil'.
        /// </summary>
        protected int openDataTable()
        {
            string _SQL;

            _SQL = "SELECT * FROM 人事档案 WHERE 姓名='" + S_姓名.Text.Replace("'", "''") + "'";
            int v = 主表.打开(_SQL);
            页数.Value = 主表.pageCount.ToString();

            if(主表.Rows.Count > 0)
            {
                // Salary rows come back ordered by 年 and then 月, oldest period first.
                _SQL = "SELECT id,编号,部门,姓名,基本工资,岗位津贴,职务津贴,交通费,工龄工资,奖金,应发合计,个人所得税,实发合计,年,月 FROM 工资表 WHERE 编号='"+主表.Rows[0]["编号"].ToString().Replace("'", "''")+"' ORDER BY 年,月";
            }
            else
            {
                // TOP 0 returns no rows but keeps the same column set, so 子表 has the usual shape
                // even when no person matches.
                _SQL = "SELECT TOP 0 id,编号,部门,姓名,基本工资,岗位津贴,职务津贴,交通费,工龄工资,奖金,应发合计,个人所得税,实发合计,年,月 FROM 工资表";
            }
            子表.打开(_SQL, -1);

            return v;
        }

        /// <summary>
        /// Starts a new search at page 0 and sets the navigation buttons for the first page. It
        /// shows the first match or clears the form, then remembers the name in a cookie for a year
        /// so the next first visit restores it.
        /// </summary>
        protected void Button1_Click(object sender, EventArgs e)
        {
            页码.Value = "0";
            主表.page = 0;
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
            //显示查询结果
            if (主表.Rows.Count >= 1)
            {
                display();
                
            }
            else
            {
                clear();
            }
            信息提示.Value = "";
            // The name is URL-encoded so non-ASCII characters survive in the cookie; Page_Load
            // reverses this with UrlDecode.
            Response.Cookies["YGGZCX_XM"].Value = HttpUtility.UrlEncode(S_姓名.Text);
            Response.Cookies["YGGZCX_XM"].Expires = DateTime.Now.AddYears(1);
        }

        /// <summary>
        /// Same steps as the search button, but it leaves the cookie and the message field alone.
        /// </summary>
        protected void Button4_Click(object sender, EventArgs e)
        {//首页
            页码.Value = "0";
            主表.page = 0;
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
            //显示查询结果
            if (主表.Rows.Count >= 1)
            {
                display();
            }
            else
            {
                clear();
            }
        }

        /// <summary>
        /// Moves back one page without going below 0, and disables first and previous once page 0
        /// is reached.
        /// </summary>
        protected void Button5_Click(object sender, EventArgs e)
        {//上页

            if (Convert.ToInt16(页码.Value) > 0)
            {
                页码.Value = (Convert.ToInt16(页码.Value) - 1).ToString();
            }
            else
            {
                页码.Value = "0";
            }
            主表.page = Convert.ToInt16(页码.Value);

            openDataTable();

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
            //显示查询结果
            if (主表.Rows.Count >= 1)
            {
                display();
            }
            else
            {
                clear();
            }
        }

        /// <summary>
        /// Moves forward one page, enabling first and previous. Next and last are disabled once 页码
        /// reaches pageCount − 1; for example, with 3 pages, moving from 1 to 2 disables them.
        /// </summary>
        protected void Button6_Click(object sender, EventArgs e)
        {//下页
            页码.Value = (Convert.ToInt16(页码.Value) + 1).ToString();
            主表.page = Convert.ToInt16(页码.Value);

            openDataTable();

            if (主表.pageCount > 1)
            {
                Button4.Enabled = true;
                Button5.Enabled = true;
            }


            if (Convert.ToInt16(页码.Value) >= (主表.pageCount - 1))
            {
                Button6.Enabled = false;
                Button7.Enabled = false;
            }
            //显示查询结果
            if (主表.Rows.Count >= 1)
            {
                display();
            }
            else
            {
                clear();
            }
        }

        /// <summary>
        /// Requests page -1, then copies 主表.page back into 页码 after the query runs, so 页码 holds
        /// whatever index 主表 has once opened rather than -1.
        /// </summary>
        protected void Button7_Click(object sender, EventArgs e)
        {//尾页
            主表.page = -1;
            openDataTable();

            if (主表.pageCount > 1)
            {
                Button4.Enabled = true;
                Button5.Enabled = true;
            }
            Button6.Enabled = false;
            Button7.Enabled = false;
            页码.Value = 主表.page.ToString();
            //显示查询结果
            if (主表.Rows.Count >= 1)
            {
                display();
            }
            else
            {
                clear();
            }
        }

        /// <summary>
        /// Acts only once a page index exists. It reopens that page and stores the 编号 currently in
        /// the text box as both KeyValue and RelationValue in the session. It then registers a
        /// script that opens 员工工资查询_rpt.aspx in a new window when the response loads.
        /// </summary>
        protected void Button10_Click(object sender, EventArgs e)
        {//打印
            if (页码.Value != "")
            {
                主表.page = Convert.ToInt16(页码.Value);
                openDataTable();
                if (主表.Rows.Count >= 1)
                {
                    Session["KeyValue"] = _编号.Text.Trim();
                    Session["RelationValue"] = _编号.Text.Trim();
                    // The type and key pair identifies this registration; registering the same
                    // pair again within one request has no further effect.
                    Page.ClientScript.RegisterStartupScript(this.Page.GetType(), "Report_42G13KD21", "<script language=\"javascript\">window.open(\"员工工资查询_rpt.aspx\"); </script>");

                    display();
                }
                else
                {
                    clear();
                }
            }
        }

        /// <summary>
        /// Passes the text through 系统.加密 and then replaces each '+' with '_', so a result of "ab+c"
        /// is returned as "ab_c".
        /// </summary>
        public string 加密(string cText) {
                cText=系统.加密(cText);
                return cText.Replace("+", "_");
            }
    }
}
