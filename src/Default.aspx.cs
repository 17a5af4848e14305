/*
 * Signs users in against 系统_用户 and sets up the session values that the other pages read. Page_Load
 * resets Session["login"] to "false" on every request. Because Page_Load runs before the click
 * handler, only a successful Button1_Click leaves it "true". Button1_Click looks up the account
 * and applies a failed-attempt lockout kept in 尝试次数 and 工作日期. It then compares passwords, checks
 * 系统_权限 for non-super users, fills Session, logs the sign-in to 系统_日志 and redirects to the main
 * menu. Each refusal leaves its message in 信息提示.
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
    public class Default : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected TextBox evk_username;
        protected TextBox password;
        protected Button submit;
        protected HiddenField 信息提示;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Every request, including a postback, drops any earlier sign-in held by this session.
            信息提示.Value        = "";
            Session["login"]      = "false";
        }
  
        protected void Button1_Click(object sender, EventArgs e)
        {
            if (evk_username.Text == "")
            {
               信息提示.Value = "用户名称不能为空 ！  ";
               return;
            }

            // Any single quote in either box is refused before the database is touched.
            if (evk_username.Text.IndexOf("'") >= 0 || password.Text.IndexOf("'") >= 0)
            {
                信息提示.Value = "用户名称或用户密码中有非法字符 ！  ";
                return;
            }
          
            // Only accounts whose 用户标识 is null or 0 match; others get the unknown-user message.
            string sql     = "select * from 系统_用户 where 用户名称=@username and isnull(用户标识,0) = 0";
            string constr  = ConfigurationManager.ConnectionStrings["默认连接_3Q516YHW2"].ConnectionString;    
  
            SqlConnection connection      = new SqlConnection(constr);
            DataTable     DataTable1      = new DataTable();
            SqlDataAdapter DataAdapter1   = new SqlDataAdapter();
            DataAdapter1.SelectCommand    = new SqlCommand(sql, connection);
            DataAdapter1.SelectCommand.Parameters.AddWithValue("@username", evk_username.Text);
            SqlCommandBuilder DataCommandBuilder1 = new SqlCommandBuilder(DataAdapter1);
            
            SqlCommand sqlCmd = new SqlCommand();
            try
            {
                // Opening explicitly keeps one connection open across Fill, the Update calls and
                // the sqlCmd queries, which all share it; the finally block closes it.
                connection.Open();
                int RowCount = DataAdapter1.Fill(DataTable1);

                if (RowCount > 0)
                {
                    // The counter is kept only while 工作日期 is set, under an hour old and with a
                    // Minutes part of 5 or less. For example, 5 min 59 s elapsed gives Minutes 5
                    // and keeps the count, while 6 min gives 6, so the counter resets and 工作日期 is
                    // restamped.
                    if ( DataTable1.Rows[0]["工作日期"] != DBNull.Value && 
                         (DateTime.Now - Convert.ToDateTime(DataTable1.Rows[0]["工作日期"])).Minutes <= 5 && 
                         (DateTime.Now - Convert.ToDateTime(DataTable1.Rows[0]["工作日期"])).TotalHours < 1 )
                    {
                    }
                    else
                    {
                        // The reset is written at once, so the new window start is stored even
                        // when the password check below fails.
                        DataTable1.Rows[0]["尝试次数"] = 0;
                        DataTable1.Rows[0]["工作日期"] = DateTime.Now;
                        DataAdapter1.Update(DataTable1);
                    }

                    // The fifth wrong password inside a window raises 尝试次数 to 5. From then on
                    // every attempt gets the too-many message until the window lapses and the
                    // reset above clears the counter.
                    if ((int)DataTable1.Rows[0]["尝试次数"] < 5 )
                    {
                        // Both sides are trimmed before comparing; a null stored password matches
                        // only an empty or all-blank entry.
                        if (DataTable1.Rows[0]["用户密码"].ToString().Trim() == password.Text.Trim() ||
                            (DataTable1.Rows[0]["用户密码"] == DBNull.Value && password.Text.Trim() == "")
                           )
                        {
                            // Success restarts the window and clears the counter; a failed Update
                            // here is ignored so it cannot block the sign-in.
                            DataTable1.Rows[0]["工作日期"] = DateTime.Now;
                            DataTable1.Rows[0]["尝试次数"] = 0;

                            try 
                            {
                                DataAdapter1.Update(DataTable1);
                            }
                            catch 
                            { 
                            }

                            // A 用户级别 of 超级用户 skips the permission check; the else branch sets the
                            // same session values except pageTitle.
                            if (DataTable1.Rows[0]["用户级别"].ToString().Trim() != "超级用户")
                            {
                                sqlCmd.Connection = connection; 
                                // At least one 系统_权限 row for 系统标识 RK_3Q516YHW2 must match the
                                // user's level or name. With none, the method returns and
                                // Session["login"] stays "false" from Page_Load.
                                sqlCmd.CommandText = "select count(*) from 系统_权限 where 系统标识='RK_3Q516YHW2' and " +
                                "(用户级别=@userclass or  用户名称=@username)";
                                sqlCmd.Parameters.Clear();
                                sqlCmd.Parameters.AddWithValue("@userclass", DataTable1.Rows[0]["用户级别"].ToString().Trim());
                                sqlCmd.Parameters.AddWithValue("@username", DataTable1.Rows[0]["用户名称"].ToString().Trim());

                                object count1 = sqlCmd.ExecuteScalar();
                                if ((count1 == null || Convert.ToInt16(count1) == 0))
                                {
                                    信息提示.Value = "缺少必要的访问权限 ！  ";
                                    return;
                                }

                                // Session["login"] turns "true" only after the permission check
                                // passes; the guarded pages test for exactly this value.
                                Session["login"]          = "true";
                                Session["keyValue"]       = "";
                                Session["username"]       = DataTable1.Rows[0]["用户名称"].ToString().Trim();
                                Session["usernumb"]       = DataTable1.Rows[0]["用户编码"].ToString().Trim();
                                Session["usercomment"]    = DataTable1.Rows[0]["用户说明"].ToString().Trim();
                                Session["userclass"]      = DataTable1.Rows[0]["用户级别"].ToString().Trim();
                                Session["sectionname"]    = DataTable1.Rows[0]["部门名称"].ToString().Trim();
                                Session["sectionnumb"]    = DataTable1.Rows[0]["部门编码"].ToString().Trim();
                                Session["userclass"]      = DataTable1.Rows[0]["用户级别"].ToString().Trim();                    
                                Session["pageTitle"]      = "";

                                // UserHostAddress may be null, hence the empty-string fallback for
                                // @ip.
                                string IPADD              =  System.Web.HttpContext.Current.Request.UserHostAddress;  

                                sqlCmd.Connection = connection;      
                                sqlCmd.CommandText = "INSERT INTO 系统_日志 (系统标识,用户名称,操作,IP地址) VALUES ('RK_3Q516YHW2',@username,'登录',@ip)";
                                sqlCmd.Parameters.Clear();
                                sqlCmd.Parameters.AddWithValue("@username", DataTable1.Rows[0]["用户名称"].ToString().Trim());
                                sqlCmd.Parameters.AddWithValue("@ip", IPADD ?? "");
                                sqlCmd.ExecuteNonQuery();

                                信息提示.Value = "";                                
                                Response.Redirect("Menu/MainMenu.aspx");

                            }
                            else
                            {
                                Session["login"]          = "true";
                                Session["keyValue"]       = "";
                                Session["username"]       = DataTable1.Rows[0]["用户名称"].ToString().Trim();
                                Session["usernumb"]       = DataTable1.Rows[0]["用户编码"].ToString().Trim();
                                Session["usercomment"]    = DataTable1.Rows[0]["用户说明"].ToString().Trim();
                                Session["userclass"]      = DataTable1.Rows[0]["用户级别"].ToString().Trim();
                                Session["sectionname"]    = DataTable1.Rows[0]["部门名称"].ToString().Trim();
                                Session["sectionnumb"]    = DataTable1.Rows[0]["部门编码"].ToString().Trim();
                                Session["userclass"]      = DataTable1.Rows[0]["用户级别"].ToString().Trim();
                                
                                string IPADD              =  System.Web.HttpContext.Current.Request.UserHostAddress;  
                                
                                sqlCmd.Connection = connection;    
                                sqlCmd.CommandText = "INSERT INTO 系统_日志 (系统标识,用户名称,操作,IP地址) VALUES ('RK_3Q516YHW2',@username,'登录',@ip)";
                                sqlCmd.Parameters.Clear();
                                sqlCmd.Parameters.AddWithValue("@username", DataTable1.Rows[0]["用户名称"].ToString().Trim());
                                sqlCmd.Parameters.AddWithValue("@ip", IPADD ?? "");
                                sqlCmd.ExecuteNonQuery();

                                信息提示.Value = "";
                                Response.Redirect("Menu/MainMenu.aspx");
                            }
                            
                        }
                        else
                        {            
                            // A null counter starts at 1; otherwise it goes up by one and is
                            // written back, so failures add up across requests.
                            if (DataTable1.Rows[0]["尝试次数"] == DBNull.Value)
                            {
                                DataTable1.Rows[0]["尝试次数"] = 1;
                            }
                            else
                            {
                                DataTable1.Rows[0]["尝试次数"] = Convert.ToInt32(DataTable1.Rows[0]["尝试次数"]) + 1;
                            }
                            
                            信息提示.Value = "请输入正确的密码 ！  ";
                            DataAdapter1.Update(DataTable1);
                        }
                    }
                    else
                    {
                        信息提示.Value = "密码输入错误次数太多，请稍后再试 ！  ";
                    }
                }
                else
                {
                    // No active account has that name.
                    信息提示.Value = "请输入正确的用户名和密码 ！  ";
                }

            }
            catch
            {            
                // An exception in the lookup, the updates or the log insert ends here with the
                // connection message; finally still closes the connection.
                信息提示.Value = "网络连接失败，请稍后再试 ！ ";
                return;
            }
            finally
            {
                connection.Close();
            }
        }

        protected void Button2_Click(object sender, EventArgs e)
        {
            // Goes to Account/NewUser.aspx without setting any session value.
            Response.Redirect("Account/NewUser.aspx");
        }
       }

}
