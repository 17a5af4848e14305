/*
 * Wraps a DataTable around SQL Server access for paged reads, one-off commands and saving edits
 * back. 打开(sql) opens a connection, counts the matching rows to set rowCount and pageCount, then
 * fills only the rows of the current page. The SqlCommandBuilder bound to that adapter lets 保存
 * write changes, and 刷新 reuses the same adapter. The one-argument 打开 or 连接 must run before the
 * two-argument 打开 or 查找, which use the connection already stored in 数据连接. Most methods report
 * failure by returning -1 instead of throwing.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;

namespace 人力资源管理
{
	public class 工资表查询_表 : System.Data.DataTable
	{
		public double rowCount;
		
		public int pageCount;
		
		/// <summary>
		/// Zero-based page index; a negative value asks 打开 for the last page.
		/// </summary>
		public int page = 0;
		
		public int pagesize = 10;
		public int count = -1;
		public string sqlError = "";
		SqlCommandBuilder scb = new SqlCommandBuilder();

		SqlConnection 数据连接;
		SqlDataAdapter 数据适配器 = new SqlDataAdapter();
		SqlCommand sqlCmd = new SqlCommand();
		

		public int 打开(string sql)
		{
			string cCount = sql;
			if (sql.ToLower().IndexOf(" order by ") >= 0)
			{//去除动顺序，因为不需要，反而有时候会出错。
				cCount = sql.Substring(0, sql.ToLower().IndexOf(" order by "));
			}
			// The count query keeps the text from " from " onward. The index is taken on the
			// original sql, which still matches because truncation keeps the prefix. If there is
			// no " from ", IndexOf gives -1 and Substring throws outside the try, so the exception
			// reaches the caller.
			cCount = "select count(*) " + cCount.Substring(sql.ToLower().IndexOf(" from "));
			数据连接 = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["默认连接_3Q516YHW2"].ConnectionString);
			数据适配器 = new SqlDataAdapter();
			数据适配器.SelectCommand = new SqlCommand(sql, 数据连接);
			scb = new SqlCommandBuilder(数据适配器);

			try
			{
				数据连接.Open();
				sqlCmd.Connection = 数据连接;
				sqlCmd.CommandText = cCount;
				object obj;
				obj = sqlCmd.ExecuteScalar();
				if (obj != null)
				{
					rowCount = (int)obj;
					// rowCount is a double, so the division keeps its fraction: 23 rows with
					// pagesize 10 give 2.3, which rounds up to 3 pages.
					pageCount = (int)Math.Ceiling(rowCount / pagesize);
				}
				if (page < 0) page = pageCount - 1;//小于0时，设为尾页
				// With no rows pageCount is 0, so the line above leaves -1 and this line resets it
				// to 0.
				if (page < 0) page = 0;//小于0时，设为1

				this.Clear();
				// Skips page*pagesize rows and keeps up to pagesize rows, so page 2 with size 10
				// returns rows 21 to 30.
				count = 数据适配器.Fill(page * pagesize, pagesize, this);
			}
			catch
			{
				count = -1;
			}
			return count;
		}

		public bool 连接()
		{
			bool bResult = true;
			数据连接 = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["默认连接_3Q516YHW2"].ConnectionString);

			try
			{
				数据连接.Open();
			}
			catch (Exception ex)
			{
				bResult = false;
				sqlError = ex.Message.ToString();
				// The message is flattened to one line, with each newline written as the two
				// characters backslash and n.
				sqlError = sqlError.Replace("\r", "");
				sqlError = sqlError.Replace("\n", "\\n");
			}

			return bResult;
		}

		public int 打开(string sql, int rowCount)
		{
			数据适配器.SelectCommand = new SqlCommand(sql, 数据连接);
			scb = new SqlCommandBuilder(数据适配器);

			try
			{
				this.Clear();
				// A rowCount of zero or less fills every row; otherwise only the first rowCount
				// rows are filled.
				if (rowCount <= 0)
				{
					count = 数据适配器.Fill(this);
				}
				else
				{
					count = 数据适配器.Fill(0, rowCount, this);
				}


			}
			catch 
			{
				count = -1;
			}
			return count;
		}

		public int 查询(string sql)
		{
			数据连接 = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["默认连接_3Q516YHW2"].ConnectionString);
			数据适配器 = new SqlDataAdapter();
			数据适配器.SelectCommand = new SqlCommand(sql, 数据连接);

			try
			{
				数据连接.Open();
				// Rows are appended, because the table is not cleared first.
				count = 数据适配器.Fill(this);
				数据连接.Close();
			}
			catch
			{
				数据连接.Close();
				count = -1;
			}
			return count;
		}

		public int 删除(string sql)
		{
			数据连接 = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["默认连接_3Q516YHW2"].ConnectionString);
			try
			{
				数据连接.Open();
				sqlCmd.Connection = 数据连接;
				sqlCmd.CommandText = sql;
				sqlCmd.ExecuteNonQuery();
				数据连接.Close();
				// 1 means the command ran without an exception, not how many rows changed.
				count = 1;
			}
			catch
			{
				数据连接.Close();
				count = -1;
			}
			return count;
		}

		public bool 查找(string val)
		{
			sqlCmd.Connection = 数据连接;
			sqlCmd.CommandText = "SELECT count(*) FROM 工资表 WHERE ID=@ID";
			sqlCmd.Parameters.Clear();
			sqlCmd.Parameters.AddWithValue("@ID", val ?? "");
			object obj;
			obj = sqlCmd.ExecuteScalar();
			// Parameters are cleared afterwards because sqlCmd is shared with 删除 and 更新.
			sqlCmd.Parameters.Clear();
			if (obj != null)
			{
				if ((int)obj > 0)
				{//已存在
					return true;
				}
				else
				{
					return false;
				}
			}
			else
			{
				return false;
			}
		}


		public int 更新(string sql)
		{
			数据连接 = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["默认连接_3Q516YHW2"].ConnectionString);
			try
			{
				数据连接.Open();
				sqlCmd.Connection = 数据连接;
				sqlCmd.CommandText = sql;
				sqlCmd.ExecuteNonQuery();
				数据连接.Close();
				count = 1;
			}
			catch
			{
				数据连接.Close();
				count = -1;
			}
			return count;
		}


		public int 保存()
		{
			try
			{
				// Update uses the commands that scb derived from the SELECT of the last 打开.
				count = 数据适配器.Update(this);
				sqlError = "";
				return count;
			}
			catch (Exception ex)
			{//如果无更新操作，函数返回值为-1，不能作为该函数是否出现错误的依据；如果返回值为0，说明出现错误情况。
				sqlError = ex.Message.ToString();
				sqlError = sqlError.Replace("\r", "");
				sqlError = sqlError.Replace("\n", "\\n");
				return -1;
			}

		}

		public int 关闭()
		{
			try
			{
				数据连接.Close();
				return 0;
			}
			catch
			{
				return -1;
			}
		}

		public int 刷新(string cSql)
		{
			// Refills the current page through the adapter from the last 打开; rowCount and
			// pageCount are not recomputed.
			数据适配器.SelectCommand.CommandText = cSql;
			this.Clear();
			try
			{
				count = 数据适配器.Fill(page * pagesize, pagesize, this);

			}
			catch
			{
				count = -1;
			}
			return count;
		}
	}
}
