/*
 * Sends the 附件 stored with a 系统_工作邮件 record to the browser as a download. The record ID comes from
 * the query string through 解密, and the query returns the record only if the session user is its
 * 收件人 or 发件人. The handler copies the bytes, sets the content type and a Content-Disposition file
 * name encoded to suit the browser, and writes the data. If any step fails, including a missing
 * record, the browser is sent one step back.
 */
using System;
using System.Web;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.IO;
using System.Web.SessionState;

namespace 人力资源管理.SOA
{
    public class AttaDownload : IHttpHandler, IRequiresSessionState
    {

        public void ProcessRequest(HttpContext context)
        {
            if (context.Session["login"] == null || context.Session["login"].ToString() != "true")
            {
                context.Response.Write("<script>top.location.href='../Default.aspx';</script>");
                context.Response.End();
            }
            else
            {
                // Matching on both ID and user limits downloads to mail the user sent or received.
                String selectCmd = "select 附件,附件名称 from 系统_工作邮件 where ID = @ID and (收件人=@username or 发件人=@username)";
                String id = 解密(context.Request.QueryString["ID"]);
                SqlConnection myConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["默认连接_3Q516YHW2"].ConnectionString);
                DataTable myDataTable = new DataTable();
                SqlDataAdapter myDataAdapter = new SqlDataAdapter();
                myDataAdapter.SelectCommand = new SqlCommand(selectCmd, myConnection);
                // A null ID is sent as DBNull; "ID = NULL" matches nothing, so Rows[0] throws and
                // the catch handles it.
                myDataAdapter.SelectCommand.Parameters.AddWithValue("@ID", (object)id ?? DBNull.Value);
                myDataAdapter.SelectCommand.Parameters.AddWithValue("@username", Convert.ToString(context.Session["username"]));
                try
                {
                    myConnection.Open();
                    myDataAdapter.Fill(myDataTable);
                    myConnection.Close();
                    MemoryStream myStream;
                    // The cast needs a binary value; a DBNull attachment throws and falls into the
                    // catch.
                    myStream = new MemoryStream((Byte[])myDataTable.Rows[0]["附件"]);
                    BinaryReader brStream = new BinaryReader(myStream);
                    // This length is also sent as Content-Length.
                    int length = (int)myStream.Length;
                    byte[] buffer = new byte[length];
                    buffer = brStream.ReadBytes(length);
                    context.Response.Clear();
                    context.Response.Charset = "UTF-8";
                    string fileName = myDataTable.Rows[0]["附件名称"].ToString().Trim();
                    String UserAgent = (context.Request.ServerVariables["http_user_agent"] ?? "").ToLower();
                    // Firefox gets an encoded word =?GB2312?B?...?=. Safari with " version/" keeps
                    // the raw name and is sent application/octet-stream. Other browsers get the
                    // name URL-encoded as UTF-8, with "+" turned back into spaces.
                    if (UserAgent.IndexOf("firefox") >= 0)
                    {
                        Base64 b6 = new Base64();
                        fileName = "=?GB2312?B?" + b6.ToBase64(fileName) + "?=";
                        context.Response.AddHeader("content-type", "application/x-msdownload");
                    }
                    else if (UserAgent.IndexOf("safari") >= 0 && UserAgent.IndexOf(" version/")>=0)
                    {
                        context.Response.AddHeader("content-type", "application/octet-stream");
                    }
                    else
                    {
                        fileName = HttpUtility.UrlEncode(fileName, System.Text.UTF8Encoding.UTF8);
                        fileName = fileName.Replace("+", " ");
                        context.Response.AddHeader("content-type", "application/x-msdownload");
                    }

                    // The name is wrapped in quotes so that spaces left in it stay part of the
                    // file name.
                    context.Response.AddHeader("Content-Disposition", "attachment;filename=\"" + @fileName + "\"");
                    context.Response.AddHeader("Content-Length", length.ToString());
                    context.Response.BinaryWrite(buffer);
                    context.Response.Flush();
                    context.Response.End();
                }
                catch
                {
                     myConnection.Close();
                     context.Response.Write("<script>history.go(-1);</script>");
                }
            }
            
        }
        /// <summary>
        /// Turns each "_" back into "+" before 系统.解密, undoing the mapping done by 加密 in 人事档案修改_rpt.
        /// </summary>
        public string 解密(string cText)
        {
            cText = cText.Replace("_", "+");
            return 系统.解密(cText);
        }
        /// <summary>
        /// True is possible because the handler keeps no per-request instance state.
        /// </summary>
        public bool IsReusable
        {
            get
            {
                return true;
            }
        }
    }
}
