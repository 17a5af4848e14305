/*
 * Saves an uploaded file into one database row chosen by query-string parameters. The table, name
 * column, key column and key value each have "_" turned back into "+" and pass through 系统.解密. The
 * row is then read with a SqlDataAdapter, and SqlCommandBuilder writes back the file name and its
 * bytes. The buttons finish by writing a script that closes the popup.
 */
using System;
using System.Configuration;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
namespace 人力资源管理
{
    public partial class FileUploadXB : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["login"] == null || Session["login"].ToString() != "true")
            {
                // Uses top.location so the whole frameset goes to Default.aspx, not just this
                // popup; Response.End stops the page there.
                Response.Write("<script>top.location.href='../Default.aspx';</script>");
                Response.End();
            }
            else
            {
                // Checked against the title that the calling page saved in Session["pageTitle"]
                // (工资表查询 stores its Title there), not this page's own Title. If nothing was saved,
                // ToString throws.
                if (!系统.权限检查(Session["pageTitle"].ToString(), Session["username"].ToString(), Session["userclass"].ToString()))
                {
                    Response.Write("<script>alert('缺少访问权限 ！（请联系管理员）');</script>");
                    Response.Write("<script>history.go(-1);</script>");
                    Response.End();
                }
            }
        }
        protected void Button1_Click(object sender, EventArgs e)
        {
            if (!FileUpload1.HasFile)
            {
                Response.Write("<script>window.close();</script>");
            }
            else
            {
                string ktable = Request.QueryString["Table"].ToString();
                // A "+" in a query string arrives as a space, so 工资表查询.加密 sends it as "_" and it
                // is swapped back here before decoding.
                ktable = 系统.解密(ktable.Replace("_", "+"));
                string kfield = Request.QueryString["Field"].ToString();
                kfield = 系统.解密(kfield.Replace("_", "+"));
                string key = Request.QueryString["Key"].ToString();
                key = 系统.解密(key.Replace("_", "+"));
                string keyvalue = Request.QueryString["keyValue"].ToString();
                keyvalue = 系统.解密(keyvalue.Replace("_", "+"));
                //修改图片字段
                String sql = "SELECT " + QuoteName(key) + "," + QuoteName(kfield) + "," + QuoteName(kfield + "_") + " FROM " + QuoteName(ktable) + " WHERE " + QuoteName(key) + "=@keyValue";
                System.Data.DataTable source = new System.Data.DataTable();
                System.Data.SqlClient.SqlCommand cmd1 = new System.Data.SqlClient.SqlCommand();
                System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["默认连接_3Q516YHW2"].ConnectionString);
                System.Data.SqlClient.SqlDataAdapter adapter;
                adapter = new System.Data.SqlClient.SqlDataAdapter();
                adapter.SelectCommand = new System.Data.SqlClient.SqlCommand(sql, conn);
                adapter.SelectCommand.Parameters.AddWithValue("@keyValue", keyvalue);
                // The builder derives the UPDATE run by adapter.Update from this select. That is
                // why the key column is selected alongside the two data columns.
                System.Data.SqlClient.SqlCommandBuilder cb = new System.Data.SqlClient.SqlCommandBuilder(adapter);
                try
                {
                    conn.Open();
                    adapter.Fill(source);
                    if (source.Rows.Count > 0)
                    {
                        // Only the first matching row is changed. With no match nothing is
                        // written, but the window still closes.
                        source.Rows[0][kfield] = FileUpload1.FileName;
                        System.IO.BinaryReader binaryReader = new System.IO.BinaryReader(FileUpload1.FileContent);
                        // The column named field plus "_" receives the whole stream as bytes, next
                        // to the file name stored in the field itself.
                        source.Rows[0][kfield + "_"] = binaryReader.ReadBytes((int)FileUpload1.FileContent.Length);
                        adapter.Update(source);
                    }
                }
                catch { }
                finally
                {
                    conn.Close();
                }
                Response.Write("<script>window.close();</script>");
            }
        }

        protected void Button2_Click(object sender, EventArgs e)
        {
            Response.Write("<script>window.close();</script>");
        }

        /// <summary>
        /// Brackets each dot-separated part separately so qualified names stay valid: "dbo.Pic"
        /// becomes "[dbo].[Pic]", and "a]b" becomes "[a]]b]".
        /// </summary>
        private static string QuoteName(string name)
        {
            System.Data.SqlClient.SqlCommandBuilder builder = new System.Data.SqlClient.SqlCommandBuilder();
            string[] parts = name.Split('.');
            for (int i = 0; i < parts.Length; i++)
            {
                parts[i] = builder.QuoteIdentifier(parts[i]);
            }
            return string.Join(".", parts);
        }
    }
}
