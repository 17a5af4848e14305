/*
 * Runs the 工资表 query that 工资表制作 stored in Session["sql"] for an Excel download, and defines
 * 工资表制作_表, the table class both pages use. The page repeats the login and access checks and copies
 * year and month from 工资表制作's Session-backed properties. It loads all matching rows through 查询 and
 * builds a dated .xls name encoded for the browser. 工资表制作_表 keeps its connection, adapter and
 * command between calls. 打开(sql) counts rows and loads one page, 连接 opens the connection that 查找,
 * 打开(sql, rowCount) and 保存 reuse, and 关闭 closes the latest connection.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
namespace 人力资源管理
{
	/// <summary>
	/// 工资表制作_Xls 的摘要说明。
	/// </summary>
	public class 工资表制作_Xls : System.Web.UI.Page
	{
		// 文件名称
		public string fileName;
		public string 年份;
		public string 月份;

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
			// These read the Session values 工资表制作 last wrote, so they are null if that page has
			// not loaded in this session.
			年份 = 工资表制作.年份;
			月份 = 工资表制作.月份;
			// Without a stored query the page stops here, leaving 主表 empty and fileName null.
			if (Session["sql"] == null)
				return;
			var cSql = Session["sql"].ToString();
			主表.查询(cSql);
			// The name is built from zero-padded date parts in the form 工资表制作_yyyy_MM_dd.xls.
			this.fileName = "工资表制作_" + m.年 + "_" + m.月 + "_" + m.日 + ".xls";
			string userAgent = Request.ServerVariables["http_user_agent"].ToLower();
			// Firefox gets the name as an encoded word that declares GB2312 and base64. A user
			// agent containing both safari and " version/5" keeps the plain name. All other agents
			// get UTF-8 percent-encoding.
			if (userAgent.IndexOf("firefox") >= 0) {
				Base64 b64 = new Base64();
				this.fileName = "=?GB2312?B?" + b64.ToBase64(this.fileName) + "?=";
			}
			else if (userAgent.IndexOf("safari") >= 0 && userAgent.IndexOf(" version/5") >= 0) {
				return;
			}
			else {
				this.fileName = System.Web.HttpUtility.UrlEncode(this.fileName, System.Text.Encoding.UTF8);
				// UrlEncode writes a space as '+' and a literal '+' as %2b, so this turns only
				// former spaces back into spaces.
				this.fileName = this.fileName.Replace("+", " ");
			}
		}
		
		#region 内存变量结构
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
            
        }
		#endregion
		
		#region 数据表对象
		public 工资表制作_表 主表 = new 工资表制作_表();
        
        #endregion
	}

    public class 工资表制作_表 : DataTable
    {
        // 当前对象描述信息
        public double rowCount;      // 查询统计满足SQL命令的全部记录数
        public int pageCount;        // 根据查询统计和指定的尺寸计的全部页数
        // 属性定义
        public int page = 0;         // 当前页码，＝-1装载最后一页，＝0装载第一页
        public int pagesize = 10;    // 每页的记录数量
        public int count = -1;       // 实际装载的当前页行数，如不等于pagesize则当前页为最后一页
        // 变量定义
        private SqlConnection 数据连接;
        private SqlCommandBuilder scb = new SqlCommandBuilder();
        /// <summary>
        /// 打开(sql) and 查询 replace the adapter; 保存 and 刷新 act on whichever one was set last.
        /// </summary>
        private SqlDataAdapter 数据适配器 = new SqlDataAdapter();
        private SqlCommand sqlCmd = new SqlCommand();
        public string sqlError = "";
        /// <summary>
        /// 打开数据库
        /// </summary>
        public int 打开(string sql)
        {
            // 生成统计命令
            var cSql = sql;
            // For the count query, any ORDER BY tail is cut off and the rest from " from " onward
            // follows select count(*). Both keywords match in any case but need a space on each
            // side. The index found in sql is valid in cSql because cSql is a prefix of sql that
            // still contains " from ".
            if (sql.ToLower().IndexOf(" order by ") >= 0) {
                cSql = sql.Substring(0, sql.ToLower().IndexOf(" order by "));
            }
            cSql = "select count(*) " + cSql.Substring(sql.ToLower().IndexOf(" from "));
            
            // 建立数据连接
            数据连接 = new System.Data.SqlClient.SqlConnection(ConfigurationManager.ConnectionStrings["默认连接_3Q516YHW2"].ConnectionString);

            // 建立查询Command
            数据适配器 = new SqlDataAdapter();
            数据适配器.SelectCommand = new SqlCommand(sql, 数据连接);

            // 打开命令建造者
            scb = new System.Data.SqlClient.SqlCommandBuilder(数据适配器);
            try {
                数据连接.Open();
                // 根据查询统计出rowCount和pageCount
                sqlCmd.Connection = 数据连接;
                sqlCmd.CommandText = cSql;
                Object obj = sqlCmd.ExecuteScalar();
                if (obj != null) {
                    // count(*) comes back as int, and zero rows give pageCount 0.
                    rowCount = (int)obj;
                    pageCount = (int)Math.Ceiling(rowCount / pagesize);
                }
                // 打开数据集
                if (page < 0)
                    page = pageCount - 1;
                // Page -1 resolves to pageCount - 1. With no rows that is -1 again, so it is
                // clamped to 0.
                if (page < 0)
                    page = 0;
                Clear();
                // The table is cleared and only the requested page is loaded: page 2 at 10 per
                // page skips 20 rows and takes up to 10. The connection stays open until 关闭.
                count = 数据适配器.Fill(page * pagesize, pagesize, this);
            }
            catch {
                // A failure in opening, counting or filling returns -1 and keeps the previous
                // rowCount and pageCount.
                count = -1;
            }
            return count;
        }

        /// <summary>
        /// 建立SQL Server数据库连接
        /// </summary>
        public bool 连接()
        {
            bool mySQLok = true;
            
            // The new connection is kept in 数据连接 for the methods that do not open their own, and
            // the caller closes it with 关闭.
            数据连接 = new SqlConnection(ConfigurationManager.ConnectionStrings["默认连接_3Q516YHW2"].ConnectionString);
            try {
                数据连接.Open();
            }
            catch (Exception e) {
                mySQLok = false;
                sqlError = e.Message.ToString();
                sqlError = sqlError.Replace("\r", "");
                // The message stays on one line, with each line feed stored as the two characters
                // \ and n.
                sqlError = sqlError.Replace("\n", "\\n");
            }
            return mySQLok;
        }
        
        /// <summary>
        /// 打开数据库
        /// </summary>
        public int 打开(string sql, int rowCount)
        {
            // 次数据集当前数据访问连接
            数据适配器.SelectCommand = new SqlCommand(sql, 数据连接);

            // 打开命令建造者
            scb = new System.Data.SqlClient.SqlCommandBuilder(数据适配器);
            try {
                // 打开数据集
                Clear();
                // This uses the connection already in 数据连接, so 连接 must run first. The parameter
                // hides the rowCount field. Zero or less loads every row, and otherwise at most
                // that many rows from the start.
                if (rowCount <= 0)
                    count = 数据适配器.Fill(this);
                else
                    count = 数据适配器.Fill(0, rowCount, this);
                
            }
            catch
            {
                count = -1;               // 返回-1表示打开表时出现错误
            }
            
            return count;                 // 返回实际装载的记录条数
        }

        /// <summary>
        /// 查询数据库
        /// </summary>
        public int 查询(string sql)
        {
            // Opens and closes its own connection. The table is not cleared first, so rows from
            // repeated calls add up.
            数据连接 = new SqlConnection(ConfigurationManager.ConnectionStrings["默认连接_3Q516YHW2"].ConnectionString);
            
            // 建立查询Command
            数据适配器 = new SqlDataAdapter();
            数据适配器.SelectCommand = new SqlCommand(sql, 数据连接);
            
            // 查询数据入表
            try {
                数据连接.Open();
                count = 数据适配器.Fill(this);
                数据连接.Close();
            }
            catch {
                数据连接.Close();
                count = -1;               // 返回-1表示打开表时出现错误
            }

            return count;
        }

        /// <summary>
        /// 删除数据
        /// </summary>
        public int 删除(string sql)
        {
            数据连接 = new SqlConnection(ConfigurationManager.ConnectionStrings["默认连接_3Q516YHW2"].ConnectionString);

            try { 
                数据连接.Open();
                sqlCmd.Connection = 数据连接;
                sqlCmd.CommandText = sql;
                sqlCmd.ExecuteNonQuery();
                数据连接.Close();
                // A count of 1 means the command ran, whether or not any row matched.
                count = 1;
            }
            catch {
                数据连接.Close();
                count = -1;
            }
            return count;
        }

        /// <summary>
        /// 指定表中是否存在指定的记录目录
        /// </summary>
        public bool 查找(string val)
        {
            // Runs on the connection 连接 left open, with the value passed as a parameter.
            // Parameters are cleared before and after because sqlCmd is shared. Returns true when
            // at least one row has that ID.
            sqlCmd.Connection = 数据连接;
            sqlCmd.Parameters.Clear();
            sqlCmd.CommandText = "SELECT count(*) FROM 工资表 WHERE ID=@ID";
            sqlCmd.Parameters.AddWithValue("@ID", (object)val ?? DBNull.Value);
            Object obj = sqlCmd.ExecuteScalar();
            sqlCmd.Parameters.Clear();
            if (obj != null) {
                if ((int)obj > 0)
                    return true;
                else
                    return false;
            }
            else
                return false;
        }
        /// <summary>
        /// 修改
        /// </summary>
        public int 更新(string sql)
        {
            数据连接 = new SqlConnection(ConfigurationManager.ConnectionStrings["默认连接_3Q516YHW2"].ConnectionString);

            try {
                数据连接.Open();
                sqlCmd.Connection = 数据连接;
                sqlCmd.CommandText = sql;
                sqlCmd.ExecuteNonQuery();
                数据连接.Close();
                count = 1;
            }
            catch {
                数据连接.Close();
                count = -1;
            }
            return count;
        }

        /// <summary>
        /// 保存修改
        /// </summary>
        public int 保存()
        {
            try {
                // Update writes added, changed and deleted rows with the builder commands from the
                // last 打开 call and returns how many rows were affected.
                count = 数据适配器.Update(this);
                sqlError = "";
                return count;
            }
            catch (Exception e){
                sqlError = e.Message.ToString();
                sqlError = sqlError.Replace("\r", "");
                sqlError = sqlError.Replace("\n", "\\n");
                return -1;
            }
        }

        /// <summary>
        /// 关闭
        /// </summary>
        public int 关闭()
        {
            try {
                // Returns -1 if closing throws, for example when no method has created a
                // connection yet.
                数据连接.Close();
                return 0;
            }
            catch {
                return -1;
            }
        }
        /// <summary>
        /// 刷新
        /// </summary>
        public int 刷新(string cSql)
        {
            // Reloads the current page with new SQL on the existing adapter, without recomputing
            // rowCount or pageCount.
            数据适配器.SelectCommand.CommandText = cSql;
            Clear();
            try
            {
                count = 数据适配器.Fill(page * pagesize, pagesize, this);
            }
            catch {
                count = -1;
            }
            return count;
        }
    }
}
