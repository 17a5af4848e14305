/*
 * A DataTable that fills itself from any SQL string over a new connection built from the
 * configured connection string. 查询 opens the connection, fills every returned row into this table
 * and returns the row count, or -1 on any failure. The connection stays open until 关闭 is called.
 */
using System.Data ;
using System.Data.SqlClient;
using System.Configuration;

namespace 人力资源管理
{
	/// <summary>
	/// 人事档案之工作简历_rpt_表 的摘要说明。
	/// </summary>
	public class 人事档案之工作简历_rpt_表 : DataTable
	{
		public  int page = 0;		  //设置默认的查询页号
		public  int pagesize = 1;		// 设置默认的查询每页的记录数
		public  int count = -1;
		public  double rowCount;      //总共记录数
		public  int pageCount;      //总页数
		SqlCommand    sqlCmd= new SqlCommand();
		public string sqlCount ;

		private SqlDataAdapter 数据适配器 ;
		private SqlConnection 数据连接;

		#region Web Form Designer generated code
		public int 查询(string sql)
		{
 
			数据连接 = new SqlConnection(ConfigurationManager.ConnectionStrings["默认连接_3Q516YHW2"].ConnectionString) ;
			数据适配器 = new SqlDataAdapter() ;
			数据适配器.SelectCommand = new SqlCommand(sql,数据连接);
	 		try 	
			{ 
				数据连接.Open();
				count = 数据适配器.Fill(this);
			}
			catch 
			{
				count = -1; 
			};
			return count ;
		}
		public int 关闭()
		{
			// Returns 0 after closing. Returns -1 if Close throws, as when 查询 never ran and the
			// connection is null.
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
		#endregion
	}
}
