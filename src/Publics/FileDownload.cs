/*
 * HTTP handler that streams one stored attachment from 系统_文件仓库 to the browser. After the login and
 * 系统.权限检查 tests on session values, it reads the row whose ID equals Session["keyValue"] and copies
 * its 附件 bytes into a buffer. It writes them with an attachment disposition whose file name is
 * encoded according to the user agent. Any failure in that part sends the browser back one page.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Text;
using System.Web;
using System.Web.SessionState;
using 口令加密;

namespace 人力资源管理.Publics
{
    public class FileDownload : IHttpHandler, IRequiresSessionState
    {
        /// <summary>
        /// These instance fields hold per-request data, which is why IsReusable returns false.
        /// </summary>
        DataTable 主表 = new DataTable();
        private SqlConnection 数据连接;
        private SqlDataAdapter 数据适配器;
        private SqlCommandBuilder scb;

        public void ProcessRequest(HttpContext context)
        {
            if (context.Session["login"] == null || context.Session["login"].ToString() != "true") //检查是否登录
            {
                context.Response.Write("<script>top.location.href='../Default.aspx';</script>");
                context.Response.End();
            }
            else if (!系统.权限检查(context.Session["pageTitle"].ToString(),
                                               context.Session["username"].ToString(),
                                               context.Session["userclass"].ToString())) //检查菜单权限
            {
                context.Response.Write("<script>alert('缺少访问权限 ！（请联系管理员）');</script>");
                context.Response.Write("<script>history.go(-1);</script>");
                context.Response.End();
            }
            else
            {
                string keyValue = context.Session["keyValue"].ToString();
                string strSql = "select * from 系统_文件仓库 where ID = @ID";
                数据连接 = new SqlConnection(ConfigurationManager.ConnectionStrings["默认连接_3Q516YHW2"].ConnectionString);
                数据适配器 = new SqlDataAdapter();
                数据适配器.SelectCommand = new SqlCommand(strSql,数据连接);
                // The key is bound as a parameter, so its value is not spliced into the SQL text.
                数据适配器.SelectCommand.Parameters.AddWithValue("@ID", keyValue);
                scb = new SqlCommandBuilder(数据适配器);
                try
                {
                    数据连接.Open();
                    数据适配器.Fill(主表);
                    数据连接.Close();
                    // If no row matched, Rows[0] throws and the catch below sends the browser
                    // back.
                    MemoryStream ms = new MemoryStream((byte[])主表.Rows[0]["附件"]);//取得附件字节码并送到内存缓存中
                    BinaryReader br = new BinaryReader(ms);
                    // The byte count serves both as the read length and as the Content-Length
                    // header, so a 1,024-byte attachment is sent with Content-Length 1024.
                    int size = (int)ms.Length;
                    byte[] buffer = new byte[size];
                    buffer = br.ReadBytes(size);
                    context.Response.Charset = "UTF-8";
                    string fileName = 主表.Rows[0]["文件名称"].ToString().Trim();
                    string userAgent = (context.Request.ServerVariables["http_user_agent"] ?? "").ToLower();//获取浏览器类型
                    if (userAgent.IndexOf("firefox") >= 0)//兼容不同浏览器在页面保持名字一致
                    {
                        口令加密.Base64 b64 = new Base64();
                        // The first branch wraps the Base64 text of the name in the
                        // =?GB2312?B?...?= encoded-word form used in mail-style headers.
                        fileName = "=?GB2312?B?" + b64.ToBase64(fileName) + "?=";
                        context.Response.AddHeader("content-type", "application/x-msdownload");
                    }
                    else if (userAgent.IndexOf("safari") >= 0 && userAgent.IndexOf(" version/") >= 0)
                    {
                        context.Response.AddHeader("content-type", "application/octet-stream");
                    }
                    else
                    {
                        // Other agents get the UTF-8 URL-encoded name with plus signs turned back
                        // into spaces, so "a b.doc" becomes "a+b.doc" and is sent as "a b.doc".
                        fileName = System.Web.HttpUtility.UrlEncode(fileName, System.Text.Encoding.UTF8);
                        fileName = fileName.Replace("+", " ");
                        context.Response.AddHeader("content-type", "application/x-msdownload");
                    }
                    context.Response.AddHeader("Content-Disposition", "attachment;filename=\"" + fileName + "\"");
                    context.Response.AddHeader("Content-Length", size.ToString());
                    context.Response.BinaryWrite(buffer);
                    context.Response.Flush();
                    context.Response.End();
                }
                catch
                {
                    数据连接.Close();
                    context.Response.Write("<script>history.go(-1);</script>");
                }
            }
        }
        public bool IsReusable
        {
            get
            {
                return false;
            }
        }
    }
}
