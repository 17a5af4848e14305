/*
 * Streams a stored file to a signed-in user as an attachment. It checks Session["login"] and
 * 系统.权限检查, then decrypts the Key, Field, Table and keyValue query values. It reads the download
 * name from column Field of table Table where column Key equals keyValue. It then loads the file
 * saved as DownLoad_3Q5173BM3/Table/Field/keyValue. Any failure after the permission check answers
 * with a script that sends the browser back a page, and IRequiresSessionState makes
 * context.Session available.
 */
using System;
using System.Configuration;
using System.Web;   
using System.Data.SqlClient;
using System.IO;

namespace 人力资源管理.Publics
{
    public class FileDownloadFB : IHttpHandler, System.Web.SessionState.IRequiresSessionState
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
                // The check uses the pageTitle that the last page stored, plus the user name and
                // level from the session.
                bool authorization = 系统.权限检查(context.Session["pageTitle"].ToString(), context.Session["username"].ToString(), context.Session["userclass"].ToString());
                if (!authorization)
                {
                    context.Response.Write("<script>alert('缺少访问权限 ！（请联系管理员）');</script>");
                    context.Response.Write("<script>history.go(-1);</script>");
                    context.Response.End();
                    return;
                }

                // Each value has every '_' turned back into '+' before 系统.解密; a missing parameter
                // throws on ToString.
                string Key        =  context.Request.QueryString["Key"].ToString();
                Key               =  系统.解密(Key.Replace("_","+")); 
                string Field      =  context.Request.QueryString["Field"].ToString();
                Field             =  系统.解密(Field.Replace("_","+")); 
                string Table      =  context.Request.QueryString["Table"].ToString();
                Table             =  系统.解密(Table.Replace("_","+")); 
                string keyValue   =  context.Request.QueryString["keyValue"].ToString();
                keyValue          =  系统.解密(keyValue.Replace("_","+")); 
                string filename   =  "";

                SqlCommand       sqlCommand     =  new SqlCommand(); 
                string           sqlConnString  =  ConfigurationManager.ConnectionStrings["默认连接_3Q516YHW2"].ConnectionString;
                SqlConnection    sqlConnection  =  new SqlConnection(sqlConnString);
      
                sqlCommand.Connection  = sqlConnection;
                // QuoteIdentifier wraps the three decrypted names as identifiers, while keyValue
                // goes in as a parameter.
                SqlCommandBuilder quote = new SqlCommandBuilder();
                sqlCommand.CommandText = "SELECT " + quote.QuoteIdentifier(Field) + " FROM " + quote.QuoteIdentifier(Table) + " WHERE " + quote.QuoteIdentifier(Key) + " = @keyValue";
                
                try
                {
                    sqlCommand.Parameters.AddWithValue("@keyValue", keyValue);
                    sqlConnection.Open();
                    // A null scalar leaves filename empty; a DBNull result fails the string cast
                    // and the catch empties it, so both lead to the back-navigation below.
                    object objResult = sqlCommand.ExecuteScalar();
                    if (objResult != null)
                    {
                        filename = (string)objResult;
                        filename = filename.Trim();
                    }
                }
                catch
                {
                    filename = "";
                }
                finally
                {
                    sqlConnection.Close();
                }


                if (filename == "")
                {
                   context.Response.Write("<script>history.go(-1);</script>");
                   return;
                }

                // The file on disk is named by keyValue; the database value is only the name the
                // browser is offered.
                string FullName  = HttpContext.Current.Server.MapPath("../DownLoad_3Q5173BM3/") + Table + "/" + Field + "/" + keyValue; 
                FileInfo FileInfo_temp = new FileInfo(FullName);

                // baseDir ends in exactly one separator, so the prefix test accepts only paths
                // inside the download folder, not a sibling folder whose name starts the same way.
                string baseDir = Path.GetFullPath(HttpContext.Current.Server.MapPath("../DownLoad_3Q5173BM3/")).TrimEnd('\\', '/') + Path.DirectorySeparatorChar;
                if (!FileInfo_temp.Exists || !FileInfo_temp.FullName.StartsWith(baseDir, StringComparison.Ordinal))
                {
                   context.Response.Write("<script>history.go(-1);</script>");
                   return;
                }

                try
                {
                    string BrowserType = (context.Request.ServerVariables["http_user_agent"] ?? "").ToLower();
                    // Firefox gets a GB2312 Base64 encoded-word, and Safari agents containing "
                    // version/" get the raw name. Others get a UTF-8 URL-encoded name, with the
                    // '+' that UrlEncode writes for spaces turned back into spaces.
                    if (BrowserType.IndexOf("firefox") >= 0)
                    {
                        Base64 b64 = new Base64();
                        filename = "=?GB2312?B?" + b64.ToBase64(filename) + "?=";
                        context.Response.AddHeader("content-type", "application/x-msdownload");
                    }
                    else if (BrowserType.IndexOf("safari") >= 0 && BrowserType.IndexOf(" version/") >= 0)
                    {
                        context.Response.AddHeader("content-type", "application/octet-stream");
                    }
                    else
                    {
                        filename = HttpUtility.UrlEncode(filename, System.Text.Encoding.UTF8);
                        filename = filename.Replace("+", " ");
                        context.Response.AddHeader("content-type", "application/x-msdownload");
                    }

                    // The whole file is read into one array so Content-Length can be sent with the
                    // body.
                    FileStream fs = new FileStream(FullName, FileMode.Open, FileAccess.Read, FileShare.Read);
                    byte[] btArr = new byte[fs.Length];
                    fs.Read(btArr, 0, btArr.Length);
                    fs.Close();

                    context.Response.Charset =  "UTF-8";
                    context.Response.AddHeader("Content-Disposition", "attachment;filename=" + filename);
                    context.Response.AddHeader("Content-Length", btArr.Length.ToString());
                    context.Response.BinaryWrite(btArr);
                    context.Response.Flush();
                    context.Response.End();
                }
                catch
                {
                   context.Response.Write("<script>history.go(-1);</script>");
                }
            }
        }

        public bool IsReusable
        {
            get
            {
                // The handler has no fields, so reusing one instance carries no state between
                // requests.
                return true;
            }
        }
    }
}
