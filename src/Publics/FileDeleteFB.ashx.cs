/*
 * Deletes a stored file and clears the database column that refers to it. ProcessRequest checks
 * login and permission, reads the table, field, key name and key value from the query string, and
 * maps them to DownLoad_3Q5173BM3/table/field/keyValue. When that file is deleted, or was already
 * absent, delName sets that field to NULL in the row whose key equals keyValue. If deleting the
 * file fails, the database is left alone.
 */
namespace 人力资源管理
{
    using System;
    using System.Configuration;
    using System.Data;
    using System.Data.SqlClient;
    using System.IO;
    using System.Web;
    using System.Web.SessionState;

    public class FileDeleteFB : IHttpHandler, IRequiresSessionState
    {
        /// <summary>
        /// Per-request values, set in ProcessRequest and read by delName.
        /// </summary>
        private string fieldName;
        private string keyName;
        private string keyValue;
        private string tableName;

        /// <summary>
        /// Selects the key and the field for the row matching keyValue, nulls the field in the
        /// first row found and writes it back. SqlCommandBuilder builds that UPDATE only when the
        /// selected columns include a primary key or unique column. On any error the response gets
        /// a script that steps the browser back.
        /// </summary>
        protected void delName()
        {
            SqlCommandBuilder quote = new SqlCommandBuilder();
            string selectCommand = "SELECT " + quote.QuoteIdentifier(this.keyName) + "," + quote.QuoteIdentifier(this.fieldName) + " FROM " + quote.QuoteIdentifier(this.tableName) + " where " + quote.QuoteIdentifier(this.keyName) + "='" + (this.keyValue ?? "").Replace("'", "''") + "'";
            DataTable dataTable = new DataTable();
            SqlCommand command = new SqlCommand();
            SqlConnection connection = new SqlConnection(ConfigurationManager.ConnectionStrings["默认连接_3Q516YHW2"].ConnectionString);
            SqlDataAdapter adapter = new SqlDataAdapter();
            adapter.SelectCommand = new SqlCommand(selectCommand, connection);
            SqlCommandBuilder builder = new SqlCommandBuilder(adapter);
            try
            {
                connection.Open();
                adapter.Fill(dataTable);
                if (dataTable.Rows.Count > 0)
                {
                    dataTable.Rows[0][this.fieldName] = DBNull.Value;
                    adapter.Update(dataTable);
                }
            }
            catch
            {
                HttpContext.Current.Response.Write("<script>history.go(-1);</script>");
            }
            finally
            {
                connection.Close();
            }
        }

        public void ProcessRequest(HttpContext context)
        {
            // The permission check uses pageTitle, username and userclass from the session, and
            // calls ToString on each, so all three must be present once login passes.
            if ((context.Session["login"] == null) || (context.Session["login"].ToString() != "true"))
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
                // Each query value has every '_' turned into '+' and then goes through 系统.解密.
                this.tableName = context.Request.QueryString["Table"].ToString();
                this.tableName = this.tableName.Replace("_", "+");
                this.tableName = 系统.解密(this.tableName);
                this.fieldName = context.Request.QueryString["Field"].ToString();
                this.fieldName = this.fieldName.Replace("_", "+");
                this.fieldName = 系统.解密(this.fieldName);
                this.keyName = context.Request.QueryString["Key"].ToString();
                this.keyName = this.keyName.Replace("_", "+");
                this.keyName = 系统.解密(this.keyName);
                this.keyValue = context.Request.QueryString["keyValue"].ToString();
                this.keyValue = this.keyValue.Replace("_", "+");
                this.keyValue = 系统.解密(this.keyValue);
                // The base directory is made absolute and given exactly one trailing separator, so
                // the prefix test below cannot match a sibling folder whose name merely begins the
                // same way.
                string baseDir = Path.GetFullPath(HttpContext.Current.Server.MapPath("../DownLoad_3Q5173BM3/")).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
                // GetFullPath resolves any ".." segments in the decoded values; a result outside
                // the base directory ends the request without deleting a file or touching the
                // database.
                string path = Path.GetFullPath(baseDir + this.tableName + "/" + this.fieldName + "/" + this.keyValue);
                if (!path.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
                {
                    return;
                }
                FileInfo info = new FileInfo(path);
                if (info.Exists)
                {
                    bool refStat = true;
                    try
                    {
                        info.Delete();
                    }
                    catch
                    {
                        refStat = false;
                    }
                    // The column is cleared only once the file is gone, so a failed delete leaves
                    // the row still referring to the file.
                    if (refStat)
                    {
                        this.delName();
                    }
                }
                else
                {
                    this.delName();
                }
            }
        }

        /// <summary>
        /// Returning false keeps ASP.NET from reusing an instance, so the four fields are not
        /// shared between requests.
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
