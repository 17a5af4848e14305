/*
 * Shows the rows of 系统_级别 one page at a time and lets a super user edit, add, delete and export
 * them. Page_Load checks the session first. On the first request, when 页码 is empty, it takes the
 * page size from a cookie and opens page 0. Each button handler sets 主表.page and 主表.pagesize from
 * the hidden field 页码 and the 每页行数 dropdown, then calls openDataTable, which delegates to 主表.打开 to
 * count the rows, work out pageCount and fill a single page. The add, delete, export and Button9
 * handlers call save() first, so the grid's posted edits are written before the table is reloaded.
 * ClassManagement_表 owns the connection and the adapter, and 保存 can only write back through the
 * adapter that the most recent 打开 set up.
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
using System.Data.SqlClient;

namespace 人力资源管理
{
    public class ClassManagement : System.Web.UI.Page
    {
        protected HtmlForm grid;
        protected DropDownList 每页行数;
        protected Button Button1;
        protected Button Button4;
        protected Button Button5;
        protected Button Button6;
        protected Button Button7;
        protected Button Button2;
        protected Button Button3;
        protected Button Button9;
        protected Button Button8;
        /// <summary>
        /// 关键字值 carries the ID that Button3 deletes, 页码 holds the zero-based page index as text
        /// across postbacks (empty on the first load), and 信息提示 holds the message that save() sets
        /// when a write fails.
        /// </summary>
        protected HiddenField 关键字值;
        protected HiddenField 页码;
        protected HiddenField 自动_编码;
        protected HiddenField 信息提示;

        /// <summary>
        /// A new 主表 is built for every request, so its paging state is restored from 页码 and 每页行数 in
        /// each handler before anything is opened.
        /// </summary>
        public 人力资源管理.ClassManagement_表 主表 = new ClassManagement_表();
        /// <summary>
        /// Set on entry to save(), so a second call within the same request returns immediately.
        /// </summary>
        private bool saveing = false;
        /// <summary>
        /// Holds session values and date parts that Page_Load copies in for the page to use.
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
        public memvar m;
        protected void Page_Load(object sender, EventArgs e)
        {
            // A missing or non-"true" login sends the whole browser window back to the start page,
            // and Response.End stops any further processing of the page.
            if (Session["login"] == null || Session["login"].ToString() != "true")
            {
                Response.Write("<script>top.location.href='../Default.aspx';</script>");
                Response.End();
            }
            else if (Session["userclass"] == null || Session["userclass"].ToString().Trim() != "超级用户")
            {
                // This branch is reached when userclass is missing or, after trimming, is anything
                // other than 超级用户; the user gets an alert and is sent one step back in history.
                Response.Write("<script>alert('缺少访问权限 ！（只有超级用户才能使用此功能）');</script>");
                Response.Write("<script>history.go(-1);</script>");
                Response.End();
            }
            else
            {
                // Each of these session keys must be present, because ToString on a missing entry
                // throws.
                m.部门名称 = Session["sectionname"].ToString();
                m.部门编码 = Session["sectionnumb"].ToString();
                m.用户名称 = Session["username"].ToString();
                m.用户编码 = Session["usernumb"].ToString();
                m.用户级别 = Session["userclass"].ToString();
                m.用户说明 = Session["usercomment"].ToString();
                // Padding keeps the parts fixed-width, so month 3 becomes "03" and 当前日期 reads as
                // four-digit year, month and day joined by dots.
                m.年 = DateTime.Now.Year.ToString("D4");
                m.月 = DateTime.Now.Month.ToString("D2");
                m.日 = DateTime.Now.Day.ToString("D2");
                m.当前日期 = m.年 + "." + m.月 + "." + m.日;
                // The export button Button8 is hidden on devices that the browser capabilities
                // report as mobile.
                if (Request.Browser.IsMobileDevice)
                {
                    Button8.Visible = false;
                }
                // The saved page size is applied only on the first load; on postbacks the dropdown
                // keeps its posted value.
                if (Request.Cookies["LLJB_page_line"] != null && 页码.Value=="")
                {
                    每页行数.Text = Request.Cookies["LLJB_page_line"].Value;
                }
                // An empty 页码 marks the first request; setting it to "0" here is what makes later
                // postbacks skip this block.
                if (页码.Value == "")
                {
                    系统.系统日志(Session["username"].ToString(), "ClassManagement");
                    主表.pagesize = Convert.ToInt16(每页行数.Text);
                    页码.Value = "0";
                    openDataTable();
                    // Next and last are enabled only when there is more than one page to move to.
                    if (主表.pageCount > 1)
                    {
                        Button6.Enabled = true;
                        Button7.Enabled = true;
                    }
                }
                // Cleared on every load; button events run after Page_Load, so a failed save in
                // the same request sets the message again.
                信息提示.Value = "";
            }
        }
        /// <summary>
        /// Applies a new page size: it stores the size in a cookie for a year, reloads from page 0,
        /// and disables first and previous because there is nothing before page 0.
        /// </summary>
        protected void Button1_Click(object sender, EventArgs e)
        {
            页码.Value = "0";
            主表.page = 0;
            // Convert.ToInt16 needs the dropdown text to be a number in the Int16 range, or it
            // throws.
            主表.pagesize = Convert.ToInt16(每页行数.Text);
            Response.Cookies["LLJB_page_line"].Value = 每页行数.Text;
            Response.Cookies["LLJB_page_line"].Expires = DateTime.Now.AddYears(1);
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
        /// Adds a blank row. It saves the pending edits, opens the last page, and if that page is
        /// full, empties the table and moves to a fresh page so that the new row stands alone. For
        /// example, with pagesize 10 and 20 rows, pageCount is 2 and page 1 holds 10 rows, so page
        /// becomes 2 and pageCount 3.
        /// </summary>
        protected void Button2_Click(object sender, EventArgs e)
        {
            save();
            主表.pagesize = Convert.ToInt16(每页行数.Text);
            // A negative page tells 打开 to use the last page, pageCount - 1.
            主表.page = -1;
            openDataTable();
            if (主表.Rows.Count == 主表.pagesize)
            {
                主表.Clear();
                主表.page++;
                主表.pageCount++;
            }
            // This row exists only in the rendered table; save() inserts a record on a later
            // postback whenever a posted _ID matches no existing row.
            DataRow dr = 主表.NewRow();
            主表.Rows.Add(dr);
            if (主表.pageCount > 1)
            {
                Button4.Enabled = true;
                Button5.Enabled = true;
            }
            Button6.Enabled = false;
            Button7.Enabled = false;
            // 页码 takes the page that 打开 settled on, so the following postbacks stay on it.
            页码.Value = 主表.page.ToString();
        }
        /// <summary>
        /// Deletes the record named by the posted 关键字值 and reloads the same page. If that page no
        /// longer exists, it steps back to the new last page: with pagesize 10 and 11 rows,
        /// deleting the only row on page 1 leaves pageCount 1, so page 1 becomes page 0.
        /// </summary>
        protected void Button3_Click(object sender, EventArgs e)
        {
            save();
            string deleteCmd = "delete from 系统_级别 where ID=@ID";
            // When the field is missing, an empty string is sent as the ID.
            主表.删除(deleteCmd, new SqlParameter("@ID", Request.Form["关键字值"] ?? ""));
            主表.pagesize = Convert.ToInt16(每页行数.Text);
            主表.page = Convert.ToInt16(页码.Value);
            openDataTable();

            // The pageCount > 0 check stops the page from becoming -1 once the table is empty.
            if (Convert.ToInt16(页码.Value) >= 主表.pageCount && 主表.pageCount > 0)
            {
                页码.Value = (主表.pageCount - 1).ToString();
                主表.page = Convert.ToInt16(页码.Value);
                openDataTable();
            }
            if (主表.pageCount <= 1)
            {
                Button4.Enabled = false;
                Button5.Enabled = false;
                Button6.Enabled = false;
                Button7.Enabled = false;
            }

            // On the last page there is nothing to go forward to, so next and last are disabled.
            if (主表.pageCount == Convert.ToInt16(页码.Value) + 1)
            {
                Button6.Enabled = false;
                Button7.Enabled = false;
            }
        }
        /// <summary>
        /// Jumps to page 0 and sets the navigation buttons to match.
        /// </summary>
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
        /// <summary>
        /// Moves back one page, never below 0.
        /// </summary>
        protected void Button5_Click(object sender, EventArgs e)
        {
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
        /// <summary>
        /// Moves forward one page without an upper check of its own; the bound is kept by disabling
        /// Button6 and Button7 once the last page is shown.
        /// </summary>
        protected void Button6_Click(object sender, EventArgs e)
        {
            页码.Value = (Convert.ToInt16(页码.Value) + 1).ToString();
            主表.page = Convert.ToInt16(页码.Value);
            主表.pagesize = Convert.ToInt16(每页行数.Text);
            openDataTable();
            if (主表.pageCount > 1)
            {
                Button4.Enabled = true;
                Button5.Enabled = true;
            }
            // Reaching index pageCount - 1 means this is the last page.
            if (Convert.ToInt16(页码.Value) >= 主表.pageCount - 1)
            {
                Button6.Enabled = false;
                Button7.Enabled = false;
            }
        }
        /// <summary>
        /// Jumps to the last page; 打开 turns page -1 into the real index, which is then read back
        /// into 页码.
        /// </summary>
        protected void Button7_Click(object sender, EventArgs e)
        {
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
        /// <summary>
        /// Saves the edits, then passes the select text through Session["sql"] to
        /// ClassManagement_xls.aspx, which runs it to build the export.
        /// </summary>
        protected void Button8_Click(object sender, EventArgs e)
        {
            save();
            string select = "SELECT * FROM 系统_级别";
            Session["sql"] = select;
            Response.Redirect("ClassManagement_xls.aspx");
        }
        /// <summary>
        /// Saves and reloads; the page and size used here come from the values that save() restores
        /// from the hidden fields.
        /// </summary>
        protected void Button9_Click(object sender, EventArgs e)
        {
            save();
            openDataTable();
        }

        
        /// <summary>
        /// Fills 主表 with the current page of 系统_级别 and then closes the connection; the filled rows
        /// stay in memory for binding. It returns the number of rows on the page, or -1 on error.
        /// </summary>
        protected int openDataTable()
        {
            string selectCmd = "SELECT * FROM 系统_级别";
            int count = 主表.打开(selectCmd);
            主表.关闭();
            return count;
        }
        /// <summary>
        /// Writes the grid's posted edits. For each posted _ID it loads that single record into 主表,
        /// adding an empty row when none matches so that the adapter inserts it, copies the posted
        /// 用户级别 and 说明 at the same index, and calls 保存. After the loop it resets the table and the
        /// paging fields for the next openDataTable.
        /// </summary>
        protected void save()
        {
            if(saveing) return;
            saveing=true;
            // GetValues returns null when no _ID field was posted, so there is nothing to write.
            if (Request.Form.GetValues("_ID") == null) return;
            for (int i = 0; i < Request.Form.GetValues("_ID").Length; i++)
            {
                string cmdStr = "SELECT *  FROM 系统_级别 WHERE ID=@ID";
                // Limits the fill to one row; a return of 0 means the ID matched no record.
                if (主表.打开(cmdStr, 1, new SqlParameter("@ID", Request.Form.GetValues("_ID")[i])) == 0)
                {
                    DataRow dr = 主表.NewRow();
                    主表.Rows.Add(dr);
                }
                try
                {
                    // Index i pairs each value with _ID[i], so the posted arrays must share one
                    // order; a missing or shorter array throws, the empty catch absorbs it, and
                    // the column is left unchanged.
                    主表.Rows[0]["用户级别"] = Request.Form.GetValues("_用户级别")[i].ToString();
                }
                catch { }
                try
                {
                    主表.Rows[0]["说明"] = Request.Form.GetValues("_说明")[i].ToString();
                }
                catch
                {

                }
                // 保存 returns -1 on any exception; the message reaches the page through 信息提示.
                if (主表.保存() == -1)
                {
                    信息提示.Value = "未能完成修改 ！";
                }
                // Each 打开 opens its own connection, so each iteration closes the one it opened.
                主表.关闭();
            }
            主表.Clear();
            // Button9 calls openDataTable straight after save, so the page index and size are
            // restored here from the hidden fields.
            主表.page = Convert.ToInt16(页码.Value);
            主表.pagesize = Convert.ToInt16(每页行数.Text);
            saveing=false;
        }
    }
    /// <summary>
    /// A DataTable that fills itself from SQL Server. 打开, 查询, 删除 and 更新 each create a new
    /// connection and keep it in 数据连接 for 关闭. 保存 and 刷新 reuse the adapter from the latest 打开 or 查询,
    /// so one of those must run first.
    /// </summary>
    public class ClassManagement_表 : DataTable
    {
        /// <summary>
        /// rowCount is a double so that dividing by pagesize keeps the fraction for Math.Ceiling.
        /// </summary>
        public double rowCount;    //全部记录条数
        public int pageCount;    //总页数
        /// <summary>
        /// page is zero-based; a negative value asks 打开 for the last page.
        /// </summary>
        public int page = 0;
        public int pagesize = 10;
        /// <summary>
        /// count holds the result of the latest call, with -1 meaning failure.
        /// </summary>
        public int count = -1;
        /// <summary>
        /// sqlCmd is shared by the count query in 打开 and by the commands in 删除 and 更新.
        /// </summary>
        private SqlCommand sqlCmd = new SqlCommand();
        private SqlDataAdapter 数据适配器;
        /// <summary>
        /// The builder attached to the adapter lets Update generate insert, update and delete
        /// commands from the select; this needs the selected table to expose a key.
        /// </summary>
        private SqlCommandBuilder scb;
        private SqlConnection 数据连接;

        /// <summary>
        /// 打开数据集并返回记录数（Count）。
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public int 打开(string sql)
        {
            // Builds the count query by cutting the text from " order by " onward and keeping
            // everything from " from ". "SELECT * FROM 系统_级别" becomes "select count(*)  FROM
            // 系统_级别". The lower-cased search needs spaces around both keywords.
            string sqlCount =sql;

            if (sql.ToLower().IndexOf(" order by ") >= 0)
            {
                sqlCount = sql.Substring(0, sql.ToLower().IndexOf(" order by "));
            }
            sqlCount = "select count(*) " + sqlCount.Substring(sql.ToLower().IndexOf(" from "));
            
            // Every call replaces 数据连接 with a new connection, and 关闭 closes only this latest one.
            数据连接 = new SqlConnection(ConfigurationManager.ConnectionStrings["默认连接_3Q516YHW2"].ConnectionString);
            数据适配器 = new SqlDataAdapter();
            数据适配器.SelectCommand = new SqlCommand(sql, 数据连接);
            scb = new SqlCommandBuilder(数据适配器);
            try
            {
                数据连接.Open();
                sqlCmd.Connection = 数据连接;
                sqlCmd.CommandText = sqlCount;
                Object aggregateResult = sqlCmd.ExecuteScalar();
                // The result is cast to int, which matches what count(*) returns on SQL Server.
                if (aggregateResult != null)
                {
                    rowCount = (int)aggregateResult;
                    // With 25 rows and pagesize 10, 2.5 rounds up to 3 pages; with 0 rows
                    // pageCount is 0.
                    pageCount = (int)Math.Ceiling(rowCount / @pagesize);
                }
                // A negative page becomes the last page; with 0 pages that gives -1, which the
                // next line turns into 0.
                if (page < 0) page = pageCount - 1;
                if (page < 0) page = 0;
                Clear();
                // Fill skips page * pagesize rows and adds up to pagesize rows, so page 2 at size
                // 10 loads rows 20 to 29; it returns the number of rows added.
                count = 数据适配器.Fill(page * pagesize, pagesize, this);
            }
            catch
            {
                // Any failure gives -1; the connection, if opened, stays open until 关闭.
                count = -1;
            }
            return count;
        }
        /// <summary>
        /// 打开数据集并返回记录数（可选择直接返回全部记录）。
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="rowCount"></param>
        /// <returns></returns>
        public int 打开(string sql, int rowCount)
        {
            // Runs the parameterised overload with an empty parameter list.
            return 打开(sql, rowCount, new SqlParameter[0]);
        }
        /// <summary>
        /// 按参数打开数据集并返回记录数（可选择直接返回全部记录）。
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="rowCount"></param>
        /// <param name="参数"></param>
        /// <returns></returns>
        public int 打开(string sql, int rowCount, params SqlParameter[] 参数)
        {
            数据连接 = new SqlConnection(ConfigurationManager.ConnectionStrings["默认连接_3Q516YHW2"].ConnectionString);
            数据适配器 = new SqlDataAdapter();
            数据适配器.SelectCommand = new SqlCommand(sql, 数据连接);
            数据适配器.SelectCommand.Parameters.AddRange(参数);
            scb = new SqlCommandBuilder(数据适配器);
            try
            {
                数据连接.Open();
                sqlCmd.Connection = 数据连接;
                Clear();
                // A rowCount of 0 or less loads every matching row; otherwise only the first
                // rowCount rows are loaded. This parameter hides the field of the same name.
                if (rowCount <= 0)
                {
                    count = 数据适配器.Fill(this);
                }
                else
                {
                    count = 数据适配器.Fill(0, rowCount, this);
                }
            }
            catch
            {
                count = -1;
            }
            return count;
        }
        /// <summary>
        /// 查询到DataTble
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public int 查询(string sql)
        {
            // Unlike 打开, this method neither clears the table first, so repeated calls add rows,
            // nor attaches a command builder.
            数据连接 = new SqlConnection(ConfigurationManager.ConnectionStrings["默认连接_3Q516YHW2"].ConnectionString);
            数据适配器 = new SqlDataAdapter();
            数据适配器.SelectCommand = new SqlCommand(sql, 数据连接);

            try
            {
                数据连接.Open();
                count = 数据适配器.Fill(this);
            }
            catch
            {
                count = -1;
            }
            return count;
        }
        /// <summary>
        /// 执行删除语句。
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public int 删除(string sql)
        {
            // Runs the parameterised overload with an empty parameter list.
            return 删除(sql, new SqlParameter[0]);
        }
        /// <summary>
        /// 按参数执行删除语句。
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="参数"></param>
        /// <returns></returns>
        public int 删除(string sql, params SqlParameter[] 参数)
        {
            // Opens, runs and closes in one call. It returns 1 whenever the command runs, even if
            // no row matched, and -1 on error.
            数据连接 = new SqlConnection(ConfigurationManager.ConnectionStrings["默认连接_3Q516YHW2"].ConnectionString);
            try
            {
                数据连接.Open();
                sqlCmd.Connection = 数据连接;
                sqlCmd.CommandText = sql;
                // Clearing the shared command's parameters stops values from an earlier call from
                // being sent along with these.
                sqlCmd.Parameters.Clear();
                sqlCmd.Parameters.AddRange(参数);
                sqlCmd.ExecuteNonQuery();
                count = 1;
            }
            catch
            {
                count = -1;
            }
            finally
            {
                数据连接.Close();
            }
            return count;
        }

        /// <summary>
        /// 更新数据表
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public int 更新(string sql)
        {
            // Runs the text with no parameters, returning 1 on success and -1 on error; the
            // connection stays open for 关闭.
            数据连接 = new SqlConnection(ConfigurationManager.ConnectionStrings["默认连接_3Q516YHW2"].ConnectionString);
            try
            {
                数据连接.Open();
                sqlCmd.Connection = 数据连接;
                sqlCmd.CommandText = sql;
                sqlCmd.ExecuteNonQuery();
                count = 1;
            }
            catch
            {
                count = -1;
            }
            return count;
        }

        /// <summary>
        /// 保存对DataTable的改动
        /// </summary>
        /// <returns></returns>
        public int 保存()
        {
            try
            {
                // Uses the adapter and the command builder from the latest 打开; if no adapter
                // exists, or the generated commands fail, the exception becomes -1.
                count = 数据适配器.Update(this);
                return count;
            }
            catch
            {
                return -1;
            }
        }

        /// <summary>
        /// 关闭数据连接
        /// </summary>
        /// <returns></returns>
        public int 关闭()
        {
            try
            {
                // Closing an already closed connection does nothing; a null 数据连接 throws, and the
                // catch turns that into -1.
                数据连接.Close();
                return 0;
            }
            catch
            {
                return -1;
            }
        }
        /// <summary>
        /// 按照指定Sql重新载入DataTable的内容
        /// </summary>
        /// <param name="cSql"></param>
        /// <returns></returns>
        public int 刷新(string cSql)
        {
            // Re-runs the adapter with new text at the current page and pagesize; rowCount and
            // pageCount are not recomputed.
            数据适配器.SelectCommand.CommandText = cSql;
            Clear();
            try
            {
                count = 数据适配器.Fill(page * pagesize, pagesize, this);
            }
            catch
            {
                count = -1;
            }
            return count;
        }       
    }
}
