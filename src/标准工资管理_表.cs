/*
 * DataTable subclass that reads and writes its rows through a SqlDataAdapter and a shared
 * SqlCommand, using connections built from the configured connection string. The paged 打开 counts
 * the query's rows, works out pageCount and fills only the requested page. The two-argument 打开 and
 * 刷新 reuse the adapter and connection left by an earlier call. 查询, 删除 and 更新 open and close their
 * own connection. 保存 writes edited rows back through the builder-generated commands, and 关闭 closes
 * whichever connection is current. Most methods report failure as -1 instead of throwing.
 */
using System;
using System.Data ;
using System.Data.SqlClient;
using System.Configuration;

namespace 人力资源管理
{
	/// <summary>
	/// 标准工资管理_表 的摘要说明。
	/// </summary>
	public class 标准工资管理_表 : System.Data.DataTable
	{
		/// <summary>
		/// Zero-based page index. A negative value asks the paged 打开 for the last page.
		/// </summary>
		public  int page = 0;		  //设置默认的查询页号
		public  int pagesize = 10;		// 设置默认的查询每页的记录数
		public  int count = -1;
		public  double rowCount;      //总共记录数
		public  int pageCount;      //总页数
		SqlCommandBuilder  scb = new SqlCommandBuilder ();
		SqlCommand    sqlCmd= new SqlCommand();
		/// <summary>
		/// Last error text from 连接 or 保存, with carriage returns removed and line feeds turned into
		/// a literal \n.
		/// </summary>
		public  string sqlError = "" ;
		private SqlDataAdapter 数据适配器 = new SqlDataAdapter() ;
		private SqlConnection 数据连接;

		// 分页打开数据表
		#region Web Form Designer generated code
		public int 打开(string sql)
		{
			string sqlCount ;
			sqlCount = sql ;
			// Example: "select a from T where x=1 order by a" becomes "select count(*) from T
			// where x=1". The FROM position is taken from the full sql, which matches sqlCount
			// because the cut only removes text after it. A query with no " from " makes Substring
			// throw before the try.
			if (sql.ToLower().IndexOf(" order by ") >= 0)
			{
				sqlCount = sql.Substring(0,sql.ToLower().IndexOf(" order by ")) ;
			}
			sqlCount = "select count(*) " + sqlCount.Substring(sql.ToLower().IndexOf(" from ")) ;
			数据连接 = new SqlConnection(ConfigurationManager.ConnectionStrings["默认连接_3Q516YHW2"].ConnectionString) ;
			数据适配器 = new SqlDataAdapter() ;
			数据适配器.SelectCommand = new SqlCommand(sql,数据连接);
			scb = new SqlCommandBuilder(数据适配器) ;
	 		try 	
			{ 
				数据连接.Open();
				sqlCmd.Connection = 数据连接 ;
				sqlCmd.CommandText = sqlCount ;
				object val = sqlCmd.ExecuteScalar();
				if ( val != null )
				{
					// The count query returns an int, and rowCount is a double, so the division
					// does not truncate. Example: 23 rows at pagesize 10 give 2.3, which rounds up
					// to pageCount 3.
					rowCount = (int)val ;
					pageCount = (int) Math.Ceiling(rowCount / pagesize) ;
				}
				// A negative page means the last page. With no rows pageCount is 0, so the second
				// check brings page back to 0.
				if (page < 0) page = pageCount - 1 ;
				if (page < 0) page = 0 ;
				Clear();
				// Skips page * pagesize rows and adds up to pagesize rows, so page 2 of size 10
				// loads rows 20 to 29. Fill leaves the already open connection open until 关闭 is
				// called.
				count = 数据适配器.Fill(page * pagesize,pagesize,this);
			}
			catch 
			{
				count = -1; 
			};
			return count ;
		}

		public bool 连接()
		{
			// Replaces 数据连接 with a newly opened connection for the two-argument 打开 and 查找 to use.
			// On failure it returns false and sets sqlError.
			bool bResult = true ;
			数据连接 = new SqlConnection(ConfigurationManager.ConnectionStrings["默认连接_3Q516YHW2"].ConnectionString) ;
			try 	
			{ 
				数据连接.Open();
			}
			catch ( Exception  oErr) 
			{
				bResult = false ;
				sqlError = oErr.Message.ToString() ;
				sqlError = sqlError.Replace("\r","");
				sqlError = sqlError.Replace("\n","\\n");
			};
			return bResult ;
		}
		//打开方法的重载,提取全部( rowCount <= 0)或Top rowCount的记录
		public int 打开(string sql,int rowCount)
		{
			// Reuses the current 数据连接 without creating one. Fill opens it for the call if it is
			// closed, and if there is none yet the fill fails and -1 is returned.
			数据适配器.SelectCommand = new SqlCommand(sql,数据连接);
			scb = new SqlCommandBuilder(数据适配器) ;
	 		try 	
			{ 
				Clear();
				if (rowCount <= 0)
				{
					count = 数据适配器.Fill(this);
				}
				else
				{
					count = 数据适配器.Fill(0,rowCount,this);
				}
			}
			catch 
			{
				count = -1; 
			};
			return count ;
		}

		public int 查询(string sql)
		{
  			数据连接 = new SqlConnection(ConfigurationManager.ConnectionStrings["默认连接_3Q516YHW2"].ConnectionString) ;
			数据适配器 = new SqlDataAdapter() ;
			数据适配器.SelectCommand = new SqlCommand(sql,数据连接);
	 		try 	
			{ 
				数据连接.Open();
				count = 数据适配器.Fill(this);
				// Closes the connection before returning, on success and on failure.
				数据连接.Close(); 
			}
			catch 
			{
				数据连接.Close();
				count = -1; 
			};
			return count ;
		}

		public int 删除(string sql)
		{
			// Runs any non-query SQL on a fresh connection. It returns 1 whatever the number of
			// affected rows, or -1 on failure.
			数据连接 = new SqlConnection(ConfigurationManager.ConnectionStrings["默认连接_3Q516YHW2"].ConnectionString) ;
	 		try 	
			{ 
				数据连接.Open();
				sqlCmd.Connection = 数据连接 ;
				sqlCmd.CommandText = sql ;
				sqlCmd.ExecuteNonQuery();
				数据连接.Close();
				count=1;
			}
			catch 
			{
				数据连接.Close();
				count = -1; 
			};
			return count ;
		}
		public bool 查找(string val)
		{
			// ExecuteScalar needs 数据连接 already open, for example after 连接. There is no try block,
			// so connection or query errors reach the caller. Parameters are cleared before and
			// after because sqlCmd is shared with 打开, 删除 and 更新, which set only CommandText.
			sqlCmd.Connection = 数据连接 ;
			
			sqlCmd.CommandText = "SELECT count(*) FROM 人事档案 WHERE 编号=@number";
			sqlCmd.Parameters.Clear();
			sqlCmd.Parameters.AddWithValue("@number", val ?? "");
			object oVal = sqlCmd.ExecuteScalar() ;
			sqlCmd.Parameters.Clear();
			// Returns true when at least one 人事档案 row has 编号 equal to val. A null val is searched
			// as an empty string.
			if (oVal != null)
			{
				if ((int)oVal > 0)
				{
					return true ;
				}
				else
				{
					return false ;
				}
			}
			else
			{
				return false ;
			}
		}
		public int 更新(string sql)
		{
			// Same steps and return values as 删除.
			数据连接 = new SqlConnection(ConfigurationManager.ConnectionStrings["默认连接_3Q516YHW2"].ConnectionString) ;
	 		try 	
			{ 
				数据连接.Open();
				sqlCmd.Connection = 数据连接 ;
				sqlCmd.CommandText = sql ;
				sqlCmd.ExecuteNonQuery();
				数据连接.Close();
				count=1;
			}
			catch
			{
				数据连接.Close();
				count = -1; 
			};
			return count ;
		}
		public int 保存()
		{
			try 	
			{ 
				// Sends each added, changed or deleted row through the commands that the
				// SqlCommandBuilder derived from the current select. Returns the number of rows
				// affected.
				count = 数据适配器.Update(this);
				sqlError = "" ;
				return count ;
			}
			catch ( Exception  oErr) 
			{
				sqlError = oErr.Message.ToString() ;
				sqlError = sqlError.Replace("\r","");
				sqlError = sqlError.Replace("\n","\\n");
				return -1 ;
			};
		}
		public int 关闭()
		{
			// Returns -1 if Close throws, for example when no call has created 数据连接 yet.
			try 	
			{ 
				数据连接.Close();
				return 0 ;
			}
			catch 
			{
				return -1  ;
			};
		}

		public int 刷新(string cSql)
		{
	 		// Reloads the current page with new SQL on the existing adapter, without recounting,
	 		// so rowCount and pageCount keep their earlier values. This line throws before the try
	 		// if no earlier 打开 or 查询 set a SelectCommand.
	 		数据适配器.SelectCommand.CommandText = cSql ;
			Clear();
			try
			{
				count = 数据适配器.Fill(page * pagesize,pagesize,this);
			}
			catch 
			{
				count = -1; 
			};
			return count ;
		}
		#endregion
	}
}
