/*
 * Serves one fixed Word document from the DownLoad_3Q5173BM3 folder to a logged-in user who passes
 * the page permission check. Page_Load only guards access. The link-button handler checks that the
 * file exists, encodes its name for the requesting browser, reads the whole file into memory and
 * writes it as an attachment. It then ends the response so that no page markup follows the bytes.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml.Xsl;
using System.IO;  


namespace 人力资源管理
{
    public class 数据源清单 : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected Button Button1;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["login"] == null || Session["login"].ToString() != "true")
            {
                Response.Write("<script>top.location.href='Default.aspx';</script>");
                Response.End();
                return;
            }
            // Access is looked up by the page Title together with the session user name and class.
            // A refusal alerts the user, steps back in history and ends the response.
            if (!系统.权限检查(this.Title, Session["username"].ToString(), Session["userclass"].ToString()))
            {
                Response.Write("<script>alert('缺少访问权限 ！（请联系管理员）');</script>");
                Response.Write("<script>history.go(-1);</script>");
                Response.End();
                return;
            }
        }

        /// <summary>
        /// Nothing is written when the file is missing, so the postback simply re-renders the page.
        /// </summary>
        protected void LinkButton1_Click(object sender, EventArgs e)
        {
            string fullFileName;
            string filename;
            fullFileName = Server.MapPath("DownLoad_3Q5173BM3/") + "易维清源代码生成软件数据源清单.DOC";
            System.IO.FileInfo fi = new System.IO.FileInfo(fullFileName);
            if (fi.Exists)
            {
                filename = fi.Name;
                //附件下载
                string http_user_agent = (Request.ServerVariables["http_user_agent"] ?? "").ToLower();
                // A missing user agent is read as an empty string and falls to the URL-encoding
                // branch. Firefox gets a =?GB2312?B?...?= encoded word instead.
                if (http_user_agent.IndexOf("firefox") >= 0)
                {
                    Base64 bas = new Base64();
                    filename = "=?GB2312?B?" + bas.ToBase64(filename) + "?=";
                    Response.AddHeader("content-type", "application/x-msdownload");
                }
                else
                {
                    // Only user agents that contain both "safari" and " version/" get the raw name
                    // with octet-stream.
                    if (http_user_agent.IndexOf("safari") >= 0 && http_user_agent.IndexOf(" version/") >= 0)
                    {
                        Response.AddHeader("content-type", "application/octet-stream");
                    }
                    else
                    {
                        filename = System.Web.HttpUtility.UrlEncode(filename, System.Text.Encoding.UTF8);
                        // UrlEncode's "+" for a space is turned back into a space; the Chinese
                        // characters stay percent-encoded as UTF-8.
                        filename = filename.Replace("+", " ");
                        Response.AddHeader("content-type", "application/x-msdownload");
                    }
                }


                System.IO.FileStream iStream = new System.IO.FileStream(Server.MapPath("DownLoad_3Q5173BM3/") + fi.Name, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
                // The buffer is sized to the whole file, and that size is also sent as
                // Content-Length.
                byte[] buffer = new Byte[iStream.Length];

                iStream.Read(buffer, 0, buffer.Length);

                iStream.Close();
                Response.Charset = "UTF-8";
                Response.AddHeader("content-type", "application/x-msdownload");
                Response.AddHeader("Content-Disposition", "attachment;filename=" + filename);
                Response.AddHeader("Content-Length", buffer.Length.ToString());
                Response.BinaryWrite(buffer);
                Response.Flush();
                // Clear runs after Flush, so the bytes already sent stay sent and only later
                // buffered output is dropped. End then stops the page lifecycle.
                Response.Clear();
                Response.End();                
            }
        }
    }
}
