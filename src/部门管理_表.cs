/*
 * A DataTable wrapper used by the department page, with SqlParameter overloads for the keyed
 * lookup and the delete. 打开(sql) counts rows to set pageCount and fills the current page. The
 * overloads that take a row limit fill the first rows of a query. The SqlCommandBuilder made in
 * each 打开 lets 保存 write back edits to whatever was loaded last. The connection string is read once
 * per instance from configuration.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;

namespace 人力资源管理
{
	public class 部门管理_表 : System.Data.DataTable
	{
		public double rowCount;
		public int pageCount;
		/// <summary>
		/// Holds the count query built by the last 打开(sql).
		/// </summary>
		public string sqlCount;
		string 连接 = ConfigurationManager.ConnectionStrings["默认连接_3Q516YHW2"].ConnectionString;
		SqlCommandBuilder scb;
		SqlConnection 数据连接;
		SqlDataAdapter 数据适配器;
		public int page = 0;
		public int pagesize = 10;
		public int count = -1;		

		SqlCommand sqlCmd = new SqlCommand();
		

		public int 打开(string sql)
		{
			sqlCount = sql;
			if (sql.ToLower().IndexOf(" order by ") >= 0)
			{//去除动顺序，因为不需要，反而有时候会出错。
				sqlCount = sql.Substring(0, sql.ToLower().IndexOf(" order by "));
			}
			sqlCount = "select count(*) " + sqlCount.Substring(sql.ToLower().IndexOf(" from "));
			数据连接 = new SqlConnection(连接);
			数据适配器 = new SqlDataAdapter();
			数据适配器.SelectCommand = new SqlCommand(sql, 数据连接);
			scb = new SqlCommandBuilder(数据适配器);

			try
			{
				数据连接.Open();
				sqlCmd.Connection = 数据连接;
				sqlCmd.CommandText = sqlCount;
				object obj;
				obj = sqlCmd.ExecuteScalar();
				if (obj != null)
				{
					rowCount = (int)obj;
					pageCount = (int)Math.Ceiling(rowCount / pagesize);
					// The last page is resolved only when the count returned a value: -1 becomes
					// pageCount-1, or 0 when there are no rows.
					if (page < 0) page = pageCount - 1;//小于0时，设为尾页
					if (page < 0) page = 0;//小于0时，设为1
				}

				this.Clear();
				count = 数据适配器.Fill(page * pagesize, pagesize, this);
			}
			catch
			{
				count = -1;
			}
			return count;
		}
		public int 打开(string sql, int rowCount)
		{
			数据连接 = new SqlConnection(连接);
			数据适配器 = new SqlDataAdapter();
			数据适配器.SelectCommand = new SqlCommand(sql, 数据连接);
			scb = new SqlCommandBuilder(数据适配器);

			try
			{
				数据连接.Open();
				sqlCmd.Connection = 数据连接;
				this.Clear();
				count = 数据适配器.Fill(0, rowCount, this);
			}
			catch
			{
				count = -1;
			}
			return count;
		}
		/// <summary>
		/// The page's save() uses this to fetch one department by name; a return of 0 tells the
		/// caller that no row matched.
		/// </summary>
		public int 打开(string sql, int rowCount, params SqlParameter[] 参数)
		{
			数据连接 = new SqlConnection(连接);
			数据适配器 = new SqlDataAdapter();
			数据适配器.SelectCommand = new SqlCommand(sql, 数据连接);
			数据适配器.SelectCommand.Parameters.AddRange(参数);
			scb = new SqlCommandBuilder(数据适配器);

			try
			{
				数据连接.Open();
				sqlCmd.Connection = 数据连接;
				this.Clear();
				count = 数据适配器.Fill(0, rowCount, this);
			}
			catch
			{
				count = -1;
			}
			return count;
		}
		public int 查询(string sql)
		{
			数据连接 = new SqlConnection(连接);
			数据适配器 = new SqlDataAdapter();
			数据适配器.SelectCommand = new SqlCommand(sql, 数据连接);

			try
			{
				数据连接.Open();
				// Rows are appended because the table is not cleared first, and the connection
				// stays open until 关闭.
				count = 数据适配器.Fill(this);

			}
			catch
			{
				count = -1;
			}
			return count;
		}

		public int 删除(string sql)
		{
			数据连接 = new SqlConnection(连接);
			try
			{
				数据连接.Open();
				sqlCmd.Connection = 数据连接;
				sqlCmd.CommandText = sql;
				sqlCmd.ExecuteNonQuery();
				count = 1;
			}
			catch
			{
				count = -1;
			}
			return count;
		}

		public int 删除(string sql, params SqlParameter[] 参数)
		{
			数据连接 = new SqlConnection(连接);
			try
			{
				数据连接.Open();
				SqlCommand cmd = new SqlCommand(sql, 数据连接);
				cmd.Parameters.AddRange(参数);
				cmd.ExecuteNonQuery();
				count = 1;
			}
			catch
			{
				count = -1;
			}
			finally
			{
				// Closing in finally releases the connection whether the command ran or failed;
				// count 1 only means no exception was thrown.
				数据连接.Close();
			}
			return count;
		}



		public int 保存()
		{
			try
			{
				// Update issues an insert, update or delete for each row according to its row
				// state, using the commands the builder derived from the last 打开.
				count = 数据适配器.Update(this);
				return count;
			}
			catch
			{//如果无更新操作，函数返回值为-1，不能作为该函数是否出现错误的依据；如果返回值为0，说明出现错误情况。
				return -1;
			}

		}

		public int 关闭()
		{
			try
			{
				// Returns -1 when closing throws, for example before any 打开 has set 数据连接.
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
			// Reuses the adapter from the last 打开 to refill the current page; pageCount stays as
			// it was.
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
