/*
 * Lets a logged-in user replace the value stored in 用户密码 on their own 系统_用户 row. Page_Load turns
 * away sessions without the login flag and shows the session user name in TextBox1. Button1_Click
 * requires TextBox3 and TextBox4 to match. It then finds the row only when TextBox2 equals the
 * stored value, or that value is null. It writes TextBox3 through a command-builder update and
 * calls 系统.系统日志. The outcome is reported as text in HiddenField1.
 */
using System;
using System.Configuration;
using System.Data ;
using System.Data.SqlClient;
using System.Web;


namespace 人力资源管理.Account
{
	public class ChangePassword : System.Web.UI.Page 
	{
		protected System.Web.UI.HtmlControls.HtmlHead Head1;
		protected System.Web.UI.HtmlControls.HtmlForm form1;

		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected System.Web.UI.WebControls.TextBox TextBox2;
		protected System.Web.UI.WebControls.TextBox TextBox3;
		protected System.Web.UI.WebControls.TextBox TextBox4;
		protected System.Web.UI.WebControls.Button Button1;
		protected System.Web.UI.WebControls.Button Button2;
		protected System.Web.UI.WebControls.HiddenField HiddenField1;
		
		protected void Page_Load(object sender, System.EventArgs e)
		{
			// Session["login"] must hold the exact string "true". A missing key or any other value
			// ends the request before TextBox1 is filled.
			if ((Session["login"] == null) || (Session["login"].ToString() != "true")) 
			{ 
				Response.Redirect("../Default.aspx"); 
				Response.End(); 
				return;
			}

			TextBox1.Text = Session["username"].ToString();
		}

		protected void Button1_Click(object sender, System.EventArgs e)
		{
			if (TextBox3.Text != TextBox4.Text)
			{
				HiddenField1.Value = "输入的密码不一致 ！ ";
				return;
			}
			
			// A null stored value also matches, so a user with no stored value can change it
			// whatever TextBox2 holds.
			string cSql = "select * from 系统_用户 where 用户名称 = @username" 
				+ " and (用户密码 is null or 用户密码 = @password)";
			SqlConnection cn = new  
				SqlConnection(ConfigurationManager.ConnectionStrings["默认连接_3Q516YHW2"].ConnectionString);
			DataTable dataTable = new DataTable();
			SqlDataAdapter da;
			da = new SqlDataAdapter();
			da.SelectCommand = new SqlCommand(cSql, cn);
			da.SelectCommand.Parameters.AddWithValue("@username", Session["username"].ToString());
			da.SelectCommand.Parameters.AddWithValue("@password", TextBox2.Text);
			// The builder derives the UPDATE that da.Update runs from this select, which requires
			// the selected columns to include a primary key or unique column.
			SqlCommandBuilder scb = new SqlCommandBuilder(da);
			// Exactly one matching row is required. Zero rows, or several with the same name, fall
			// through to the failure message.
			if (da.Fill(dataTable) == 1)
			{
				dataTable.Rows[0]["用户密码"] = TextBox3.Text;
				da.Update(dataTable);
				HiddenField1.Value = "密码已经修改成功 ！ ";
				系统.系统日志(Session["username"].ToString(), "修改密码");
			}
			else
			{
				HiddenField1.Value = "未能完成密码修改 ！请输入正确的原密码。 ";
			}
		}
	}
}
