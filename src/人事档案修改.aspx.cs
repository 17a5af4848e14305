/*
 * Serves a web page for editing staff records one at a time, filtered by department. Page_Load
 * checks the login and the access right, then on the first request fills the department list,
 * restores the last chosen department from a cookie and opens page 0 of the matching rows. The 页码
 * value carries the page number between postbacks: each navigation handler writes it, sets
 * 主表.page, calls openDataTable, then calls display or clear and enables or disables the navigation
 * buttons. Button2 reloads the shown record by 编号, copies the form into it and saves only if every
 * field converted. Button3 deletes the shown record and Button10 opens a report window for it.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.IO;
using System.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace 人力资源管理
{
  public partial class  人事档案修改 : System.Web.UI.Page
{   
	/// <summary>
	/// Every handler sets 主表.page, calls openDataTable, then reads 主表.Rows and 主表.pageCount; only
	/// Rows[0] is ever put on the form.
	/// </summary>
	public 人事档案修改_表 主表 = new 人事档案修改_表();
    /// <summary>
    /// m is refilled from Session on each authorised load, so its values live only for the current
    /// request.
    /// </summary>
    public memvar m; public struct memvar
    {
         public		string	部门名称	 ;
         public		string	部门编码	 ;
         public		string	用户名称	 ;
         public		string	用户编码	 ;
         public		string	用户级别	 ;
         public		string	用户说明	 ;
         public		string	年			 ;
         public		string	月			 ;
         public		string	日			 ;
         public		string	当前日期	 ;
         public		string	部门		 ;
    };
//**************************************

  public string tableName;

//************   变量模块 ***************         

   // 部门按用户存于Session，供报表页读取
   public static string 部门 { get { return (string)HttpContext.Current.Session["人事档案修改_部门"]; } set { HttpContext.Current.Session["人事档案修改_部门"] = value; } }
      
//************   事件模块 ***************         


protected void Page_Load(object sender, EventArgs e)
{
   // A missing login flag, or any value other than "true", sends the whole browser window back to
   // Default.aspx, not just the current frame.
   if (Session["login"] == null || Session["login"].ToString()!="true")
      {   Response.Write("<script>top.location.href='Default.aspx';</script>");
	      // Response.End stops the request here, so nothing below runs for an unauthenticated
	      // user.
	      Response.End(); 
      }	
   else
	   if (! 系统.权限检查(this.Title , Session["username"].ToString(),Session["userclass"].ToString()))
	      {
          // When the access check on this page's Title, user name and user class returns false,
          // the user sees an alert and the browser steps back one page.
          Response.Write("<script>alert('缺少访问权限 ！（请联系管理员）');</script>");
          Response.Write("<script>history.go(-1);</script>");
	      Response.End(); 
          }
   else
	{
	 // Runs only after both checks have passed.
	 Session["pageTitle"] =this.Title ;               
     信息提示.Value = "";
   //****************************
     m.部门名称 = Session["sectionname"].ToString();
     // These Session values must be present once login is "true"; a missing one makes ToString
     // throw here.
     m.部门编码 = Session["sectionnumb"].ToString();
     m.用户名称 = Session["username"].ToString();
     m.用户编码 = Session["usernumb"].ToString();
     m.用户级别 = Session["userclass"].ToString();
     m.用户说明 = Session["usercomment"].ToString();
     // Year is padded to four digits, month and day to two, so month 3 becomes "03" and 当前日期 reads
     // yyyy.MM.dd.
     m.年=DateTime.Now.Year.ToString("D4");
     m.月=DateTime.Now.Month.ToString("D2");
     m.日=DateTime.Now.Day.ToString("D2");
     m.当前日期 = m.年 + "." + m.月 + "." + m.日;
  //******************************
     tableName="人事档案";
     // Button10 opens the report in a new window, so it is hidden when the browser capabilities
     // report a mobile device.
     if (Request.Browser.IsMobileDevice)
     {
       Button10.Visible = false;
     }
//******************************
  if (页码.Value == "")
  {
    // An empty 页码 marks the first request; the list is bound from the distinct 部门 values before
    // anything reads S_部门.Text.
    SqlDataSource1.SelectCommand = "SELECT 部门 FROM 人事档案 GROUP BY 人事档案.部门";

    S_部门.DataBind();
    if (Request.Cookies["RSDAXG_BM"] != null)
    {
      // The cookie value was URL-encoded when it was written, so it is decoded and trimmed before
      // use.
      string cookie = HttpUtility.UrlDecode(Request.Cookies["RSDAXG_BM"].Value).Trim();
      try
      {
        // Button1 stores the selected index, so a numeric cookie is applied directly; non-numeric
        // text makes Convert.ToInt16 throw, and the catch then looks for an item with that text,
        // leaving the selection alone if none matches.
        S_部门.SelectedIndex = Convert.ToInt16(cookie);
      }
      catch
      {
        for (int i = 0; i < S_部门.Items.Count; i++)
        {
          if (S_部门.Items[i].Text.Trim() == cookie)
          {
            S_部门.SelectedIndex = i;
            break;
          }
        }
      }
    }
  }

     if (!this.IsPostBack)
			{
			 // The record key box is made read-only on the first request, because Button2 and
			 // Button3 use its text to find the record.
			 _编号.Attributes.Add("readonly","true");
			}
//*************************
  if (页码.Value == "")
      {
        // The visit is logged once, on the first request only, not on every postback.
        系统.系统日志(Session["username"].ToString(), "人事档案修改");
         // Page 0 is set before opening so the first view starts at the first page.
         页码.Value = "0";
         // Must follow the cookie restore above, because openDataTable filters on S_部门.Text.
         openDataTable();
         if (主表.pageCount>1)
			      {
				      // The view starts at page 0, so only next and last need enabling when there
				      // is more than one page.
				      Button6.Enabled=true;
				      Button7.Enabled=true;
			      }	
         if (主表.Rows.Count > 0)
            {  
              display();
            }      
      }
//*************************
 部门 = S_部门.Text ;
 // Copied into m as well, so m.部门 matches the department stored in Session.
 m.部门 = S_部门.Text ;
 // Page_Load runs before postback click handlers, so every handler starts with an empty message.
 信息提示.Value = "";
	}
}

//*****************************************
//*****************************************
protected void display()
{
 // Only Rows[0] is shown, and it is read without a guard, so callers check Rows.Count before
 // calling.
 _编号.Text =主表.Rows[0]["编号"].ToString().Trim();
 _部门.Text =主表.Rows[0]["部门"].ToString().Trim();
 _姓名.Text =主表.Rows[0]["姓名"].ToString().Trim();
 _身份证.Text =主表.Rows[0]["身份证"].ToString().Trim();
 // A null or blank 性别 clears both radio buttons.
 if (主表.Rows[0]["性别"]==DBNull.Value || 主表.Rows[0]["性别"].ToString().Trim()=="" )
    {
      RadioButton1.Checked = false;
      RadioButton2.Checked = false;
    }
 else
    {
     // A value other than 男 or 女 leaves both radio buttons as they already were.
     if (主表.Rows[0]["性别"].ToString().Trim()=="男")
        { 
         RadioButton1.Checked = true;
         RadioButton2.Checked = false;
        }

     if (主表.Rows[0]["性别"].ToString().Trim()=="女")
        {
         RadioButton1.Checked = false;
         RadioButton2.Checked = true;
        }
    }

// Dates are shown as yyyy.MM.dd; a null date gives an empty box.
if (主表.Rows[0]["出生日期"] != DBNull.Value )
   {_出生日期.Text=((DateTime)(主表.Rows[0]["出生日期"])).ToString("yyyy.MM.dd");
   }
else
   { _出生日期.Text="" ;
   }
 _民族.Text =主表.Rows[0]["民族"].ToString().Trim();
 // Numeric columns use plain ToString, so a DBNull value shows as an empty box.
 _年龄.Text =主表.Rows[0]["年龄"].ToString();
 if (主表.Rows[0]["婚否"] != DBNull.Value)
    {
     // 婚否 is cast to Boolean, so the column must hold a bit value; a null counts as unchecked.
     if ((Boolean) 主表.Rows[0]["婚否"] == true)
        {
          _婚否.Checked = true;
        }
     else
        {
         _婚否.Checked = false;
        }
    }
 else
    {
         _婚否.Checked = false;
    }
 _学历.Text =主表.Rows[0]["学历"].ToString().Trim();
 _毕业学校.Text =主表.Rows[0]["毕业学校"].ToString().Trim();
 _所学专业.Text =主表.Rows[0]["所学专业"].ToString().Trim();
 _职称.Text =主表.Rows[0]["职称"].ToString().Trim();
 _外语.Text =主表.Rows[0]["外语"].ToString().Trim();
 _工龄.Text =主表.Rows[0]["工龄"].ToString();
 _通讯地址.Text =主表.Rows[0]["通讯地址"].ToString().Trim();
 _电话.Text =主表.Rows[0]["电话"].ToString().Trim();
 _电子邮件.Text =主表.Rows[0]["电子邮件"].ToString().Trim();
if (主表.Rows[0]["工作日期"] != DBNull.Value )
   {_工作日期.Text=((DateTime)(主表.Rows[0]["工作日期"])).ToString("yyyy.MM.dd");
   }
else
   { _工作日期.Text="" ;
   }
 _基本工资.Text =主表.Rows[0]["基本工资"].ToString();
 _岗位津贴.Text =主表.Rows[0]["岗位津贴"].ToString();
 _职务津贴.Text =主表.Rows[0]["职务津贴"].ToString();
 _工龄工资.Text =主表.Rows[0]["工龄工资"].ToString();
 _交通费.Text =主表.Rows[0]["交通费"].ToString();
 _工资合计.Text =主表.Rows[0]["工资合计"].ToString();
 _备注.Text =主表.Rows[0]["备注"].ToString().Trim();
 _录入人.Text =主表.Rows[0]["录入人"].ToString().Trim();
if (主表.Rows[0]["录入日期"] != DBNull.Value )
   {_录入日期.Text=((DateTime)(主表.Rows[0]["录入日期"])).ToString("yyyy.MM.dd");
   }
else
   { _录入日期.Text="" ;
   }
//****************************
 if ( 主表.Rows.Count > 0 )  
    {
      // Stores the key of the shown record in Session for other pages.
      Session["keyValue"] = 主表.Rows[0]["编号"].ToString();
    }
 else
    {
      Session["keyValue"] = "";
    }
}
//*****************************************
//*****************************************
protected void clear()
{
 // Empties every field that display fills; used when the current page returns no rows.
 _编号.Text  ="";
 _部门.Text  ="";
 _姓名.Text  ="";
 _身份证.Text  ="";
 RadioButton1.Checked = false ;
 RadioButton2.Checked = false;
 _出生日期.Text = "";
 _民族.Text  ="";
 _年龄.Text  ="";
 _婚否.Checked   =false;
 _学历.Text  ="";
 _毕业学校.Text  ="";
 _所学专业.Text  ="";
 _职称.Text  ="";
 _外语.Text  ="";
 _工龄.Text  ="";
 _通讯地址.Text  ="";
 _电话.Text  ="";
 _电子邮件.Text  ="";
 _工作日期.Text = "";
 _基本工资.Text  ="";
 _岗位津贴.Text  ="";
 _职务津贴.Text  ="";
 _工龄工资.Text  ="";
 _交通费.Text  ="";
 _工资合计.Text  ="";
 _备注.Text  ="";
 _录入人.Text  ="";
 _录入日期.Text = "";
}
//*******************************
protected int openDataTable()
{ 
 // Single quotes in the department name are doubled so they stay inside the SQL literal, e.g.
 // O'Neil becomes O''Neil.
 string cmdText="SELECT * FROM 人事档案 WHERE 部门='"+S_部门.Text.Replace("'", "''")+"'";
 // c is the value returned by 打开, passed back to the caller.
 int c=主表.打开(cmdText);
 // Callers still read Rows and pageCount after 关闭 returns, so the loaded rows stay usable after
 // this call.
 主表.关闭();
 return c;
}
//*******************************
public string 加密(string cText)
  {
    cText = 系统.加密(cText);
    // Every "+" in the result becomes "_", e.g. "a+b" becomes "a_b".
    return cText.Replace("+", "_");
  }
//*****************************************
protected void Button1_Click(object sender, EventArgs e)
{ 
 // Querying always restarts at page 0 of the newly selected department.
 页码.Value="0";
 主表.page=0;
 openDataTable() ;
 // On page 0 there is no first or previous page to go to.
 Button4.Enabled=false;
			Button5.Enabled=false;
			if (主表.pageCount>1)
			{
				Button6.Enabled=true;
				Button7.Enabled=true;
			}
      else
			{
				Button6.Enabled=false;
				Button7.Enabled=false;
			}
      // The selected index, not the text, is stored; Page_Load tries it as a number first.
      Response.Cookies["RSDAXG_BM"].Value = HttpUtility.UrlEncode(S_部门.SelectedIndex.ToString());
      // The cookie is kept for a year, so the department choice survives new sessions.
      Response.Cookies["RSDAXG_BM"].Expires = DateTime.Now.AddYears(1);
      if (主表.Rows.Count < 1)
         {
           clear();
          }
      else
	     {
		  display();
		 }
 

信息提示.Value = "";
}   
//*****************************************
protected void Button2_Click(object sender, EventArgs e)
{  

  // A separate table object loads the record named by the read-only 编号 box, so the save targets
  // that record and 主表 keeps the current page.
  人事档案修改_表  修改表=new 人事档案修改_表();
 string tableCmd="SELECT *  FROM 人事档案 WHERE 编号='"+_编号.Text.Replace("'", "''")+"'";
 信息提示.Value = "";
 // A return of -1 from 打开 is treated as a failed load, and nothing is changed.
 if (修改表.打开(tableCmd) ==-1 ) 
    {
      信息提示.Value="数据提交失败 ！" ;
      return;
    }
 // No match means no record is on display, so the user is asked to query first.
 if (修改表.Rows.Count<1)
    {
      信息提示.Value="请点击\"查询\"按钮，找到需要修改的数据 ！";
      return;
    }
 // Each field below follows one pattern: an empty box writes DBNull, otherwise the text or its
 // converted value is written; a failure appends the field name, the message and a literal
 // backslash-n pair to 信息提示 and moves on.
 DataRow row=修改表.Rows[0];
 //********************
  try
    { if (_部门.Text.ToString()=="")
        {
          row["部门"]=DBNull.Value;
        }	
     else
        {
         row["部门"]=_部门.Text.ToString();
        } 
    }
 catch( Exception tableErr )
        {
         信息提示.Value += "部门: " + tableErr.Message.ToString() + "\\n";
        }
//********************
  try
    { if (_姓名.Text.ToString()=="")
        {
          row["姓名"]=DBNull.Value;
        }	
     else
        {
         row["姓名"]=_姓名.Text.ToString();
        } 
    }
 catch( Exception tableErr )
        {
         信息提示.Value += "姓名: " + tableErr.Message.ToString() + "\\n";
        }
//********************
  try
    { if (_身份证.Text.ToString()=="")
        {
          row["身份证"]=DBNull.Value;
        }	
     else
        {
         row["身份证"]=_身份证.Text.ToString();
        } 
    }
 catch( Exception tableErr )
        {
         信息提示.Value += "身份证: " + tableErr.Message.ToString() + "\\n";
        }
    // If neither radio button is checked, 性别 keeps its stored value.
    if (RadioButton1.Checked == true)
        {
          row["性别"] = "男";
        }
    if (RadioButton2.Checked == true)
        {
          row["性别"] = "女";
        }
//********************
  try
    { if (_出生日期.Text.ToString()=="")
        {
          row["出生日期"]=DBNull.Value;
        }	
     else
        {
         // The text is parsed with Convert.ToDateTime under the server culture; text that cannot
         // be parsed adds an error and so blocks the save.
         row["出生日期"]=Convert.ToDateTime(_出生日期.Text);
        } 
    }
 catch( Exception tableErr )
        {
         信息提示.Value += "出生日期: " + tableErr.Message.ToString() + "\\n";
        }
//********************
  try
    { if (_民族.Text.ToString()=="")
        {
          row["民族"]=DBNull.Value;
        }	
     else
        {
         row["民族"]=_民族.Text.ToString();
        } 
    }
 catch( Exception tableErr )
        {
         信息提示.Value += "民族: " + tableErr.Message.ToString() + "\\n";
        }
//********************
  try
    { if (_年龄.Text.ToString()=="")
        {
          row["年龄"]=DBNull.Value;
        }	
     else
        {
         row["年龄"]=Convert.ToDouble(_年龄.Text);
        } 
    }
 catch( Exception tableErr )
        {
         信息提示.Value += "年龄: " + tableErr.Message.ToString() + "\\n";
        }
     // The check box is stored as 1 or 0, never as null.
     if (_婚否.Checked == true)
        {
          row["婚否"] =1 ;
        }
     else
        {
         row["婚否"] = 0 ;
        }
//********************
  try
    { if (_学历.Text.ToString()=="")
        {
          row["学历"]=DBNull.Value;
        }	
     else
        {
         row["学历"]=_学历.Text.ToString();
        } 
    }
 catch( Exception tableErr )
        {
         信息提示.Value += "学历: " + tableErr.Message.ToString() + "\\n";
        }
//********************
  try
    { if (_毕业学校.Text.ToString()=="")
        {
          row["毕业学校"]=DBNull.Value;
        }	
     else
        {
         row["毕业学校"]=_毕业学校.Text.ToString();
        } 
    }
 catch( Exception tableErr )
        {
         信息提示.Value += "毕业学校: " + tableErr.Message.ToString() + "\\n";
        }
//********************
  try
    { if (_所学专业.Text.ToString()=="")
        {
          row["所学专业"]=DBNull.Value;
        }	
     else
        {
         row["所学专业"]=_所学专业.Text.ToString();
        } 
    }
 catch( Exception tableErr )
        {
         信息提示.Value += "所学专业: " + tableErr.Message.ToString() + "\\n";
        }
//********************
  try
    { if (_职称.Text.ToString()=="")
        {
          row["职称"]=DBNull.Value;
        }	
     else
        {
         row["职称"]=_职称.Text.ToString();
        } 
    }
 catch( Exception tableErr )
        {
         信息提示.Value += "职称: " + tableErr.Message.ToString() + "\\n";
        }
//********************
  try
    { if (_外语.Text.ToString()=="")
        {
          row["外语"]=DBNull.Value;
        }	
     else
        {
         row["外语"]=_外语.Text.ToString();
        } 
    }
 catch( Exception tableErr )
        {
         信息提示.Value += "外语: " + tableErr.Message.ToString() + "\\n";
        }
//********************
  try
    { if (_工龄.Text.ToString()=="")
        {
          row["工龄"]=DBNull.Value;
        }	
     else
        {
         row["工龄"]=Convert.ToDouble(_工龄.Text);
        } 
    }
 catch( Exception tableErr )
        {
         信息提示.Value += "工龄: " + tableErr.Message.ToString() + "\\n";
        }
//********************
  try
    { if (_通讯地址.Text.ToString()=="")
        {
          row["通讯地址"]=DBNull.Value;
        }	
     else
        {
         row["通讯地址"]=_通讯地址.Text.ToString();
        } 
    }
 catch( Exception tableErr )
        {
         信息提示.Value += "通讯地址: " + tableErr.Message.ToString() + "\\n";
        }
//********************
  try
    { if (_电话.Text.ToString()=="")
        {
          row["电话"]=DBNull.Value;
        }	
     else
        {
         row["电话"]=_电话.Text.ToString();
        } 
    }
 catch( Exception tableErr )
        {
         信息提示.Value += "电话: " + tableErr.Message.ToString() + "\\n";
        }
//********************
  try
    { if (_电子邮件.Text.ToString()=="")
        {
          row["电子邮件"]=DBNull.Value;
        }	
     else
        {
         row["电子邮件"]=_电子邮件.Text.ToString();
        } 
    }
 catch( Exception tableErr )
        {
         信息提示.Value += "电子邮件: " + tableErr.Message.ToString() + "\\n";
        }
//********************
  try
    { if (_工作日期.Text.ToString()=="")
        {
          row["工作日期"]=DBNull.Value;
        }	
     else
        {
         row["工作日期"]=Convert.ToDateTime(_工作日期.Text);
        } 
    }
 catch( Exception tableErr )
        {
         信息提示.Value += "工作日期: " + tableErr.Message.ToString() + "\\n";
        }
//********************
  try
    { if (_基本工资.Text.ToString()=="")
        {
          row["基本工资"]=DBNull.Value;
        }	
     else
        {
         row["基本工资"]=Convert.ToDouble(_基本工资.Text);
        } 
    }
 catch( Exception tableErr )
        {
         信息提示.Value += "基本工资: " + tableErr.Message.ToString() + "\\n";
        }
//********************
  try
    { if (_岗位津贴.Text.ToString()=="")
        {
          row["岗位津贴"]=DBNull.Value;
        }	
     else
        {
         row["岗位津贴"]=Convert.ToDouble(_岗位津贴.Text);
        } 
    }
 catch( Exception tableErr )
        {
         信息提示.Value += "岗位津贴: " + tableErr.Message.ToString() + "\\n";
        }
//********************
  try
    { if (_职务津贴.Text.ToString()=="")
        {
          row["职务津贴"]=DBNull.Value;
        }	
     else
        {
         row["职务津贴"]=Convert.ToDouble(_职务津贴.Text);
        } 
    }
 catch( Exception tableErr )
        {
         信息提示.Value += "职务津贴: " + tableErr.Message.ToString() + "\\n";
        }
//********************
  try
    { if (_工龄工资.Text.ToString()=="")
        {
          row["工龄工资"]=DBNull.Value;
        }	
     else
        {
         row["工龄工资"]=Convert.ToDouble(_工龄工资.Text);
        } 
    }
 catch( Exception tableErr )
        {
         信息提示.Value += "工龄工资: " + tableErr.Message.ToString() + "\\n";
        }
//********************
  try
    { if (_交通费.Text.ToString()=="")
        {
          row["交通费"]=DBNull.Value;
        }	
     else
        {
         row["交通费"]=Convert.ToDouble(_交通费.Text);
        } 
    }
 catch( Exception tableErr )
        {
         信息提示.Value += "交通费: " + tableErr.Message.ToString() + "\\n";
        }
//********************
  try
    { if (_工资合计.Text.ToString()=="")
        {
          row["工资合计"]=DBNull.Value;
        }	
     else
        {
         row["工资合计"]=Convert.ToDouble(_工资合计.Text);
        } 
    }
 catch( Exception tableErr )
        {
         信息提示.Value += "工资合计: " + tableErr.Message.ToString() + "\\n";
        }
//********************
  try
    { if (_备注.Text.ToString()=="")
        {
          row["备注"]=DBNull.Value;
        }	
     else
        {
         row["备注"]=_备注.Text.ToString();
        } 
    }
 catch( Exception tableErr )
        {
         信息提示.Value += "备注: " + tableErr.Message.ToString() + "\\n";
        }
//********************
  try
    { if (_录入人.Text.ToString()=="")
        {
          row["录入人"]=DBNull.Value;
        }	
     else
        {
         row["录入人"]=_录入人.Text.ToString();
        } 
    }
 catch( Exception tableErr )
        {
         信息提示.Value += "录入人: " + tableErr.Message.ToString() + "\\n";
        }
//********************
  try
    { if (_录入日期.Text.ToString()=="")
        {
          row["录入日期"]=DBNull.Value;
        }	
     else
        {
         row["录入日期"]=Convert.ToDateTime(_录入日期.Text);
        } 
    }
 catch( Exception tableErr )
        {
         信息提示.Value += "录入日期: " + tableErr.Message.ToString() + "\\n";
        }
            // A newly uploaded file replaces the stored photo with all of its bytes.
            if (_照片1.HasFile)
                {
                    try
                    {
                        BinaryReader reader = new BinaryReader(this._照片1.FileContent);
                        row["照片1"] = reader.ReadBytes((int)this._照片1.FileContent.Length);
                    }
                    catch (Exception tableErr)
                    {
                        信息提示.Value += "照片1: " + tableErr.Message.ToString() + "\\n";
                    }
                }
            else
                {
                    // With no upload, the column is cleared only when the marker reads 已删除; the
                    // marker is reset so it does not apply to the next save.
                    if (H_照片1.Value == "已删除")
                    {
                        H_照片1.Value = "";
                        try
                        {
                            row["照片1"] = DBNull.Value;
                        }
                        catch (Exception tableErr)
                        {
                            信息提示.Value += "照片1: " + tableErr.Message.ToString() + "\\n";
                        }
                    }
                }
            if (_照片2.HasFile)
                {
                    try
                    {
                        BinaryReader reader = new BinaryReader(this._照片2.FileContent);
                        row["照片2"] = reader.ReadBytes((int)this._照片2.FileContent.Length);
                    }
                    catch (Exception tableErr)
                    {
                        信息提示.Value += "照片2: " + tableErr.Message.ToString() + "\\n";
                    }
                }
            else
                {
                    if (H_照片2.Value == "已删除")
                    {
                        H_照片2.Value = "";
                        try
                        {
                            row["照片2"] = DBNull.Value;
                        }
                        catch (Exception tableErr)
                        {
                            信息提示.Value += "照片2: " + tableErr.Message.ToString() + "\\n";
                        }
                    }
                }

 //*********** 保存数据到数据库***********
     if (信息提示.Value == "")
        {
           // A -1 from 保存 shows 修改表.sqlError in place of the success text.
           if (修改表.保存()==-1)
              {
                信息提示.Value = 修改表.sqlError ;
              }
           else
              {
                信息提示.Value="数据提交成功 ！";
              }
        }

 修改表.关闭();
 // The current page is reloaded so the form shows the values just stored.
 主表.page=Convert.ToInt16(页码.Value);
 openDataTable();       
 if( 主表.Rows.Count<1)
    {  
      clear();
    }
 else
    {  
      display();
	}		 

}
//***************************************************************
protected void Button3_Click(object sender, EventArgs e)
{ 
 // Deletes by the key in the read-only box; quotes are doubled the same way as in openDataTable.
 string cmdText="DELETE FROM 人事档案 WHERE 编号='"+_编号.Text.Replace("'", "''")+"'";
 主表.删除(cmdText);
 // The same page is reopened first, since deleting may leave it empty.
 主表.page=Convert.ToInt16(页码.Value);
 openDataTable();       
 // If the page number now lies past the end, it moves to the last page: 页码 3 with pageCount 3
 // means valid pages 0 to 2, so 页码 becomes "2" and the page is reopened. With no pages left, 页码
 // stays as it was.
 if (Convert.ToInt16(页码.Value)>=主表.pageCount && 主表.pageCount>0)
     {
     页码.Value=(主表.pageCount-1).ToString();
     主表.page=Convert.ToInt16(页码.Value);
     openDataTable();
     }
 // Fewer than two pages leaves nowhere to move, so all four navigation buttons are disabled.
 if (主表.pageCount<2)
     {
			  Button4.Enabled=false;
			  Button5.Enabled=false;
			  Button6.Enabled=false;
			  Button7.Enabled=false;
     } 
 // On the last page next and last are disabled, e.g. pageCount 3 with 页码 "2".
 if (主表.pageCount==(Convert.ToInt16(页码.Value)+1))
    {
				Button6.Enabled=false;
				Button7.Enabled=false;
    }
 if (主表.Rows.Count<1)
    {  clear();
    }
 else
    {  display();
	}		   
}
//*****************************************
protected void Button4_Click(object sender, EventArgs e)
{ 
   // Same reset as a new query, without touching the cookie.
   页码.Value="0";
   主表.page=0;
   openDataTable() ;
   Button4.Enabled=false;
			Button5.Enabled=false;
			if (主表.pageCount>1)
			{
				Button6.Enabled=true;
				Button7.Enabled=true;
			}
      else
			{
				Button6.Enabled=false;
				Button7.Enabled=false;
			}
   if (主表.Rows.Count<1)
      {  clear();
      }
   else
	  {  display();
		 }		 
}
//*********************************************
//*****************************************
protected void Button5_Click(object sender, EventArgs e)
{ 
 // Steps back one page without going below 0: "2" becomes "1", "0" stays "0".
 if (Convert.ToInt16(页码.Value)>0)
     {
     页码.Value=(Convert.ToInt16(页码.Value)-1).ToString();
     }
 else
     {
     页码.Value="0";
     }
 主表.page=Convert.ToInt16(页码.Value);
 openDataTable();      
 // On page 0 first and previous are disabled.
 if (!(Convert.ToInt16(页码.Value)>0))
     {
			  Button4.Enabled=false;
			  Button5.Enabled=false;
     } 
 // Moving back always leaves a later page when there is more than one page, so next and last are
 // enabled.
 if (主表.pageCount>1)
     {
				Button6.Enabled=true;
				Button7.Enabled=true;
     } 
 if (主表.Rows.Count<1)
        {  clear();
        }
 else
	    {  display();
		  }		   
}
//*****************************************
protected void Button6_Click(object sender, EventArgs e)
{ 
 // No upper bound is applied here; next and last are disabled once the last page is reached.
 页码.Value=(Convert.ToInt16(页码.Value)+1).ToString();
 主表.page=Convert.ToInt16(页码.Value);
 openDataTable();     
 // After moving forward there is an earlier page to return to, so first and previous are enabled.
 if (主表.pageCount>1)
     {
				Button4.Enabled=true;
				Button5.Enabled=true;
     }
 // With pageCount 4, going from page 2 to page 3 makes 3 < 3 false, so next and last are disabled.
 if (!(Convert.ToInt16(页码.Value)<主表.pageCount-1))
     {
				Button6.Enabled=false;
				Button7.Enabled=false;
     }
 if (主表.Rows.Count<1)
     {  clear();
     }
 else
	 {  display();
		}		   
}
//*****************************************
protected void Button7_Click(object sender, EventArgs e)
{ 
 // Sets 主表.page to -1 before opening, instead of a page number.
 主表.page=-1;
 openDataTable();

 if (主表.pageCount>1)
     {
				Button4.Enabled=true;
				Button5.Enabled=true;
     }
    Button6.Enabled=false;
    Button7.Enabled=false;

 // 页码 is copied from 主表.page after opening, not set to -1, so later handlers step from the page
 // the open left in 主表.page.
 页码.Value=主表.page.ToString();

 if (主表.Rows.Count<1)
    {  
       clear();
    }
 else
	{  
      display();
	  }		   
}

protected void Button10_Click(object sender, EventArgs e)
    {
      // Nothing happens if 页码 is still empty, i.e. before the first load has set it.
      if (页码.Value != "")
         {
          主表.page = Convert.ToInt16(页码.Value);
          openDataTable();
          if (主表.Rows.Count < 1)
             {
               clear();
             }
          else
             {
               // The key is taken from the posted text box before display rewrites it, so the
               // report gets the record the user was viewing.
               Session["KeyValue"] = _编号.Text.Trim();  // 传递必要的参数
               // The script runs when the reply loads and opens the report page in a new window;
               // the report reads the department and key from Session.
               ClientScript.RegisterStartupScript(this.GetType(), "Report_42G13KBM3", "<script language=\"javascript\">window.open(\"人事档案修改_rpt.aspx\"); </script>");
               display();
            }
         }
    }
    
}
}
