using System;
using System.Net;
using Dalsalia.Net.HttpAccess.Enums;

namespace Dalsalia.Net.HttpAccess.Interfaces
{
	/// <summary>
	/// 请求接口结果接口
	/// </summary>
	public interface IGeatoRequestResult 
	{
		/// <summary>
		/// 编号
		/// </summary>
		int Id { get; set; }
		/// <summary>
		/// 错误类型
		/// </summary>
		DalsaliaRequestErrorType ErrorType { get; set; }
		/// <summary>
		/// 错误信息
		/// </summary>
		string ErrorMsg { get; set; }
		/// <summary>
		/// 异常事件
		/// </summary>
		Exception Ex { get; set; }
		/// <summary>
		/// 业务信息
		/// </summary>
		object BusiState { get; set; }
		/// <summary>
		///  返回标头中关联的状态代码
		/// </summary>
		HttpStatusCode StatusCode { get; set; }
		/// <summary>
		/// 返回与上一个选项中
		/// 无参数 ： 表示返回状态代码关联的描述
		/// </summary>
		string StatusDescription { get; set; }
		/// <summary>
		/// 返回在接收的响应中找到的内容类型
		/// </summary>
		string ResponseContentType { get; set; }
		/// <summary>
		/// 返回在接收的响应中找到的内容编码
		/// </summary>
		string ResponseContentEncoding { get; set; }
		/// <summary>
		/// 相应的头集合
		/// </summary>
		WebHeaderCollection ResponseHeaders { get; set; }
		/// <summary>
		/// 请求之后返回的数据
		/// </summary>
		string Data { get; set; }
	}
}
