/*
 * Page that lets the user download one fixed .DOC file from the DownLoad_3Q5173BM3 folder after
 * the login and 系统.权限检查 tests pass. LinkButton1_Click reads the whole file into memory and writes
 * it as an attachment, then ends the response. It encodes the file name in one of three ways
 * chosen from the user agent.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using 口令加密;

namespace 人力资源管理
{
    public class 系统功能文档 : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected Button Button1;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["login"] == null || Session["login"].ToString() != "true") //检查是否登录
            {
                Response.Write("<script>top.location.href='Default.aspx';</script>");
                Response.End();
            }
            else if (!系统.权限检查(Title, Session["username"].ToString(), Session["userclass"].ToString()))//检查菜单权限（通过用户的级别判断访问是否有权限）
            {
                Response.Write("<script>alert('缺少访问权限 ！（请联系管理员）');</script>");
                Response.Write("<script>history.go(-1);</script>");
                Response.End();
            }
        }

        protected void LinkButton1_Click(object sender, EventArgs e)
        {
            string name;
            string filePath = Server.MapPath("DownLoad_3Q5173BM3/") + "易维清源代码生成软件功能清单.DOC";
            FileInfo FileInfo = new System.IO.FileInfo(filePath);
            // If the file is missing, nothing is written and the page renders as usual.
            if (FileInfo.Exists)
            {
                name = FileInfo.Name;
                string userAgent = (Request.ServerVariables["http_user_agent"] ?? "").ToLower();
                // The first branch sends the Base64 name in =?GB2312?B?...?= encoded-word form.
                // The second sends the name as is. All other agents get it URL-encoded as UTF-8
                // with plus signs turned back into spaces.
                if (userAgent.IndexOf("firefox") >= 0)//兼容不同浏览器在页面保持名字一致
                {
                    Base64 b64 = new Base64();
                    name = "=?GB2312?B?" + b64.ToBase64(name) + "?=";
                    Response.AddHeader("content-type", "application/x-msdownload");
                }
                else if (userAgent.IndexOf("safari") >= 0 && userAgent.IndexOf(" version/") >= 0)
                {
                    Response.AddHeader("content-type", "application/octet-stream");
                }
                else
                {
                    name = HttpUtility.UrlEncode(name, System.Text.Encoding.UTF8);
                    name = name.Replace("+", " ");
                    Response.AddHeader("content-type", "application/x-msdownload");
                }
                // The path is rebuilt from the folder and FileInfo.Name, which names the same file
                // as filePath.
                FileStream fs = new FileStream(Server.MapPath("DownLoad_3Q5173BM3/") + FileInfo.Name, FileMode.Open, FileAccess.Read, FileShare.Read);
                byte[] bytes = new byte[fs.Length];
                // The byte array is sized from the stream length, so a single Read call is asked
                // for the whole file.
                fs.Read(bytes, 0, bytes.Length);
                fs.Close();
                Response.Charset = "UTF-8";
                Response.AddHeader("content-type", "application/x-msdownload");
                Response.AddHeader("Content-Disposition", "attachment;filename=" + name);
                Response.AddHeader("Content-Length", bytes.Length.ToString());
                Response.BinaryWrite(bytes);
                Response.Flush();
                Response.Clear();
                Response.End();
            }
        }
    }
}
