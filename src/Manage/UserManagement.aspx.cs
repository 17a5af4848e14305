/*
 * Code-behind for a paged, per-department user editor that only super users may open. Page_Load
 * checks the session and fills m, and S_部门_Prerender opens page 0 on the first request. Every
 * button handler first calls save, which writes the posted grid rows back to 系统_用户 one user at a
 * time, then reloads the department list through openDataTable. The page index travels between
 * requests in the hidden field 页码 and the page size in 每页行数. Buttons 4 to 7 move to the first,
 * previous, next and last page, and each handler recomputes their Enabled flags from 主表.pageCount.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace 人力资源管理
{
    public partial class UserManagement : System.Web.UI.Page
    {
        /// <summary>
        /// 主表 is rebuilt on every request, so paging survives postbacks only through 页码 and 每页行数.
        /// openDataTable loads the visible page into it, and save also reuses it to load and update
        /// one user at a time.
        /// </summary>
        public UserManagement_表 主表 = new UserManagement_表();
        /// <summary>
        /// 级别表 is filled with every row of 系统_级别 in Page_Load; closing the connection afterwards
        /// leaves the loaded rows in the table.
        /// </summary>
        public UserManagement_表 级别表 = new UserManagement_表();

        //定义结构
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

        protected void Page_Load(object sender, EventArgs e)
        {
            // Unless the login flag is exactly "true", the whole frame is sent to the login page
            // and the response ends before anything else runs.
            if (Session["login"] == null || Session["login"].ToString() != "true")
            {
                Response.Write("<script>top.location.href='../Default.aspx'</script>");
                Response.End();
            }
            else if (Session["userclass"].ToString() == null || Session["userclass"].ToString() != "超级用户")
            {
                Response.Write("<script>alert('缺少访问权限 ！（只有超级用户才能使用此功能）');</script>");
                Response.Write("<script>history.go(-1);</script>");
                Response.End();
            }
            else
            {
                Session["pageTitle"] = "";       	           //网页登记所需要的代码
                m.部门名称 = Session["sectionname"].ToString(); //网页登记所需要的代码
                m.部门编码 = Session["sectionnumb"].ToString(); //网页登记所需要的代码
                m.用户名称 = Session["username"].ToString();    //网页登记所需要的代码
                m.用户编码 = Session["usernumb"].ToString();    //网页登记所需要的代码
                m.用户级别 = Session["userclass"].ToString();   //网页登记所需要的代码
                m.用户说明 = Session["usercomment"].ToString(); //网页登记所需要的代码
                m.年 = DateTime.Now.Year.ToString("D4");
                m.月 = DateTime.Now.Month.ToString("D2");
                m.日 = DateTime.Now.Day.ToString("D2");
                // With D4 and D2 padding, month 3 and day 5 become 03 and 05, so the result reads
                // as a four-digit year followed by .03.05.
                m.当前日期 = m.年 + "." + m.月 + "." + m.日;

                // Mobile browsers do not get the export button.
                if (Request.Browser.IsMobileDevice == true)
                {
                    Button8.Visible = false;    //导出 Excel
                }
                
                //设置初始值(用于提示信息)
                信息提示.Value = "";
                //恢复自动编码
                if (Request.Cookies["USERMANAGEMENT_auto_code"] != null)
                {
                    自动_编码.Value = Request.Cookies["USERMANAGEMENT_auto_code"].Value;
                }

                // 页码 is still empty only before S_部门_Prerender first sets it, so the log entry is
                // written on the initial request and not on postbacks that carry 页码.
                if (页码.Value == "")
                {
                    系统.系统日志(Session["username"].ToString(), "用户管理");  //系统日志 = '用户名称 + 用户操作 + 当前日期 + 当前时间'
                }

                //级别表
                级别表.打开("select * from 系统_级别");
                级别表.关闭();
            }
        }    

        /// <summary>
        /// Returns to page 0 with the chosen page size. It stores that size in a cookie for one
        /// year so that S_部门_Prerender can restore it on a later first load, and it enables export
        /// and query.
        /// </summary>
        protected void Button1_Click(object sender, EventArgs e)
        {
            save();
            页码.Value = "0";
            主表.page = 0;
            主表.pagesize = System.Convert.ToInt16(每页行数.Text);

            //Cookies保存每页行数 Begin
            Response.Cookies["USERMANAGEMENT_page_line"].Value = 每页行数.Text;
            Response.Cookies["USERMANAGEMENT_page_line"].Expires = System.DateTime.Now.AddYears(1);//设置过期时间.
            //Cookies保存每页行数 End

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
            Button8.Enabled = true;
            Button9.Enabled = true;
        }       

        /// <summary>
        /// Appends a blank row for a new user. Page -1 makes 打开 jump to the last page. With 20
        /// users and size 10, that lands on page 1 with 10 rows; because the page is full, 主表 is
        /// cleared and moves to page 2 with pageCount 3, holding only the new row.
        /// </summary>
        protected void Button2_Click(object sender, EventArgs e)
        {
            save();
            主表.pagesize = System.Convert.ToInt16(每页行数.Text);
            主表.page = -1;
            openDataTable();
            if (主表.Rows.Count == 主表.pagesize) //最后一页已满时，再加一页
            {
                主表.Clear();
                主表.page = 主表.page + 1;
                主表.pageCount = 主表.pageCount + 1;
            }
            // The blank row exists only in this table for the current render. A user is inserted
            // later, when save finds a posted user name that has no match in 系统_用户.
            DataRow newRow = 主表.NewRow();
            主表.Rows.Add(newRow);
            if (主表.pageCount > 1)
            {
                Button4.Enabled = true;
                Button5.Enabled = true;
            }
            Button6.Enabled = false;
            Button7.Enabled = false;
            // 打开 has resolved page -1 to a real index, and that index is kept in 页码 for the next
            // postback.
            页码.Value = 主表.page.ToString();
        }

        /// <summary>
        /// Deletes the user named in the posted 关键字值 field, with quotes doubled, then reloads the
        /// same page index.
        /// </summary>
        protected void Button3_Click(object sender, EventArgs e)
        {
            save();
            string query = "delete from 系统_用户 where 用户名称='" + (Request.Form["关键字值"] ?? "").Replace("'", "''") + "'";
            主表.删除(query);
            主表.pagesize = System.Convert.ToInt16(每页行数.Text);
            主表.page = System.Convert.ToInt16(页码.Value);
            openDataTable();
            // If the deletion emptied the page, fall back to the new last page. For example, with
            // size 10, deleting the only row on page 2 of 21 rows leaves pageCount 2, so 页码
            // becomes 1 and that page is reopened.
            if (System.Convert.ToInt16(页码.Value) >= 主表.pageCount && 主表.pageCount > 0)
            {
                页码.Value = (主表.pageCount - 1).ToString();
                主表.page = System.Convert.ToInt16(页码.Value);
                openDataTable();
            }
            if (主表.pageCount <= 1)
            {
                Button4.Enabled = false;
                Button5.Enabled = false;
                Button6.Enabled = false;
                Button7.Enabled = false;
            }
            //如果删除的是最后一页的最后行，则相应按“下页”和“最后”两个按钮无效
            if (主表.pageCount == System.Convert.ToInt16(页码.Value) + 1)
            {
                Button6.Enabled = false;
                Button7.Enabled = false;
            }
        }               

        protected void Button4_Click(object sender, EventArgs e)  //首页
        {
            save();
            页码.Value = "0";
            主表.page = 0;
            主表.pagesize = System.Convert.ToInt16(每页行数.Text);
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

        /// <summary>
        /// Steps back one page but never below 0; first and previous are turned off once page 0 is
        /// reached.
        /// </summary>
        protected void Button5_Click(object sender, EventArgs e)  //上页
        {
            save();
            if (System.Convert.ToInt16(页码.Value) > 0)
            {
                页码.Value = (System.Convert.ToInt16(页码.Value) - 1).ToString();
            }
            else
            {
                页码.Value = "0";
            }
            主表.page = System.Convert.ToInt16(页码.Value);
            主表.pagesize = System.Convert.ToInt16(每页行数.Text);
            openDataTable();
            if (System.Convert.ToInt16(页码.Value) <= 0)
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

        protected void Button6_Click(object sender, EventArgs e)  //下页
        {
            save();
            页码.Value = (System.Convert.ToInt16(页码.Value) + 1).ToString();
            主表.page = System.Convert.ToInt16(页码.Value);
            主表.pagesize = System.Convert.ToInt16(每页行数.Text);
            openDataTable();
            if (主表.pageCount > 1)
            {
                Button4.Enabled = true;
                Button5.Enabled = true;
            }
            // Next and last are turned off once the index reaches pageCount - 1, which is the last
            // valid page.
            if (System.Convert.ToInt16(页码.Value) >= 主表.pageCount - 1)
            {
                Button6.Enabled = false;
                Button7.Enabled = false;
            }
        }

        /// <summary>
        /// Page -1 lets 打开 pick the last page and write that index back into 主表.page, which is then
        /// copied into 页码.
        /// </summary>
        protected void Button7_Click(object sender, EventArgs e)  //最后
        {
            save();
            主表.page = -1;
            主表.pagesize = System.Convert.ToInt16(每页行数.Text);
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

        /// <summary>
        /// The department query reaches UserManagement_xls.aspx through Session["sql"] rather than
        /// the URL, and Redirect ends this response.
        /// </summary>
        protected void Button8_Click(object sender, EventArgs e) //导出 Excel
        {
            save();
            string SQLString = "SELECT * FROM 系统_用户 WHERE 部门名称='" + S_部门.Text.Replace("'", "''") + "' order by 用户编码";
            Session["sql"] = SQLString;
            Response.Redirect("UserManagement_xls.aspx");
        }
        /// <summary>
        /// openDataTable uses the page and size that save copies from 页码 and 每页行数. When no rows
        /// were posted, save returns early and 主表 keeps its defaults of page 0 and size 10.
        /// </summary>
        protected void Button9_Click(object sender, EventArgs e) //查询
        {
            save();
            openDataTable();
        }
        //设置控件的初始值 (无输出)
        protected void S_部门_Prerender(object sender, EventArgs e)
        {
            // This handler runs when S_部門 prerenders, after any click handler. On the first
            // request, while 页码 is empty, it restores the saved page size and opens page 0; on
            // postbacks it changes nothing.
            if (Request.Cookies["USERMANAGEMENT_page_line"] != null && 页码.Value == "")
            {
                每页行数.Text = Request.Cookies["USERMANAGEMENT_page_line"].Value;
            }

            if (页码.Value == "")
            {
                主表.pagesize = System.Convert.ToInt16(每页行数.Text);
                页码.Value = "0";
                openDataTable();
                if (主表.pageCount > 1)
                {
                    Button6.Enabled = true;
                    Button7.Enabled = true;
                }
            }
        }        
        
        //打开本部门的用户表
        protected int openDataTable()
        {
            // Lists only users of the department selected in S_部门, ordered by 用户编码. The " order by
            // " text is what 打开 strips when it builds its count query.
            string Sql = "SELECT * FROM 系统_用户 WHERE 部门名称='" + S_部门.Text.Replace("'", "''") + "' order by 用户编码";
            int count = 主表.打开(Sql);
            主表.关闭();
            return count;
        }

        //保存表单数据 
        protected void save()
        {
                // Each posted grid row arrives as the same index in parallel arrays named _用户名称,
                // _用户编码 and so on. If no _用户名称 values are posted, nothing is saved and the page
                // fields of 主表 are left as they are.
                if (Request.Form.GetValues("_用户名称") == null) return; //若为空，则返回
                for (int i = 0; i < Request.Form.GetValues("_用户名称").Length; i++)
                {
                    string Sql = "SELECT *  FROM 系统_用户 WHERE 用户名称='" + Request.Form.GetValues("_用户名称")[i].Replace("'", "''") + "'";
                    // The user name is the lookup key. A match loads that one row for editing; no
                    // match adds a new row set to the selected department. Either way, every
                    // assignment below targets Rows[0].
                    if (主表.打开(Sql, 1) == 0)  //读入1条记录，自动生成字段，但1条也没有
                    {
                        DataRow row = 主表.NewRow();
                        row["部门名称"] = S_部门.Text;
                        foreach (DataRow myRow in ((DataView)SqlDataSource1.Select(new DataSourceSelectArguments())).Table.Rows)
                        {
                            if (myRow["部门名称"].ToString().Trim() == S_部门.Text.Trim())
                            {
                                // The new user's 部门编码 is the first three characters of the code
                                // that SqlDataSource1 lists for the same department name; the
                                // first match wins.
                                row["部门编码"] = myRow["部门编码"].ToString().Substring(0, 3);
                                break;
                            }
                        }
                        主表.Rows.Add(row);
                    }
                    // Each column gets its own try, so a missing array, a short array or a
                    // rejected value skips only that column for this user.
                    try
                    {
                        主表.Rows[0]["用户名称"] = Request.Form.GetValues("_用户名称")[i].ToString();
                    }
                    catch
                    {
                    }
                    try
                    { 
                        主表.Rows[0]["用户编码"] = Request.Form.GetValues("_用户编码")[i].ToString(); 
                    }
                    catch
                    {
                    }
                    try
                    {
                        主表.Rows[0]["用户级别"] = Request.Form.GetValues("_用户级别")[i].ToString();
                    }
                    catch
                    {
                    }
                    try
                    {
                        主表.Rows[0]["用户说明"] = Request.Form.GetValues("_用户说明")[i].ToString();
                    }
                    catch
                    {
                    }
                    try
                    {                        
                        // 用户标识 starts at 0 for every user and becomes 1 only if the user's name
                        // appears among the posted _用户标识 values. Matching is by name, not by index
                        // i, so that array does not have to line up with the others.
                        主表.Rows[0]["用户标识"] = 0;
                    }
                    catch
                    {
                    }

                    try
                    {
                        if (Request.Form.GetValues("_用户标识") != null)
                        {
                            for (int j = 0; j < Request.Form.GetValues("_用户标识").Length; j++)
                            {
                                if (Request.Form.GetValues("_用户标识")[j].Trim() == Request.Form.GetValues("_用户名称")[i])
                                {
                                    主表.Rows[0]["用户标识"] = 1;
                                    break;
                                }
                            }
                        }
                    }
                    catch
                    {
                       
                    }

                    try
                    {
                        主表.Rows[0]["姓名"] = Request.Form.GetValues("_姓名")[i].ToString();
                    }
                    catch
                    {
                    }
                    try
                    {
                        主表.Rows[0]["性别"] = Request.Form.GetValues("_性别")[i].ToString();
                    }
                    catch
                    {
                    }
                    try
                    {
                        // An empty birth date is stored as DBNull. A value that the column rejects
                        // only sets the 信息提示 warning, and the rest of the row is still saved.
                        if (Request.Form.GetValues("_出生日期")[i].ToString() == "")
                        {
                            主表.Rows[0]["出生日期"] = DBNull.Value;
                        }
                        else
                        {
                            主表.Rows[0]["出生日期"] = Request.Form.GetValues("_出生日期")[i].ToString();
                        }
                    }
                    catch
                    {
                        信息提示.Value = "出生日期格式不正确 ！";
                    }
                    try
                    {
                        主表.Rows[0]["工作单位"] = Request.Form.GetValues("_工作单位")[i].ToString();
                    }
                    catch
                    {
                    }
                    try
                    {
                        主表.Rows[0]["职务"] = Request.Form.GetValues("_职务")[i].ToString();
                    }
                    catch
                    {
                    }
                    try
                    {
                        主表.Rows[0]["电话"] = Request.Form.GetValues("_电话")[i].ToString();
                    }
                    catch
                    {
                    }
                    try
                    {
                        主表.Rows[0]["电子邮件"] = Request.Form.GetValues("_电子邮件")[i].ToString();
                    }
                    catch
                    {
                    }
                    // 保存 sends this single row through the adapter created by the last 打开 call. A
                    // result of -1 sets the warning, but the loop still goes on to the next user.
                    if (主表.保存() == -1)
                    {
                        信息提示.Value = "未能完成修改 ！";
                    }
                }
                主表.关闭(); 
                 
                // Clearing the rows used for editing keeps them out of the list load that follows.
                // The page and size are then restored from the hidden fields, because every caller
                // reopens the list after save returns.
                主表.Clear();
                
                主表.page = System.Convert.ToInt16(页码.Value);
                主表.pagesize = System.Convert.ToInt16(每页行数.Text);
        }        
        
        //自动生成文件号函数
        private string sys(int v)
        {
            // Returns an underscore followed by a random number below 999999999, zero-padded to
            // nine digits; for example, Next returning 42 gives _000000042.
            System.Random ro = new System.Random();
            return "_" + ro.Next(999999999).ToString("D9");
        }

        //自动编码函数调用1
        private string 自动编码(string 名称, int 长度, string 前缀)
        {
            // Adds the prefix in front of the padded counter value; the next overload does the
            // same with the parameters in a different order.
            return 前缀 + 自动编码(名称, 长度);
        }

        //自动编码函数调用2
        private string 自动编码(string 名称, string 前缀, int 长度)
        {
            return 前缀 + 自动编码(名称, 长度);
        }

        //自动编码函数
        private string 自动编码(string 名称, int 长度)
        { 
            // Reads the counter named 名称 in 系统_计数器, increments it and stores it back inside one
            // transaction. A missing counter is created at 0 and yields 1. Any failure rolls back
            // and returns an empty string instead of a number.
            string m_connectionstring = ConfigurationManager.ConnectionStrings["默认连接_3Q516YHW2"].ConnectionString;
            System.Data.SqlClient.SqlConnection cn = new System.Data.SqlClient.SqlConnection(m_connectionstring);
            System.Data.SqlClient.SqlCommand myCmd = new System.Data.SqlClient.SqlCommand();
            int 自动编码;
            try
            {
                cn.Open();
                myCmd.Connection = cn;
                myCmd.Transaction = cn.BeginTransaction();
                // Under SERIALIZABLE, the read below keeps its locks until Commit, so the read and
                // the update act as one step on the counter row.
                myCmd.CommandText = "SET TRANSACTION ISOLATION LEVEL SERIALIZABLE";
                myCmd.ExecuteNonQuery();
                myCmd.Parameters.AddWithValue("@名称", 名称 ?? "");
                myCmd.CommandText = "select 计数值 from 系统_计数器 where 计数器名称=@名称";
                Object obj = myCmd.ExecuteScalar();
                if (obj == null)
                {
                    myCmd.CommandText = "insert into 系统_计数器 (计数器名称,计数值) values (@名称,0)";
                    myCmd.ExecuteNonQuery();
                    自动编码 = 1;
                }
                else
                {
                    自动编码 = (int)obj + 1;
                }
                // The new value is placed into the text as an int, while the counter name stays
                // parameter @名称.
                myCmd.CommandText = "update 系统_计数器 set 计数值=" + 自动编码 + " where 计数器名称=@名称";
                myCmd.ExecuteNonQuery();
                myCmd.Transaction.Commit();
            }
            catch
            {
                if (myCmd.Transaction != null) myCmd.Transaction.Rollback();
                return "";
            }
            finally
            {
                cn.Close();
            }
            // For example, a counter at 41 with 长度 5 returns 00042; a value longer than 长度 is
            // returned at full length.
            return (自动编码).ToString("D" + 长度);
        }
    }
}

// 用途： 人力资源管理 --》 用户管理
