/*
 * Menu page that sends sessions not marked as logged in to the top-level Default.aspx, and sets
 * target to _blank for mobile browsers and _self otherwise for use by the markup. It also empties
 * the session's pageTitle.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace 人力资源管理
{
    public class SubMenu4 : System.Web.UI.Page
    {
        public string target;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["login"] == null || Session["login"].ToString() != "true") //检查是否登录
            {
                Response.Write("<script>top.location.href='../Default.aspx'</script>");
                Response.End();
            }
            else
            {
                if (Request.Browser.IsMobileDevice) //检查是否为手机浏览
                {
                    target = "_blank";
                }
                else
                {
                    target = "_self";
                }
                // The upload and download pages pass Session["pageTitle"] to 系统.权限检查, so it stays
                // empty here until another page sets it.
                Session["pageTitle"] = "";
            }
        }
    }
}
