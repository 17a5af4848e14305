/*
 * Streams a stored attachment back to a logged-in user who passes the page permission check. The
 * table, field and key column come from the query string, encrypted with '+' swapped for '_'. They
 * are decrypted and used to look up the download name from the database, with the key value taken
 * from Session["keyValue"]. The file is read from DownLoad_3Q5173BM3/table/field/keyValue. It must
 * exist and resolve inside that folder before it is sent whole, with a content type and file-name
 * encoding picked from the user agent.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.SessionState;
using System.Data.SqlClient;

namespace 人力资源管理.Publics
{
    public class FileDownloadF : IHttpHandler, IRequiresSessionState
    {
        public void ProcessRequest(HttpContext context)
        {
            if (context.Session["login"] == null || context.Session["login"].ToString() != "true")
            {
                context.Response.Write("<script>top.location.href='../Default.aspx';</script>");
                context.Response.End();
                return;
            }
            // Permission is checked against the title stored in Session["pageTitle"], so the page
            // that links here must have set it.
            if (!系统.权限检查(context.Session["pageTitle"].ToString(), context.Session["username"].ToString(), context.Session["userclass"].ToString()))
            {
                context.Response.Write("<script>alert('缺少访问权限 ！（请联系管理员）');</script>");
                context.Response.Write("<script>history.go(-1);</script>");
                context.Response.End();
                return;
            }

            string fKey, fField, fTable;
            fKey = context.Request.QueryString["Key"].ToString();
            // The 加密 helpers on the linking pages turn '+' into '_' so the ciphertext survives a
            // query string; the swap is undone here before 系统.解密 runs.
            fKey = 系统.解密(fKey.Replace("_", "+"));
            fField = context.Request.QueryString["Field"].ToString();
            fField = 系统.解密(fField.Replace("_", "+"));
            fTable = context.Request.QueryString["Table"].ToString();
            fTable = 系统.解密(fTable.Replace("_", "+"));
            string fKeyValue = context.Session["keyValue"].ToString();

            string filename = "";
            SqlCommand myCmd = new SqlCommand();
            SqlConnection myCn = new SqlConnection(ConfigurationManager.ConnectionStrings["默认连接_3Q516YHW2"].ConnectionString);
            myCmd.Connection = myCn;
            //定义要查询的字符串
            SqlCommandBuilder quote = new SqlCommandBuilder();
            // Table, field and key column can only be inserted as identifiers, so each one is
            // bracket-quoted by QuoteIdentifier, which also doubles any ']'. The key value alone
            // is passed as a parameter.
            myCmd.CommandText = "SELECT " + quote.QuoteIdentifier(fField) + " FROM " + quote.QuoteIdentifier(fTable) + " WHERE " + quote.QuoteIdentifier(fKey) + " = @keyValue";
            myCmd.Parameters.AddWithValue("@keyValue", fKeyValue);
            try
            {
                myCn.Open();
                object objResult;

                //执行SQL语句，返回首行首列的值.
                objResult = myCmd.ExecuteScalar();
                // ExecuteScalar returns null when no row matches. A NULL column comes back as
                // DBNull, and the cast to String then throws, which the catch turns into an empty
                // filename.
                if (objResult != null)
                {
                    //取结果，作下载文件名使用
                    filename = (String)objResult;
                    filename = filename.Trim();
                }
            }
            catch
            {
                filename = "";
            }
            finally
            {
                myCn.Close();
            }
            // An empty or whitespace-only name, a missing row or any database error all end with a
            // step back in history.
            if (filename == "")
            {
                context.Response.Write("<script>history.go(-1);</script>");
                return;
            }
            string fullFileName;
            // The file on disk is named by the key value, not by the download name read from the
            // database.
            fullFileName = System.Web.HttpContext.Current.Server.MapPath("../DownLoad_3Q5173BM3/") + fTable + "/" + fField + "/" + fKeyValue;
            System.IO.FileInfo fi = new System.IO.FileInfo(fullFileName);
            // The base folder is normalised and given exactly one trailing separator. The ordinal
            // StartsWith then requires a real directory boundary, so a sibling such as
            // DownLoad_3Q5173BM3X does not match. FullName has any ".." segments already resolved.
            string baseDir = System.IO.Path.GetFullPath(System.Web.HttpContext.Current.Server.MapPath("../DownLoad_3Q5173BM3/")).TrimEnd('\\', '/') + System.IO.Path.DirectorySeparatorChar;
            if (!fi.Exists || !fi.FullName.StartsWith(baseDir, StringComparison.Ordinal))
            {
                context.Response.Write("<script>history.go(-1);</script>");
                return;
            }
            //附件下载
            try
            {
                string http_user_agent = (context.Request.ServerVariables["http_user_agent"] ?? "").ToLower();
                if (http_user_agent.IndexOf("firefox") >= 0)
                {
                    Base64 bas = new Base64();
                    filename = "=?GB2312?B?" + bas.ToBase64(filename) + "?=";
                    context.Response.AddHeader("content-type", "application/x-msdownload");
                }
                else
                {
                    // A user agent that contains "safari" but not " version/" falls through to the
                    // URL-encoding branch below. A matching one gets the raw name with
                    // octet-stream.
                    if (http_user_agent.IndexOf("safari") >= 0 && http_user_agent.IndexOf(" version/") >= 0)
                    {
                        context.Response.AddHeader("content-type", "application/octet-stream");
                    }
                    else
                    {
                        filename = System.Web.HttpUtility.UrlEncode(filename, System.Text.Encoding.UTF8);
                        filename = filename.Replace("+", " ");
                        context.Response.AddHeader("content-type", "application/x-msdownload");
                    }
                }

                System.IO.FileStream iStream = new System.IO.FileStream(fullFileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
                // The whole file is buffered in memory; its length sets both the array size and
                // the Content-Length header.
                byte[] buffer = new Byte[iStream.Length];//设置一个新的缓冲区
                iStream.Read(buffer, 0, buffer.Length);//读取文件，存入缓冲区
                iStream.Close();//关闭文件流
                context.Response.Charset = "UTF-8";//设置字符集
                context.Response.AddHeader("Content-Disposition", "attachment;filename=" + filename);//添加头文件
                context.Response.AddHeader("Content-Length", buffer.Length.ToString());//添加头文件，指定文件大小
                context.Response.BinaryWrite(buffer);//把数据写入输出流,下载目标文件
                context.Response.Flush();//缓冲区数据立即输出到客户端
                context.Response.End();//输出缓冲区内容到客户端，并停止执行当前页面

            }
            catch
            {
                context.Response.Write("<script>history.go(-1);</script>");
                return;
            }
            //下载结束
        }

        /// <summary>
        /// The handler keeps no fields, so one instance can serve many requests.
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
