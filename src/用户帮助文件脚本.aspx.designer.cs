namespace 人力资源管理
{
    public partial class 用户帮助文件脚本
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Button Button1;
    }
}
