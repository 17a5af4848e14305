/*
 * Saves an uploaded file to disk and records its name in a database row. Page_Load turns away
 * users who are not logged in or who fail 系统.权限检查. Button1_Click decodes the Table, Field and Key
 * query values and saves the file as DownLoad_3Q5173BM3/Table/Field/keyValue, taking keyValue from
 * the session. It then writes the uploaded file name into column Field of the row whose Key column
 * equals keyValue. Every outcome closes the window, and failures first set window.returnValue to
 * null.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Data.SqlClient;
using System.IO;
using System.Configuration;

namespace 人力资源管理
{

    public class FileUploadF : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.FileUpload FileUpload1;
        protected System.Web.UI.WebControls.TextBox TextBox2;
        protected System.Web.UI.WebControls.Button Button1;
        protected System.Web.UI.WebControls.Button Button2;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["login"] == null || Session["login"].ToString() != "true")
            {
                Response.Write("<script>top.location.href='../Default.aspx';</script>");
                Response.End();
            }
            else if (!系统.权限检查(Session["pageTitle"].ToString(), Session["username"].ToString(), Session["userclass"].ToString()))
            {
                Response.Write("<script>alert('缺少访问权限 ！（请联系管理员）');</script>");
                Response.Write("<script>history.go(-1);</script>");
                Response.End();
            }


        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            // With no file chosen, the window just closes and nothing is written.
            if (FileUpload1.HasFile == false)
            {
                Response.Write("<script>window.close();</script>");

            }
            else
            {
                string Ta = Request.QueryString["Table"].ToString();
                Ta = 系统.解密(Ta.Replace("_", "+"));
                string Fl = Request.QueryString["Field"].ToString();
                Fl = 系统.解密(Fl.Replace("_", "+"));
                string Con = Request.QueryString["Key"].ToString();
                Con = 系统.解密(Con.Replace("_", "+"));
                string KV = Session["keyValue"].ToString();
                string strTextPath = Server.MapPath("../DownLoad_3Q5173BM3/" + Ta + "/") + Fl;
                // The trailing separator makes the prefix test match whole folder names, so a
                // sibling folder whose name only begins with the same text does not pass.
                string baseDir = Path.GetFullPath(Server.MapPath("../DownLoad_3Q5173BM3/")).TrimEnd('\\', '/') + Path.DirectorySeparatorChar;
                // GetFullPath resolves '..' parts, so a Table, Field or keyValue that climbs out
                // of the download folder is caught here, before any folder is created or any file
                // saved.
                if (!Path.GetFullPath(strTextPath + "/" + KV).StartsWith(baseDir, StringComparison.Ordinal))
                {
                    Response.Write("<script>window.close();</script>");//路径出了下载目录，不保存
                    return;
                }
                if (!Directory.Exists(strTextPath))//如果这个文件夹不存在 
                {
                    Directory.CreateDirectory(strTextPath);
                }
                // Tracks whether SaveAs succeeded, because the row is only updated for a file that
                // was actually written.
                bool fileSaved = true;
                try
                {
                    FileUpload1.SaveAs(strTextPath + "/" + KV);
                }
                catch
                {
                    fileSaved = false;
                    Response.Write("<script>window.returnValue = null;</script>");
                }

                if (fileSaved == true)
                {
                    System.Data.SqlClient.SqlCommandBuilder qb = new System.Data.SqlClient.SqlCommandBuilder();
                    // The Key column is selected along with Field so that the SqlCommandBuilder
                    // can build the WHERE clause of the UPDATE. If the table offers no primary key
                    // or unique column, Update throws and the catch reports failure.
                    string sql = "SELECT " + qb.QuoteIdentifier(Con) + "," + qb.QuoteIdentifier(Fl) + " FROM " + qb.QuoteIdentifier(Ta) + " WHERE " + qb.QuoteIdentifier(Con) + "=@keyValue";

                    DataTable tb = new DataTable();
                    System.Data.SqlClient.SqlCommand cmdSql = new System.Data.SqlClient.SqlCommand();
                    System.Data.SqlClient.SqlConnection cnConnect;
                    System.Data.SqlClient.SqlDataAdapter dadapter;
                    System.Data.SqlClient.SqlCommandBuilder scb;
                    cnConnect = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["默认连接_3Q516YHW2"].ConnectionString);
                    dadapter = new System.Data.SqlClient.SqlDataAdapter();
                    dadapter.SelectCommand = new System.Data.SqlClient.SqlCommand(sql, cnConnect);
                    dadapter.SelectCommand.Parameters.AddWithValue("@keyValue", KV);
                    scb = new System.Data.SqlClient.SqlCommandBuilder(dadapter);
                    try
                    {
                        cnConnect.Open();
                        dadapter.Fill(tb);
                        // When no row matches, the file stays on disk with no name recorded, and
                        // no failure is signalled.
                        if (tb.Rows.Count > 0)
                        {
                            tb.Rows[0][Fl] = FileUpload1.FileName;
                            dadapter.Update(tb);
                        }
                    }
                    catch
                    {
                        Response.Write("<script>window.returnValue = null;</script>");
                    }
                    finally
                    {
                        cnConnect.Close();
                    }
                }
                // Reached after success and after either failure. Success shows only in
                // returnValue not having been set to null here.
                Response.Write("<script>window.close();</script>");
            }
        }

        protected void Button2_Click(object sender, EventArgs e)
        {
            Response.Write("<script>window.close();</script>");
        }
    }
}
