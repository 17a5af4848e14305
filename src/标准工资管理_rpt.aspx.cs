/*
 * Report page that displays one page of a query whose SQL text and paging values are taken from
 * Session["sql"], Session["page"] and Session["pagesize"]. A request passes only if the session
 * login flag is "true" and 系统.权限检查 allows this page's title. It copies profile values and 部门 from
 * the 标准工资管理 type, then opens and immediately closes 主表.
 */
using System;
using System.Data.SqlClient;
using System.Web;


namespace 人力资源管理
{
	/// <summary>
	/// 标准工资管理_Rpt 的摘要说明。
	/// </summary>
	public class 标准工资管理_Rpt : System.Web.UI.Page
	{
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
			public string 部门 ;
		}
		public memvar m = new memvar () ;


		public string 部门;

	    public 标准工资管理_表 主表 = new 标准工资管理_表();
		
		protected void Page_Load(object sender, System.EventArgs e)
		{
			if ((Session["login"] == null) || (Session["login"].ToString() != "true")) 
			{ 
				Response.Write("<script>top.location.href='Default.aspx';</script>");
				Response.End(); 
				return;
			}

			// On a failed check the browser is alerted and sent back one history step, and no
			// query runs.
			if (! 系统.权限检查(this.Title,Session["username"].ToString(),Session["userclass"].ToString()))
			{
				Response.Write("<script>alert('缺少访问权限 ！（请联系管理员）');</script>");
				Response.Write("<script>history.go(-1);</script>");
				Response.End();
				return;
			}  


			m.部门名称 = Session["sectionname"].ToString () ;
			m.部门编码 = Session["sectionnumb"].ToString () ;
			m.用户名称 = Session["username"].ToString () ;
			m.用户编码 = Session["usernumb"].ToString () ;
			m.用户级别 = Session["userclass"].ToString () ;
			m.用户说明 = Session["usercomment"].ToString () ;
			m.年 = DateTime.Now.Year.ToString("D4") ;
			m.月 = DateTime.Now.Month.ToString("D2") ;
			m.日 = DateTime.Now.Day.ToString("D2")  ;
			m.当前日期 = m.年 + "." + m.月 + "." + m.日  ;

			// 部门 comes from a member of the 标准工资管理 type, not from this request.
			部门 = 标准工资管理.部门 ;
			m.部门 = 标准工资管理.部门 ;
			

  		    string cSql ;
 		    cSql = Session["sql"].ToString() ;
			// A missing session entry converts to 0 for either paging value.
			主表.page = Convert.ToInt16(Session["page"]) ;
			主表.pagesize = Convert.ToInt16(Session["pagesize"]) ;
 		    主表.打开(cSql);
 		    主表.关闭();
		}


		// 日期格式转换函数
		protected string dtoc( object field)
		{	
			// DBNull gives an empty string. Other values must convert to DateTime, or the method
			// throws.
			if (field == System.DBNull.Value)
			{
				return "";
			}
			else
			{
				DateTime val = Convert.ToDateTime(field) ;
				return val.ToString("yyyy.MM.dd");
			}
		}



	}
}
