/*
 * Offers a fixed .DOC file from the DownLoad_3Q5173BM3 folder as a download. Only a logged-in user
 * who passes 系统.权限检查 for this page's title gets through. The link handler picks a file-name
 * encoding by browser, reads the whole file into memory, writes it with attachment headers and
 * ends the response.
 */
using System;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;


namespace 人力资源管理
{
    public class 用户应用程序文档 : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.Button Button1;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["login"] == null || Session["login"].ToString() != "true")
            {
                Response.Write("<script>top.location.href='Default.aspx';</script>");
                Response.End();
            }
            else if (!系统.权限检查(Title, Session["username"].ToString(), Session["userclass"].ToString()))
            {
                Response.Write("<script>alert('缺少访问权限 ！（请联系管理员）');</script>");
                Response.Write("<script>history.go(-1);</script>");
                Response.End();
            }
        }

        protected void LinkButton1_Click(object sender, EventArgs e)
        {
            // Server.MapPath resolves the folder relative to this page.
            string FilePath = Server.MapPath("DownLoad_3Q5173BM3/") + "易维清源代码生成软件源代码.DOC";
            FileInfo fi = new FileInfo(FilePath);
            // If the file is absent, nothing is written and the page renders as usual.
            if (fi.Exists)
            {
                String fileName = fi.Name;
                String userAgent = (Request.ServerVariables["http_user_agent"] ?? "").ToLower();
                // User agents containing "firefox" get the =?GB2312?B?…?= encoded-word form. Those
                // containing "safari" and " version/" keep the raw name. All others get UTF-8 URL
                // encoding with '+' turned back into spaces.
                if (userAgent.IndexOf("firefox") >= 0)
                {
                    Base64 Ba = new Base64();
                    fileName = "=?GB2312?B?" + Ba.ToBase64(fileName) + "?=";

                    Response.AddHeader("content-type", "application/x-msdownload");
                }
                else if (userAgent.IndexOf("safari") >= 0 && userAgent.IndexOf(" version/") >= 0)
                {
                    Response.AddHeader("content-type", "application/octet-stream");
                }
                else
                {
                    //中文名文件会出错
                    fileName = System.Web.HttpUtility.UrlEncode(fileName, System.Text.Encoding.UTF8);
                    fileName = fileName.Replace("+", " ");

                    Response.AddHeader("content-type", "application/x-msdownload");
                }

                //以字符流的形式下载文件
                FileStream fs = new FileStream(Server.MapPath("DownLoad_3Q5173BM3/") + fi.Name, FileMode.Open, FileAccess.Read, FileShare.Read);
                // fs.Length sets the buffer size, and the Content-Length header below reports the
                // same number.
                byte[] bytes = new byte[fs.Length];
                fs.Read(bytes, 0, bytes.Length);
                fs.Close();
                Response.Charset = "UTF-8";
                Response.AddHeader("content-type", "application/x-msdownload");
                Response.AddHeader("Content-Disposition", "attachment;filename=" + fileName);
                Response.AddHeader("Content-Length", bytes.Length.ToString());
                Response.BinaryWrite(bytes);
                Response.Flush();
                Response.Clear();
                // End stops the page so that its markup is not appended after the file bytes.
                Response.End();
            }
        }
    }
}
