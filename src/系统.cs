/*
 * Static helpers shared by the pages. They insert a row into 系统_日志 for each logged action and
 * count matching 系统_权限 rows to grant module access. They also convert text to and from Base64 with
 * DES under a fixed key and IV, and hold two static fields that carry a page's new-row state
 * between handlers.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Security.Cryptography;
using System.Text;
using System.Web;

namespace 人力资源管理
{
	/// <summary>
	/// 系统 的公用过程：日志、权限检查、URL 参数加密与解密、新增行的暂存。
	/// </summary>
	public static class 系统
	{
		// 工资表制作等窗体：当前页是否有新增行，以及重复关键字时暂存的新增行
		public static bool isNewRow = false;
		/// <summary>
		/// Static fields have one copy per application domain, shared by every user and request
		/// rather than kept per session.
		/// </summary>
		public static DataTable newTable = new DataTable();

		/// <summary>
		/// DES takes an 8-byte key and IV, and both arrays are 8 ASCII bytes; 加密 and 解密 must use
		/// the same pair.
		/// </summary>
		private static readonly byte[] 密钥 = Encoding.ASCII.GetBytes("RK3Q516Y");
		private static readonly byte[] 向量 = Encoding.ASCII.GetBytes("HW2RK3Q5");

		// 系统日志记录
		public static void 系统日志(string 用户名称, string 操作)
		{
			SqlConnection 数据连接 = new SqlConnection(ConfigurationManager.ConnectionStrings["默认连接_3Q516YHW2"].ConnectionString);
			SqlCommand sqlCmd = new SqlCommand("INSERT INTO 系统_日志 (系统标识,用户名称,操作,IP地址) VALUES ('RK_3Q516YHW2',@username,@operation,@ip)", 数据连接);
			sqlCmd.Parameters.AddWithValue("@username", 用户名称 ?? "");
			sqlCmd.Parameters.AddWithValue("@operation", 操作 ?? "");
			sqlCmd.Parameters.AddWithValue("@ip", HttpContext.Current == null ? "" : HttpContext.Current.Request.UserHostAddress ?? "");
			// Any failure is swallowed, so a logging error never stops the calling page.
			try
			{
				数据连接.Open();
				sqlCmd.ExecuteNonQuery();
			}
			catch
			{
			}
			finally
			{
				数据连接.Close();
			}
		}

		// 超级用户不受限制；其他用户须有本模块按用户名称或用户级别的授权
		public static bool 权限检查(string 标题, string 用户名称, string 用户级别)
		{
			// A query failure returns false, so while the database is unreachable only 超级用户 gets
			// in.
			if (用户级别 == "超级用户")
				return true;
			SqlConnection 数据连接 = new SqlConnection(ConfigurationManager.ConnectionStrings["默认连接_3Q516YHW2"].ConnectionString);
			SqlCommand sqlCmd = new SqlCommand("select count(*) from 系统_权限 where 系统标识='RK_3Q516YHW2' and 模块名称=@title and (用户名称=@username or 用户级别=@userclass)", 数据连接);
			sqlCmd.Parameters.AddWithValue("@title", 标题 ?? "");
			sqlCmd.Parameters.AddWithValue("@username", 用户名称 ?? "");
			sqlCmd.Parameters.AddWithValue("@userclass", 用户级别 ?? "");
			try
			{
				数据连接.Open();
				return Convert.ToInt32(sqlCmd.ExecuteScalar()) > 0;
			}
			catch
			{
				return false;
			}
			finally
			{
				数据连接.Close();
			}
		}

		// 加密：返回标准 Base64 文本
		public static string 加密(string 明文)
		{
			using (DESCryptoServiceProvider des = new DESCryptoServiceProvider())
			{
				byte[] 数据 = Encoding.UTF8.GetBytes(明文 ?? "");
				// Uses DES's default CBC mode and PKCS7 padding: a 5-byte text pads to 8 bytes and
				// yields 12 Base64 characters.
				return Convert.ToBase64String(des.CreateEncryptor(密钥, 向量).TransformFinalBlock(数据, 0, 数据.Length));
			}
		}

		// 解密：加密的逆过程
		public static string 解密(string 密文)
		{
			using (DESCryptoServiceProvider des = new DESCryptoServiceProvider())
			{
				// Invalid Base64 throws FormatException, and data not made with this key can throw
				// CryptographicException; both reach the caller.
				byte[] 数据 = Convert.FromBase64String(密文 ?? "");
				return Encoding.UTF8.GetString(des.CreateDecryptor(密钥, 向量).TransformFinalBlock(数据, 0, 数据.Length));
			}
		}
	}
}
