using System;
using System.Net;
using System.Text;
using System.IO;
using Dalsalia.Net.HttpAccess.Enums;
using Dalsalia.Net.HttpAccess.Core;
using System.Collections.Generic;

namespace Dalsalia.Net.HttpAccess
{
	/// <summary>
	/// 请求类
	/// </summary>
	public class DalsaliaRequest : IDisposable
	{
		/// <summary>
		/// 请求
		/// </summary>
		/// <param name="url">请求地址</param>
		/// <param name="data">请求携带的数据</param>
		/// <returns>请求结果</returns>
		public DalsaliaRequestResult Request(string url, string data)
		{
			return Request(url, DalsaliaRequestMethod.POST, data, null, 15000);
		}
		/// <summary>
		/// 请求
		/// </summary>
		/// <param name="url">请求地址</param>
		/// <param name="method">请求方式</param>
		/// <param name="data">请求携带的数据</param>
		/// <returns>请求结果</returns>
		public DalsaliaRequestResult Request(string url, DalsaliaRequestMethod method, string data)
		{
			return Request(url, method, data, null, 15000);
		}
		/// <summary>
		/// 请求
		/// </summary>
		/// <param name="url">请求地址</param>
		/// <param name="method">请求方式</param>
		/// <param name="data">请求携带的数据</param>
		/// <param name="headers">请求头</param>
		/// <param name="timeout">请求超时时间（单位：毫秒）</param>
		/// <returns>请求结果</returns>
		public DalsaliaRequestResult Request(string url, DalsaliaRequestMethod method, string data, IDictionary<string, string> headers, int timeout)
		{
			return Request(url, method, "", data, headers, timeout);
		}
		/// <summary>
		/// 请求
		/// </summary>
		/// <param name="url">请求地址</param>
		/// <param name="method">请求方式</param>
		/// <param name="contentType">请求内容类型</param>
		/// <param name="data">请求携带的数据</param>
		/// <param name="headers">请求头</param>
		/// <param name="timeout">请求超时时间（单位：毫秒）</param>
		/// <returns>请求结果</returns>
		public DalsaliaRequestResult Request(string url, DalsaliaRequestMethod method, string contentType, string data, IDictionary<string, string> headers, int timeout)
		{
			try
			{
				if(string.IsNullOrEmpty(url))
				{
					return new DalsaliaRequestResult
					{
						IsCompleted = false,
						ErrorType = DalsaliaRequestErrorType.ParameterError,
						ErrorMsg = "参数url不能为空。",
					};
				}
	
				// A GET with a body would make GetRequestStream throw ProtocolViolationException,
				// so this case is rejected before any request is built.
				if(method == DalsaliaRequestMethod.GET && !string.IsNullOrEmpty(data))
				{
					return new DalsaliaRequestResult
					{
						IsCompleted = false,
						ErrorType = DalsaliaRequestErrorType.ParameterError,
						ErrorMsg = "Method为Get时，禁止携带Data参数，否则将会触发ProtocolViolationException异常。",
				};
				}

				HttpWebRequest request = null;

				// Setting the certificate callback here replaces the process-wide
				// ServicePointManager callback, so every HTTPS request in the process is validated
				// by CheckValidationResult from this point on.
				if (url.StartsWith("https://"))
				{
					ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(CheckValidationResult);
					request = WebRequest.Create(url) as HttpWebRequest;
					// HTTPS requests are sent as HTTP/1.0 while plain HTTP requests keep the
					// default version.
					request.ProtocolVersion = HttpVersion.Version10;
				}
				else
				{
					request = WebRequest.Create(url) as HttpWebRequest;
				}

				// Timeout only limits the wait for the response; reading and writing the body
				// streams is limited separately by ReadWriteTimeout, fixed at 120 seconds.
				request.Timeout = timeout;
				request.ReadWriteTimeout = 120000;
				request.Method = method.ToString();

				if (!string.IsNullOrEmpty(contentType))
				{
					request.ContentType = contentType;
				}

				if (headers != null && headers.Count > 0)
				{
					foreach(string key in headers.Keys)
					{
						// Entries whose value is null or empty are skipped, so a caller cannot
						// send an empty header.
						if(!string.IsNullOrEmpty(headers[key]))
						{
							// Headers are set or added through request.Headers, so restricted
							// headers such as Content-Type or User-Agent throw ArgumentException
							// here and end in the generic catch, not in ParameterError.
							if (!string.IsNullOrEmpty(request.Headers.Get(key)))
							{
								request.Headers.Set(key, headers[key]);
							}
							else
							{
								request.Headers.Add(key, headers[key]);
							}
						}
					}
				}

				//Post请求
				if (!string.IsNullOrEmpty(data))
				{
					byte[] btBodys = Encoding.UTF8.GetBytes(data);
					using (Stream requestStream = request.GetRequestStream())
					{
						requestStream.Write(btBodys, 0, btBodys.Length); 
					}
				}
				else
				{
					// With no body, ContentLength is set to 0 so a POST, PUT or DELETE still sends
					// a valid zero-length request.
					request.ContentLength = 0;
				}

				DalsaliaRequestResult result = new DalsaliaRequestResult();

				using (HttpWebResponse response = request.GetResponse() as HttpWebResponse)
				{
					// The body is read unless the response declares a zero Content-Length; chunked
					// responses or responses without a length report -1 and are read to the end.
					if(response.ContentLength != 0)
					{
						byte[] bts = null;
						using (Stream stream = response.GetResponseStream())
						{
							bts = ReadContent(stream, response.ContentLength);
						}

						if (bts != null)
						{
							result.Data = System.Text.Encoding.UTF8.GetString(bts);
							// NUL characters are removed after decoding, so Data never contains
							// '\0'.
							result.Data = result.Data.Replace("\0", "");
						}
					}

					//返回标头中关联的状态代码
					result.StatusCode = response.StatusCode;
					//返回与上一个选项中
					//无参数 ： 表示返回状态代码关联的描述
					result.StatusDescription = response.StatusDescription;
					//返回在接收的响应中找到的内容编码
					result.ResponseContentEncoding = response.ContentEncoding;
					//返回在接收的响应中找到的内容类型
					result.ResponseContentType = response.ContentType;
					//相应的头集合
					result.ResponseHeaders = response.Headers;
				}

				result.IsCompleted = true;

				return result;
			}
			catch(ProtocolViolationException protocolEx)
			{
				return new DalsaliaRequestResult
				{
					IsCompleted = false,
					ErrorType = DalsaliaRequestErrorType.Exception,
					ErrorMsg = "使用基础协议出现错误",
					Ex = protocolEx,
				};
			}
			catch(TimeoutException timeoutEx)
			{
				return new DalsaliaRequestResult
				{
					IsCompleted = false,
					ErrorType = DalsaliaRequestErrorType.TimeOut,
					ErrorMsg = "请求超时",
					Ex = timeoutEx,
				};
			}
			catch(WebException webEx)
			{
				if (webEx.Response != null) { webEx.Response.Close(); }
				return new DalsaliaRequestResult
				{
					IsCompleted = false,
					ErrorType = webEx.Status == WebExceptionStatus.Timeout ? DalsaliaRequestErrorType.TimeOut : DalsaliaRequestErrorType.Exception,
					ErrorMsg = "1：操作响应流之前已经调用Abort()。2：请求的超时期限到期。3：处理请求时出现错误。",
					Ex = webEx,
				};
			}
			catch(ObjectDisposedException disposeEx)
			{
				return new DalsaliaRequestResult
				{
					IsCompleted = false,
					ErrorType = DalsaliaRequestErrorType.Exception,
					ErrorMsg = "未正确获得和关闭一个内容长度为零的请求流。",
					Ex = disposeEx,
				};
			}
			catch(Exception ex)
			{
				return new DalsaliaRequestResult
				{
					IsCompleted = false,
					ErrorType = DalsaliaRequestErrorType.Exception,
					ErrorMsg = "DalsaliaRequest.Request，发现未经处理的异常",
					Ex = ex,
				};
			}
		}

		#region 异步请求
		/// <summary>
		/// 异步请求
		/// </summary>
		/// <param name="url">请求地址</param>
		/// <param name="data">请求携带的数据</param>
		/// <param name="callback">请求后的回调方法指针</param>
		/// <param name="objState">回调时携带的业务信息</param>
		public void RequestAsync(string url, string data, AsyncCallback callback, object objState)
		{
			RequestAsync(url, DalsaliaRequestMethod.POST, data, null, callback, objState);
		}
		/// <summary>
		/// 异步请求
		/// </summary>
		/// <param name="url">请求地址</param>
		/// <param name="method">请求方式</param>
		/// <param name="data">请求携带的数据</param>
		/// <param name="callback">请求后的回调方法指针</param>
		/// <param name="objState">回调时携带的业务信息</param>
		public void RequestAsync(string url, DalsaliaRequestMethod method, string data, AsyncCallback callback, object objState)
		{
			RequestAsync(url, method, data, null, callback, objState);
		}
		/// <summary>
		/// 异步请求
		/// </summary>
		/// <param name="url">请求地址</param>
		/// <param name="method">请求方式</param>
		/// <param name="data">请求携带的数据</param>
		/// <param name="headers">请求头</param>
		/// <param name="callback">请求后的回调方法指针</param>
		/// <param name="objState">回调时携带的业务信息</param>
		public void RequestAsync(string url, DalsaliaRequestMethod method, string data, IDictionary<string, string> headers, AsyncCallback callback, object objState)
		{
			RequestAsync(url, method, data, headers, callback, objState, 15000);
		}

		/// <summary>
		/// 异步请求
		/// </summary>
		/// <param name="url">请求地址</param>
		/// <param name="method">请求方式</param>
		/// <param name="data">请求携带的数据</param>
		/// <param name="headers">请求头</param>
		/// <param name="callback">请求后的回调方法指针</param>
		/// <param name="objState">回调时携带的业务信息</param>
		/// <param name="timeout">请求超时时间（单位：毫秒）</param>
		public void RequestAsync(string url, DalsaliaRequestMethod method, string data, IDictionary<string, string> headers, AsyncCallback callback, object objState, int timeout)
		{
			try
			{
				HttpWebRequest request = null;

				// Unlike Request, the callback version reports bad parameters by throwing to the
				// caller instead of returning a result.
				if(string.IsNullOrEmpty(url))
				{
					throw new ArgumentException("参数url不能为空。");
				}

				if(method == DalsaliaRequestMethod.GET && !string.IsNullOrEmpty(data))
				{
					throw new ProtocolViolationException("Method为Get时，禁止携带Data参数");
				}

				if (url.StartsWith("https://"))
				{
					ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(CheckValidationResult);
					request = WebRequest.Create(url) as HttpWebRequest;
					request.ProtocolVersion = HttpVersion.Version10;
				}
				else
				{
					request = WebRequest.Create(url) as HttpWebRequest; 
				}
				
				request.Timeout = timeout;
				request.ReadWriteTimeout = 120000;
				request.Method = method.ToString();

				if (headers != null && headers.Count > 0)
				{
					foreach(string key in headers.Keys)
					{
						if(!string.IsNullOrEmpty(headers[key]))
						{
							if (!string.IsNullOrEmpty(request.Headers.Get(key)))
							{
								request.Headers.Set(key, headers[key]);
							}
							else
							{
								request.Headers.Add(key, headers[key]);
							}
						}
					}
				}

				// The wrapper is created only to carry AsyncBusiData into AsyncWriteRequestStream,
				// which unwraps it through two AsyncState levels.
				AsyncResult4RequestStream aResult = new AsyncResult4RequestStream(); 
				aResult.AsyncState = new AsyncBusiData
				{
					BusiCallback = callback,
					BusiState = objState,
					Request = request,
					RequestDatas = data
				};


				// GET goes straight to the response and passes AsyncBusiData itself, while other
				// methods go through AsyncWriteRequestStream first; both paths end in
				// AsyncRequestDataHandler with AsyncBusiData as the state.
				if (method == DalsaliaRequestMethod.GET)
					request.BeginGetResponse(AsyncRequestDataHandler, aResult.AsyncState);
				else
					//非Get请求时
					//异步请求时，需要先获取请求流
					request.BeginGetRequestStream(AsyncWriteRequestStream, aResult);
			}
			catch (ProtocolViolationException ex)
			{
				throw ex;
			}
            catch (ArgumentException ex)
			{
				throw ex;
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}

		private static void AsyncWriteRequestStream(IAsyncResult ar)
		{
			try
			{
				// The state here is always the AsyncResult4RequestStream built by RequestAsync;
				// casting to any other type throws and lands in the outer catch.
				AsyncBusiData busiData = ((AsyncResult4RequestStream)ar.AsyncState).AsyncState as AsyncBusiData;
				try
				{
					// When there is no data, the request stream is ended and closed empty before
					// BeginGetResponse is started.
					if(!string.IsNullOrEmpty(busiData.RequestDatas))
					{
						//以UTF8的格式将待输出的数据转为byte
						byte[] bts = Encoding.UTF8.GetBytes(busiData.RequestDatas);
						//获得请求流
						using (Stream requestStream = busiData.Request.EndGetRequestStream(ar))
						{
							//向请求流中写入数据
							requestStream.Write(bts, 0, bts.Length);
						}
					}
					else
					{
						busiData.Request.EndGetRequestStream(ar).Close();
					}

					//异步准备接收返回数据，并挂住返回数据接收完成后的 
					busiData.Request.BeginGetResponse(AsyncRequestDataHandler, busiData);
				}
				catch(Exception ex)
				{
					if(busiData != null && busiData.BusiCallback != null)
					{
						busiData.BusiCallback(new DalsaliaRequestResult()
						{
							IsCompleted = false,
							Ex = ex,
							ErrorType = DalsaliaRequestErrorType.Exception,
							ErrorMsg = "未知异常。详细信息参考Ex",
							BusiState = busiData.BusiState
						});
					}
					else
					{
						Dalsalia.GTException.ExceptionHelper.RecordException(ex, "触发了未知异常，且无回调事件");
					}
				}
			}
			catch(Exception ex)
			{
				Dalsalia.GTException.ExceptionHelper.RecordException(ex, "触发了未经处理异常，无法响应回调事件。");
			}
		}

		/// <summary>
		/// Every outcome after the response is reported through BusiCallback, which receives the
		/// DalsaliaRequestResult itself as its IAsyncResult, so callers cast the argument to read
		/// Data and the status.
		/// </summary>
		private static void AsyncRequestDataHandler(IAsyncResult ar)
		{
			try
			{
				AsyncBusiData busiData = ar.AsyncState as AsyncBusiData;
				bool isCalledBack = false;//回调方法只调用一次，其自身抛出的异常不再以失败结果重复回调
				try
				{
					using (HttpWebResponse response = busiData.Request.EndGetResponse(ar) as HttpWebResponse)
					{
						string responseContent = string.Empty;
						if(response.ContentLength != 0)
						{
							byte[] bts = null;
							//读取请求返回的信息 
							using (Stream stream = response.GetResponseStream())
							{
								bts = ReadContent(stream, response.ContentLength);
							}

							if (bts != null)
							{
								responseContent = Encoding.UTF8.GetString(bts);
								responseContent = responseContent.Replace("\0", "");
							}
						}

						DalsaliaRequestResult result = new DalsaliaRequestResult
						{
							IsCompleted = true,
							//返回标头中关联的状态代码
							StatusCode = response.StatusCode,
							//返回与上一个选项中
							//无参数 ： 表示返回状态代码关联的描述
							StatusDescription = response.StatusDescription,
							//返回在接收的响应中找到的内容编码
							ResponseContentEncoding = response.ContentEncoding,
							//返回在接收的响应中找到的内容类型
							ResponseContentType = response.ContentType,
							//相应的头集合
							ResponseHeaders = response.Headers,
							//请求返回的内容
							Data = responseContent,
							//业务接口指针
							BusiState = busiData.BusiState
						};

						//调用回调方法，触发后续响应事件
						isCalledBack = true;
						busiData.BusiCallback(result);
					}
				}
				catch (System.NullReferenceException ex)
				{
					if (isCalledBack) return;
					busiData.BusiCallback(new DalsaliaRequestResult
					{
						IsCompleted = false,
						ErrorType = DalsaliaRequestErrorType.Exception,
						ErrorMsg = "AsyncRequestDataHandler，触发了空指针异常",
						Ex = ex,
						BusiState = busiData.BusiState
					});
				}
				catch(System.Exception ex)
				{
					if (isCalledBack) return;
					busiData.BusiCallback(new DalsaliaRequestResult
					{
						IsCompleted = false,
						ErrorType = DalsaliaRequestErrorType.Exception,
						ErrorMsg = "AsyncRequestDataHandler，触发了未知异常",
						Ex = ex,
						BusiState = busiData.BusiState
					});
				}
			}
			catch(Exception ex)
			{
				Dalsalia.GTException.ExceptionHelper.RecordException(ex, "触发了未经处理异常，无法响应回调事件。");
			}
		}
		#endregion
		/// <summary>
		/// Reads until length bytes arrive or the stream ends; a shorter stream returns only the
		/// bytes received, and a negative length reads to the end. For example, if length is 2500,
		/// the loop makes three reads of up to 1024 bytes (1024, 1024, 452).
		/// </summary>
		private static byte[] ReadContent(Stream stream, long length)
		{
			using (MemoryStream ms = new MemoryStream())
			{
				byte[] buffer = new byte[1024];
				long index = 0;
				while (length < 0 || index < length)
				{
					int IntRecv = stream.Read(buffer, 0, buffer.Length);
					if (IntRecv == 0) break;
					ms.Write(buffer, 0, IntRecv);
					index += IntRecv;
				}
				return ms.ToArray();
			}
		}
		#region 回调验证证书问题
		/// <summary>  
		/// 远程证书验证，仅当不存在证书错误时返回有效  
		/// </summary>  
		/// <param name="sender">An System.Object that contains any additional data needed to validate the certificate.</param>  
		/// <param name="certificate">The certificate used to authenticate the remote party.</param> 
		/// <param name="chain">The chain of certificate authorities associated with the remote certificate.</param> 
		/// <param name="errors">One or more errors associated with the remote certificate.</param>  
		/// <returns>证书是否有效</returns>  
		private static bool CheckValidationResult(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors errors)
		{  
			// A certificate is accepted only when there are no SSL policy errors at all, which
			// matches the default check while still replacing the global callback.
			return errors == System.Net.Security.SslPolicyErrors.None;  
		}  
		#endregion
		#region IDisposable 成员

		/// <summary>
		/// There is nothing to release; the request and response are disposed inside each call.
		/// </summary>
		public void Dispose()
		{
			System.GC.SuppressFinalize(this);
		}
		#endregion
	}

    /// <summary>
    /// 异步业务信息，如本次异步请求的回调事件
    /// </summary>
    public class AsyncBusiData
    {
        /// <summary>
        /// 本次异步请求的回调事件
        /// </summary>
        public AsyncCallback BusiCallback { get; set; }
        /// <summary>
        /// 本次异步请求的回调事件的附属参数
        /// </summary>
        public object BusiState { get; set; }
        /// <summary>
        /// 本次异步请求缓存
        /// </summary>
        public HttpWebRequest Request { get; set; }
		/// <summary>
		/// 请求携带的数据
		/// </summary>
		public string RequestDatas { get; set; }
    }

    public class AsyncResult4RequestStream : IAsyncResult
    {
        #region IAsyncResult 成员

        /// <summary>
        /// 获取一个值，该值指示异步操作是否已完成。
        /// </summary>
        public bool IsCompleted { get; set; }

        /// <summary>
        /// 获取用于等待异步操作完成的 System.Threading.WaitHandle。
        /// </summary>
        public System.Threading.WaitHandle AsyncWaitHandle { get; set; }

        /// <summary>
        /// 获取用于定义有关异步操作的其他信息的用户定义的对象。
        /// </summary>
        public object AsyncState { get; set; }

        /// <summary>
        /// 获取一个值，该值指示异步操作是否同步完成。
        /// </summary>
        public bool CompletedSynchronously { get; set; }

        #endregion
    }
}
