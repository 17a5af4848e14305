/*
 * Report page for a logged-in user who passes 系统.权限检查 for this page's title. It loads two tables.
 * 主表 gets the 人事档案 rows whose 编号 equals Session["KeyValue"]. 子表 gets the 工资表 rows whose 编号 equals
 * Session["RelationValue"], ordered by 年 then 月. Each table is filled and its connection closed
 * straight away. dtoc and ttoc format date values as text and turn DBNull into an empty string.
 */
using System;
using System.Data.SqlClient;
using System.Web;


namespace 人力资源管理
{
	/// <summary>
	/// 员工工资查询_rpt 的摘要说明。
	/// </summary>
	public class 员工工资查询_rpt : System.Web.UI.Page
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
			public string   姓名 ;
		}
		public memvar m = new memvar () ;

		public string 姓名 ;

	    public 员工工资查询_rpt_表 主表 = new 员工工资查询_rpt_表();
	    public 员工工资查询_rpt_表 子表 = new 员工工资查询_rpt_表();
	    
		protected void Page_Load(object sender, System.EventArgs e)
		{
			if ((Session["login"] == null) || (Session["login"].ToString() != "true")) 
			{ 
				Response.Write("<script>top.location.href='Default.aspx';</script>");
				Response.End(); 
				return;
			}

			// When the check fails, the browser shows an alert and goes back one history step. The
			// response ends so no data is loaded.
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

			string cSql ;
			// Both values are read from members of the 员工工资查询 type, not from the session.
			姓名 = 员工工资查询.姓名 ;
			m.姓名 = 员工工资查询.姓名 ;

			// Convert.ToString turns a missing session value into an empty string, so the query
			// then looks for 编号 = ''.
			cSql = "select * from 人事档案 where 编号= '" + Convert.ToString(Session["KeyValue"]).Replace("'", "''") + "'";
 			主表.查询(cSql);
 			主表.关闭();
  
			cSql = "SELECT id,编号,部门,姓名,基本工资,岗位津贴,职务津贴,交通费,工龄工资,奖金,应发合计,个人所得税,实发合计,年,月 FROM 工资表 WHERE 编号='" + Convert.ToString(Session["RelationValue"]).Replace("'", "''") + "' ORDER BY 年,月";
 			子表.查询(cSql);
 			子表.关闭();
		}

		// 日期格式转换函数
		protected string dtoc( object field)
		{	
			// Non-null values must be convertible by Convert.ToDateTime, otherwise the method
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
		
		// 日期格式转换函数
		protected string ttoc( object field)
		{	
			// Same as dtoc but with a 24-hour HH:mm:ss time appended.
			if (field == System.DBNull.Value)
			{
				return "";
			}
			else
			{
				DateTime val = Convert.ToDateTime(field) ;
				return val.ToString("yyyy.MM.dd HH:mm:ss");
			}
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
