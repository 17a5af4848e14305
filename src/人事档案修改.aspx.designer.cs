namespace 人力资源管理
{
    public partial class 人事档案修改
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource1;
        protected global::System.Web.UI.WebControls.DropDownList S_部门;
        protected global::System.Web.UI.WebControls.Button Button1;
        protected global::System.Web.UI.WebControls.Button Button2;
        protected global::System.Web.UI.WebControls.Button Button3;
        protected global::System.Web.UI.WebControls.Button Button4;
        protected global::System.Web.UI.WebControls.Button Button5;
        protected global::System.Web.UI.WebControls.Button Button6;
        protected global::System.Web.UI.WebControls.Button Button7;
        protected global::System.Web.UI.WebControls.Button Button10;
        protected global::System.Web.UI.WebControls.HiddenField 页码;
        protected global::System.Web.UI.WebControls.HiddenField 信息提示;
        protected global::System.Web.UI.WebControls.HiddenField H_照片1;
        protected global::System.Web.UI.WebControls.HiddenField H_照片2;
        protected global::System.Web.UI.WebControls.TextBox _编号;
        protected global::System.Web.UI.WebControls.TextBox _部门;
        protected global::System.Web.UI.WebControls.TextBox _姓名;
        protected global::System.Web.UI.WebControls.TextBox _身份证;
        protected global::System.Web.UI.WebControls.TextBox _出生日期;
        protected global::System.Web.UI.WebControls.TextBox _民族;
        protected global::System.Web.UI.WebControls.TextBox _年龄;
        protected global::System.Web.UI.WebControls.TextBox _学历;
        protected global::System.Web.UI.WebControls.TextBox _毕业学校;
        protected global::System.Web.UI.WebControls.TextBox _所学专业;
        protected global::System.Web.UI.WebControls.TextBox _职称;
        protected global::System.Web.UI.WebControls.TextBox _外语;
        protected global::System.Web.UI.WebControls.TextBox _工龄;
        protected global::System.Web.UI.WebControls.TextBox _通讯地址;
        protected global::System.Web.UI.WebControls.TextBox _电话;
        protected global::System.Web.UI.WebControls.TextBox _电子邮件;
        protected global::System.Web.UI.WebControls.TextBox _工作日期;
        protected global::System.Web.UI.WebControls.TextBox _基本工资;
        protected global::System.Web.UI.WebControls.TextBox _岗位津贴;
        protected global::System.Web.UI.WebControls.TextBox _职务津贴;
        protected global::System.Web.UI.WebControls.TextBox _工龄工资;
        protected global::System.Web.UI.WebControls.TextBox _交通费;
        protected global::System.Web.UI.WebControls.TextBox _工资合计;
        protected global::System.Web.UI.WebControls.TextBox _备注;
        protected global::System.Web.UI.WebControls.TextBox _录入人;
        protected global::System.Web.UI.WebControls.TextBox _录入日期;
        protected global::System.Web.UI.WebControls.RadioButton RadioButton1;
        protected global::System.Web.UI.WebControls.RadioButton RadioButton2;
        protected global::System.Web.UI.WebControls.CheckBox _婚否;
        protected global::System.Web.UI.WebControls.FileUpload _照片1;
        protected global::System.Web.UI.WebControls.FileUpload _照片2;
    }
}
