using System;
using System.Text;

namespace 口令加密
{
	/// <summary>
	/// 下载文件名的 Base64 编码（GB2312 字节），用于 "=?GB2312?B?...?=" 形式的文件名。
	/// </summary>
	public class Base64
	{
		public string ToBase64(string text)
		{
			return Convert.ToBase64String(Encoding.GetEncoding("GB2312").GetBytes(text ?? ""));
		}
	}
}

namespace 人力资源管理
{
	// 未引用 口令加密 的文件直接使用 Base64
	public class Base64 : 口令加密.Base64
	{
	}
}
