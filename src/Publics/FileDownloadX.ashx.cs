/*
 * Sends a file stored in a database row as a download. After the login and 系统.权限检查 checks, it
 * turns the Key, Field and Table query values back into names with 系统.解密. It reads the file name
 * from column Field and the bytes from column Field plus an underscore, in the row whose Key
 * column equals Session keyValue. The bytes are written with download headers whose file-name form
 * depends on the browser. Any failure, including no matching row, sends the browser back one
 * history step.
 */
using System;
using System.Configuration;
using System.Data.SqlClient;
using System.IO;
using System.Text;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace 人力资源管理.Publics
{
    public class FileDownloadx : IHttpHandler, IRequiresSessionState
    {
        private System.Data.SqlClient.SqlCommandBuilder scb;
        private System.Data.SqlClient.SqlDataAdapter 数据适配器;
        private System.Data.SqlClient.SqlConnection 数据连接;
        private System.Data.DataTable 主表 = new System.Data.DataTable();
        public void ProcessRequest(HttpContext context)
        {
            if (context.Session["login"] == null || context.Session["login"].ToString() != "true")
            {
                context.Response.Write("<script>top.location.href='../Default.aspx';</script>");
                context.Response.End();
            }
            else if (!系统.权限检查(context.Session["pageTitle"].ToString(), context.Session["username"].ToString(), context.Session["userclass"].ToString()))
            {
                context.Response.Write("<script>alert('缺少访问权限 ！（请联系管理员）');</script>");
                context.Response.Write("<script>history.go(-1);</script>");
                context.Response.End();
            }
            else
            {
                string Con = context.Request.QueryString["Key"].ToString();
                // Underscores are turned back into '+' before decoding. This reverses the '+' to
                // '_' swap that 加密 in 人事档案查询_rpt applies, since '+' in a query string is read as a
                // space.
                Con = 系统.解密(Con.Replace("_", "+"));
                string Fl = context.Request.QueryString["Field"].ToString();
                Fl = 系统.解密(Fl.Replace("_", "+"));
                string Ta = context.Request.QueryString["Table"].ToString();
                Ta = 系统.解密(Ta.Replace("_", "+"));

                string KV = context.Session["keyValue"].ToString();

                System.Data.SqlClient.SqlCommandBuilder qb = new System.Data.SqlClient.SqlCommandBuilder();
                // QuoteIdentifier brackets each decoded name, so Field doc gives [doc],[doc_]. The
                // key value goes in as the @keyValue parameter.
                string sql = "select " + qb.QuoteIdentifier(Fl) + "," + qb.QuoteIdentifier(Fl + "_") + " from " + qb.QuoteIdentifier(Ta) + " where " + qb.QuoteIdentifier(Con) + " = @keyValue";
                数据连接 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["默认连接_3Q516YHW2"].ConnectionString);
                数据适配器 = new System.Data.SqlClient.SqlDataAdapter();
                数据适配器.SelectCommand = new System.Data.SqlClient.SqlCommand(sql, 数据连接);
                数据适配器.SelectCommand.Parameters.AddWithValue("@keyValue", KV);
                scb = new System.Data.SqlClient.SqlCommandBuilder(数据适配器);
                try
                {
                    数据连接.Open();
                    数据适配器.Fill(主表);
                    // An empty stored name sends the browser back instead of downloading. When no
                    // row matches, Rows[0] throws and the catch sends it back the same way.
                    if (主表.Rows[0][Fl].ToString().Trim() == "")
                    {
                        context.Response.Write("<script>history.go(-1);</script>");
                    }
                    else
                    {
                        // The underscore column must hold binary data; a NULL value fails this
                        // cast and ends in the catch.
                        MemoryStream ms = new MemoryStream((byte[])主表.Rows[0][Fl + "_"]);
                        BinaryReader br = new BinaryReader(ms);
                        int FileLength = (int)ms.Length;
                        byte[] FileContent = new byte[FileLength];
                        FileContent = br.ReadBytes(FileLength);
                        context.Response.Charset = "UTF-8";

                        String fileName = 主表.Rows[0][Fl].ToString().Trim();

                        String userAgent = (context.Request.ServerVariables["http_user_agent"] ?? "").ToLower();

                        // User agents containing "firefox" get an =?GB2312?B?…?= encoded word
                        // built with Base64.ToBase64. Those containing "safari" and " version/"
                        // keep the raw name, and all others get UTF-8 URL encoding.
                        if (userAgent.IndexOf("firefox") >= 0)
                        {
                            Base64 Ba = new Base64();
                            fileName = "=?GB2312?B?" + Ba.ToBase64(fileName) + "?=";

                            context.Response.AddHeader("content-type", "application/x-msdownload");
                        }
                        else if (userAgent.IndexOf("safari") >= 0 && userAgent.IndexOf(" version/") >= 0)
                        {
                            context.Response.AddHeader("content-type", "application/octet-stream");
                        }
                        else
                        {
                            //中文名文件会出错
                            fileName = System.Web.HttpUtility.UrlEncode(fileName, System.Text.Encoding.UTF8);
                            // UrlEncode writes spaces as '+', so they are turned back: "a b.doc"
                            // encodes to "a+b.doc" and ends as "a b.doc".
                            fileName = fileName.Replace("+", " ");
                            context.Response.AddHeader("content-type", "application/x-msdownload");
                        }

                        context.Response.AddHeader("Content-Disposition", "attachment;filename=\"" + fileName + "\"");

                        context.Response.AddHeader("Content-Length", FileLength.ToString());
                        context.Response.BinaryWrite(FileContent);
                        context.Response.Flush();
                        context.Response.End();
                    }
                }
                catch
                {
                    context.Response.Write("<script>history.go(-1);</script>");
                }
                finally
                {
                    数据连接.Close();
                }
            }
        }
        /// <summary>
        /// Returns false, so the connection, adapter and 主表 fields belong to one request only.
        /// </summary>
        public bool IsReusable
        {
            get
            {
                return false;
            }
        }
    }
}
