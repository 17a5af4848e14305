/*
 * Shows and edits the signed-in user's own row in 系统_用户, looked up by Session["username"].
 * Page_Load turns away any session whose login flag is not "true". While TextBox1 is still empty,
 * it fills the text boxes and gender radio buttons from that row. Button1_Click reads the same row
 * again, copies the edited controls into it, writes it back through a SqlCommandBuilder-generated
 * update and moves Session["username"] to the saved name. HiddenField1 carries the result text of
 * a save back to the page.
 */
using System;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

namespace 人力资源管理
{
    public class UserInfo : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected TextBox TextBox1;
        protected TextBox TextBox2;
        protected RadioButton RadioButton1;
        protected RadioButton RadioButton2;
        protected TextBox TextBox3;
        protected TextBox TextBox4;
        protected TextBox TextBox5;
        protected TextBox TextBox6;
        protected TextBox TextBox7;
        protected TextBox TextBox8;
        protected Button Button1;
        protected Button Button2;
        protected HiddenField HiddenField1;

        protected void Page_Load(object sender, EventArgs e)
        {
            // A session not marked "true" by the login page gets a script that sends the top
            // window to Default.aspx, and Response.End stops the rest of the page.
            if (Session["login"] == null || Session["login"].ToString() != "true")
            {
                Response.Write("<script>top.location.href='../Default.aspx';</script>");
                Response.End();
            }
            else
            {
                // Cleared on every request so an earlier message is not shown again; Button1_Click
                // runs after Page_Load and may set it anew.
                HiddenField1.Value = "";

                // An empty TextBox1 marks the first fill. On postback the box already holds its
                // posted text, so the row is not reloaded over the user's edits before
                // Button1_Click reads them.
                if (TextBox1.Text == "")
                {
                    string username = Session["username"].ToString();
                    string sql     = "select * from 系统_用户 where 用户名称 = @username";
                    string constr  = ConfigurationManager.ConnectionStrings["默认连接_3Q516YHW2"].ConnectionString;
                    SqlConnection connection  = new SqlConnection(constr);
                    DataTable     DataTable1  = new DataTable();
                    SqlDataAdapter DataAdapter1 = new SqlDataAdapter();

                    try
                    {
                        DataAdapter1.SelectCommand = new SqlCommand(sql, connection);
                        DataAdapter1.SelectCommand.Parameters.AddWithValue("@username", username);
                        SqlCommandBuilder DataCommandBuilder1 = new SqlCommandBuilder(DataAdapter1);
                        // If no row matches, Rows[0] throws and the catch sends the browser back
                        // one page.
                        DataAdapter1.Fill(DataTable1);
                        connection.Close();
                        
                        TextBox1.Text   =  DataTable1.Rows[0][ "用户名称" ].ToString().Trim();           
                        TextBox2.Text   =  DataTable1.Rows[0][ "姓名" ].ToString().Trim();

                        // A 性别 of 男 checks RadioButton1 and 女 checks RadioButton2; any other value
                        // leaves both buttons as they were.
                        if (DataTable1.Rows[0][ "性别" ].ToString().Trim() == "男")
                        {
                            RadioButton1.Checked      = true;
                            RadioButton2.Checked      = false;
                        }
                        else
                        {
                            if (DataTable1.Rows[0][ "性别" ].ToString().Trim() == "女")
                            {
                                RadioButton1.Checked  = false;
                                RadioButton2.Checked  = true;
                            } 
                        }
                        
                        // A null 出生日期 leaves TextBox3 empty; otherwise it shows as year.month.day,
                        // with month 3 written as 03.
                        if (DataTable1.Rows[0]["出生日期"] !=  DBNull.Value)
                        {
                            TextBox3.Text    =  Convert.ToDateTime( DataTable1.Rows[0][ "出生日期" ] ).ToString("yyyy.MM.dd"); 
                        }         
                        
                        TextBox4.Text   =  DataTable1.Rows[0][ "工作单位" ].ToString().Trim();     
                        TextBox5.Text   =  DataTable1.Rows[0][ "职务" ].ToString().Trim(); 
                        TextBox6.Text   =  DataTable1.Rows[0][ "电话" ].ToString().Trim();  
                        TextBox7.Text   =  DataTable1.Rows[0][ "传真" ].ToString().Trim(); 
                        TextBox8.Text   =  DataTable1.Rows[0][ "电子邮件" ].ToString().Trim(); 
                    }
                    catch
                    {
                        Response.Write("<script>history.go(-1);</script>");
                    }

                }
            }
        }
        protected void Button1_Click(object sender, EventArgs e)
        {
            try
            {
                string sql               =  "select * from 系统_用户 where 用户名称=@username";
                string constr            =  ConfigurationManager.ConnectionStrings["默认连接_3Q516YHW2"].ConnectionString;     
                SqlConnection connection =  new SqlConnection(constr);
                DataTable  DataTable1    =  new DataTable();
                SqlDataAdapter DataAdapter1 = new SqlDataAdapter();
                DataAdapter1.SelectCommand   = new SqlCommand(sql, connection);
                DataAdapter1.SelectCommand.Parameters.AddWithValue("@username", Session["username"].ToString());
                SqlCommandBuilder DataCommandBuilder1 = new SqlCommandBuilder(DataAdapter1);
                DataAdapter1.Fill(DataTable1);

                // Edits go into a freshly read row; a missing row throws here and the outer catch
                // reports 未能完成修改.
                DataRow row = DataTable1.Rows[0];
                row["用户名称"] = TextBox1.Text;
                row["姓名"] = TextBox2.Text;

                // With neither radio button checked, the stored 性别 stays unchanged.
                if (RadioButton1.Checked )
                {
                    row["性别"] = "男";
                }
                else 
                {
                    if (RadioButton2.Checked)
                    {
                        row["性别"] = "女";
                    }
                }

                // An empty TextBox3 keeps the stored date. If the text cannot be stored in the
                // column, the inner catch sets the format message and returns before Update, so
                // none of this save's fields reach the database.
                if (TextBox3.Text != "")
                {
                    try 
                    { 
                        row["出生日期"] = TextBox3.Text; 
                    }
                    catch 
                    {
                        HiddenField1.Value = "出生日期格式不正确 ！ ";
                        return;
                    }
                }

                row["工作单位"] = TextBox4.Text;
                row["职务"] = TextBox5.Text;
                row["电话"] = TextBox6.Text;
                row["传真"] = TextBox7.Text;
                row["电子邮件"] = TextBox8.Text;

                // 用户名称 is editable, so the session name is moved to the saved value next; later
                // lookups keyed on it then still find the row.
                DataAdapter1.Update(DataTable1);
                connection.Close();
                Session["username"] = row["用户名称"].ToString().Trim();

                HiddenField1.Value = "用户信息修改成功 ！";
                // The log entry is written under the new name, after Session has been updated.
                系统.系统日志(Session[ "username" ].ToString(), "用户信息修改");
            }
            catch 
            {
                   HiddenField1.Value = "未能完成修改 ！";
            }     
        }
       }
}
