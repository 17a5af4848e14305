/*
 * Sends a fixed CHM help file from a download folder as an attachment when LinkButton1 is clicked,
 * after the usual login and permission checks on load. The file name in Content-Disposition is
 * encoded per browser from the user agent. The whole file is read into memory and written with its
 * length before the response is ended.
 */
using System;
using System.Data.SqlClient;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.IO;

namespace 人力资源管理
{
    public partial class 用户帮助文件脚本 : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["login"] == null || Session["login"].ToString() != "true")
            {
                Response.Write("<script>top.location.href='Default.aspx';</script>");
                Response.End();
            }
            else
            {
                if (!系统.权限检查(Title, Session["username"].ToString(), Session["userclass"].ToString()))
                {
                    Response.Write("<script>alert('缺少访问权限 ！（请联系管理员）');</script>");
                    Response.Write("<script>history.go(-1);</script>");
                    Response.End();
                }
            }
        }

        protected void LinkButton1_Click(object sender, EventArgs e)
        {
            string FileName;
            string filepath = Server.MapPath("DownLoad_3Q5173BM3/") + "人力资源管理举例设计帮助.CHM";
            FileInfo File = new FileInfo(filepath);
            // A missing file produces no download, and the page simply renders again.
            if (File.Exists)
            {
                FileName = File.Name;
                //对IE,FF浏览器下载时文件名进行判断
                string ua = (Request.ServerVariables["http_user_agent"] ?? "").ToLower();
                if (ua.IndexOf("firefox") >= 0)
                {
                    // Firefox gets the name as a MIME encoded word declaring GB2312 with B
                    // (Base64) encoding, built by the Base64 helper.
                    Base64 se = new Base64();
                    FileName = "=?GB2312?B?" + se.ToBase64(FileName) + "?=";
                    Response.AddHeader("content-type", "application/x-msdownload");
                }
                else if (ua.IndexOf("safari") >= 0 && ua.IndexOf(" version/") >= 0)  //解决Safari 浏览器的下载问题(设置Response.AddHeader后下载的文件会错误),Safari 为UrlEncode无法处理空格造成的
                {
                    Response.AddHeader("content-type", "application/octet-stream");
                }
                else
                {
                    // Other browsers get UTF-8 percent-encoding; UrlEncode writes spaces as "+",
                    // which are turned back into spaces. Chrome's user agent contains "safari" but
                    // not " version/", so it lands here.
                    FileName = System.Web.HttpUtility.UrlEncode(FileName, System.Text.Encoding.UTF8);
                    FileName = FileName.Replace("+", " ");
                    Response.AddHeader("content-type", "application/x-msdownload");
                }
                // The whole file is read into one array so Content-Length can be sent before the
                // bytes.
                FileStream fStream = new FileStream(Server.MapPath("DownLoad_3Q5173BM3/") + File.Name, FileMode.Open, FileAccess.Read, FileShare.Read);
                byte[] bytes = new byte[(int)fStream.Length];
                fStream.Read(bytes, 0, bytes.Length);
                fStream.Close();
                Response.Charset = "UTF-8";
                Response.AddHeader("content-type", "application/x-msdownload");
                Response.AddHeader("Content-Disposition", "attachment;filename=" + FileName);
                Response.AddHeader("Content-Length", bytes.Length.ToString());
                Response.BinaryWrite(bytes);
                Response.Flush();
                Response.Clear();
                // Response.End stops the page so no page markup is appended to the file.
                Response.End();
            }

        }
    }
}
