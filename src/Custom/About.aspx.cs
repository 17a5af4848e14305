/*
 * Reads the requesting browser's user-agent server variable on every load into a public field that
 * the page markup can output.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace 人力资源管理.Custom
{
    public class About : System.Web.UI.Page
    {
        public string userAgent;
        protected void Page_Load(object sender, EventArgs e)
        {
            userAgent = Request.ServerVariables["http_user_agent"];
        }
    }
}
