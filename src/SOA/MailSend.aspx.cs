/*
 * Lists, one page at a time, the 系统_工作邮件 rows that the session user sent and that have an empty or
 * null 收件人. Rows flagged deleted or draft are left out, the list can be filtered by the text in
 * S_主题, and rows are sorted by 发送时间 descending. Page_Load rebuilds the shared sql string on every
 * request. The first load, recognised by an empty 页码, also restores the page size from a cookie
 * and opens page 0. The button handlers set 主表.page and pageSize and reopen sql. They keep the
 * current page number in the hidden 页码 field across postbacks and switch Button4/Button5 and
 * Button6/Button7 on or off. Button2 flags the rows listed in 删除清单 as deleted.
 */
using System;
using System.Configuration;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;


namespace 人力资源管理.SOA
{
	/// <summary>
	/// MailSend 的摘要说明。
	/// </summary>
	public class MailSend : System.Web.UI.Page
	{
		/// <summary>
		/// Snapshot of session profile values plus today's date as zero-padded strings, filled in
		/// Page_Load on each request.
		/// </summary>
		public struct memvar
		{
			public string   部门名称 ;
			public string   部门编码 ;
			public string   用户名称 ;
			public string   用户编码 ;
			public string   用户级别 ;
			public string   用户说明 ;
			public string   年 ;
			public string   月 ;
			public string   日 ;
			public string   当前日期 ;
		}
		public memvar m = new memvar () ;
		
		/// <summary>
		/// Rebuilt in Page_Load on every request, and postback event handlers run after Page_Load.
		/// The paging handlers therefore always reopen the query with the current S_主题 filter.
		/// </summary>
		public string sql ;

		protected System.Web.UI.HtmlControls.HtmlForm form1;
		protected System.Web.UI.WebControls.TextBox S_主题;
		protected System.Web.UI.WebControls.DropDownList 每页行数;
		protected System.Web.UI.WebControls.Button Button1;
		protected System.Web.UI.WebControls.Button Button4;
		protected System.Web.UI.WebControls.Button Button5;
		protected System.Web.UI.WebControls.Button Button6;
		protected System.Web.UI.WebControls.Button Button7;
		protected System.Web.UI.WebControls.Button Button2;
		protected System.Web.UI.WebControls.Button Button3;
		/// <summary>
		/// Current zero-based page number as text. It is empty only before the first load, which is
		/// how Page_Load detects that load.
		/// </summary>
		protected System.Web.UI.WebControls.HiddenField 页码;
		protected System.Web.UI.WebControls.HiddenField 信息提示;
		/// <summary>
		/// Comma-separated list of ids that Button2_Click flags as deleted.
		/// </summary>
		protected System.Web.UI.WebControls.HiddenField 删除清单;
 
		public 邮件浏览_表 主表 = new 邮件浏览_表();

		protected void Page_Load(object sender, System.EventArgs e)
		{
			if ((Session["login"] == null) || (Session["login"].ToString() != "true")) 
			{ 
				Response.Write("<script>top.location.href='../Default.aspx';</script>");
				Response.End(); 
				return;
			}

			m.部门名称 = Session["sectionname"].ToString () ;
			m.部门编码 = Session["sectionnumb"].ToString () ;
			m.用户名称 = Session["username"].ToString () ;
			m.用户编码 = Session["usernumb"].ToString () ;
			m.用户级别 = Session["userclass"].ToString () ;
			m.用户说明 = Session["usercomment"].ToString () ;
			// Month 3 and day 5 become "03" and "05", so 当前日期 always has the form yyyy.MM.dd.
			m.年 = DateTime.Now.Year.ToString("D4") ;
			m.月 = DateTime.Now.Month.ToString("D2") ;
			m.日 = DateTime.Now.Day.ToString("D2")  ;
			m.当前日期 = m.年 + "." + m.月 + "." + m.日  ;
			// Single quotes in the user name are doubled so the name stays inside the SQL string
			// literal.
			sql = "select id,发件人,收件人,收件人s,主题,正文,附件名称,发送时间,接收时间,查看标识,草稿标识,删除标识 "
				+ "from 系统_工作邮件 "
				+ " where isnull(发件人,'') = '" + m.用户名称.Replace("'", "''") + "'"
				+ " and isnull(收件人,'') = ''"
				+ " and isnull(删除标识,0) = 0" 
				+ " and isnull(草稿标识,0) = 0"
				;
			if (S_主题.Text.Trim() != "")
			{
				// charindex(text, 主题) > 0 keeps rows whose 主题 contains the trimmed filter text
				// anywhere.
				sql = sql + " and charindex('" + S_主题.Text.Trim().Replace("'", "''") + "',主题) > 0"; 
			}
			sql = sql + " order by 发送时间 desc";
			// The cookie overrides the page size only on the first load. On postbacks the value
			// posted from the dropdown is kept.
			if ((Request.Cookies["yj_sjx_cgx_yfs_ysc_page_line"] != null) && (页码.Value == ""))
			{
				每页行数.Text = Request.Cookies["yj_sjx_cgx_yfs_ysc_page_line"].Value ;
			}
			if (页码.Value == "")
			{
				// Convert.ToInt16 throws if the 每页行数 text is not a number.
				主表.pageSize = Convert.ToInt16(每页行数.Text);
				页码.Value = "0";
				主表.打开(sql);
				if (主表.pageCount > 1)
				{
					Button6.Enabled= true;
					Button7.Enabled= true;
				}
			}
		}

		/// <summary>
		/// Joins the comma-separated parts of text while the joined result stays at 10 characters
		/// or fewer, then appends ".." and stops. Example: "ab,cdef,ghij" builds "ab,cdef" (7
		/// characters). Adding ",ghij" would make 12, so the result is "ab,cdef..". A first part
		/// longer than 10 characters gives just "..", and an empty text gives "".
		/// </summary>
		public string brief(string text)
		{
			string[] address;
			char[]  charSeparators = new char[] { ',' };
			string brief ;
			address = text.Split(charSeparators);
			brief = "";
			for (int i=0; i<address.Length; i++)
			{
				if ((brief+(brief == ""?"":",")+address[i]).Length > 10)
				{
					brief = brief + "..";
					break;
				}
				brief = brief+(brief == ""?"":",")+address[i];
			}
			return brief ;
		}

		protected void Button1_Click(object sender, System.EventArgs e)
		{
			页码.Value = "0";
			主表.page = 0 ;
			主表.pageSize = Convert.ToInt16(每页行数.Text);
			// Stores the chosen page size in a cookie for one year so the next first load restores
			// it.
			Response.Cookies["yj_sjx_cgx_yfs_ysc_page_line"].Value = 每页行数.Text;
			Response.Cookies["yj_sjx_cgx_yfs_ysc_page_line"].Expires = DateTime.Now.AddYears(1);  
			try
			{
				主表.打开(sql);
				Button4.Enabled= false ;
				Button5.Enabled= false ;
				if (主表.pageCount > 1)
				{
					Button6.Enabled= true ;
					Button7.Enabled= true ;
				}
				else
				{
					Button6.Enabled= false ;
					Button7.Enabled= false ;
				}
			}
			catch 
			{
				信息提示.Value = 主表.sqlError ;
			};
		}

		protected void Button2_Click(object sender, System.EventArgs e)
		{
			string cRow = 删除清单.Value.ToString(); 
			string[] row;
			char[]  charSeparators = new char[] { ',' };
			SqlCommand comm;
			SqlConnection cn;
			SqlDataAdapter da;
			row = cRow.Split(charSeparators);
			comm = new SqlCommand() ;
			cn =new SqlConnection(ConfigurationManager.ConnectionStrings["默认连接_3Q516YHW2"].ConnectionString);
			da = new SqlDataAdapter() ;
			try 	
			{
				cn.Open();
				comm.Connection = cn;
				for (int i=0; i<row.Length; i++)
				{
					// The sender condition limits the update to rows this user sent, so an id
					// belonging to another user's mail changes nothing.
					comm.CommandText = "update 系统_工作邮件 set 删除标识 = 1 where id=@id and isnull(发件人,'') = @sender";
					// The same command object is reused for every id, so its parameters are
					// cleared on each pass.
					comm.Parameters.Clear();
					comm.Parameters.AddWithValue("@id", row[i]);
					comm.Parameters.AddWithValue("@sender", m.用户名称);
					comm.ExecuteNonQuery();
				}
				cn.Close(); 
			}
			catch (Exception oErr)
			{
				// Carriage returns are dropped and line feeds become the two characters \n, which
				// keeps the message on one line.
				信息提示.Value = oErr.Message.ToString() ;
				信息提示.Value = 信息提示.Value.Replace("\r","");
				信息提示.Value = 信息提示.Value.Replace("\n","\\n");
			};
			// The list is reopened on the same page after the delete loop, whether or not it
			// failed.
			主表.page = Convert.ToInt16(页码.Value) ;
			主表.pageSize = Convert.ToInt16(每页行数.Text);
			主表.打开(sql);
			// The first and previous buttons are switched off only on page 0. On later pages their
			// state is left as it was.
			if (Convert.ToInt16(页码.Value) > 0) 
			{
			}
			else
			{
				Button4.Enabled= false ;
				Button5.Enabled= false ;
			}
			if (主表.pageCount > 1)
			{
				Button6.Enabled= true ;
				Button7.Enabled= true ;
			}

		}

		protected void Button3_Click(object sender, System.EventArgs e)
		{
		}

		protected void Button4_Click(object sender, System.EventArgs e)
		{
			页码.Value = "0";
			主表.page = 0 ;
			主表.pageSize = Convert.ToInt16(每页行数.Text);
			主表.打开(sql);
			Button4.Enabled= false ;
			Button5.Enabled= false ;
			if (主表.pageCount > 1)
			{
				Button6.Enabled= true ;
				Button7.Enabled= true ;
			}
			else
			{
				Button6.Enabled= false ;
				Button7.Enabled= false ;
			}
		}

		protected void Button5_Click(object sender, System.EventArgs e)
		{
			// The page number stays at 0 instead of going negative.
			if (Convert.ToInt16(页码.Value) > 0) 
			{
				页码.Value = (Convert.ToInt16(页码.Value) - 1).ToString() ;
			}
			else
			{
				页码.Value ="0" ;
			}
			主表.page = Convert.ToInt16(页码.Value) ;
			主表.pageSize = Convert.ToInt16(每页行数.Text);
			主表.打开(sql);
			if (Convert.ToInt16(页码.Value) > 0) 
			{
			}
			else
			{
				Button4.Enabled= false ;
				Button5.Enabled= false ;
			}
			if (主表.pageCount > 1)
			{
				Button6.Enabled= true ;
				Button7.Enabled= true ;
			}
		}

		protected void Button6_Click(object sender, System.EventArgs e)
		{
			// No upper bound is checked before the increment. The next and last buttons are
			// disabled once the page index reaches pageCount - 1.
			页码.Value = (Convert.ToInt16(页码.Value) + 1).ToString() ;
			主表.page = Convert.ToInt16(页码.Value) ;
			主表.pageSize = Convert.ToInt16(每页行数.Text);
			主表.打开(sql);
			if (主表.pageCount > 1)
			{
				Button4.Enabled= true ;
				Button5.Enabled= true ;
			}
			// Example: with pageCount 4, moving to page 3 fails 3 < 3, so Button6 and Button7 are
			// disabled.
			if (Convert.ToInt16(页码.Value) < 主表.pageCount - 1) 
			{
			}
			else
			{
				Button6.Enabled= false ;
				Button7.Enabled= false ;
			}
		}

		protected void Button7_Click(object sender, System.EventArgs e)
		{
			// Passes -1 to 主表, then sets 页码 from whatever page 主表 reports after opening.
			主表.page = -1 ;
			主表.pageSize = Convert.ToInt16(每页行数.Text);
			主表.打开(sql);
 			if (主表.pageCount > 1)
			{
				Button4.Enabled= true ;
				Button5.Enabled= true ;
			}
			Button6.Enabled= false ;
			Button7.Enabled= false ;
			页码.Value = 主表.page.ToString();
		}


		#region Web Form Designer generated code
		//加密函数
		public string 加密(string cText)
		{
			// Passes the text to 系统.加密 and replaces every "+" in the result with "_".
			cText = 系统.加密(cText) ;
			return cText.Replace("+","_") ;
		}
		#endregion
	}
}
