/*
 * Lets a user browse and edit the 工资表 rows of one chosen year and month, one page at a time. Each
 * request builds a fresh 主表, so Page_Load restores page size and page index from 每页行数 and 页码
 * before any button handler runs, and every handler that shows rows calls openDataTable again.
 * Button2 appends a blank row and sets 系统.isNewRow. save then walks the posted _ID array, updating
 * matched rows and inserting the others, and it reports a duplicate key that Button9 uses to put
 * the rejected row back. Year, month and the query text go into Session for the Excel and report
 * pages.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
namespace 人力资源管理
{
    /// <summary>
    /// 工资表制作 的摘要说明。
    /// </summary>
    public class 工资表制作 : Page
    {
        #region Web 窗体设计器生成的代码
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.Button Button1;
        protected System.Web.UI.WebControls.Button Button2;
        protected System.Web.UI.WebControls.Button Button3;
        protected System.Web.UI.WebControls.Button Button4;
        protected System.Web.UI.WebControls.Button Button5;
        protected System.Web.UI.WebControls.Button Button6;
        protected System.Web.UI.WebControls.Button Button7;
        protected System.Web.UI.WebControls.Button Button8;
        protected System.Web.UI.WebControls.Button Button9;
        protected System.Web.UI.WebControls.Button Button10;
        protected System.Web.UI.WebControls.DropDownList 每页行数;
        /// <summary>
        /// Button3_Click reads the posted value under this name as the ID of the row to delete.
        /// </summary>
        protected System.Web.UI.WebControls.HiddenField 关键字值;
        /// <summary>
        /// Holds the zero-based index of the page on screen as text across postbacks. An empty
        /// value marks the first visit.
        /// </summary>
        protected System.Web.UI.WebControls.HiddenField 页码;
        protected System.Web.UI.WebControls.HiddenField 自动_编码;
        /// <summary>
        /// Carries a message back to the browser. save writes connection errors and the
        /// duplicate-key text here, and Page_Load empties it on every request.
        /// </summary>
        protected System.Web.UI.WebControls.HiddenField 信息提示;

        // 正在存盘标志
        bool saveing = false;
        /// <summary>
        /// This is a new instance on each request, so it holds no rows until openDataTable or save
        /// fills it.
        /// </summary>
        public 工资表制作_表 主表 = new 工资表制作_表();
        #endregion

        #region 内存变量结构
        // 年份、月份按用户存于Session，供报表、Excel页读取
        public static string 年份 { get { return (string)HttpContext.Current.Session["工资表制作_年份"]; } set { HttpContext.Current.Session["工资表制作_年份"] = value; } }
        /// <summary>
        /// Both properties are static but read and write the current request's Session, so each
        /// user keeps separate values. They are null until this page's Page_Load has set them.
        /// </summary>
        public static string 月份 { get { return (string)HttpContext.Current.Session["工资表制作_月份"]; } set { HttpContext.Current.Session["工资表制作_月份"] = value; } }
        protected System.Web.UI.WebControls.DropDownList S_年份;
        protected System.Web.UI.WebControls.DropDownList S_月份;
        public memvar m;
        public struct memvar
        {
            public string 部门名称;
            public string 部门编码;
            public string 用户名称;
            public string 用户编码;
            public string 用户级别;
            public string 用户说明;
            public string 年;
            public string 月;
            public string 日;
            public string 当前日期;
            public string 年份;
            public string 月份;
            
        }
		#endregion
        
        //窗片加载事件
        protected void Page_Load(object sender, System.EventArgs e)
        {
			if (Session["login"] == null || Session["login"].ToString() != "true") {
				Response.Write("<script>top.location.href='Default.aspx';</script>");
				Response.End();
			}

			if (!系统.权限检查(Title, Session["username"].ToString(), Session["userclass"].ToString())) {
				Response.Write("<script>alert('缺少访问权限 ！（请联系管理员）');</script>");
				Response.Write("<script>history.go(-1);</script>");
				Response.End();
			}

            Session["pageTitle"] = Title;
            m.部门名称 = Session["sectionname"].ToString();
            m.部门编码 = Session["sectionnumb"].ToString();
            m.用户名称 = Session["username"].ToString();
            m.用户编码 = Session["usernumb"].ToString();
            m.用户级别 = Session["userclass"].ToString();
            m.用户说明 = Session["usercomment"].ToString();
            m.年 = System.DateTime.Now.Year.ToString("D4");
            m.月 = System.DateTime.Now.Month.ToString("D2");
            m.日 = System.DateTime.Now.Day.ToString("D2");
            m.当前日期 = m.年 + "." + m.月 + "." + m.日;
			
			// On mobile browsers the Excel export and report preview buttons are hidden.
			if(Request.Browser.IsMobileDevice) {
				Button8.Visible = false;
				Button10.Visible = false;
			}
			// On first visit only, the year dropdown is restored from GZBZZ_NF, which
			// Button1_Click writes as the selected index. If that value cannot be parsed or
			// applied as an index, the catch selects the item whose trimmed text equals it.
			if(this.页码.Value == "") {
				系统.isNewRow = false;
				if (Request.Cookies["GZBZZ_NF"] != null) {
					string cookiesValue = HttpUtility.UrlDecode(Request.Cookies["GZBZZ_NF"].Value).Trim();
					try {
						S_年份.SelectedIndex = Convert.ToInt16(cookiesValue);
					}
					catch {
						for(int i = 0; i < S_年份.Items.Count; i++) {
							if(S_年份.Items[i].Text.Trim() == cookiesValue) {
								S_年份.SelectedIndex = i;
								break;
							}
						}
					}

				}
			}
			// This restores the month dropdown from GZBZZ_YF in the same way.
			if(this.页码.Value == "") {
				系统.isNewRow = false;
				if (Request.Cookies["GZBZZ_YF"] != null) {
					string cookiesValue = HttpUtility.UrlDecode(Request.Cookies["GZBZZ_YF"].Value).Trim();
					try {
						S_月份.SelectedIndex = Convert.ToInt16(cookiesValue);
					}
					catch {
						for(int i = 0; i < S_月份.Items.Count; i++) {
							if(S_月份.Items[i].Text.Trim() == cookiesValue) {
								S_月份.SelectedIndex = i;
								break;
							}
						}
					}

				}
			}
			// The saved page size is applied only on first visit, so the cookie does not override
			// a size the user picks on a postback.
			if (Request.Cookies["GZBZZ_page_line"] != null && this.页码.Value == "") {
				每页行数.Text = Request.Cookies["GZBZZ_page_line"].Value;
			}
			
			// 系统日志记录
			系统.系统日志(Session["username"].ToString(), "工资表制作");

            // 第一次进入窗体，从数据表工资表中装入第一页数据。
            if (this.页码.Value == "") {
                // 开始从数据表中装入当前页数据
                主表.pagesize = Convert.ToInt16(每页行数.Text);
                this.页码.Value = "0";
                openDataTable();
                // Next and last are enabled only when the result spans several pages; for example,
                // 25 rows at 10 per page give 3 pages.
                if (主表.pageCount > 1) {
                    Button6.Enabled = true;
                    Button7.Enabled = true;
                }
            }
            else {
                // 从页面中取出页大小、当前页码
                主表.pagesize = Convert.ToInt16(每页行数.Text);
                // A non-numeric page index falls back to the first page.
                try {
                    主表.page = Convert.ToInt16(this.页码.Value);
                }
                catch {
                    主表.page = 0;
                }
            }

            this.信息提示.Value = "";
		    // This runs on every request after any cookie restore, so Session always holds the
		    // year and month now selected.
		    年份 = this.S_年份.Text;
			m.年份 = this.S_年份.Text;
		    月份 = this.S_月份.Text;
			m.月份 = this.S_月份.Text;
        }

        //查询
        protected void Button1_Click(object sender, System.EventArgs e)
        {
            // A new query always starts from page 0.
            this.页码.Value = "0";
            主表.page = 0;                                  // 装载第1页
            主表.pagesize = Convert.ToInt16(每页行数.Text);
            // 将页大小、年份、月份存入cookies
            Response.Cookies["GZBZZ_page_line"].Value = 每页行数.Text;
            Response.Cookies["GZBZZ_page_line"].Expires = System.DateTime.Now.AddYears(1);
            // The year and month cookies store the selected index rather than the text, and
            // Page_Load tries the index first when restoring.
            Response.Cookies["GZBZZ_NF"].Value = HttpUtility.UrlEncode(S_年份.SelectedIndex.ToString());
            Response.Cookies["GZBZZ_NF"].Expires = System.DateTime.Now.AddYears(1);
            Response.Cookies["GZBZZ_YF"].Value = HttpUtility.UrlEncode(S_月份.SelectedIndex.ToString());
            Response.Cookies["GZBZZ_YF"].Expires = System.DateTime.Now.AddYears(1);
            openDataTable();
            // Page 0 has no previous page, so first and previous are disabled.
            Button4.Enabled = false;
            Button5.Enabled = false;
            if (主表.pageCount > 1) {
                Button6.Enabled = true;
                Button7.Enabled = true;
            }
            else {
                Button6.Enabled = false;
                Button7.Enabled = false;
            }
            // Export and save become available once a query has run.
            Button8.Enabled = true;
            Button9.Enabled = true;
        }

        //增加
        protected void Button2_Click(object sender, System.EventArgs e)
        {
            主表.pagesize = Convert.ToInt16(每页行数.Text);
            // Page -1 makes 主表.打开 load the last page.
            主表.page = -1;
            openDataTable();
            // If the last page is full, the new row starts an extra page. With 20 rows at 10 per
            // page, page 1 is cleared, page becomes 2 and pageCount becomes 3. An empty result
            // loads page 0 with no rows, so the row goes there.
            if (主表.Rows.Count == 主表.pagesize) {
                主表.Clear();
                主表.page++;
                主表.pageCount++;
            }
            DataRow row = 主表.NewRow();
            
            主表.Rows.Add(row);  
            if (主表.pageCount > 1) {
                Button4.Enabled = true;
                Button5.Enabled = true;
            }
            Button6.Enabled = false;
            Button7.Enabled = false;
            this.页码.Value = 主表.page.ToString();
            // The flag is set after openDataTable, which clears it. save reads it to treat the
            // last posted row as an insert.
            系统.isNewRow = true;
        }

        //删除
        protected void Button3_Click(object sender, System.EventArgs e)
        {

            // Deletes by the posted 关键字值 with quotes doubled, then reloads the page that was on
            // screen.
            var cSql = "DELETE FROM 工资表 WHERE ID='" + (Request.Form["关键字值"] ?? "").Replace("'", "''") + "'";
            主表.删除(cSql);
            主表.pagesize = Convert.ToInt16(每页行数.Text);
            主表.page = Convert.ToInt16(this.页码.Value);
            openDataTable();

            // If the deletion empties the last page, the index steps back. With 11 rows at 10 per
            // page, deleting the one row on page 1 leaves one page, so page 0 is reloaded.
            if (Convert.ToInt16(this.页码.Value) >= 主表.pageCount && 主表.pageCount > 0) {
                this.页码.Value = (主表.pageCount - 1).ToString();
                主表.page = Convert.ToInt16(this.页码.Value);
                openDataTable();
            }
            if (主表.pageCount <= 1) {
                Button4.Enabled = false;
                Button5.Enabled = false;
                Button6.Enabled = false;
                Button7.Enabled = false;
            }
            // On the final page there is nothing further, so next and last are disabled.
            if (主表.pageCount == Convert.ToInt16(this.页码.Value) + 1) {
                Button6.Enabled = false;
                Button7.Enabled = false;
            }
        }

        //转第一页
        protected void Button4_Click(object sender, System.EventArgs e)
        {
            this.页码.Value = "0";
            主表.page = 0;
            主表.pagesize = Convert.ToInt16(每页行数.Text);
            openDataTable();
            Button4.Enabled = false;
            Button5.Enabled = false;
            if (主表.pageCount > 1) {
                Button6.Enabled = true;
                Button7.Enabled = true;
            }
            else {
                Button6.Enabled = false;
                Button7.Enabled = false;
            }
        }

        //转上一页
        protected void Button5_Click(object sender, System.EventArgs e)
        {
            // The index stays at 0 instead of going negative.
            if (Convert.ToInt16(this.页码.Value) > 0) {
                this.页码.Value = (Convert.ToInt16(this.页码.Value) - 1).ToString();
            }
            else
                this.页码.Value = "0";
            主表.page = Convert.ToInt16(this.页码.Value);
            主表.pagesize = Convert.ToInt16(每页行数.Text);
            openDataTable();

            if (Convert.ToInt16(this.页码.Value) <= 0) {
                Button4.Enabled = false;
                Button5.Enabled = false;
            }
            if (主表.pageCount > 1) {
                Button6.Enabled = true;
                Button7.Enabled = true;
            }
        }

        //转下一页
        protected void Button6_Click(object sender, System.EventArgs e)
        {
            this.页码.Value = (Convert.ToInt16(this.页码.Value) + 1).ToString();
            主表.page = Convert.ToInt16(this.页码.Value);
            主表.pagesize = Convert.ToInt16(每页行数.Text);
            openDataTable();

            if (主表.pageCount > 1) {
                Button4.Enabled = true;
                Button5.Enabled = true;
            }
            // pageCount comes from this load's fresh count, so the check reflects rows deleted or
            // added by others.
            if (Convert.ToInt16(this.页码.Value) >= 主表.pageCount - 1) {
                Button6.Enabled = false;
                Button7.Enabled = false;
            }
        }

        //转最后一页 
        protected void Button7_Click(object sender, System.EventArgs e)
        {
            主表.page = -1;
            主表.pagesize = Convert.ToInt16(每页行数.Text);
            openDataTable();
            if (主表.pageCount > 1) {
                Button4.Enabled = true;
                Button5.Enabled = true;
            }
            Button6.Enabled = false;
            Button7.Enabled = false;
            // 主表.page now holds the resolved last index, such as 2 for 3 pages, rather than -1.
            this.页码.Value = 主表.page.ToString();
        }

        //导出Excel
        protected void Button8_Click(object sender, System.EventArgs e)
        {
            // The xls page runs this same text from Session["sql"], so the export covers every row
            // for the year and month, not just the current page.
            var cSql = "SELECT * FROM 工资表 WHERE 年='" + S_年份.Text.Replace("'", "''") + "' and 月='" + S_月份.Text.Replace("'", "''") + "'";
            Session["sql"] = cSql;
            //打开Excel报表
            Response.Redirect("工资表制作_xls.aspx");
        }

        //保存
        protected void Button9_Click(object sender, System.EventArgs e)
        {
            save();
            // The comparison must match the exact text save writes. On a duplicate, the page is
            // reloaded and the rejected row is added back from 系统.newTable with its ID blanked. It
            // is flagged as new so the user can correct it and save again.
            if (this.信息提示.Value == "不允许输入重复的关键字 ！") {
                openDataTable();
                if (系统.newTable.Rows.Count > 0) {
                    DataRow r1 = 主表.NewRow();
                    r1.ItemArray = 系统.newTable.Rows[0].ItemArray;
                    主表.Rows.Add(r1);
                    系统.isNewRow = true;
                    系统.newTable.Rows.Clear();
                }
            }
            else
                openDataTable();
        }
                
        //报表预览
        protected void Button10_Click(object sender, System.EventArgs e)
        {
            var cSql = "SELECT * FROM 工资表 WHERE 年='" + S_年份.Text.Replace("'", "''") + "' and 月='" + S_月份.Text.Replace("'", "''") + "'";
            Session["sql"] = cSql;
            // Page size and index go into Session with the query for the report window.
            Session["pagesize"] = 每页行数.Text;
            Session["page"] = this.页码.Value;
            // The report opens in a new window through a startup script while this page stays. The
            // table is reloaded because this request's 主表 is otherwise empty.
            this.Page.ClientScript.RegisterStartupScript(this.Page.GetType(), "Report_42G13KCLE", "<script language=\"javascript\">window.open(\"工资表制作_rpt.aspx\"); </script>");
            openDataTable();
        }

        //打开数据集表
        protected int openDataTable()
        {
            var cSql = "SELECT * FROM 工资表 WHERE 年='" + S_年份.Text.Replace("'", "''") + "' and 月='" + S_月份.Text.Replace("'", "''") + "'";
            // Returns the number of rows loaded for 主表.page, or -1 if the query failed. 打开 leaves
            // its connection open, hence the 关闭 call.
            int n = 主表.打开(cSql);
            主表.关闭();
            // A freshly loaded page holds no unsaved new row, so the flag is cleared.
            系统.isNewRow = false;
            return n;
        }

        
        //存盘
        protected void save()
        {
            // 由于该过程耗时较长，故防止页面重复提交，如果已经在保存，则退出
            if (saveing == true)
                return;
            saveing = true;

            // 没有提交数据则退出
            if (Request.Form.GetValues("_ID") == null)
                return;
            
            // 打开数据库
            if (主表.连接() == false) {
                // On failure the cleaned error text goes back to the browser. On success, 连接 has
                // opened the connection that 查找, 打开(sql, 1) and 保存 below depend on.
                this.信息提示.Value = 主表.sqlError;
                return;
            }

            // 清除提示信息区
            this.信息提示.Value = "";

            bool hasRow = false;                                // hasRow表示待存入的数据库表中是否存在具有相同记录号的行
            // The added row is taken to be the last posted one, and 查找 reports whether its ID
            // already exists in 工资表.
            if (系统.isNewRow) {                    
                // 保证对中间增加行的情况执行键值查询,如果已经存在,那么放弃存盘
                hasRow = 主表.查找(Request.Form.GetValues("_ID")[Request.Form.GetValues("_ID").Length - 1].ToString());
            }

            var cSql = "";                                      // 传送SQL命令到服务器
            // Each _ field array is read at the same index as _ID, one entry per grid row.
            for (int i = 0; i < Request.Form.GetValues("_ID").Length; i++) {
                cSql = "SELECT *  FROM 工资表 WHERE ID='" + (Request.Form.GetValues("_ID")[i] ?? "").Replace("'", "''") + "'";
                // A blank row is added, and later inserted by 保存, in two cases: when no stored row
                // has the posted ID, or when this is the flagged new row. Otherwise the single
                // loaded row is changed and saved as an update.
                if (主表.打开(cSql, 1) == 0 || (系统.isNewRow && i == Request.Form.GetValues("_ID").Length - 1)) {
                    主表.Clear();
                    DataRow row1 = 主表.NewRow();
                    主表.Rows.Add(row1);
                }

                // 循环给每一字段重新赋值以便最后存盘
                try { 主表.Rows[0]["编号"] = Request.Form.GetValues("_编号")[i].ToString();  }catch {}
                try { 主表.Rows[0]["部门"] = Request.Form.GetValues("_部门")[i].ToString();  }catch {}
                try { 主表.Rows[0]["姓名"] = Request.Form.GetValues("_姓名")[i].ToString();  }catch {}
                try { 主表.Rows[0]["基本工资"] = Convert.ToDouble(Request.Form.GetValues("_基本工资")[i]);  }catch {}
                try { 主表.Rows[0]["岗位津贴"] = Convert.ToDouble(Request.Form.GetValues("_岗位津贴")[i]);  }catch {}
                try { 主表.Rows[0]["职务津贴"] = Convert.ToDouble(Request.Form.GetValues("_职务津贴")[i]);  }catch {}
                try { 主表.Rows[0]["交通费"] = Convert.ToDouble(Request.Form.GetValues("_交通费")[i]);  }catch {}
                try { 主表.Rows[0]["工龄工资"] = Convert.ToDouble(Request.Form.GetValues("_工龄工资")[i]);  }catch {}
                try { 主表.Rows[0]["奖金"] = Convert.ToDouble(Request.Form.GetValues("_奖金")[i]);  }catch {}
                try { 主表.Rows[0]["应发合计"] = Convert.ToDouble(Request.Form.GetValues("_应发合计")[i]);  }catch {}
                try { 主表.Rows[0]["个人所得税"] = Convert.ToDouble(Request.Form.GetValues("_个人所得税")[i]);  }catch {}
                try { 主表.Rows[0]["实发合计"] = Convert.ToDouble(Request.Form.GetValues("_实发合计")[i]);  }catch {}
                try { 主表.Rows[0]["年"] = Convert.ToDouble(Request.Form.GetValues("_年")[i]);  }catch {}
                try { 主表.Rows[0]["月"] = Convert.ToDouble(Request.Form.GetValues("_月")[i]);  }catch {}
                // 开始保存数据
                if (hasRow == false || i < Request.Form.GetValues("_ID").Length - 1) {
                    // Only a duplicate new row is skipped. With 3 posted IDs where the last is a
                    // flagged new row whose ID exists, rows 0 and 1 are saved and row 2 is not.
                    主表.保存();
                }

            }
      
            // Each pass clears or refills 主表, so the copy holds only the last processed row, which
            // is the new row when one was added.
            系统.newTable = 主表.Copy();
            if (系统.isNewRow) {
                if (hasRow) {
                    this.信息提示.Value = "不允许输入重复的关键字 ！";
                    // The rejected row's ID is blanked and the method returns early. This keeps
                    // 系统.newTable for Button9_Click and leaves isNewRow set.
                    系统.newTable.Rows[0]["ID"] = System.DBNull.Value; 
                    主表.关闭();
                    return;
                }
            }
            主表.关闭();
            主表.Clear();
            // Page and size are restored for the openDataTable call that Button9_Click makes next.
            主表.page = Convert.ToInt16(this.页码.Value);
            主表.pagesize = Convert.ToInt16(每页行数.Text);
            saveing = false;
            系统.isNewRow = false;
            this.信息提示.Value = "";
            系统.newTable.Rows.Clear();
        }

        //加密函数
        public string 加密(string cText)
        {
            // The result of 系统.加密 has every '+' swapped for '_'.
            cText = 系统.加密(cText);
            return cText.Replace("+", "_");
        }
    }
}
