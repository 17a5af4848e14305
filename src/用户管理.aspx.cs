/*
 * Lets a session whose userclass is 超级用户 list, edit, add, delete and export the 系统_用户 rows of the
 * department chosen in S_部门, one page at a time, with the page size taken from 每页行数. Every button
 * handler first calls save, which writes the posted grid rows back to the database and resets 主表
 * to the current 页码 and page size. Each handler then reloads through openDataTable. The first page
 * is loaded in S_部门_Prerender rather than in Page_Load. 自动编码 hands out numbered codes from a
 * counter table inside a serializable transaction.
 */
using System;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web;

namespace 人力资源管理
{
    public partial class 用户管理 : System.Web.UI.Page
    {
        /// <summary>
        /// Holds the current page of users, and save also reuses it for each single-user lookup and
        /// write.
        /// </summary>
        public 用户管理_表 主表 = new 用户管理_表();
        /// <summary>
        /// Filled from 系统_级别 on every request that passes both checks.
        /// </summary>
        public 用户管理_表 级别表 = new 用户管理_表();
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
        public memvar m = new memvar();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["login"] == null || Session["login"].ToString() != "true")
            {
                Response.Write("<script>top.location.href='Default.aspx'</script>");
                Response.End();
            }
            else
            {
                // Only the user class 超级用户 may continue; any other class gets an alert and is sent
                // back one page.
                if (Session["userclass"].ToString() == null || Session["userclass"].ToString() != "超级用户")
                {
                    Response.Write("<script>alert('缺少访问权限 ！（只有超级用户才能使用此功能）');</script>");
                    Response.Write("<script>history.go(-1);</script>");
                    Response.End();
                }
                else
                {
                    //获取计算机系统时间
                    Session["pageTitle"] = "";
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

                    if (Request.Browser.IsMobileDevice == true)
                    {
                        Button8.Visible = false;
                    }

                    信息提示.Value = "";
                    // Restores 自动_编码 from the YHGL_auto_code cookie on every request, not only the
                    // first.
                    if (Request.Cookies["YHGL_auto_code"] != null)
                    {
                        自动_编码.Value = Request.Cookies["YHGL_auto_code"].Value;
                    }

                    // Logs the visit only on the first request, while 页码 is still empty.
                    if (页码.Value == "")
                    {
                        系统.系统日志(Session["username"].ToString(), "用户管理");
                    }

                    级别表.打开("select * from 系统_级别");
                    级别表.关闭();
                }
            }
        }

        /// <summary>
        /// After saving, returns to page 0 with the chosen page size and remembers that size in a
        /// cookie for a year. It then sets the paging buttons and enables export and refresh.
        /// </summary>
        protected void Button1_Click(object sender, EventArgs e)
        {//保存

            save();
            //更新当前DT

            页码.Value = "0";
            主表.page = 0;
            主表.pagesize = Convert.ToInt16(每页行数.Text);
            Response.Cookies["YHGL_page_line"].Value = 每页行数.Text;
            Response.Cookies["YHGL_page_line"].Expires = DateTime.Now.AddYears(1);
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
        /// Jumps to the last page and appends a blank, unsaved row. That row reaches the database
        /// on the next postback, when save finds no user with the posted name and inserts one.
        /// </summary>
        protected void Button2_Click(object sender, EventArgs e)
        {//增加

            save();

            主表.pagesize = Convert.ToInt16(每页行数.Text);
            主表.page = -1;
            openDataTable();

            // A full last page has no room for the new row, so the table is emptied and page and
            // pageCount are both incremented. With page size 10 and three full pages, 主表 becomes
            // index 3 of 4 pages, holding only the blank row.
            if (主表.Rows.Count == 主表.pagesize)
            {
                主表.Clear();
                主表.page++;
                主表.pageCount++;
            }

            DataRow dr = 主表.NewRow();
            主表.Rows.Add(dr);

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
        /// Deletes the user whose name was posted in the 关键字值 field, with single quotes doubled,
        /// then reloads the page index held in 页码.
        /// </summary>
        protected void Button3_Click(object sender, EventArgs e)
        {//删除
            save();

            string _SQL = "delete from 系统_用户 where 用户名称='" + (Request.Form["关键字值"] ?? "").Replace("'", "''") + "'";
            主表.删除(_SQL);
            主表.pagesize = Convert.ToInt16(每页行数.Text);
            主表.page = Convert.ToInt16(页码.Value);
            openDataTable();


            // Deleting the only row of the last page leaves 页码 past the end. For example, with 页码
            // 2 and pageCount dropping from 3 to 2, 页码 moves to 1 and the page is reloaded. The
            // pageCount > 0 test stops 页码 from becoming -1 when no rows remain.
            if (Convert.ToInt16(页码.Value) >= 主表.pageCount && 主表.pageCount > 0)
            {
                页码.Value = (主表.pageCount - 1).ToString();
                主表.page = Convert.ToInt16(页码.Value);
                openDataTable();
            }

            // With one page or none, all navigation is disabled; on the last page only next and
            // last are disabled.
            if (主表.pageCount <= 1)
            {
                Button4.Enabled = false;
                Button5.Enabled = false;
                Button6.Enabled = false;
                Button7.Enabled = false;
            }
            if (主表.pageCount == (Convert.ToInt16(页码.Value) + 1))
            {
                Button6.Enabled = false;
                Button7.Enabled = false;
            }

        }

        /// <summary>
        /// Each paging handler saves first, so edits on the page being left are written before the
        /// reload. Each also reads 每页行数 again, so a changed size takes effect at once.
        /// </summary>
        protected void Button4_Click(object sender, EventArgs e)
        {//首页
            save();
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
        {//上页
            save();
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
        {//下页
            save();
            页码.Value = (Convert.ToInt16(页码.Value) + 1).ToString();
            主表.page = Convert.ToInt16(页码.Value);

            主表.pagesize = Convert.ToInt16(每页行数.Text);
            openDataTable();

            if (主表.pageCount > 1)
            {
                Button4.Enabled = true;
                Button5.Enabled = true;
            }


            // Next and last are disabled once 页码 reaches pageCount − 1; with 4 pages that happens
            // at index 3.
            if (Convert.ToInt16(页码.Value) >= (主表.pageCount - 1))
            {
                Button6.Enabled = false;
                Button7.Enabled = false;
            }

        }

        protected void Button7_Click(object sender, EventArgs e)
        {//尾页
            save();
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
            // 主表.page is read back after opening, so 页码 holds the index 主表 ends up with after the
            // -1 request.
            页码.Value = 主表.page.ToString();
        }

        /// <summary>
        /// Stores the department query in Session["sql"] and redirects to 用户管理_xls.aspx.
        /// Response.Redirect ends this response, so nothing after it runs.
        /// </summary>
        protected void Button8_Click(object sender, EventArgs e)
        {//导出
            save();
            String _SQL_导出 = "SELECT * FROM 系统_用户 WHERE 部门名称='" + S_部门.Text.Replace("'", "''") + "' order by 用户编码";
            Session["sql"] = _SQL_导出;
            Response.Redirect("用户管理_xls.aspx");
        }

        /// <summary>
        /// save has already set 主表 to the current 页码 and page size, so openDataTable reloads the
        /// same page.
        /// </summary>
        protected void Button9_Click(object sender, EventArgs e)
        {//刷新
            save();
            openDataTable();

        }

        /// <summary>
        /// Runs when S_部门 prerenders, which is after any click handler. It therefore loads data
        /// only while no handler has set 页码, which means on the first request. The page-size cookie
        /// is applied only in that same case.
        /// </summary>
        protected void S_部门_Prerender(object sender, EventArgs e)
        {
            if (Request.Cookies["YHGL_page_line"] != null && 页码.Value == "")
            {
                每页行数.Text = Request.Cookies["YHGL_page_line"].Value;
            }

            if (页码.Value == "")
            {
                主表.pagesize = Convert.ToInt16(每页行数.Text);
                页码.Value = "0";
                openDataTable();
                if (主表.pageCount > 1)
                {
                    Button6.Enabled = true;
                    Button7.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Loads the selected department's users, ordered by 用户编码, using whatever page and pagesize
        /// were set on 主表 before the call. It then closes 主表 and returns the value from 打开.
        /// </summary>
        protected int openDataTable()
        {
            string _SQL;

            _SQL = "SELECT * FROM 系统_用户 WHERE 部门名称='" + S_部门.Text.Replace("'", "''") + "' order by 用户编码";
            int v = 主表.打开(_SQL);
            主表.关闭();

            return v;
        }
        /// <summary>
        /// Form fields such as _用户名称 and _用户编码 arrive as parallel arrays with one entry per grid
        /// row, and index row picks the same row from each. For every posted name, 主表 is reopened
        /// with that user alone, so Rows[0] is the row being written.
        /// </summary>
        protected void save()
        {//保存一页
            // No _用户名称 values means no grid rows were posted, as on the first request, so there is
            // nothing to write.
            if (Request.Form.GetValues("_用户名称") == null) return;

            int row;
            for (row = 0; row < Request.Form.GetValues("_用户名称").Length; row++)
            {
                string _SQL_检查 = "SELECT *  FROM 系统_用户 WHERE 用户名称='" + Request.Form.GetValues("_用户名称")[row].Replace("'", "''") + "'";
                // When the lookup returns 0, a new row is created for the selected department. Its
                // 部门编码 is the first three characters of the code of the department in
                // SqlDataSource1 whose name matches S_部门.
                if (主表.打开(_SQL_检查, 1) == 0)
                {
                    DataRow dr = 主表.NewRow();
                    dr["部门名称"] = S_部门.Text.ToString();

                    foreach (DataRow Row1 in (((DataView)SqlDataSource1.Select(new DataSourceSelectArguments())).Table).Rows)
                    {
                        if (Row1["部门名称"].ToString().Trim() == S_部门.Text.Trim())
                        {
                            dr["部门编码"] = Row1["部门编码"].ToString().Substring(0, 3);
                            break;
                        }
                    }
                    主表.Rows.Add(dr);
                }

                // Each field is set in its own try/catch. A missing or short form array, or a
                // rejected value, skips only that field, and the remaining fields are still set.
                try
                {
                    主表.Rows[0]["用户名称"] = Request.Form.GetValues("_用户名称")[row].ToString();
                }
                catch
                {
                }
                try
                {
                    主表.Rows[0]["用户编码"] = Request.Form.GetValues("_用户编码")[row].ToString();
                }
                catch
                {
                }
                try
                {
                    主表.Rows[0]["用户级别"] = Request.Form.GetValues("_用户级别")[row].ToString();
                }
                catch
                {
                }
                try
                {
                    主表.Rows[0]["用户说明"] = Request.Form.GetValues("_用户说明")[row].ToString();
                }
                catch
                {
                }
                try
                {
                    // 用户标识 starts at 0 and becomes 1 only when some posted _用户标识 value equals this
                    // row's name. Browsers post checkbox values only for checked boxes, so that
                    // array lists the names of checked rows, not one entry per row.
                    主表.Rows[0]["用户标识"] = 0;
                }
                catch
                {
                }
                try
                {
                    int i;
                    if (Request.Form.GetValues("_用户标识") != null)
                    {
                        for (i = 0; i < Request.Form.GetValues("_用户标识").Length; i++)
                        {
                            if (Request.Form.GetValues("_用户标识")[i].Trim() == Request.Form.GetValues("_用户名称")[row])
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
                    主表.Rows[0]["姓名"] = Request.Form.GetValues("_姓名")[row].ToString();
                }
                catch
                {
                }
                try
                {
                    主表.Rows[0]["性别"] = Request.Form.GetValues("_性别")[row].ToString();
                }
                catch
                {
                }
                try
                {
                    // An empty date is stored as DBNull. A value the column rejects falls into the
                    // catch and sets the date-format message.
                    if (Request.Form.GetValues("_出生日期")[row].ToString() == "")
                    {
                        主表.Rows[0]["出生日期"] = System.DBNull.Value;
                    }
                    else
                    {
                        主表.Rows[0]["出生日期"] = Request.Form.GetValues("_出生日期")[row].ToString();
                    }
                }
                catch
                {
                    信息提示.Value = "出生日期格式不正确 ！ ";
                }
                try
                {
                    主表.Rows[0]["工作单位"] = Request.Form.GetValues("_工作单位")[row].ToString();
                }
                catch
                {
                }
                try
                {
                    主表.Rows[0]["职务"] = Request.Form.GetValues("_职务")[row].ToString();
                }
                catch
                {
                }
                try
                {
                    主表.Rows[0]["电话"] = Request.Form.GetValues("_电话")[row].ToString();
                }
                catch
                {
                }
                try
                {
                    主表.Rows[0]["电子邮件"] = Request.Form.GetValues("_电子邮件")[row].ToString();
                }
                catch
                {
                }

                // A -1 result from 保存 sets the failure message, and the loop still continues with
                // the next posted row.
                if (主表.保存() == -1)
                {
                    信息提示.Value = "未能完成修改 ！";
                }
            }
            // After the loop, 主表 is cleared and reset to the page in 页码 and the size in 每页行数; the
            // caller's next openDataTable uses these values.
            主表.关闭();
            //结束上面的数据录入，开始更新当前DT

            主表.Clear();
            主表.page = Convert.ToInt16(页码.Value);
            主表.pagesize = Convert.ToInt16(每页行数.Text);
        }

        /// <summary>
        /// Returns "_" followed by a nine-digit zero-padded random number; a draw of 42 gives
        /// "_000000042".
        /// </summary>
        private string sys(int v)
        {
            Random _rand = new Random();
            return "_" + _rand.Next(999999999).ToString("D9");
        }

        /// <summary>
        /// Both prefix overloads differ only in parameter order, and each puts 前缀 in front of the
        /// counter text. With 前缀 "U", a stored count of 41 and 长度 5, the result is "U00042".
        /// </summary>
        private string 自动编码(string 名称, int 长度, string 前缀)
        {
            return 前缀 + 自动编码(名称, 长度);
        }

        private string 自动编码(string 名称, string 前缀, int 长度)
        {
            return 前缀 + 自动编码(名称, 长度);
        }
        /// <summary>
        /// Reads, increments and writes back the named counter in 系统_计数器 inside one transaction at
        /// SERIALIZABLE isolation, so the read and the update are treated as a single unit.
        /// </summary>
        private string 自动编码(string 名称, int 长度)
        {
            string _conn = System.Configuration.ConfigurationManager.ConnectionStrings["默认连接_3Q516YHW2"].ConnectionString;
            System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(_conn);
            System.Data.SqlClient.SqlCommand command = new System.Data.SqlClient.SqlCommand();
            int code;
            try
            {
                conn.Open();
                command.Connection = conn;
                command.Transaction = conn.BeginTransaction();
                command.CommandText = "SET TRANSACTION ISOLATION LEVEL SERIALIZABLE";
                command.ExecuteNonQuery();
                // A null name is looked up as the empty string.
                command.Parameters.AddWithValue("@name", 名称 ?? "");
                command.CommandText = "select 计数值 from 系统_计数器 where 计数器名称=@name";
                object obj = command.ExecuteScalar();
                // A missing counter is inserted at 0 and the code becomes 1; the update below then
                // stores that 1.
                if (obj == null)
                {
                    command.CommandText = "insert into 系统_计数器 (计数器名称,计数值) values (@name,0)";
                    command.ExecuteNonQuery();
                    code = 1;

                }
                else
                {
                    code = (int)obj;
                    code++;
                }

                command.CommandText = "update 系统_计数器 set 计数值=" + code + " where 计数器名称=@name";
                command.ExecuteNonQuery();
                command.Transaction.Commit();
            }
            catch
            {
                // Any failure, including a failure to open the connection, rolls back a
                // transaction if one was started and returns "" instead of a code. The finally
                // block closes the connection in every case.
                if (command.Transaction != null) command.Transaction.Rollback();
                return "";
            }
            finally
            {
                conn.Close();
            }
            // The D format pads to 长度 digits but never truncates: 42 with 长度 4 gives "0042", while
            // 123456 stays "123456".
            return code.ToString("D" + 长度);
        }
    }
}
