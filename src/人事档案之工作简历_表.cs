/*
 * A DataTable subclass that loads query results from SQL Server into itself through a
 * SqlDataAdapter, optionally one page at a time, and can write edited rows back. The 打开 overloads
 * and 查询 each build a fresh connection and adapter, and 保存 and 刷新 reuse the adapter from the
 * latest such call, so one must run first. The shared count field holds each method's result, or
 * -1 after a caught exception.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;

namespace 人力资源管理
{
	#region 整体设计简述(明细及母表)
	//==========================
	//表     名: 人事档案之工作简历
	//==========================	
	//####主表或主-明细表####
	//母表表 名: 人事档案之工作简历_表
	//########
	#endregion
public class 人事档案之工作简历_表 : DataTable
{
	#region CRUD

	public double rowCount;
	public int pageCount;
	public string sqlCount;
	private SqlCommand sqlCmd = new SqlCommand();
	private SqlCommandBuilder scb;
	private SqlDataAdapter 数据适配器;
	private SqlConnection 数据连接;

	public int page = 0;/*当前页码*/
	public int pagesize = 1;/*pagesize:行数设置，正数按行，小于等于0按所有数据-数据库的表中记录数*/
	public int count = -1;/*-1:出错；行数： 数据行数*/

	public int 打开(string sql)
	{
		sqlCount = sql;
		// Builds the count query by dropping a trailing order by and swapping the select list,
		// e.g. "select a from T order by a" becomes "select count(*)  from T".
		if ( sql.ToLower().IndexOf(" order by ") >= 0 )  {
            sqlCount = sql.Substring(0, sql.ToLower().IndexOf(" order by "));  }
        sqlCount = "select count(*) " + sqlCount.Substring(sql.ToLower().IndexOf(" from ")); 

		数据连接 = new SqlConnection(ConfigurationManager.ConnectionStrings["默认连接_3Q516YHW2"].ConnectionString);
		数据适配器 = new SqlDataAdapter();
		数据适配器.SelectCommand = new SqlCommand(sql, 数据连接);
        scb = new SqlCommandBuilder(数据适配器);
		try {
			数据连接.Open();
			sqlCmd.Connection = 数据连接;
			sqlCmd.CommandText = sqlCount;
			object obj = sqlCmd.ExecuteScalar();
			if (obj != null) {
				rowCount = (int)obj;
				// rowCount is a double, so the division rounds up: 25 rows with pagesize 10 gives
				// 3 pages.
				pageCount = (int)Math.Ceiling(rowCount / pagesize);
				// A negative page selects the last page; with zero rows that yields -1, which the
				// next line resets to 0.
				if (page < 0) page = pageCount - 1;
				if (page < 0) page = 0;
			}
			this.Clear();
			// Otherwise page 2 with pagesize 10 fills rows 20 to 29.
			if (pagesize < 0)
				count = 数据适配器.Fill(this);
			else
				count = 数据适配器.Fill(page * pagesize, pagesize, this);
		}
		catch {
			count = -1;
		} finally {
			数据连接.Close();
		}
		return count;
	}

	/// <summary>
	/// Negative rowCount loads every row, zero loads only the schema and leaves count unchanged,
	/// positive loads the first rowCount rows; the connection stays open until 关闭.
	/// </summary>
	public int 打开(string sql, int rowCount)
	{
		//生成表格，并加载数据
		数据连接 = new SqlConnection(ConfigurationManager.ConnectionStrings["默认连接_3Q516YHW2"].ConnectionString);
		数据适配器 = new SqlDataAdapter();
		数据适配器.SelectCommand = new SqlCommand(sql, 数据连接);
		scb = new SqlCommandBuilder(数据适配器);
		try {
			数据连接.Open();
			sqlCmd.Connection = 数据连接;
			this.Clear();
			if(rowCount<0)
				count = 数据适配器.Fill(this);
			else {
				if (rowCount == 0)
					数据适配器.FillSchema(this, SchemaType.Mapped);
				else 
					count = 数据适配器.Fill(0, rowCount, this);
			}
		}
		catch {
			count = -1;
		}

		return count;
	}

	public int 查询(string sql)
	{
		数据连接 = new SqlConnection(ConfigurationManager.ConnectionStrings["默认连接_3Q516YHW2"].ConnectionString);
		数据适配器 = new SqlDataAdapter();
		数据适配器.SelectCommand = new SqlCommand(sql, 数据连接);
		try {
			数据连接.Open();
			count = 数据适配器.Fill(this);
		}
		catch {
			count = -1;
		}
		return count;
	}

	public int 删除(string sql)
	{
		数据连接 = new SqlConnection(ConfigurationManager.ConnectionStrings["默认连接_3Q516YHW2"].ConnectionString);
		try {
			数据连接.Open();
			sqlCmd.Connection = 数据连接;
			sqlCmd.CommandText = sql;
			sqlCmd.ExecuteNonQuery();
			// Reports 1 on success, not the number of rows affected.
			count = 1;
		}
		catch {
			count = -1;
		}

		return count;
	}

	public int 保存()
	{
		try {
			// Returns the number of rows the adapter wrote back.
			count = 数据适配器.Update(this);
			return count;
		}
		catch {
			return -1;
		}
	}

	public int 关闭()
	{
		try {
			数据连接.Close();
			return 0;
		}
		catch {
			return -1;
		}
	}

	//定义――刷新数据集。参数:选择语句cSql
	public int 刷新(string cSql)
	{
		数据适配器.SelectCommand.CommandText = cSql;
		this.Clear();
		try {
			// Reloads the current page using the existing page and pagesize.
			count = 数据适配器.Fill(page * pagesize, pagesize, this);
		} catch {
			count = -1;
		}
		return count;
	}
	#endregion
}//_表结尾
}
