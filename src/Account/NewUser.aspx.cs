/*
 * Registers a new user from a web form. The click handler checks the name and that both password
 * boxes match, then looks the trimmed name up in 系统_用户. It inserts a row only when none is found,
 * reports the outcome through HiddenField1, and logs the registration.
 */
using System;
using System.Configuration;
using System.Data ;
using System.Data.SqlClient;
using System.Web;


namespace 人力资源管理.Account
{
	public class NewUser : System.Web.UI.Page 
	{
		protected System.Web.UI.HtmlControls.HtmlForm form1;

		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected System.Web.UI.WebControls.TextBox TextBox2;
		protected System.Web.UI.WebControls.TextBox TextBox3;
		protected System.Web.UI.WebControls.DropDownList S_部门;
		protected System.Web.UI.WebControls.Button Button1;
		protected System.Web.UI.WebControls.HiddenField HiddenField1;

		protected void Button1_Click(object sender, System.EventArgs e)
		{
			if (TextBox1.Text.Trim() == "" || TextBox1.Text.IndexOf("'") >= 0)
			{
				HiddenField1.Value = "请输入正确的用户名称 ！ ";
				return;
			}
			if (TextBox2.Text != TextBox3.Text)
			{
				HiddenField1.Value = "输入的密码不一致 ！ ";
				return;
			}

			string cSql = "select * from 系统_用户 where 用户名称 = @username";
			SqlConnection cn = new  
				SqlConnection(ConfigurationManager.ConnectionStrings["默认连接_3Q516YHW2"].ConnectionString);
			DataTable dataTable = new DataTable();
			SqlDataAdapter da;
			da = new SqlDataAdapter();
			da.SelectCommand = new SqlCommand(cSql, cn);
			da.SelectCommand.Parameters.AddWithValue("@username", TextBox1.Text.Trim());
			// The builder derives the INSERT from the select's table and columns. That is what
			// lets the later da.Update write the added row, so the select must keep returning that
			// table's columns.
			SqlCommandBuilder scb = new SqlCommandBuilder(da);
			// Fill opens and closes the connection itself. Zero rows means the name is free;
			// because the name is trimmed both here and when stored, ' bob ' and 'bob' collide.
			if (da.Fill(dataTable) == 0)
			{
				DataRow row = dataTable.NewRow();
				row["用户名称"] = TextBox1.Text.Trim();
				row["用户密码"] = TextBox2.Text;
				row["部门名称"] = S_部门.SelectedItem.Text;
				row["部门编码"] = S_部门.SelectedValue;
				row["用户标识"] = 0;
				row["尝试次数"] = 0;
				dataTable.Rows.Add(row);
				da.Update(dataTable);
				HiddenField1.Value = "用户注册成功 ！ ";
				系统.系统日志(TextBox1.Text.Trim(), "用户注册");
			}
			else
			{
				HiddenField1.Value = "用户名已被注册 ！ ";
			}
		}
	}
}
