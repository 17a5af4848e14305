/*
 * Checks login and page permission on every request, then offers the usage document in the
 * DownLoad_3Q5173BM3 folder as a download. The download file name is encoded differently depending
 * on the browser's user agent. The whole file is read into memory, written as the response body,
 * and the response is then ended.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.IO;

namespace 人力资源管理
{
    public partial class 用户使用说明 : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["login"] == null || Session["login"].ToString() != "true")
            {
                Response.Write("<script>top.location.href='Default.aspx';</script>");
                Response.End();
            }
            else if (系统.权限检查(Title, Session["username"].ToString(), Session["userclass"].ToString()) == false)
            {
                Response.Write("<script>alert('缺少访问权限 ！（请联系管理员）');</script>");
                Response.Write("<script>history.go(-1);</script>");
                Response.End();
            }
        }
        /// <summary>
        /// If the file does not exist, the handler does nothing and the page renders as usual.
        /// </summary>
        protected void LinkButton1_Click(object sender, EventArgs e)
        {
            string filePath = Server.MapPath("DownLoad_3Q5173BM3/") + "人力资源管理举例设计使用说明.DOC";
            FileInfo file = new FileInfo(filePath);
            if (file.Exists)
            {
                string fileName = file.Name;
                String userAgent = (Request.ServerVariables["http_user_agent"] ?? "").ToLower();
                if (userAgent.IndexOf("firefox") >= 0)
                {
                    Base64 FileNameEncoding = new Base64();
                    // For Firefox, the name is wrapped as an encoded word, "=?GB2312?B?…?=",
                    // around the Base64 class's output.
                    fileName = "=?GB2312?B?" + FileNameEncoding.ToBase64(fileName) + "?=";
                    Response.AddHeader("content-type", "application/x-msdownload");
                }
                else if ((userAgent.IndexOf("safari") >= 0) && (userAgent.IndexOf(" version/") >= 0))
                {
                    Response.AddHeader("content-type", "application/octet-stream");
                }
                else
                {
                    // Other browsers get the name UTF-8 URL-encoded. UrlEncode writes spaces as
                    // '+', so they are turned back into spaces: "a b.DOC" becomes "a+b.DOC" and
                    // then "a b.DOC" again.
                    fileName = HttpUtility.UrlEncode(fileName, System.Text.Encoding.UTF8);
                    fileName = fileName.Replace("+", " ");
                    Response.AddHeader("content-type", "application/x-msdownload");
                }

                FileStream reader = new FileStream((Server.MapPath("DownLoad_3Q5173BM3/") + file.Name), System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
                // The buffer is sized to the full file length, so the entire file is held in
                // memory before it is written out.
                byte[] bytes = new byte[reader.Length];

                reader.Read(bytes, 0, bytes.Length);
                reader.Close();
                Response.Charset = "UTF-8";

                Response.AddHeader("content-type", "application/x-msdownload");
                Response.AddHeader("Content-Disposition", "attachment;filename=" + fileName);
                Response.AddHeader("Content-Length", bytes.Length.ToString());
                Response.BinaryWrite(bytes);
                Response.Flush();
                Response.Clear();
                Response.End();
            }
        }
    }
}
