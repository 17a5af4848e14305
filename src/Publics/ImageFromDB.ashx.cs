/*
 * Streams an image kept in a database column to a logged-in user. It turns '_' back into '+' and
 * decodes the Table, Field and Key query values with 系统.解密. It then selects the one column for the
 * row whose Key equals Session keyValue and writes the bytes as image/jpeg, whatever format they
 * hold. Any failure writes a history-back script instead.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Web;
using System.Web.SessionState;

namespace 人力资源管理
{

    public class ImageFromDB : IHttpHandler, IRequiresSessionState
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
                // Without a Table value, the response is left empty.
                if (context.Request.QueryString["Table"] == null) return;

                // no-cache makes the browser request the image again each time instead of reusing
                // a stored copy.
                context.Response.AppendHeader("Cache-Control", "no-cache");

                SqlConnection sqlConnect;
                SqlCommand sqlCommand = new SqlCommand();
                string table = context.Request.QueryString["Table"];
                table = 系统.解密(table.Replace("_", "+"));
                string field = context.Request.QueryString["Field"];
                field = 系统.解密(field.Replace("_", "+"));
                string key = context.Request.QueryString["Key"];
                key = 系统.解密(key.Replace("_", "+"));
                string keyValue = context.Session["keyValue"].ToString();

                SqlCommandBuilder quote = new SqlCommandBuilder();
                string sql = "select " + quote.QuoteIdentifier(field) + " from " + quote.QuoteIdentifier(table) + " where " + quote.QuoteIdentifier(key) + " = @keyValue";

                sqlConnect = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["默认连接_3Q516YHW2"].ConnectionString);
                try
                {
                    sqlConnect.Open();
                    sqlCommand.Connection = sqlConnect;
                    sqlCommand.CommandText = sql;
                    sqlCommand.Parameters.AddWithValue("@keyValue", keyValue);
                    object img = sqlCommand.ExecuteScalar();
                    sqlConnect.Close();
                    // A missing row makes ExecuteScalar return null, and a NULL column gives
                    // DBNull. Both fail this cast and end in the catch.
                    MemoryStream ms = new MemoryStream((byte[])img);
                    BinaryReader br = new BinaryReader(ms);
                    byte[] bimg = new byte[ms.Length];
                    bimg = br.ReadBytes((Int32)ms.Length);
                    context.Response.Clear();
                    context.Response.ContentType = "image/jpeg";
                    context.Response.BinaryWrite(bimg);
                }
                catch
                {
                    sqlConnect.Close();
                    context.Response.Write("<script>history.go(-1);</script>");
                }
            }
        }

        /// <summary>
        /// Returning true works because the handler keeps no instance fields and each request uses
        /// only locals.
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
