/*
 * Serves the department maintenance page, open only to a logged-in session whose user class is
 * 超级用户. Department rows are shown one page at a time through 部门管理_表. The page index is kept in the
 * hidden field 页码 and the page size in the 每页行数 list. Each button handler first calls save(),
 * which writes the grid's posted fields back to the database. It then sets page and pagesize on
 * 主表, reloads through openDataTable, and enables or disables the first, previous, next and last
 * buttons from pageCount. Messages for the browser go into HiddenField1.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

namespace 人力资源管理
{
	public partial class 部门管理 : System.Web.UI.Page
	{
		public 部门管理_表 主表 = new 部门管理_表();
		/// <summary>
		/// Holds values copied from the session, plus today's date, on each authorised load. 当前日期
		/// joins a four-digit year, a two-digit month and a two-digit day with dots.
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
			if (Session["login"] == null || Session["login"].ToString() != "true")
			{
				Response.Write("<script>top.location.href='Default.aspx';</script>");
				Response.End();
			}
			else if (Session["userclass"] == null || Session["userclass"].ToString().Trim() != "超级用户")
			{
				Response.Write("<script>alert('缺少访问权限 ！（只有超级用户才能使用此功能）');</script>");
				Response.Write("<script>history.go(-1);</script>");
				Response.End();
			}
			else
			{
				Session["pageTitle"] = "";

				m.部门名称 = Session["sectionname"].ToString();
				m.部门编码 = Session["sectionnumb"].ToString();
				m.用户名称 = Session["username"].ToString();
				m.用户编码 = Session["usernumb"].ToString();
				m.用户级别 = Session["userclass"].ToString();
				m.用户说明 = Session["usercomment"].ToString();
				m.年 = DateTime.Now.Year.ToString("D4");
				m.月 = DateTime.Now.Month.ToString("D2");
				m.日 = DateTime.Now.Day.ToString("D2");
				m.当前日期 = m.年 + "." + m.月 + "." + m.日;

				if (Request.Browser.IsMobileDevice)
				{
					Button8.Visible = false;
				}
				// HiddenField1 is emptied on each load, so a message from save() shows only for
				// the postback that set it.
				HiddenField1.Value = "";
				// An empty 页码 marks the first request. The page size saved in the cookie is
				// applied only then, so a size the user picks later is not overwritten.
				if (Request.Cookies["BMGL_page_line"] != null && 页码.Value == "")
				{
					每页行数.Text = Request.Cookies["BMGL_page_line"].Value;
				}

				if (页码.Value == "")
				{
					系统.系统日志(Session["username"].ToString(), "部门管理");
					主表.pagesize = Convert.ToInt16(每页行数.Text);
					页码.Value = "0"; //当前页码
					openDataTable();
					if (主表.pageCount > 1)
					{
						Button6.Enabled = true;//下一页
						Button7.Enabled = true;//尾页  
					}
				}
			}

		}
		protected void Button1_Click(object sender, EventArgs e)
		{//查看方式
			save();
			页码.Value = "0";
			主表.page = 0;
			主表.pagesize = Convert.ToInt16(每页行数.Text);
			// The chosen page size is kept in a cookie for a year and read back by Page_Load on a
			// first visit.
			Response.Cookies["BMGL_page_line"].Value = 每页行数.Text;
			Response.Cookies["BMGL_page_line"].Expires = DateTime.Now.AddYears(1);

			openDataTable();

			Button4.Enabled = false;//首页
			Button5.Enabled = false;//上一页
			if (主表.pageCount > 1)
			{
				Button6.Enabled = true;//下一页
				Button7.Enabled = true;//尾页  
			}
			else
			{
				Button6.Enabled = false;//下一页
				Button7.Enabled = false;//尾页  

			}
			Button8.Enabled = true;//转EXCEL
			Button9.Enabled = true;//刷新
		}
		protected void Button2_Click(object sender, EventArgs e)
		{    //新增
			save();   
			主表.pagesize = Convert.ToInt16(每页行数.Text);
			主表.page = -1;//尾页
			openDataTable();

			// When the last page is full, the blank row goes on a new page. With 20 rows and
			// pagesize 10, page -1 resolves to 1, which holds 10 rows, so page becomes 2 and
			// pageCount becomes 3.
			if (主表.Rows.Count==主表.pagesize)
			{//如果满了，增加一页
				主表.Clear();
				主表.page++;
				主表.pageCount++;
			}
			DataRow r = 主表.NewRow();
			
			// The new row exists only in memory; it reaches the database when save() reads its
			// posted fields on the next postback.
			主表.Rows.Add(r);
			//翻页按钮设置
			if (主表.pageCount > 1)
			{
				Button4.Enabled = true;//首页
				Button5.Enabled = true;//上一页
			}
			Button6.Enabled = false;//下一页
			Button7.Enabled = false;//尾页   
            页码.Value = 主表.page.ToString();

		}
		protected void Button3_Click(object sender, EventArgs e)
		{    //删除
			save();
			
			string cSql = "delete from 系统_部门 where 部门名称=@部门名称";
			// The key comes from the posted 关键字值 field and is passed as a parameter.
			主表.删除(cSql, new SqlParameter("@部门名称", Request.Form["关键字值"] ?? ""));
			主表.pagesize = Convert.ToInt16(每页行数.Text);
			主表.page = Convert.ToInt16(页码.Value);
			openDataTable();
			// After a delete the current page may no longer exist. Deleting one of 11 rows
			// (pagesize 10) while on page 1 leaves 10 rows and pageCount 1, so the page moves back
			// to 0 and is reloaded.
			if (Convert.ToInt16(页码.Value) >= 主表.pageCount && 主表.pageCount > 0) //当页码超出最后一页时，自动翻到最后一页
			{
				页码.Value = (主表.pageCount - 1).ToString();
				主表.page = Convert.ToInt16(页码.Value);
				openDataTable();
			}
			if (!(主表.pageCount > 1))
			{//如果没有翻页功能
				Button4.Enabled = false;//首页
				Button5.Enabled = false;//上一页
				Button6.Enabled = false;//下一页
				Button7.Enabled = false;//尾页  
			}

			if (主表.pageCount == Convert.ToInt16(页码.Value) + 1)
			{//当前页position为尾页
				Button6.Enabled = false;//下一页
				Button7.Enabled = false;//尾页   
			}

		}

		protected void Button4_Click(object sender, EventArgs e)
		{
			save();
			页码.Value = "0";
			主表.page = 0;
			主表.pagesize = Convert.ToInt16(每页行数.Text);

			openDataTable();

			Button4.Enabled = false;//首页
			Button5.Enabled = false;//上一页
			if (主表.pageCount > 1)
			{
				Button6.Enabled = true;//下一页
				Button7.Enabled = true;//尾页  
			}
			else
			{
				Button6.Enabled = false;//下一页
				Button7.Enabled = false;//尾页   
			}
		}
		protected void Button5_Click(object sender, EventArgs e)
		{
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
			if (!(Convert.ToInt16(页码.Value) > 0))
			{//当前页position为首页
				Button4.Enabled = false;//首页
				Button5.Enabled = false;//上一页
			}
			if (主表.pageCount > 1)
			{
				Button6.Enabled = true;//下一页
				Button7.Enabled = true;//尾页  

			}
		}

		protected void Button6_Click(object sender, EventArgs e)
		{
			save();
			页码.Value = (Convert.ToInt16(页码.Value) + 1).ToString();
			主表.page = Convert.ToInt16(页码.Value);
			主表.pagesize = Convert.ToInt16(每页行数.Text);

			openDataTable();

			if (主表.pageCount > 1)
			{
				Button4.Enabled = true;//首页
				Button5.Enabled = true;//上一页
			}
			if (!(Convert.ToInt16(页码.Value) < 主表.pageCount - 1))
			{//当前页position为尾页
				Button6.Enabled = false;//下一页
				Button7.Enabled = false;//尾页   
			}
		}
		protected void Button7_Click(object sender, EventArgs e)
		{
			save();
			
			主表.page = -1;
			主表.pagesize = Convert.ToInt16(每页行数.Text);

			openDataTable();

			if (主表.pageCount > 1)
			{
				Button4.Enabled = true;//首页
				Button5.Enabled = true;//上一页
			}
			Button6.Enabled = false;//下一页
			Button7.Enabled = false;//尾页    

			// 打开 replaced -1 with the real last page index, which is written back so later paging
			// starts from it.
			页码.Value = 主表.page.ToString();
		}

		protected void Button8_Click(object sender, EventArgs e)
		{
			save();
			string cSql = "select * from 系统_部门 order by 部门编码";

			// The export page receives its query through Session["sql"].
			Session["sql"] = cSql;
			Response.Redirect("部门管理_xls.aspx");
		}
		protected void Button9_Click(object sender, EventArgs e)
		{//刷新
			save();
			openDataTable();
		}
		protected int openDataTable()
		{
			string cSql;
			cSql = "select * from 系统_部门 order by 部门编码";

			int n = 主表.打开(cSql);
			// The connection is closed right after the page is filled; 主表 keeps the rows.
			主表.关闭();
			return n;
		}
		protected void save()
		{
			// Nothing is written when the form posted no grid rows.
			if (Request.Form.GetValues("_部门名称")==null) return;

			int i = 0;
			// The posted fields whose names start with an underscore are parallel arrays, so index
			// i picks the same row's values from each.
			for (i=0;i<Request.Form.GetValues("_部门名称").Length;i++)
			{
				string cSql;

				cSql = "select *  FROM 系统_部门 WHERE 部门名称=@部门名称";
				// Fetches the stored row with this name. When none matches, a new row is added, so
				// 保存 inserts it instead of updating.
				if (主表.打开(cSql,1,new SqlParameter("@部门名称", Request.Form.GetValues("_部门名称")[i] ?? ""))==0)
				{
					DataRow r = 主表.NewRow();
					主表.Rows.Add(r);
				}
				// Each assignment has its own try, so a missing form field or column leaves only
				// that column unchanged and the others still apply.
				try { 主表.Rows[0]["部门名称"] = Request.Form.GetValues("_部门名称")[i].ToString(); } catch { }
				try { 主表.Rows[0]["部门编码"] = Request.Form.GetValues("_部门编码")[i].ToString(); } catch { }
				try { 主表.Rows[0]["负责人"] = Request.Form.GetValues("_负责人")[i].ToString(); } catch { }
				try { 主表.Rows[0]["电话"] = Request.Form.GetValues("_电话")[i].ToString(); } catch { }
				try { 主表.Rows[0]["通信地址"] = Request.Form.GetValues("_通信地址")[i].ToString(); } catch { }
				// A non-numeric 员工人数 sets a message, but an empty value is passed over without
				// one.
				try { 主表.Rows[0]["员工人数"] = Convert.ToDouble(Request.Form.GetValues("_员工人数")[i]); } catch { if (Request.Form.GetValues("_员工人数")[i] != "") HiddenField1.Value = "员工人数格式不正确 ！ "; }
				try { 主表.Rows[0]["备注"] = Request.Form.GetValues("_备注")[i].ToString(); } catch { }

				if (主表.保存() == -1) HiddenField1.Value = "未能完成修改 ！";
				主表.关闭();

			}
			// The edited rows are cleared, and the posted page and page size are restored, so the
			// handler's next openDataTable loads the page the user is on.
			主表.Clear();
			主表.page = Convert.ToInt16(页码.Value);
			主表.pagesize = Convert.ToInt16(每页行数.Text);		}
	}
}
