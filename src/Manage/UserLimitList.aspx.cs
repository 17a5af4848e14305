/*
 * Lets a logged-in 超级用户 view and replace the module permissions held in 系统_权限 for one user name.
 * On load it reads that user's rows, naming the user by the UserName query value or else by
 * TextBox1. It sorts them by 模块名称 so isChecked can tick the matching checkboxes in the markup.
 * Button3_Click removes all of the user's rows and stores one row per posted check value, stamped
 * with the granting user and the current time, and puts the outcome text into 信息提示.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace 人力资源管理
{
    public class UserLimitList : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected TextBox TextBox1;
        protected Button Button1;
        protected Button Button2;
        protected Button Button3;
        protected HiddenField 信息提示;

        public UserLimitList_表 权限表 = new UserLimitList_表();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["login"] == null || Session["login"].ToString() != "true") //检查是否登录
            {
                Response.Write("<script>top.location.href='../Default.aspx';</script>");
                Response.End();
            }
            else
            {
                if (Session["userclass"] == null || Session["userclass"].ToString().Trim() != "超级用户")
                {
                    Response.Write("<script>alert('缺少访问权限 ！（只有超级用户才能使用此功能）');</script>");
                    Response.Write("<script>history.go(-1);</script>");
                    Response.End();
                }
                else
                {
                    if (string.IsNullOrEmpty(Request.QueryString["UserName"]))
                    { 权限表.查询("select * from 系统_权限 where 系统标识='RK_3Q516YHW2' and 用户名称='" + TextBox1.Text.Replace("'", "''") + "'"); }
                    else
                    {
                        TextBox1.Text = Request.QueryString["UserName"];
                        // The name is URL-decoded, null is turned into an empty string, and each
                        // single quote is doubled before it goes into the SQL literal, so O'K is
                        // queried as 'O''K'.
                        权限表.查询("select * from 系统_权限 where 系统标识='RK_3Q516YHW2' and 用户名称='" + (System.Web.HttpUtility.UrlDecode(Request.QueryString["UserName"]) ?? "").Replace("'", "''") + "'");
                    }
                    // isChecked calls DefaultView.Find, which matches against this sort column, so
                    // the sort has to be in place before rendering.
                    权限表.DefaultView.Sort="模块名称 ASC";
                    信息提示.Value = "";
                }
            }
        }

        /// <summary>
        /// Gives "checked" for a module found among the loaded rows and an empty string otherwise,
        /// for direct output inside a checkbox tag.
        /// </summary>
        public string isChecked(string modName)
        {
            if (权限表.DefaultView.Count > 0)
            {
                if (权限表.DefaultView.Find(modName) >= 0)
                { return "checked"; }
            }
            return ""; 
        }

        protected void Button3_Click(object sender, EventArgs e)
        {
            if (TextBox1.Text == "")
            { 信息提示.Value="请选择一个用户 ！"; }
            else
            {
                // Removing the old rows first makes the save below a full replacement of the
                // user's permissions.
                权限表.删除("delete from 系统_权限 where 系统标识='RK_3Q516YHW2' and 用户名称='" + TextBox1.Text.Replace("'", "''") + "'");
                权限表.打开("select * from 系统_权限 where 系统标识='RK_3Q516YHW2' and 用户名称='" + TextBox1.Text.Replace("'", "''") + "'");
                权限表.Clear();
                // No ticked boxes means GetValues returns null, so after the delete the user keeps
                // no permission rows.
                if (Request.Form.GetValues("check") != null)
                {
                    for (int i = 0; i < Request.Form.GetValues("check").Length; i++)
                    {
                        DataRow dr=权限表.NewRow();
                        dr["模块名称"] = Request.Form.GetValues("check")[i].Trim();
                        dr["用户名称"] = TextBox1.Text;
                        dr["授权人"] = Session["UserName"];
                        dr["授权时间"] = System.DateTime.Now;
                        dr["系统标识"] = "RK_3Q516YHW2";
                        权限表.Rows.Add(dr);
                    }
                }
                // Only a -1 from 保存 is treated as failure.
                if (权限表.保存() == -1)
                { 信息提示.Value = TextBox1.Text + "的用户权限未能保存 ！"; }
                else
                { 信息提示.Value = TextBox1.Text + "的用户权限已经保存 ！"; }
            }
        }        
    }
}
