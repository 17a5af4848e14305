/*
 * Passes the query stored in Session["sql"] to 主表.查询 for an Excel download, after the same login
 * and access checks as the other pages. It also copies session user details and today's date into
 * m, and copies 部门 from the static 标准工资管理.部门. The dated .xls name is then encoded to suit the
 * browser: an encoded word for Firefox, unchanged for one Safari case, and UTF-8 percent-encoding
 * otherwise.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
namespace 人力资源管理
{
	/// <summary>
	/// 标准工资管理_Xls 的摘要说明。
	/// </summary>
	public class 标准工资管理_Xls : System.Web.UI.Page
	{
		// 文件名称
		public string fileName;
		public string 部门;

		//窗片加载事件
		protected void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["login"] == null || Session["login"].ToString() != "true") {
				Response.Write("<script>top.location.href='Default.aspx';</script>");
				Response.End();
			}

			if (!系统.权限检查(Title, Session["username"].ToString(), Session["userclass"].ToString())) {
				Response.Write("<script>alert('缺少访问权限 ！（请联系管理员）');</script>");
				Response.Write("<script>history.go(-1);</script>");
				Response.End();
			}
			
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
			部门 = 标准工资管理.部门;
			// With no stored query the page returns early, so 主表 stays empty and fileName stays
			// null.
			if (Session["sql"] == null)
				return;
			var cSql = Session["sql"].ToString();
			主表.查询(cSql);
			this.fileName = "标准工资管理_" + m.年 + "_" + m.月 + "_" + m.日 + ".xls";
			string userAgent = Request.ServerVariables["http_user_agent"].ToLower();
			if (userAgent.IndexOf("firefox") >= 0) {
				Base64 b64 = new Base64();
				this.fileName = "=?GB2312?B?" + b64.ToBase64(this.fileName) + "?=";
			}
			else if (userAgent.IndexOf("safari") >= 0 && userAgent.IndexOf(" version/5") >= 0) {
				return;
			}
			else {
				this.fileName = System.Web.HttpUtility.UrlEncode(this.fileName, System.Text.Encoding.UTF8);
				// Spaces, which UrlEncode writes as '+', are turned back into spaces.
				this.fileName = this.fileName.Replace("+", " ");
			}
		}
		
		#region 内存变量结构
		public memvar m;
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
		#endregion
		
		#region 数据表对象
		public 标准工资管理_表 主表 = new 标准工资管理_表();
        #endregion
	}
}
