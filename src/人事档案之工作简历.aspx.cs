/*
 * Shows and edits one personnel record at a time, filtered by department and paged, together with
 * its work-history rows, which the browser posts back as parallel form fields. Page_Load checks
 * the login and page permission. On the first visit it fills the department list and opens the
 * first page through openDataTable, which loads the record into 主表 and its history rows into 子表.
 * The hidden field 页码 carries the page index across postbacks, and the paging buttons change it,
 * reopen the tables and call display or clear. Saving writes the record and reconciles its history
 * rows in one SQL transaction, while adding or removing history rows only rebuilds 子表 from the
 * form until the next save.
 */
using System;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.IO;
using System.Data.SqlClient;

namespace 人力资源管理
{
    public class 人事档案之工作简历 : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected Button Button1;
        protected Button Button2;
        protected Button Button3;
        protected Button Button4;
        protected Button Button5;
        protected Button Button6;
        protected Button Button7;
        protected Button Button8;
        protected Button Button9;
        protected Button Button10;
        /// <summary>
        /// Hidden fields survive postbacks: 关键字值 holds the ID of the history row picked on the
        /// client, 页码 the current page index as text (empty until the first load), 页数 the page
        /// count, and 信息提示 the error or status text sent back with the page, where a literal "\n"
        /// stands for a line break.
        /// </summary>
        protected HiddenField 关键字值;
        protected HiddenField 自动_编码;
        protected HiddenField 页码;
        protected HiddenField 页数;
        protected HiddenField 信息提示;
        /// <summary>
        /// These carry the marker "已删除" when a photo should be removed; Button2_Click then clears
        /// that photo column and resets the marker.
        /// </summary>
        protected HiddenField H_照片1;
        protected HiddenField H_照片2;
        protected TextBox _编号;
        protected TextBox _部门;
        protected TextBox _姓名;
        protected TextBox _身份证;
        /// <summary>
        /// display checks RadioButton1 for "男" and RadioButton2 for "女", and Button2_Click writes
        /// the same values back.
        /// </summary>
        protected RadioButton RadioButton1;
        protected RadioButton RadioButton2;
        protected TextBox _出生日期;
        protected TextBox _民族;
        protected TextBox _年龄;
        protected CheckBox _婚否;
        protected TextBox _学历;
        protected TextBox _毕业学校;
        protected TextBox _所学专业;
        protected TextBox _职称;
        protected TextBox _外语;
        protected TextBox _工龄;
        protected TextBox _通讯地址;
        protected TextBox _电话;
        protected TextBox _电子邮件;
        protected TextBox _工作日期;
        protected TextBox _基本工资;
        protected TextBox _岗位津贴;
        protected TextBox _职务津贴;
        protected TextBox _工龄工资;
        protected TextBox _交通费;
        protected TextBox _工资合计;
        protected TextBox _备注;
        protected TextBox _录入人;
        protected TextBox _录入日期;
        /// <summary>
        /// An upload here replaces the stored photo bytes on save; without one the H_照片 marker
        /// decides whether the photo is cleared.
        /// </summary>
        protected FileUpload _照片1;
        protected FileUpload _照片2;
        protected DropDownList S_部门;
        /// <summary>
        /// Page_Load sets its select command before binding S_部门, so the list comes from the
        /// departments present in 人事档案.
        /// </summary>
        protected SqlDataSource SqlDataSource1;

        //总表定义
        public 人事档案之工作简历_表 主表 = new 人事档案之工作简历_表();
        //子表定义
        public 人事档案之工作简历_表 子表 = new 人事档案之工作简历_表();
        //更新时用到的子表
        public 人事档案之工作简历_表 子表更新 = new 人事档案之工作简历_表();
        //记录表名
        public string tableName;
        //公共变量
        public struct memvar
        {
            public string 部门名称;	//系统动态变量
            public string 部门编码;	//系统动态变量
            public string 用户名称;	//系统动态变量
            public string 用户编码;	//系统动态变量
            public string 用户级别;	//系统动态变量
            public string 用户说明;	//系统动态变量
            public string 年;	//总表打开时将当前年赋值给该变量
            public string 月;	//总表打开时将当前月赋值给该变量
            public string 日;	//总表打开时将当前日赋值给该变量
            public string 当前日期;	//总表打开时将当前日期值赋值给该变量
            public string 部门;	//用于保存当前用户所在的部门
        };

        /// <summary>
        /// Filled from Session on every load in Page_Load; 部门 is set from the department list at
        /// the end of it.
        /// </summary>
        public memvar m;
        /// <summary>
        /// FindDel sets this to the posted history row whose ID matched, and Button2_Click reads it
        /// right after each true result, so its value only means something immediately after such a
        /// call.
        /// </summary>
        public DataRow aRow;
        //记录曾经插入时，临时用到的RECNO值
        static int tempRecno = 0;

        // 部门按用户存于Session，供报表页读取
        public static string 部门 { get { return (string)HttpContext.Current.Session["人事档案之工作简历_部门"]; } set { HttpContext.Current.Session["人事档案之工作简历_部门"] = value; } }

        /// <summary>
        /// Runs before any button handler, so the button states set at its end are defaults that a
        /// clicked handler can override.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            
            //检查会话状态
            if (Session["login"] == null || Session["login"].ToString() != "true")
            {
                // Response.End stops the page here, so nothing below runs without a logged-in
                // session; the script sends the top window back to the start page.
                Response.Write("<script>top.location.href='Default.aspx';</script>");
                Response.End();
            }

            //检查对当前页的访问权限
            if (!系统.权限检查(Page.Title, Session["username"].ToString(), Session["userclass"].ToString()))
            {
                // Reached when the check returns false: the browser is sent back one page and
                // Response.End stops processing.
                Response.Write("<script>alert('缺少访问权限 ！（请联系管理员）');</script>");
                Response.Write("<script>history.go(-1);</script>");
                Response.End();
            }

            //记录分类
            Session["pageTitle"] = Page.Title;


            //赋值用户信息
            m.部门名称 = Session["sectionname"].ToString();
            m.部门编码 = Session["sectionnumb"].ToString();
            m.用户名称 = Session["username"].ToString();
            m.用户编码 = Session["usernumb"].ToString();
            m.用户级别 = Session["userclass"].ToString();
            m.用户说明 = Session["usercomment"].ToString();

            //为当前年月赋值
            m.年 = DateTime.Now.Year.ToString("D4");
            // Zero-padded so the parts have fixed width: month 3 becomes "03" and day 7 becomes
            // "07", giving 当前日期 in the yyyy.MM.dd form that display also uses.
            m.月 = DateTime.Now.Month.ToString("D2");
            m.日 = DateTime.Now.Day.ToString("D2");
            m.当前日期 = m.年 + "." + m.月 + "." + m.日;

            //定义文件名称
            tableName = "人事档案";

            // Hides the report button when the browser capabilities mark the device as mobile.
            if (Request.Browser.IsMobileDevice)
            {
                Button10.Visible = false;
            }

            // An empty 页码 marks the first load of this page, before any page index has been posted
            // back, so the department list is bound only then.
            if (页码.Value == "")
            {
               
                // Grouping by 部门 lists each department once in S_部门, which openDataTable then
                // filters on.
                SqlDataSource1.SelectCommand = "SELECT 部门 FROM 人事档案 GROUP BY 人事档案.部门";
                S_部门.DataBind();

                // Restores the department last chosen by Button1_Click, which stores the selected
                // index URL-encoded in this cookie for a year.
                if (Request.Cookies["RSDAZGZJL_BM"] != null)
                {
                    // UrlDecode undoes the encoding applied when the cookie was saved, and Trim
                    // drops surrounding spaces.
                    string cookie = HttpUtility.UrlDecode(Request.Cookies["RSDAZGZJL_BM"].Value).Trim();
                    try
                    {
                        // An index such as "2" is applied directly. Text that is not a number, a
                        // value Int16 cannot hold, or an index outside the list throws, and
                        // control falls through to matching the item text instead.
                        S_部门.SelectedIndex = Convert.ToInt16(cookie);
                    }
                    catch
                    {
                        // Fallback: selects the first item whose trimmed text equals the cookie;
                        // if none matches, the bound default selection stays.
                        for (int t = 0; t < S_部门.Items.Count; t++)
                        {
                            if (S_部门.Items[t].Text.Trim() == cookie)
                            {
                                S_部门.SelectedIndex = t;
                                break;
                            }
                        }
                    }
                }

            }



            //编号只读
            if (!Page.IsPostBack)
            {
                // 编号 is the key that every update, delete and history query on this page matches
                // on, so the box is made read-only in the browser.
                _编号.Attributes.Add("readonly", "true");
            }

            if (页码.Value == "")
            {
               

                系统.系统日志(Session["username"].ToString(), "人事档案之工作简历");

                // Setting 页码 makes later requests skip this block and the department binding
                // above, so the log entry and the first open happen once per visit.
                页码.Value = "0";
                openDataTable();

                //设置页面控件可用状态
                if (主表.pageCount > 1)
                {
                    Button3.Enabled = true;
                    Button6.Enabled = true;
                    Button7.Enabled = true;
                }

                //当有多条记录的情况下，首次显示
                if (主表.Rows.Count >= 1)
                {
                    // display reads only row 0 of 主表, so this shows the first record of the opened
                    // page.
                    display();
                }
            }
            //设置页面控件可用状态
            if (主表.pageCount > 0)
            {
                // Edit and report are enabled whenever 主表 reports at least one page.
                Button2.Enabled = true;
                Button10.Enabled = true;
            }
            // Defaults for every request: add-history is enabled and remove-history is disabled,
            // and handlers that run after Page_Load may change them.
            Button8.Enabled = true;
            Button9.Enabled = false;
            // Text of a DropDownList returns the selected item's value, so this is the department
            // as bound from 人事档案; m.部门 keeps a copy.
            部门 = S_部门.Text;

            m.部门 = S_部门.Text;
            // Cleared on every load so that a message from an earlier request is not reported
            // again; handlers that run afterwards set their own.
            信息提示.Value = "";
        }

        //显示当前记录
        protected void display()
        {
            // Copies row 0 of 主表 into the form. Text columns are trimmed, numeric columns go
            // through ToString untrimmed, and DBNull turns into an empty string.
            _编号.Text = 主表.Rows[0]["编号"].ToString().Trim();
            _部门.Text = 主表.Rows[0]["部门"].ToString().Trim();
            _姓名.Text = 主表.Rows[0]["姓名"].ToString().Trim();
            _身份证.Text = 主表.Rows[0]["身份证"].ToString().Trim();
            // A null or blank gender clears both buttons, "男" checks RadioButton1 and "女" checks
            // RadioButton2; any other value leaves the buttons as they were.
            if (主表.Rows[0]["性别"] == DBNull.Value || 主表.Rows[0]["性别"].ToString().Trim() == "")
            {
                RadioButton1.Checked = false;
                RadioButton2.Checked = false;
            }
            else
            {
                if (主表.Rows[0]["性别"].ToString().Trim() == "男")
                {
                    RadioButton1.Checked = true;
                    RadioButton2.Checked = false;
                }
                if (主表.Rows[0]["性别"].ToString().Trim() == "女")
                {
                    RadioButton1.Checked = false;
                    RadioButton2.Checked = true;
                }
             
            }
            if (主表.Rows[0]["出生日期"] != DBNull.Value)
            {
                // Dates are shown as yyyy.MM.dd, and Button2_Click parses them back with
                // Convert.ToDateTime.
                _出生日期.Text = ((DateTime)主表.Rows[0]["出生日期"]).ToString("yyyy.MM.dd");
            }
            else
            {
                _出生日期.Text = "";
            }

            _民族.Text = 主表.Rows[0]["民族"].ToString().Trim();
            _年龄.Text = 主表.Rows[0]["年龄"].ToString();
            if (主表.Rows[0]["婚否"] != DBNull.Value )
            {
                // A DBNull marriage flag is shown unchecked, the same as false.
                if ((bool)主表.Rows[0]["婚否"])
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
            if (主表.Rows[0]["工作日期"] != DBNull.Value)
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
            _备注.Text = 主表.Rows[0]["备注"].ToString().Trim();
            _录入人.Text = 主表.Rows[0]["录入人"].ToString().Trim();
            if (主表.Rows[0]["录入日期"] != DBNull.Value)
            {
                _录入日期.Text = ((DateTime)主表.Rows[0]["录入日期"]).ToString("yyyy.MM.dd");
            }
            else
            {
                _录入日期.Text = "";
            }

            if (主表.Rows.Count > 0)
            {
                // Publishes the shown 编号 in Session under "keyValue" for other pages to read.
                Session["keyValue"] = 主表.Rows[0]["编号"].ToString();
            }
            else
            {
                Session["keyValue"] = "";

            }

        }

        //清除当前记录显示
        protected void clear()
        {
            // Empties every field that display fills; it is used when a page comes back with no
            // record, and it does not touch Session["keyValue"] or the photo markers.
            _编号.Text = "";
            _部门.Text = "";
            _姓名.Text = "";
            _身份证.Text = "";
            RadioButton1.Checked = false;
            RadioButton2.Checked = false;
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
            _备注.Text = "";
            _录入人.Text = "";
            _录入日期.Text = "";
        }

        //总表打开
        protected int openDataTable()
        {
            // Loads the page of the selected department that 主表.page names, so callers set the
            // page first. Single quotes are doubled, so a'b becomes a''b inside the SQL literal.
            // 子表 then gets the history rows that share the first record's 编号, and the count from
            // 主表.打开 is returned.
            string strSQLString = "SELECT * FROM 人事档案 WHERE 部门='" + S_部门.Text.Replace("'", "''") + "'";
            int c = 主表.打开(strSQLString);
            页数.Value = 主表.pageCount.ToString();
            if (主表.Rows.Count > 0)
            {
                strSQLString = "SELECT * FROM 工作简历 WHERE 编号='" + 主表.Rows[0]["编号"].ToString().Replace("'", "''") + "'";
            }
            else
            {
                // TOP 0 returns the columns of 工作简历 with no rows, for a department that has no
                // records.
                strSQLString = "SELECT TOP 0 * FROM 工作简历";
            }
            子表.打开(strSQLString, -1);
            return c;
        }

        //加密处理
        public string 加密(string cText)
        {
            // Swaps every "+" of the result for "_", so "a+b" becomes "a_b".
            cText = 系统.加密(cText);
            return cText.Replace("+", "_"); ;
        }



        //查询
        protected void Button1_Click(object sender, EventArgs e)
        {
            // Query restarts at page 0 of the selected department, so first and previous are
            // disabled because nothing comes before page 0.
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

            //保存部门选择状态
            Response.Cookies["RSDAZGZJL_BM"].Value = HttpUtility.UrlEncode(S_部门.SelectedIndex.ToString());
            Response.Cookies["RSDAZGZJL_BM"].Expires = DateTime.Now.AddYears(1);

            // With no record in the department, the edit, delete, history and report buttons are
            // disabled so they cannot act on an empty form.
            if (主表.Rows.Count >= 1)
            {
                display();
                Button2.Enabled = true;
                Button3.Enabled = true;
                Button8.Enabled = true;
                Button9.Enabled = false;
                Button10.Enabled = true;
            }
            else
            {
                clear();
                Button2.Enabled = false;
                Button3.Enabled = false;
                Button8.Enabled = false;
                Button9.Enabled = false;
                Button10.Enabled = false;
            }
            信息提示.Value = "";
        }

        //修改
        protected void Button2_Click(object sender, EventArgs e)
        {

            // Opens the history table for this 编号 first. childTableRefresh later clears only its
            // rows and rebuilds them from the posted form, keeping these columns.
            子表.打开("SELECT * FROM 工作简历 WHERE 编号='" + _编号.Text.Replace("'", "''") + "'", 0);

            string strSQLString = "SELECT *  FROM 人事档案 WHERE 编号='" + _编号.Text.Replace("'", "''") + "'";
            // Uses the named connection string from configuration; the connection is opened by
            // hand and closed before each return below.
            SqlConnection cnnXSGL = new SqlConnection(ConfigurationManager.ConnectionStrings["默认连接_3Q516YHW2"].ConnectionString);

            try
            {
                cnnXSGL.Open();
            }
            catch (Exception exc)
            {
                信息提示.Value = exc.Message.ToString();
                cnnXSGL.Close();
                return;
            }

            SqlDataAdapter adp = new SqlDataAdapter(strSQLString, cnnXSGL);
            // Cleared first, so that Fill(0, 1, 主表), which starts at result row 0 and takes at
            // most one row, leaves at most the single record that matches 编号.
            主表.Clear();

            try
            {
                adp.Fill(0, 1, 主表);
            }
            catch (Exception exc)
            {
                信息提示.Value = exc.Message.ToString();
                cnnXSGL.Close();
                return;
            }

            // No matching record means the shown 编号 is blank or no longer stored; the user is
            // asked to query first and nothing is written.
            if (主表.Rows.Count < 1)
            {
                信息提示.Value = "请点击\"查询\"按钮，找到需要修改的数据 ！";
                cnnXSGL.Close();
            }
            else
            {
                信息提示.Value = "";
                DataRow row = 主表.Rows[0];

                try
                {
                    // Every field follows one rule: empty text writes DBNull and anything else is
                    // converted and stored. A conversion failure is appended to 信息提示 as "field:
                    // message\n" and the remaining fields are still tried, so all bad fields are
                    // reported together.
                    if (_部门.Text == "")
                        row["部门"] = System.DBNull.Value;
                    else
                        row["部门"] = _部门.Text.ToString();
                }

                catch (Exception exc)
                {
                    信息提示.Value += "部门: " + exc.Message.ToString() + "\\n";
                }

                try
                {
                    if (_姓名.Text == "")
                        row["姓名"] = System.DBNull.Value;
                    else
                        row["姓名"] = _姓名.Text.ToString();
                }

                catch (Exception exc)
                {
                    信息提示.Value += "姓名: " + exc.Message.ToString() + "\\n";
                }

                try
                {
                    if (_身份证.Text == "")
                        row["身份证"] = System.DBNull.Value;
                    else
                        row["身份证"] = _身份证.Text.ToString();
                }

                catch (Exception exc)
                {
                    信息提示.Value += "身份证: " + exc.Message.ToString() + "\\n";
                }

                // With neither button checked, the stored gender is left unchanged.
                if (RadioButton1.Checked)
                {
                    row["性别"] = "男";
                }
                if (RadioButton2.Checked)
                {
                    row["性别"] = "女";
                }
                try
                {
                    // Convert.ToDateTime parses with the server's current culture; text such as
                    // "abc" throws a FormatException, which is caught below and reported.
                    if (_出生日期.Text == "")
                        row["出生日期"] = System.DBNull.Value;
                    else
                        row["出生日期"] = Convert.ToDateTime(_出生日期.Text);
                }

                catch (Exception exc)
                {
                    信息提示.Value += "出生日期: " + exc.Message.ToString() + "\\n";
                }

                try
                {
                    if (_民族.Text == "")
                        row["民族"] = System.DBNull.Value;
                    else
                        row["民族"] = _民族.Text.ToString();
                }

                catch (Exception exc)
                {
                    信息提示.Value += "民族: " + exc.Message.ToString() + "\\n";
                }

                try
                {
                    if (_年龄.Text == "")
                        row["年龄"] = System.DBNull.Value;
                    else
                        row["年龄"] = Convert.ToDouble(_年龄.Text);
                }

                catch (Exception exc)
                {
                    信息提示.Value += "年龄: " + exc.Message.ToString() + "\\n";
                }

                if (_婚否.Checked)
                {
                    // The checkbox always overwrites the flag with 1 or 0, so a stored null
                    // becomes 0 once the record is saved.
                    row["婚否"] = 1;
                }
                else
                {
                    row["婚否"] = 0;
                }
                try
                {
                    if (_学历.Text == "")
                        row["学历"] = System.DBNull.Value;
                    else
                        row["学历"] = _学历.Text.ToString();
                }

                catch (Exception exc)
                {
                    信息提示.Value += "学历: " + exc.Message.ToString() + "\\n";
                }

                try
                {
                    if (_毕业学校.Text == "")
                        row["毕业学校"] = System.DBNull.Value;
                    else
                        row["毕业学校"] = _毕业学校.Text.ToString();
                }

                catch (Exception exc)
                {
                    信息提示.Value += "毕业学校: " + exc.Message.ToString() + "\\n";
                }

                try
                {
                    if (_所学专业.Text == "")
                        row["所学专业"] = System.DBNull.Value;
                    else
                        row["所学专业"] = _所学专业.Text.ToString();
                }

                catch (Exception exc)
                {
                    信息提示.Value += "所学专业: " + exc.Message.ToString() + "\\n";
                }

                try
                {
                    if (_职称.Text == "")
                        row["职称"] = System.DBNull.Value;
                    else
                        row["职称"] = _职称.Text.ToString();
                }

                catch (Exception exc)
                {
                    信息提示.Value += "职称: " + exc.Message.ToString() + "\\n";
                }

                try
                {
                    if (_外语.Text == "")
                        row["外语"] = System.DBNull.Value;
                    else
                        row["外语"] = _外语.Text.ToString();
                }

                catch (Exception exc)
                {
                    信息提示.Value += "外语: " + exc.Message.ToString() + "\\n";
                }

                try
                {
                    if (_工龄.Text == "")
                        row["工龄"] = System.DBNull.Value;
                    else
                        row["工龄"] = Convert.ToDouble(_工龄.Text);
                }

                catch (Exception exc)
                {
                    信息提示.Value += "工龄: " + exc.Message.ToString() + "\\n";
                }

                try
                {
                    if (_通讯地址.Text == "")
                        row["通讯地址"] = System.DBNull.Value;
                    else
                        row["通讯地址"] = _通讯地址.Text.ToString();
                }

                catch (Exception exc)
                {
                    信息提示.Value += "通讯地址: " + exc.Message.ToString() + "\\n";
                }

                try
                {
                    if (_电话.Text == "")
                        row["电话"] = System.DBNull.Value;
                    else
                        row["电话"] = _电话.Text.ToString();
                }

                catch (Exception exc)
                {
                    信息提示.Value += "电话: " + exc.Message.ToString() + "\\n";
                }

                try
                {
                    if (_电子邮件.Text == "")
                        row["电子邮件"] = System.DBNull.Value;
                    else
                        row["电子邮件"] = _电子邮件.Text.ToString();
                }

                catch (Exception exc)
                {
                    信息提示.Value += "电子邮件: " + exc.Message.ToString() + "\\n";
                }

                try
                {
                    if (_工作日期.Text == "")
                        row["工作日期"] = System.DBNull.Value;
                    else
                        row["工作日期"] = Convert.ToDateTime(_工作日期.Text);
                }

                catch (Exception exc)
                {
                    信息提示.Value += "工作日期: " + exc.Message.ToString() + "\\n";
                }

                try
                {
                    if (_基本工资.Text == "")
                        row["基本工资"] = System.DBNull.Value;
                    else
                        row["基本工资"] = Convert.ToDouble(_基本工资.Text);
                }

                catch (Exception exc)
                {
                    信息提示.Value += "基本工资: " + exc.Message.ToString() + "\\n";
                }

                try
                {
                    if (_岗位津贴.Text == "")
                        row["岗位津贴"] = System.DBNull.Value;
                    else
                        row["岗位津贴"] = Convert.ToDouble(_岗位津贴.Text);
                }

                catch (Exception exc)
                {
                    信息提示.Value += "岗位津贴: " + exc.Message.ToString() + "\\n";
                }

                try
                {
                    if (_职务津贴.Text == "")
                        row["职务津贴"] = System.DBNull.Value;
                    else
                        row["职务津贴"] = Convert.ToDouble(_职务津贴.Text);
                }

                catch (Exception exc)
                {
                    信息提示.Value += "职务津贴: " + exc.Message.ToString() + "\\n";
                }

                try
                {
                    if (_工龄工资.Text == "")
                        row["工龄工资"] = System.DBNull.Value;
                    else
                        row["工龄工资"] = Convert.ToDouble(_工龄工资.Text);
                }

                catch (Exception exc)
                {
                    信息提示.Value += "工龄工资: " + exc.Message.ToString() + "\\n";
                }

                try
                {
                    if (_交通费.Text == "")
                        row["交通费"] = System.DBNull.Value;
                    else
                        row["交通费"] = Convert.ToDouble(_交通费.Text);
                }

                catch (Exception exc)
                {
                    信息提示.Value += "交通费: " + exc.Message.ToString() + "\\n";
                }

                try
                {
                    if (_工资合计.Text == "")
                        row["工资合计"] = System.DBNull.Value;
                    else
                        row["工资合计"] = Convert.ToDouble(_工资合计.Text);
                }

                catch (Exception exc)
                {
                    信息提示.Value += "工资合计: " + exc.Message.ToString() + "\\n";
                }

                try
                {
                    if (_备注.Text == "")
                        row["备注"] = System.DBNull.Value;
                    else
                        row["备注"] = _备注.Text.ToString();
                }

                catch (Exception exc)
                {
                    信息提示.Value += "备注: " + exc.Message.ToString() + "\\n";
                }

                try
                {
                    if (_录入人.Text == "")
                        row["录入人"] = System.DBNull.Value;
                    else
                        row["录入人"] = _录入人.Text.ToString();
                }

                catch (Exception exc)
                {
                    信息提示.Value += "录入人: " + exc.Message.ToString() + "\\n";
                }

                try
                {
                    if (_录入日期.Text == "")
                        row["录入日期"] = System.DBNull.Value;
                    else
                        row["录入日期"] = Convert.ToDateTime(_录入日期.Text);
                }

                catch (Exception exc)
                {
                    信息提示.Value += "录入日期: " + exc.Message.ToString() + "\\n";
                }

                // A new upload replaces the photo with the uploaded bytes, read in one call. With
                // no upload, the "已删除" marker clears the column and resets the marker; otherwise
                // the stored photo stays.
                if (_照片1.HasFile)
                {
                    try
                    {
                        BinaryReader reader = new BinaryReader(_照片1.FileContent);
                        row["照片1"] = reader.ReadBytes((int)_照片1.FileContent.Length);
                    }
                    catch (Exception exc)
                    {
                        信息提示.Value += "照片1: " + exc.Message.ToString() + "\\n";
                    }
                }
                else
                {
                    if (H_照片1.Value == "已删除")
                    {
                        H_照片1.Value = "";
                        try
                        {
                            row["照片1"] = System.DBNull.Value;
                        }
                        catch (Exception exc)
                        {
                            信息提示.Value += "照片1: " + exc.Message.ToString() + "\\n";
                        }
                    }

                }


                if (_照片2.HasFile)
                {
                    try
                    {
                        BinaryReader reader = new BinaryReader(_照片2.FileContent);
                        row["照片2"] = reader.ReadBytes((int)_照片2.FileContent.Length);
                    }
                    catch (Exception exc)
                    {
                        信息提示.Value += "照片2: " + exc.Message.ToString() + "\\n";
                    }
                }
                else
                {
                    if (H_照片2.Value == "已删除")
                    {
                        H_照片2.Value = "";
                        try
                        {
                            row["照片2"] = System.DBNull.Value;
                        }
                        catch (Exception exc)
                        {
                            信息提示.Value += "照片2: " + exc.Message.ToString() + "\\n";
                        }
                    }

                }




                // Rebuilds the history rows from the form before anything is written, so their
                // date errors are found too. Any message at this point aborts the save, and
                // nothing is sent to the database.
                childTableRefresh("");
                if (信息提示.Value != "")
                {
                    cnnXSGL.Close();
                    return;
                }


                //批量更新开始
                SqlTransaction odbTran = cnnXSGL.BeginTransaction();

                try
                {
                    // SqlCommandBuilder derives the UPDATE from the select on 人事档案. The select is
                    // then recreated with the transaction, because SqlClient rejects commands on a
                    // connection with a pending local transaction unless they carry that
                    // transaction.
                    SqlCommandBuilder cb = new SqlCommandBuilder(adp);
                    adp.SelectCommand = new SqlCommand(strSQLString, cnnXSGL, odbTran);
                    adp.UpdateCommand = cb.GetUpdateCommand();
                    adp.Update(主表);

                    //更新从表数据

                    strSQLString = "SELECT * FROM 工作简历 WHERE 编号='" + 主表.Rows[0]["编号"].ToString().Replace("'", "''") + "'";
                    // Rebuilds the history rows from the form again, so 子表 holds the posted state
                    // that the reconciliation below compares against.
                    childTableRefresh("");

                    // A second adapter over this record's history rows gets generated DELETE,
                    // INSERT and UPDATE commands. Fill runs through the transactional select into
                    // 子表更新, which then holds the rows currently stored.
                    adp = new SqlDataAdapter(strSQLString, cnnXSGL);
                    cb = new SqlCommandBuilder(adp);
                    adp.SelectCommand = new SqlCommand(strSQLString, cnnXSGL, odbTran);
                    adp.DeleteCommand = cb.GetDeleteCommand();
                    adp.InsertCommand = cb.GetInsertCommand();
                    adp.UpdateCommand = cb.GetUpdateCommand();


                    adp.Fill(子表更新);


                    // Adds every posted row whose ID is not stored yet, because FindInsert returns
                    // true when the ID is absent from 子表更新. The lookup of "id" reaches the "ID"
                    // column because DataRow column names fall back to a case-insensitive match.
                    for (int i = 0; i < 子表.Rows.Count; i++)
                    {
                        if (FindInsert(Convert.ToInt32(子表.Rows[i]["id"])))
                        {
                            子表更新.Rows.Add(子表.Rows[i].ItemArray);
                        }


                    }
                    // Walks the stored rows from the end. A row whose ID is still posted takes the
                    // posted values through aRow, which FindDel sets just before, and a row no
                    // longer posted is marked deleted. Example: stored IDs 5 and 7 with posted 5
                    // and -1 means -1 is added above and 7 is marked deleted; Update then deletes
                    // 7, inserts -1 and writes 5's posted values.
                    for (int i = 子表更新.Rows.Count - 1; i >= 0; i--)
                    {
                        if (FindDel(Convert.ToInt32(子表更新.Rows[i]["id"])))
                        {
                            子表更新.Rows[i].ItemArray = aRow.ItemArray;
                        }
                        else
                        {
                            子表更新.Rows[i].Delete();
                        }
                    }
                    adp.Update(子表更新);
                    
                    // Commits only after both the record and its history rows are written, so the
                    // rollback below undoes both together if either step fails.
                    odbTran.Commit();
                    信息提示.Value = "数据提交成功 ！";

                }
                catch (Exception exc)
                {
                    odbTran.Rollback();

                    // Newlines become a literal backslash-n and carriage returns are dropped,
                    // matching the escaped form used for the field errors above.
                    信息提示.Value = exc.Message.ToString();
                    信息提示.Value = 信息提示.Value.Replace("\r", "");
                    信息提示.Value = 信息提示.Value.Replace("\n", "\\n");
                }
                //一批更新完毕
                finally
                {
                    cnnXSGL.Close();
                }


                // Reopens the page the user was on so the form shows what the database now holds;
                // a changed department can move the record off this page.
                主表.page = Convert.ToInt16(页码.Value);
                openDataTable();

                if (主表.Rows.Count >= 1)
                {
                    display();
                }
                else
                {
                    clear();
                }
            }
        }

        //删除
        protected void Button3_Click(object sender, EventArgs e)
        {
            // Deletes the record whose 编号 is shown, inside a transaction; the statement targets
            // the 人事档案 row alone.
            string strSQLString = "DELETE FROM 人事档案 WHERE 编号='" + _编号.Text.Replace("'", "''") + "'";
            
            SqlConnection cnnXSGL = new SqlConnection(ConfigurationManager.ConnectionStrings["默认连接_3Q516YHW2"].ConnectionString);

            try
            {
                cnnXSGL.Open();
            }
            catch (Exception exc)
            {
                // Here line breaks are removed outright, unlike the escaped form that
                // Button2_Click uses.
                信息提示.Value = exc.Message.ToString();

                //处理换行符
                信息提示.Value = 信息提示.Value.Replace("\n", "");
                信息提示.Value = 信息提示.Value.Replace("\r", "");
                return;
            }

            SqlTransaction odbTran = cnnXSGL.BeginTransaction();
            try
            {
                SqlCommand cnnCommand = new SqlCommand();
                cnnCommand.Connection = cnnXSGL;
                cnnCommand.Transaction = odbTran;
                cnnCommand.CommandText = strSQLString;
                cnnCommand.ExecuteNonQuery();

                odbTran.Commit();
            }
            catch (Exception exc)
            {

                odbTran.Rollback();

                信息提示.Value = exc.Message.ToString();

                //处理换行符
                信息提示.Value = 信息提示.Value.Replace("\n", "");
                信息提示.Value = 信息提示.Value.Replace("\r", "");
                return;
            }
            finally
            {
                cnnXSGL.Close();
            }
            // Reopens the same page, and if the deletion left it past the end, steps back to the
            // new last page. Example: on index 4 of 5 pages, deleting leaves 4 pages, 4 >= 4
            // holds, so index 3 is opened.
            主表.page = Convert.ToInt16(页码.Value);
            openDataTable();
            if (Convert.ToInt16(页码.Value) >= 主表.pageCount && 主表.pageCount > 0)
            {
                页码.Value = (主表.pageCount - 1).ToString();
                主表.page = Convert.ToInt16(页码.Value);
                openDataTable();
            }

            // With one page or none, all four paging buttons are disabled.
            if (主表.pageCount <= 1)
            {
                Button4.Enabled = false;
                Button5.Enabled = false;
                Button6.Enabled = false;
                Button7.Enabled = false;
            }
            // On the last page nothing comes after it, so next and last are disabled.
            if (主表.pageCount == Convert.ToInt16(页码.Value) + 1)
            {
                Button6.Enabled = false;
                Button7.Enabled = false;
            }

            if (主表.Rows.Count >= 1)
            {
                display();
                Button2.Enabled = true;
                Button3.Enabled = true;
                Button8.Enabled = true;
                Button9.Enabled = true;
                Button10.Enabled = true;
            }
            else
            {
                clear();
                Button2.Enabled = false;
                Button3.Enabled = false;
                Button8.Enabled = false;
                Button9.Enabled = false;
                Button10.Enabled = false;
            }
        }

        //首页
        protected void Button4_Click(object sender, EventArgs e)
        {
            // First page: nothing comes before index 0, so first and previous are disabled, and
            // next and last depend on there being more pages.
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
            if (主表.Rows.Count >= 1)
            {
                display();
            }
            else
            {
                clear();
            }
        }

        //上页
        protected void Button5_Click(object sender, EventArgs e)
        {
            // Steps back one page and never goes below 0; at index 0, first and previous are
            // disabled.
            if (Convert.ToInt16(页码.Value) > 0)
            {
                页码.Value = (Convert.ToInt16(页码.Value) - 1).ToString();
            }
            else
            {
                页码.Value ="0";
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
            if (主表.Rows.Count >= 1)
            {
                display();
            }
            else
            {
                clear();
            }
        }

        //下页
        protected void Button6_Click(object sender, EventArgs e)
        {
            // Steps forward with no upper clamp here; next and last are disabled on reaching index
            // pageCount - 1, for example index 2 of 3 pages.
            页码.Value = (Convert.ToInt16(页码.Value) + 1).ToString();
            主表.page = Convert.ToInt16(页码.Value);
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
            if (主表.Rows.Count >= 1)
            {
                display();
            }
            else
            {
                clear();
            }
        }

        //末页
        protected void Button7_Click(object sender, EventArgs e)
        {
            // Passes -1 as the page, and 页码 is read back from 主表.page after opening, so the stored
            // index is the page that 主表 ended on.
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
            if (主表.Rows.Count >= 1)
            {
                display();
            }
            else
            {
                clear();
            }
        }

        //增加（插入）
        protected void Button8_Click(object sender, EventArgs e)
        {

            // Adds an empty history row to the form. The record is reloaded by 编号, and the history
            // table gets its columns and is rebuilt from the posted rows. A new row is then
            // appended with the next temporary ID, and nothing reaches the database until
            // Button2_Click saves.
            string strSQLString = "SELECT *  FROM 人事档案 WHERE 编号='" + _编号.Text.Replace("'", "''") + "'";

            主表.打开(strSQLString, 1);

            if (主表.Rows.Count > 0)
            {
                strSQLString = "SELECT * FROM 工作简历 WHERE 编号='" + 主表.Rows[0]["编号"].ToString().Replace("'", "''") + "'";
                子表.打开(strSQLString, 0);
                childTableRefresh("");
                DataRow row = 子表.NewRow();
                // tempRecno is static, so one counter serves all users and requests: the first
                // click gives -1, the next -2, and so on. The value is also written to 关键字值.
                tempRecno--;
                关键字值.Value = tempRecno.ToString();
                row["ID"] = tempRecno;
                row["编号"] = _编号.Text;
                子表.Rows.Add(row);
            }
        }

        //删除
        protected void Button9_Click(object sender, EventArgs e)
        {
            // Removes a history row from the form only: 子表 is rebuilt from the posted rows,
            // leaving out the one whose B_ID equals 关键字值, and then 关键字值 is cleared. With 关键字值
            // empty, no posted row is left out unless its own ID is empty.
            string strSQLString = "SELECT *  FROM 人事档案 WHERE 编号='" + _编号.Text.Replace("'", "''") + "'";

            主表.打开(strSQLString, 1);

            if (主表.Rows.Count > 0)
            {
                strSQLString = "SELECT * FROM 工作简历 WHERE 编号='" + 主表.Rows[0]["编号"].ToString().Replace("'", "''") + "'";
                子表.打开(strSQLString, 0);
                childTableRefresh(关键字值.Value);
                关键字值.Value = "";
            }
        }

        protected void Button10_Click(object sender, EventArgs e)
        {

            // Report needs an opened page. It reloads that page, puts the shown 编号 in Session
            // under two keys, and registers a startup script that opens 人事档案之工作简历_rpt.aspx in a
            // new window once the page loads.
            if (页码.Value != "")
            {
                主表.page = Convert.ToInt16(页码.Value);
                openDataTable();

                if (主表.Rows.Count >= 1)
                {
                    Session["KeyValue"] = _编号.Text.Trim();
                    Session["RelationValue"] = _编号.Text.Trim();
                    this.Page.ClientScript.RegisterStartupScript(Page.GetType(), "Report_42G13KC6L", "<script language=\"javascript\">window.open(\"人事档案之工作简历_rpt.aspx\"); </script>");
                    display();
                }
                else
                {
                    clear();
                }
            }

        }





        //定义逐行存储的内容
        protected void childTableRows(DataRow row, int i)
        {
            //加上Try语句，防止页面有的字段尚未加载导致程序错误
            try
            {
                // Copies the i-th entry of each posted B_ array into row; the arrays run in
                // parallel, with one entry per history row on the client. A missing text field is
                // skipped silently.
                row["编号"] = Request.Form.GetValues("B_编号")[i].ToString();
            }
            catch { }


            try
            {
                row["工作单位"] = Request.Form.GetValues("B_工作单位")[i].ToString();
            }
            catch { }


            try
            {
                row["职务"] = Request.Form.GetValues("B_职务")[i].ToString();
            }
            catch { }


            // Empty date text stores DBNull. Other text is assigned as a string and converted by
            // the column, so an unparsable date is reported in 信息提示 rather than thrown.
            if (Request.Form.GetValues("B_入职日期")[i].ToString() == "")
            {
                try
                {
                    row["入职日期"] = System.DBNull.Value;
                }
                catch { }
            }
            else
            {
                try
                {
                    row["入职日期"] = Request.Form.GetValues("B_入职日期")[i].ToString();
                }
                catch (Exception exc)
                {
                    信息提示.Value += "入职日期: " + exc.Message.ToString() + "\\n";
                }
            }

            if (Request.Form.GetValues("B_离职日期")[i].ToString() == "")
            {
                try
                {
                    row["离职日期"] = System.DBNull.Value;
                }
                catch { }
            }
            else
            {
                try
                {
                    row["离职日期"] = Request.Form.GetValues("B_离职日期")[i].ToString();
                }
                catch (Exception exc)
                {
                    信息提示.Value += "离职日期: " + exc.Message.ToString() + "\\n";
                }
            }

            // Only ticked checkboxes are posted, each carrying its row's ID, so a row is certified
            // when its ID appears among them. Example: B_ID ["5","-1"] with B_认证 ["-1"] gives row
            // 1 a 认证 of 1 and row 0 a 认证 of 0.
            row["认证"] = 0;
            if (Request.Form.GetValues("B_认证") != null)
            {
                for (int v = 0; v < Request.Form.GetValues("B_认证").Length; v++)

                    if (Request.Form.GetValues("B_认证")[v].Trim() == Request.Form.GetValues("B_ID")[i])
                    {
                        row["认证"] = 1;
                        break;
                    }
            }
            // The ID is set last, as posted text; negative values are rows added by Button8_Click
            // and not yet saved.
            row["ID"] = Request.Form.GetValues("B_ID")[i];


        }

        //根据从表中的数据来重建从表
        protected void childTableRefresh(string keyValue)
        {
            // Empties 子表 and appends one row per posted B_ID, skipping the row whose ID equals
            // keyValue; passing "" keeps every row. Each row is filled before the skip check, so a
            // skipped row's date errors still reach 信息提示.
            子表.Clear();
            if (Request.Form.GetValues("B_ID") != null)
            {
                DataRow row;
                for (int i = 0; i < Request.Form.GetValues("B_ID").Length; i++)
                {
                    row = 子表.NewRow();
                    childTableRows(row, i);
                    if (Request.Form.GetValues("B_ID")[i].ToString() != keyValue)
                    {
                        子表.Rows.Add(row);
                    }
                    
                }
            }

        }


        //在原始表中查找ID
        protected bool FindDel(int id)
        {
            // Searches the posted rows in 子表 for id; on a match it leaves that row in aRow and
            // returns true, otherwise it returns false and aRow keeps its old value.
            foreach (DataRow row in 子表.Rows)
            {

                if (id == Convert.ToInt32(row["ID"]))
                {
                    aRow = row;
                    return true;
                }

            }
            return false;
        }

        //在修改后表中查找ID
        protected bool FindInsert(int id)
        {
            // Returns true when id is absent from 子表更新, which holds the stored rows plus any
            // already added. A true result means the posted row still has to be inserted, so a
            // posted ID that appears twice is inserted only once.
            foreach (DataRow row in 子表更新.Rows)
            {

                if (id == Convert.ToInt32(row["ID"]))
                {
                    return false;
                }

            }
            return true;
        }

    }
}
