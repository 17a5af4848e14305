namespace 人力资源管理
{
    public partial class 工资表查询
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Button Button1;
        protected global::System.Web.UI.WebControls.Button Button4;
        protected global::System.Web.UI.WebControls.Button Button5;
        protected global::System.Web.UI.WebControls.Button Button6;
        protected global::System.Web.UI.WebControls.Button Button7;
        protected global::System.Web.UI.WebControls.Button Button8;
        protected global::System.Web.UI.WebControls.Button Button10;
        protected global::System.Web.UI.WebControls.DropDownList 每页行数;
        protected global::System.Web.UI.WebControls.HiddenField 关键字值;
        protected global::System.Web.UI.WebControls.HiddenField 页码;
        protected global::System.Web.UI.WebControls.HiddenField 自动_编码;
        protected global::System.Web.UI.WebControls.HiddenField 信息提示;
        protected global::System.Web.UI.WebControls.DropDownList S_年份;
        protected global::System.Web.UI.WebControls.DropDownList S_月份;
    }
}
