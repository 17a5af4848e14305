/*
 * Shows the signed-in user's deleted mail in pages, and either purges the selected messages or
 * restores them. Page_Load rebuilds sql on every request, including postbacks, and the button
 * handlers reuse it. The paging state lives in the hidden field 页码 and the rows-per-page list
 * 每页行数. Each handler sets 主表.page and pageSize and then calls 打开(sql). Afterwards it enables the
 * first/previous buttons (Button4, Button5) and the next/last buttons (Button6, Button7) from the
 * current page and from 主表.pageCount.
 */
using System;
using System.Configuration;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

namespace 人力资源管理.SOA
{
    public class MailDel : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected TextBox S_主题;
        protected DropDownList 每页行数;
        protected Button Button1;
        protected Button Button4;
        protected Button Button5;
        protected Button Button6;
        protected Button Button7;
        protected Button Button2;
        protected Button Button8;
        protected Button Button3;
        /// <summary>
        /// The current zero-based page index. It is empty only on the first load, which is how
        /// Page_Load tells a first visit from a postback.
        /// </summary>
        protected HiddenField 页码;
        protected HiddenField 信息提示;
        /// <summary>
        /// A comma-separated list of selected mail ids, such as "3,8,12", used by both the purge
        /// and the restore handlers.
        /// </summary>
        protected HiddenField 删除清单;

        public 邮件浏览_表 主表 = new 邮件浏览_表();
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
        }

        public string sql;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["login"] == null || Session["login"].ToString() != "true")
            {
                Response.Write("<script>top.location.href='../Default.aspx';</script>");
                Response.End();
            }
            else
            {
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

                // AND binds tighter than OR. The filter therefore keeps rows where the user is the
                // recipient, or is the sender with an empty recipient, and only those rows whose
                // 删除标识 is 1. The user name has each quote doubled so it stays inside its literal.
                sql = "select id,发件人,收件人,收件人s,主题,正文,附件名称,发送时间,接收时间,查看标识,草稿标识,删除标识 from 系统_工作邮件  where (isnull(收件人,'') = '" + m.用户名称.Replace("'", "''") + "' or isnull(发件人,'') = '" + m.用户名称.Replace("'", "''") + "' and isnull(收件人,'') = '') and isnull(删除标识,0) = 1";

                if (S_主题.Text.Trim() != "")
                {
                    // The search text is matched as a substring of 主题 through charindex. Quotes
                    // are doubled as in the user-name literal.
                    sql = sql + " and charindex('" + S_主题.Text.Trim().Replace("'", "''") + "',主题) > 0";
                }
                sql += " order by 发送时间 desc";


                // On a first load the saved rows-per-page cookie overrides the list's default.
                // Later postbacks keep whatever the user chose.
                if (Request.Cookies["yj_sjx_cgx_yfs_ysc_page_line"] != null && 页码.Value == "")
                {
                    每页行数.Text = Request.Cookies["yj_sjx_cgx_yfs_ysc_page_line"].Value;
                }
                if (页码.Value == "")
                {
                    // Convert.ToInt16 requires 每页行数 to hold a number within the short range.
                    主表.pageSize = System.Convert.ToInt16(每页行数.Text);
                    页码.Value = "0";
                    主表.打开(sql);
                    if (主表.pageCount > 1)
                    {
                        Button6.Enabled = true;
                        Button7.Enabled = true;
                    }
                }
            }
        }
        /// <summary>
        /// Re-runs the search from page 0. The chosen rows-per-page is stored in a cookie for one
        /// year, and the first and previous buttons are disabled.
        /// </summary>
        protected void Button1_Click(object sender, EventArgs e)
        {
            页码.Value = "0";
            主表.page = 0;
            主表.pageSize = System.Convert.ToInt16(每页行数.Text);
            Response.Cookies["yj_sjx_cgx_yfs_ysc_page_line"].Value = 每页行数.Text;
            Response.Cookies["yj_sjx_cgx_yfs_ysc_page_line"].Expires = System.DateTime.Now.AddYears(1);
            try
            {
                主表.打开(sql);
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
            catch
            {
                // If 打开 fails, its sqlError text is shown through the message field instead.
                信息提示.Value = 主表.sqlError;
            }
        }
        /// <summary>
        /// Deletes each selected id. The same ownership condition as the list query is applied, so
        /// ids not belonging to the user match no row.
        /// </summary>
        protected void Button2_Click(object sender, EventArgs e)//彻底删除
        {
            string cRow = 删除清单.Value.ToString();//选中要删除的邮件的id

            // Split always yields at least one element. An empty selection gives one empty id, and
            // "5," gives "5" and "".
            string[] row = cRow.Split(',');//逗号分隔1,2,3

            SqlCommand myCmd = new SqlCommand();
            SqlConnection myCn = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["默认连接_3Q516YHW2"].ConnectionString);
            
            try
            {
                myCn.Open();
                myCmd.Connection = myCn;

                for (int i = 0; i < row.Length; i++)
                {
                    myCmd.CommandText = "delete from 系统_工作邮件 where " + "id=@id and (isnull(收件人,'') = @username or isnull(发件人,'') = @username and isnull(收件人,'') = '')";
                    // Parameters are cleared on every pass, because the command object is reused
                    // for each id.
                    myCmd.Parameters.Clear();
                    myCmd.Parameters.AddWithValue("@id", row[i]);
                    myCmd.Parameters.AddWithValue("@username", m.用户名称);
                    myCmd.ExecuteNonQuery();
                }
                myCn.Close();

                
            }

            catch (Exception ex)
            {
                myCn.Close();
                // Carriage returns are removed and each newline becomes the two characters \n,
                // which keeps the message on one line.
                信息提示.Value = ex.Message.ToString();
                信息提示.Value = 信息提示.Value.Replace("\r", "");
                信息提示.Value = 信息提示.Value.Replace("\n", "\\n");
            }

            // After a purge or an error the list is reloaded at the same page index, so the user
            // stays where they were.
            主表.page = System.Convert.ToInt16(页码.Value);
            主表.pageSize = System.Convert.ToInt16(每页行数.Text);
            主表.打开(sql);

            if (System.Convert.ToInt16(页码.Value) > 0)
            {
            }
            else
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
        /// Restores the selected messages by setting 删除标识 back to 0, which drops them out of this
        /// list. The same per-id loop and ownership condition as the purge are used.
        /// </summary>
        protected void Button8_Click(object sender, EventArgs e)//放入收件箱
        {
            string cRow = 删除清单.Value.ToString();//选中要恢复的邮件的id


            string[] row = cRow.Split(',');

            SqlCommand myCmd = new SqlCommand();
            SqlConnection myCn = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["默认连接_3Q516YHW2"].ConnectionString);
            
            try
            {
                myCn.Open();
                myCmd.Connection = myCn;

                for (int i = 0; i < row.Length; i++)
                {
                    myCmd.CommandText = "update 系统_工作邮件 set 删除标识 = 0 where " + "id=@id and (isnull(收件人,'') = @username or isnull(发件人,'') = @username and isnull(收件人,'') = '')";
                    myCmd.Parameters.Clear();
                    myCmd.Parameters.AddWithValue("@id", row[i]);
                    myCmd.Parameters.AddWithValue("@username", m.用户名称);
                    myCmd.ExecuteNonQuery();

                }
                myCn.Close();

            }

            catch (Exception ex)
            {
                myCn.Close();
                信息提示.Value = ex.Message.ToString();
                信息提示.Value = 信息提示.Value.Replace("\r", "");
                信息提示.Value = 信息提示.Value.Replace("\n", "\\n");
            }

            主表.page = System.Convert.ToInt16(页码.Value);
            主表.pageSize = System.Convert.ToInt16(每页行数.Text);
            主表.打开(sql);

            if (System.Convert.ToInt16(页码.Value) > 0)
            {
            }
            else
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
        protected void Button3_Click(object sender, EventArgs e)
        {
        }
        protected void Button4_Click(object sender, EventArgs e) //首页
        {
            页码.Value = "0";
            主表.page = 0;
            主表.pageSize = System.Convert.ToInt16(每页行数.Text);
            主表.打开(sql);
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
        /// Moves back one page and never goes below 0. Reaching page 0 disables the first and
        /// previous buttons.
        /// </summary>
        protected void Button5_Click(object sender, EventArgs e) //上页
        {
            if (System.Convert.ToInt16(页码.Value) > 0)
            {
                页码.Value = (System.Convert.ToInt16(页码.Value) - 1).ToString();
            }
            else
            {
                页码.Value = "0";
            }
            主表.page = System.Convert.ToInt16(页码.Value);
            主表.pageSize = System.Convert.ToInt16(每页行数.Text);
            主表.打开(sql);
            if (System.Convert.ToInt16(页码.Value) > 0)
            {
            }
            else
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
        /// Advances one page. Next and last are disabled once the index reaches pageCount - 1: with
        /// 3 pages, moving to index 2 disables them.
        /// </summary>
        protected void Button6_Click(object sender, EventArgs e) //下页
        {
            页码.Value = (System.Convert.ToInt16(页码.Value) + 1).ToString();
            主表.page = System.Convert.ToInt16(页码.Value);
            主表.pageSize = System.Convert.ToInt16(每页行数.Text);
            主表.打开(sql);
            if (主表.pageCount > 1)
            {
                Button4.Enabled = true;
                Button5.Enabled = true;
            }
            if (System.Convert.ToInt16(页码.Value) >= 主表.pageCount - 1)
            {
                Button6.Enabled = false;
                Button7.Enabled = false;
            }
        }
        protected void Button7_Click(object sender, EventArgs e) //末页
        {
            // Page -1 asks 打开 for the last page. 页码 is then taken back from 主表.page, so it holds
            // whatever index 打开 settled on.
            主表.page = -1;
            主表.pageSize = System.Convert.ToInt16(每页行数.Text);
            主表.打开(sql);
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
        /// Swaps '+' for '_' in 系统.加密's output, so the text can travel in a URL; FileDownloadF
        /// reverses the swap before decrypting.
        /// </summary>
        public string 加密(string cText)
        {
            cText = 系统.加密(cText);
            return cText.Replace("+", "_");
        }
    }
}
