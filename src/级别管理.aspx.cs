/*
 * Lists, pages, edits, adds, deletes and exports rows of 系统_级别, for 超级用户 sessions only. All reads
 * and writes go through 主表. The hidden field 页码 and the 每页行数 list keep the page index and page
 * size across postbacks, and they are copied into 主表 before each openDataTable call. Handlers that
 * change data or leave the page first call save(), which writes the posted grid rows back one at a
 * time. Button4, Button5 and Button6 open the first, previous and next page, Button7 opens with
 * page -1, and each sets the others' Enabled state to match.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace 人力资源管理
{
    public class 级别管理 : Page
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
        protected HiddenField 关键字值;
        protected HiddenField 页码;
        protected HiddenField 自动_编码;
        protected HiddenField 信息提示;

        public 级别管理_表 主表 = new 级别管理_表();
        /// <summary>
        /// Set while save() runs, so a save() entered during that time returns at once.
        /// </summary>
        bool saveing = false;


        //临时内存变量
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
        /// <summary>
        /// Filled from Session and today's date on every load that passes both checks.
        /// </summary>
        public memvar m;
        
        protected  void Page_Load(object sender, EventArgs e)
        {
            if (Session["login"] == null || Session["login"].ToString() != "true" )
            {
                Response.Write("<script>top.location.href='Default.aspx';</script>");
                Response.End();
                return;
            }
            else if (Session["userclass"] == null || Session["userclass"].ToString().Trim() != "超级用户")
            {
                Response.Write("<script>alert('缺少访问权限 ！（只有超级用户才能使用此功能）');</script>");
                Response.Write("<script>history.go(-1);</script>");
                Response.End();
                return;
            }
        
            m.部门名称              = Session["sectionname"].ToString();
            m.部门编码              = Session["sectionnumb"].ToString();
            m.用户名称              = Session["username"].ToString();
            m.用户编码              = Session["usernumb"].ToString();
            m.用户级别              = Session["userclass"].ToString();
            m.用户说明              = Session["usercomment"].ToString();
            m.年                    = System.DateTime.Now.Year.ToString("D4");
            m.月                    = System.DateTime.Now.Month.ToString("D2");
            m.日                    = System.DateTime.Now.Day.ToString("D2");
            // 当前日期 is 年.月.日 with month and day padded to two digits, for example month 3 becomes
            // 03.
            m.当前日期              = m.年 + "." + m.月 + "." + m.日;

            if (Request.Browser.IsMobileDevice)
            {
                Button8.Visible = false;
            }

            // The saved page size is restored only while 页码 is still empty, so a size chosen on
            // the page is not overwritten on postback.
            if (Request.Cookies["LLJB_page_line"] !=  null && 页码.Value == "")       
            {      
                每页行数.Text  =  Request.Cookies["LLJB_page_line"].Value;            
            }

            // An empty 页码 marks the first load: the visit is logged, page 0 is opened, and Button6
            // and Button7 are enabled when there is more than one page.
            if (页码.Value == "")
            {
                系统.系统日志(Session[ "username" ].ToString(), "级别管理");
                                    
                主表.pagesize = Convert.ToInt16(每页行数.Text);
                页码.Value = "0";
                openDataTable();

                if (主表.pageCount > 1)
                {
                    Button6.Enabled = true;
                    Button7.Enabled = true;
                }
            }
            
            // Cleared before any click handler runs, so only a message set during this request is
            // shown.
            信息提示.Value = "";
        }
          
        protected void Button1_Click(object sender, EventArgs e)
        {
            页码.Value = "0";

            主表.page = 0;
            主表.pagesize = Convert.ToInt16(每页行数.Text);

            // The chosen page size is kept in a cookie for a year and restored by Page_Load on
            // later first loads.
            Response.Cookies["LLJB_page_line"].Value    = 每页行数.Text;                          
            Response.Cookies["LLJB_page_line"].Expires  = System.DateTime.Now.AddYears(1);             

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

        protected void Button2_Click(object sender, EventArgs e)
        {
            save();

            主表.pagesize = Convert.ToInt16(每页行数.Text);
            // Page -1 is handed to 主表 before opening; the page number 主表 holds afterwards is what
            // 页码 receives below.
            主表.page = -1;
            openDataTable();
            // A full page leaves no room for the new row, so the table is emptied and page and
            // pageCount move on by one. For example, page size 10 with 10 rows loaded puts the
            // blank row alone on the next page index.
            if (主表.Rows.Count == 主表.pagesize)
            {
                主表.Clear();
                主表.page++;
                主表.pageCount++;
            }

            // The blank row exists only in 主表 until a later save() posts it; save() appends a new
            // row for any posted _ID that matches none.
            DataRow row = 主表.NewRow();
            主表.Rows.Add(row);
            if (主表.pageCount > 1)
            {
                Button4.Enabled = true;
                Button5.Enabled = true;
            }
            Button6.Enabled = false;
            Button7.Enabled = false;
            页码.Value = 主表.page.ToString();
        }

        protected void Button3_Click(object sender, EventArgs e)
        {
            save();        
            // The ID comes from the posted 关键字值 field with single quotes doubled; a missing value
            // becomes an empty ID.
            string sql = "delete from 系统_级别 where ID='" + (Request.Form["关键字值"] ?? "").Replace("'", "''") + "'";
            主表.删除(sql);
         
            主表.pagesize = Convert.ToInt16(每页行数.Text);
            主表.page = Convert.ToInt16(页码.Value);

            openDataTable();
            // If the deletion emptied the last page, the index is pulled back. For example, on
            // page index 2 with pageCount falling from 3 to 2, 页码 becomes 1 and that page is
            // reopened.
            if (Convert.ToInt16(页码.Value) >= 主表.pageCount && 主表.pageCount > 0)
            {
               页码.Value = (主表.pageCount - 1).ToString();
               主表.page = Convert.ToInt16(页码.Value); 
               openDataTable();
            }
            if (!(主表.pageCount > 1))
            {
                Button4.Enabled = false;
                Button5.Enabled = false;
                Button6.Enabled = false;
                Button7.Enabled = false;
            }

            // On the last page Button6 and Button7 are turned off.
            if (主表.pageCount == Convert.ToInt16(页码.Value) + 1)
            {
                Button6.Enabled = false;
                Button7.Enabled = false;
            }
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
            // The page index never goes below 0.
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
            if (!(Convert.ToInt16(页码.Value) > 0))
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
            页码.Value = (Convert.ToInt16(页码.Value) + 1).ToString();
            主表.page = Convert.ToInt16(页码.Value);
            主表.pagesize = Convert.ToInt16(每页行数.Text);

            openDataTable();

            if (主表.pageCount > 1)
            {
                Button4.Enabled = true;
                Button5.Enabled = true;
            }
            // Button6 and Button7 are disabled once 页码 reaches pageCount - 1.
            if (!(Convert.ToInt16(页码.Value) < 主表.pageCount - 1))
            {
                Button6.Enabled = false;
                Button7.Enabled = false;
            }
        }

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

        protected void Button8_Click(object sender, EventArgs e)
        {
            save();

            string sql    = "SELECT * FROM 系统_级别";
            // The query is handed to 级别管理_xls.aspx through Session["sql"].
            Session[ "sql" ] = sql;
        
            Response.Redirect("级别管理_xls.aspx");
        }
        protected void Button9_Click(object sender, EventArgs e)
        {
            // Saves pending edits, then reloads the current page from the database.
            save();
            openDataTable();
        }

        protected int openDataTable()
        {
            string sql = "SELECT * FROM 系统_级别";
            int sqlrowcount = 主表.打开(sql);
            主表.关闭();

            return sqlrowcount;
        }

        protected void save()
        {
            if (saveing)
                return;

            saveing = true;
            string sql;
            // Nothing posted under _ID means there are no grid rows to save.
            if (Request.Form.GetValues("_ID") == null)
                return;

            // _ID, _用户级别 and _说明 are read with the same index i, so they must arrive in the same
            // row order. A field array that is missing or too short is skipped by the empty
            // catches.
            for (int i = 0; i < Request.Form.GetValues("_ID").Length; i++)
            {
                sql = "SELECT *  FROM 系统_级别 WHERE ID='" + Request.Form.GetValues("_ID")[i].Replace("'", "''") + "'";
                // 打开(sql, 1) returns a row count; zero means a new row is appended, so the posted
                // values go into a fresh row.
                if (主表.打开(sql, 1) == 0)
                {
                    DataRow row = 主表.NewRow();
                    主表.Rows.Add(row);
                }

                try { 主表.Rows[0]["用户级别"] = Request.Form.GetValues("_用户级别")[i].ToString(); }
                catch{ }
                try { 主表.Rows[0]["说明"] = Request.Form.GetValues("_说明")[i].ToString(); }
                catch { }
                // A 保存 result of -1 sets the failure message, but the loop goes on with the next
                // row.
                if (主表.保存() == -1)
                {
                    信息提示.Value = "未能完成修改 ！";
                }
                主表.关闭();

            }
            // Afterwards 主表 is emptied and its paging is restored from 页码 and 每页行数, ready for the
            // caller's openDataTable.
            主表.Clear();

            主表.page = Convert.ToInt16(页码.Value);
            主表.pagesize = Convert.ToInt16(每页行数.Text);

            saveing = false;
        }
    }
}
