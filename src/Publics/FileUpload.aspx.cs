/*
 * Page that stores an uploaded file inside a database row. The table, the file-name column and the
 * key column come from encrypted query values, and the key value comes from Session["keyValue"].
 * Button1_Click writes the file name into the named column and the raw bytes into the column of
 * the same name plus an underscore, then closes the window. Button2_Click closes it without
 * saving.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Configuration;
using System.Data.SqlClient;
using System.Data;
using System.IO;

namespace 人力资源管理
{
    public class FileUploadX : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected FileUpload FileUpload1;
        protected TextBox TextBox2;
        protected Button Button1;
        protected Button Button2;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["login"] == null || Session["login"].ToString() != "true") //检查是否登录
            {
                Response.Write("<script>top.location.href='../Default.aspx';</script>");
                Response.End();
            }
            else if (!系统.权限检查(Session["pageTitle"].ToString(), Session["username"].ToString(), Session["userclass"].ToString()))//检查菜单权限（通过用户的级别判断访问是否有权限）
            {
                Response.Write("<script>alert('缺少访问权限 ！（请联系管理员）');</script>");
                Response.Write("<script>history.go(-1);</script>");
                Response.End();
            }
        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            if (!FileUpload1.HasFile)  //如果没有文件上传，关闭页面
            {
                Response.Write("<script>window.close();</script>");
            }
            else //保存文件数据到数据库
            {
                string strTable=Request.QueryString["Table"].ToString();   //获取表名
                // Each value has its underscores turned back into plus signs before 系统.解密, so text
                // carried as ab_c is decrypted as ab+c.
                strTable = 系统.解密(strTable.Replace("_","+"));
                string strField = Request.QueryString["Field"].ToString();   //获取字段名
                strField = 系统.解密(strField.Replace("_", "+"));
                string strKey = Request.QueryString["Key"].ToString();   //获取关键字名
                strKey = 系统.解密(strKey.Replace("_", "+"));
                string strKeyValue = Session["keyValue"].ToString();  //获取关键字值
                SqlCommandBuilder quote = new SqlCommandBuilder();  //表名、字段名作为标识符加括号
                // For Field 照片, Key ID and Table 员工 this builds SELECT [ID],[照片],[照片_] FROM [员工]
                // WHERE [ID]=@keyValue.
                string strSql = "SELECT " + quote.QuoteIdentifier(strKey) + "," + quote.QuoteIdentifier(strField) + "," + quote.QuoteIdentifier(strField + "_") + " FROM " + quote.QuoteIdentifier(strTable) + " WHERE " + quote.QuoteIdentifier(strKey) + "=@keyValue";

                DataTable dt = new DataTable();
                SqlCommand SqlCmd = new SqlCommand();
                SqlConnection Connection = new SqlConnection(ConfigurationManager.ConnectionStrings["默认连接_3Q516YHW2"].ConnectionString);
                SqlDataAdapter dataAdapter = new SqlDataAdapter();
                dataAdapter.SelectCommand = new SqlCommand(strSql, Connection);
                dataAdapter.SelectCommand.Parameters.AddWithValue("@keyValue", strKeyValue);
                // The command builder derives the update command from this select, which is why
                // the key column is selected along with the two data columns.
                SqlCommandBuilder scb = new SqlCommandBuilder(dataAdapter);
                try
                {
                    Connection.Open();
                    dataAdapter.Fill(dt);

                    // With no matching row nothing is written.
                    if (dt.Rows.Count > 0)
                    {
                        dt.Rows[0][strField] = FileUpload1.FileName;
                        BinaryReader br = new BinaryReader(FileUpload1.FileContent);//根据指定的文件流构造二进制阅读器
                        // The whole upload stream is read into the underscore column in one call.
                        dt.Rows[0][strField + "_"] = br.ReadBytes((Int32)FileUpload1.FileContent.Length);//存图像
                        dataAdapter.Update(dt);
                    }
                }
                catch
                { }
                finally
                {
                    Connection.Close();
                }
                Response.Write("<script>window.close();</script>");
            }
        }

        protected void Button2_Click(object sender, EventArgs e)
        {
            Response.Write("<script>window.close();</script>");
        }
    }
}
