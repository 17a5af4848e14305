/*
 * Deletes a stored attachment file and clears the column that refers to it. The table, field and
 * key names come from the query string and are passed through 系统.解密, while the key value comes
 * from the session. The file path, built as base folder/table/field/key value, is rejected if it
 * resolves outside the base folder. When the file is deleted, or was never on disk, delName sets
 * the matching record's column to DBNull; if the delete throws, the column is left as it is. The
 * handler keeps per-request values in instance fields, so IsReusable is false.
 */
using System;
using System.Web;
using System.Data;
using System.Data.SqlClient;
using System.Web.SessionState;
using System.Configuration;

namespace 人力资源管理
{
    public class FileDeleteF : IHttpHandler, IRequiresSessionState
    {
        private string fieldName;
        private string keyValue;
        private string tableName;
        private string keyName;
        public void ProcessRequest(HttpContext context)
        {
            // A missing or non-"true" login sends the whole window back to the start page.
            if (context.Session["login"] == null || context.Session["login"].ToString() != "true")
            {
                context.Response.Write("<script>top.location.href='../Default.aspx';</script>");
                context.Response.End();
            }
            else if (!系统.权限检查(context.Session["pageTitle"].ToString(), context.Session["username"].ToString(), context.Session["userclass"].ToString()))
            {
                // This branch is reached when 系统.权限检查 rejects the page title, user name and user
                // class stored in the session.
                context.Response.Write("<script>alert('缺少访问权限 ！（请联系管理员）');</script>");
                context.Response.Write("<script>history.go(-1);</script>");
                context.Response.End();
            }
            else
            {
                // Each "_" is turned back into "+" before 系统.解密, which reverses the "+" to "_"
                // mapping done by 加密 in 人事档案修改_rpt.
                tableName = context.Request.QueryString["Table"].ToString();
                tableName = 系统.解密(tableName.Replace("_", "+"));
                fieldName = context.Request.QueryString["Field"].ToString();
                fieldName = 系统.解密(fieldName.Replace("_", "+"));
                keyName = context.Request.QueryString["Key"].ToString();
                keyName = 系统.解密(keyName.Replace("_", "+"));
                keyValue = context.Session["keyValue"].ToString();
                // The base folder is resolved in full and given exactly one trailing separator, so
                // the prefix test below cannot match a sibling folder whose name merely starts
                // with the same text.
                String baseDir = System.IO.Path.GetFullPath(System.Web.HttpContext.Current.Server.MapPath("../DownLoad_3Q5173BM3/")).TrimEnd('\\', '/') + System.IO.Path.DirectorySeparatorChar;
                // GetFullPath resolves ".." segments, so a name that climbs out of the base folder
                // ends up outside it and fails the check.
                String filename = System.IO.Path.GetFullPath(System.Web.HttpContext.Current.Server.MapPath("../DownLoad_3Q5173BM3/" + tableName + "/") + fieldName + "/" + keyValue);
                // The comparison ignores case; a path outside the base folder ends the request
                // with nothing deleted and no message.
                if (!filename.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
                {
                    return;
                }

                System.IO.FileInfo file = new System.IO.FileInfo(filename);
                if (file.Exists)
                {
                    // refStat becomes false when the delete throws, which keeps the database
                    // reference in place.
                    bool refStat = true;
                    try
                    {
                        file.Delete();
                    }
                    catch
                    {
                        refStat = false;
                    }
                    if (refStat)
                    {
                        delName();
                    }
                }
                else
                {
                    // No file on disk: the column is still cleared, so the stale reference goes
                    // away.
                    delName();
                }
            }
        }
        /// <summary>
        /// Loads the key and field columns of the record whose key equals keyValue, sets the field
        /// on the first returned row to DBNull and writes it back through the generated update
        /// command. On any error it sends the browser one step back.
        /// </summary>
        protected void delName()
        {
            // QuoteIdentifier brackets a name and doubles any "]" in it, so a]b becomes [a]]b];
            // the key value itself goes in as a parameter.
            SqlCommandBuilder quote = new SqlCommandBuilder();
            String selectCmd = "SELECT " + quote.QuoteIdentifier(keyName) + "," + quote.QuoteIdentifier(fieldName) + " FROM " + quote.QuoteIdentifier(tableName) + " where " + quote.QuoteIdentifier(keyName) + "=@keyValue";
            DataTable myDataTable = new DataTable();
            SqlCommand myCommand = new SqlCommand();
            SqlConnection myConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["默认连接_3Q516YHW2"].ConnectionString);
            SqlDataAdapter myDataAdapter = new SqlDataAdapter();
            myDataAdapter.SelectCommand = new SqlCommand(selectCmd, myConnection);
            myDataAdapter.SelectCommand.Parameters.AddWithValue("@keyValue", keyValue);
            // The builder needs the table's key among the selected columns to generate the update,
            // which is why keyName is selected alongside fieldName.
            SqlCommandBuilder myCommandBuilder = new SqlCommandBuilder(myDataAdapter);

            try
            {
                myConnection.Open();
                myDataAdapter.Fill(myDataTable);
                if (myDataTable.Rows.Count > 0)
                {
                    myDataTable.Rows[0][fieldName] = System.DBNull.Value;
                    myDataAdapter.Update(myDataTable);
                }
            }
            catch
            {
                HttpContext.Current.Response.Write("<script>history.go(-1);</script>");
            }
            finally
            {
                myConnection.Close();
            }
        }
        /// <summary>
        /// False because the fields hold values for one request.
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
