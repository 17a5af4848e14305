/*
 * Offers one fixed .DOC file from the DownLoad_3Q5173BM3 folder as a download to logged-in users
 * who pass the permission check for this page. Page_Load does the checks. LinkButton1_Click reads
 * the whole file into memory and writes it as an attachment, shaping the file name for the
 * browser's user agent.
 */
namespace 人力资源管理
{
    using System;
    using System.IO;
    using System.Text;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    public class 数据结构清单 : Page
    {
        protected Button Button1;

        protected HtmlForm form1;

        /// <summary>
        /// Does nothing when the file is missing, so the page renders as usual.
        /// </summary>
        protected void LinkButton1_Click(object sender, EventArgs e)
        {
            string filename;
            string fullFileName = base.Server.MapPath(@"DownLoad_3Q5173BM3/") + "易维清源代码生成软件数据结构清单.DOC";
            FileInfo info = new FileInfo(fullFileName);
            if (info.Exists)
            {
                filename = info.Name;
                string http_user_agent = (base.Request.ServerVariables["http_user_agent"] ?? "").ToLower();
                // For Firefox the name is wrapped as =?GB2312?B?…?= around the output of the
                // Base64 class.
                if (http_user_agent.IndexOf("firefox") >= 0)
                {
                    Base64 bas = new Base64();
                    filename = "=?GB2312?B?" + bas.ToBase64(filename) + "?=";
                    base.Response.AddHeader("content-type", "application/x-msdownload");
                }
                else if ((http_user_agent.IndexOf("safari") >= 0) && (http_user_agent.IndexOf(" version/") >= 0))
                {
                    // An agent string containing both "safari" and " version/" keeps the raw file
                    // name.
                    base.Response.AddHeader("content-type", "application/octet-stream");
                }
                else
                {
                    // Other agents get the name URL-encoded as UTF-8. UrlEncode writes spaces as
                    // '+', which are turned back into spaces: "a b.doc" becomes "a+b.doc" and then
                    // "a b.doc".
                    filename = HttpUtility.UrlEncode(filename, Encoding.UTF8);
                    filename = filename.Replace("+", " ");
                    base.Response.AddHeader("content-type", "application/x-msdownload");
                }
                // The whole file is read into one buffer, so Content-Length can be set to its
                // exact size.
                FileStream stream = new FileStream(base.Server.MapPath(@"DownLoad_3Q5173BM3/") + info.Name, FileMode.Open, FileAccess.Read, FileShare.Read);
                byte[] buffer = new byte[stream.Length];
                stream.Read(buffer, 0, buffer.Length);
                stream.Close();
                base.Response.Charset = "UTF-8";
                base.Response.AddHeader("content-type", "application/x-msdownload");
                base.Response.AddHeader("Content-Disposition", "attachment;filename=" + filename);
                base.Response.AddHeader("Content-Length", buffer.Length.ToString());
                base.Response.BinaryWrite(buffer);
                base.Response.Flush();
                base.Response.Clear();
                // Response.End ends the request, so no page markup follows the file bytes.
                base.Response.End();
            }
        }

        /// <summary>
        /// Users without a login are sent to Default.aspx. Users whom 系统.权限检查 rejects for this
        /// page's Title get an alert and a step back. Response.End stops the request before any
        /// click handler runs.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if ((base.Session["login"] == null) || (base.Session["login"].ToString() != "true"))
            {
                base.Response.Write("<script>top.location.href='Default.aspx';</script>");
                base.Response.End();
            }
            else if (!系统.权限检查(base.Title, base.Session["username"].ToString(), base.Session["userclass"].ToString()))
            {
                base.Response.Write("<script>alert('缺少访问权限 ！（请联系管理员）');</script>");
                base.Response.Write("<script>history.go(-1);</script>");
                base.Response.End();
            }
        }
    }
}
