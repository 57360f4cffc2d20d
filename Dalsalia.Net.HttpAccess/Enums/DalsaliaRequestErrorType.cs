using System;

namespace Dalsalia.Net.HttpAccess.Enums
{
	/// <summary>
	/// 请求出错类型
	/// </summary>
	public enum DalsaliaRequestErrorType
	{
		/// <summary>
		/// 无异常
		/// </summary>
		Nothing = 0,
		/// <summary>
		/// 参数错误
		/// </summary>
		ParameterError = 1,
		/// <summary>
		/// 超时
		/// </summary>
		TimeOut = 2,
		/// <summary>
		/// 异常
		/// </summary>
		Exception = 3
	}
}
