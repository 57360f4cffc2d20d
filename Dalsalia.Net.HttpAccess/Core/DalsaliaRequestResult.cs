/*
 * Holds the outcome of one HTTP call made by DalsaliaRequest: a completion flag, an error
 * category, a message and exception, the caller's state, and the response status, content type,
 * encoding, headers and decoded body. The synchronous Request returns it directly. The
 * asynchronous handlers pass the same object to the caller's AsyncCallback as its IAsyncResult, so
 * callbacks cast the argument back to this type.
 */
using System;
using System.Net;
using Dalsalia.Net.HttpAccess.Interfaces;
using Dalsalia.Net.HttpAccess.Enums;

namespace Dalsalia.Net.HttpAccess.Core
{
	/// <summary>
	/// 请求结果
	/// </summary>
	public class DalsaliaRequestResult : IGeatoRequestResult, IAsyncResult, IDisposable
	{
		#region 属性
		private int _id;
		/// <summary>
		/// 请求Id
		/// </summary>
		public int Id
		{
			get { return _id; }
			set { _id = value; }
		}
		
		/// <summary>
		/// Set true only after a response has been read; every failure result in DalsaliaRequest
		/// leaves it false, so it works as the success flag.
		/// </summary>
		private bool _isCompleted = false;
		/// <summary>
		/// 是否已完成
		/// </summary>
		public bool IsCompleted
		{
			get { return _isCompleted; }
			set { _isCompleted = value; }
		}
		
		/// <summary>
		/// Stays Nothing on success; failure paths set ParameterError, TimeOut or Exception.
		/// </summary>
		private DalsaliaRequestErrorType _errorType = DalsaliaRequestErrorType.Nothing;
		/// <summary>
		/// 错误类型
		/// </summary>
		public DalsaliaRequestErrorType ErrorType
		{
			get { return _errorType; }
			set { _errorType = value; }
		}
		
		private string _errorMsg = string.Empty;
		/// <summary>
		/// 错误信息
		/// </summary>
		public string ErrorMsg
		{
			get { return _errorMsg; }
			set { _errorMsg = value; }
		}
		
		private Exception _ex = null;
		/// <summary>
		/// 异常事件
		/// </summary>
		public Exception Ex
		{
			get { return _ex; }
			set { _ex = value; }
		}
		
		/// <summary>
		/// Carries the objState given to RequestAsync back to the callback; the synchronous Request
		/// never sets it.
		/// </summary>
		private object _busiState = null;
		/// <summary>
		/// 业务信息
		/// </summary>
		public object BusiState
		{
			get { return _busiState; }
			set { _busiState = value; }
		}
		
		/// <summary>
		/// Failure results never assign this, so it keeps default(HttpStatusCode), 0.
		/// </summary>
		private HttpStatusCode _statusCode;
		/// <summary>
		///  返回标头中关联的状态代码
		/// </summary>
		public HttpStatusCode StatusCode
		{
			get { return _statusCode; }
			set { _statusCode = value; }
		}
		
		private string _statusDescription = string.Empty;
		/// <summary>
		/// 返回与上一个选项中
		/// 无参数 ： 表示返回状态代码关联的描述
		/// </summary>
		public string StatusDescription
		{
			get { return _statusDescription; }
			set { _statusDescription = value; }
		}
		
		private string _responseContentType = string.Empty;
		/// <summary>
		/// 返回在接收的响应中找到的内容类型
		/// </summary>
		public string ResponseContentType
		{
			get { return _responseContentType; }
			set { _responseContentType = value; }
		}
		
		private string _responseContentEncoding = string.Empty;
		/// <summary>
		/// 返回在接收的响应中找到的内容编码
		/// </summary>
		public string ResponseContentEncoding
		{
			get { return _responseContentEncoding; }
			set { _responseContentEncoding = value; }
		}

		private WebHeaderCollection _responseHeaders;
		/// <summary>
		/// 相应的头集合
		/// </summary>
		public WebHeaderCollection ResponseHeaders
		{
			get { return _responseHeaders; }
			set { _responseHeaders = value; }
		}
		
		/// <summary>
		/// UTF-8 decoded body with NUL characters removed; stays empty when the response declares a
		/// zero Content-Length.
		/// </summary>
		private string _data = string.Empty;
		/// <summary>
		/// 请求之后返回的数据
		/// </summary>
		public string Data
		{
			get { return _data; }
			set { _data = value; }
		}

		#endregion

		#region IAsyncResult 成员

		/// <summary>
		/// The request code sets none of these IAsyncResult members, so AsyncWaitHandle stays null
		/// unless a caller assigns it.
		/// </summary>
		public System.Threading.WaitHandle AsyncWaitHandle
		{
			get;
			set;
		}

		public object AsyncState
		{
			get;
			set;
		}

		public bool CompletedSynchronously
		{
			get;
			set;
		}

		#endregion
		#region IDisposable 成员

		/// <summary>
		/// Releases nothing, including AsyncWaitHandle; it only suppresses finalization.
		/// </summary>
		public void Dispose()
		{
			GC.SuppressFinalize(this);
		}

		#endregion
	}
}
