/*
 * Lets the logged-in user change their own password. The user name is shown from the session and
 * the two new entries must match. The row in 系统_用户 is updated only when the old password matches
 * or none is stored. Each outcome is reported as a message string in HiddenField1.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace 人力资源管理
{
    public partial class 修改密码 : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["login"] == null || Session["login"].ToString() != "true")
            {
                Response.Write("<script>top.location.href='Default.aspx';</script>");
                Response.End();
            }
            else
            {
                if (!系统.权限检查(Title, Session["username"].ToString(), Session["userclass"].ToString()))
                {
                    Response.Write("<script>alert('缺少访问权限 ！（请联系管理员）');</script>");
                    Response.Write("<script>history.go(-1);</script>");
                    Response.End();
                }
                else
                {
                    // Set on every request, postbacks included, so the shown name always follows
                    // the session rather than anything typed.
                    TextBox1.Text = Session["username"].ToString();
                }
            }
        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            if (TextBox3.Text != TextBox4.Text)
            {
                HiddenField1.Value = "输入的密码不一致 ！ ";
                return;
            }
            else
            {
                string sqlStr;

                // A user whose 用户密码 is null matches whatever is typed as the old password.
                sqlStr = "select * from 系统_用户 where 用户名称 = @username and (用户密码 is null or 用户密码 = @password)";
                System.Data.SqlClient.SqlConnection ServerConnection = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["默认连接_3Q516YHW2"].ConnectionString);
                DataTable source = new DataTable();
                System.Data.SqlClient.SqlDataAdapter adapter = new System.Data.SqlClient.SqlDataAdapter();
                adapter.SelectCommand = new System.Data.SqlClient.SqlCommand(sqlStr, ServerConnection);
                adapter.SelectCommand.Parameters.AddWithValue("@username", Session["username"].ToString());
                adapter.SelectCommand.Parameters.AddWithValue("@password", TextBox2.Text);
                System.Data.SqlClient.SqlCommandBuilder cb = new System.Data.SqlClient.SqlCommandBuilder(adapter);
                // Exactly one matching row is required. Zero rows (wrong old password) or
                // duplicate user names both leave the password unchanged.
                if (adapter.Fill(source) == 1)
                {
                    source.Rows[0]["用户密码"] = TextBox3.Text;
                    // The SqlCommandBuilder created above supplies the UPDATE. Fill and Update
                    // open and close the connection themselves when it is closed.
                    adapter.Update(source);
                    HiddenField1.Value = "密码已经修改成功 ！ ";
                }
                else
                {
                    HiddenField1.Value = "未能完成密码修改 ！请输入正确的原密码。 ";
                }
                ServerConnection.Close();
            }

        }


    }
}
