/*
 * Calls an SSO service over HTTP to get a client credentials token, refresh a token or check a
 * token, and also sends raw requests either blocking or through a callback chain.
 * ARKAuthorize.Init stores the client id, its Base64 form and the SSO base address in static
 * fields that every helper method reads, so Init has to run first. Each SSO method checks its
 * arguments, joins them into key=value pairs, encrypts that text with AESHelper, adds a Basic
 * Authorization header and posts it through Request. Replies come back as a Result holding the
 * body text, which is decrypted first when the response header YTIsEncrypt is "true".
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.IO;
using System.Web;

using Dalsalia.GTResult;
using Dalsalia.Wellario.AES;

namespace Dalsalia.Wellario.Authorize
{
    /// <summary>
    /// Process-wide configuration: the static fields are shared by all helpers and threads, and a
    /// later Init call replaces them for every caller.
    /// </summary>
    public class ARKAuthorize
    {
        /// <summary>
        /// Raw client id as passed to Init; SSOTokenManager treats an empty value as not
        /// configured.
        /// </summary>
        private static string mClientId = null;
        /// <summary>
        /// Base64 of the UTF-8 bytes of the client id, sent after "Basic " in the Authorization
        /// header; it stays null when the id is empty, and string.Format then yields just "Basic ".
        /// </summary>
        private static string mClientId4Base64 = null;
        /// <summary>
        /// Base address that endpoint paths such as oauth2/authorize/ are appended to directly, so
        /// it needs its trailing slash.
        /// </summary>
        private static string mUriSSO = null;

        public static string ClientId
        {
            get
            {
                return mClientId;
            }
        }

        public static string ClientId4Base64
        {
            get
            {
                return mClientId4Base64;
            }
        }

        public static string UriSSO
        {
            get
            {
                return mUriSSO;
            }
        }

        /// <summary>初始化ARK授权信息
        /// </summary>
        public static void Init(string _clientId, string _uriSSO)
        {
            // Init with "abc" stores "abc" and the Base64 of its UTF-8 bytes; the Base64 field is
            // reset to null first so that an empty id does not keep the value from an earlier
            // call.
            mClientId = _clientId;
            mClientId4Base64 = null;
            if (!string.IsNullOrEmpty(mClientId))
            {
                mClientId4Base64 = Convert.ToBase64String(Encoding.UTF8.GetBytes(ClientId));
            }
            mUriSSO = _uriSSO;
        }        
    }

    /// <summary>ARK授权助手
    /// </summary>
    public class ARKAuthorizeHelper
    {
        #region SSO接口
        /// <summary>客户端授权
        /// </summary>
        /// <param name="scope">授权范围</param> 
        /// <returns></returns>
        public Result Authorize4Client(string scope)
        {
            // Uses grant type client_credentials and the current local time in yyyy-MM-dd
            // HH:mm:ss, with no ytid.
            return this.Authorize4Client(scope, "client_credentials", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
        }

        /// <summary>客户端授权
        /// </summary>
        /// <param name="scope">授权范围</param> 
        /// <returns></returns>
        public Result Authorize4Client(string scope, string ytid)
        {
            // Same defaults as the one-argument form, but passes the ytid through.
            return this.Authorize4Client(scope, "client_credentials", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), ytid);
        }

        /// <summary>客户端授权
        /// </summary>
        /// <param name="scope">授权范围</param> 
        /// <param name="grant_type">默认：client_credentials</param>
        /// <param name="time">请求时间（格式：yyyy-MM-dd HH:mm:ss）</param>
        /// <returns></returns>
        public Result Authorize4Client(string scope, string grant_type, string time)
        {
            // An empty ytid is later dropped by CreateAESRequestPars, so the request carries no
            // ytid pair at all.
            return this.Authorize4Client(scope, grant_type, time, string.Empty);
        }

        /// <summary>客户端授权
        /// </summary>
        /// <param name="scope">授权范围</param> 
        /// <param name="grant_type">默认：client_credentials</param>
        /// <param name="time">请求时间（格式：yyyy-MM-dd HH:mm:ss）</param>
        /// <returns></returns>
        public Result Authorize4Client(string scope, string grant_type, string time, string ytid)
        {
            try
            {
                // The checks stop at the first missing argument and return a RequestPars error
                // without any network call; ytid is optional.
                if (string.IsNullOrEmpty(scope))
                {
                    return new Result(ErrorType.RequestPars, "客户端授权", "参数Scope要求必传。");
                }
                if (string.IsNullOrEmpty(grant_type))
                {
                    return new Result(ErrorType.RequestPars, "客户端授权", "参数Grant_Type要求必传。");
                }
                if (string.IsNullOrEmpty(time))
                {
                    return new Result(ErrorType.RequestPars, "客户端授权", "参数time要求必传");
                }

                IDictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("scope", scope);
                dic.Add("grant_type", grant_type);
                // Only the time is URL-encoded, so its space and colons are escaped; scope,
                // grant_type and ytid go in as given.
                dic.Add("time", HttpUtility.UrlEncode(time));
                dic.Add("ytid", ytid);

                // For scope "s", grant_type "client_credentials" and an empty ytid, the plain text
                // is scope=s&grant_type=client_credentials&time=<encoded time>, which is then
                // AES-encrypted.
                string requestPars = this.CreateAESRequestPars(dic);
                if (string.IsNullOrEmpty(requestPars))
                {
                    // An empty result means the pair text was empty or the encryption threw.
                    return new Result(ErrorType.Data, "客户端授权", "创建加密请求参数失败。");
                }

                IDictionary<string, string> dic4Headers = new Dictionary<string, string>();
                dic4Headers.Add("Authorization", string.Format("Basic {0}", ARKAuthorize.ClientId4Base64));

                // With UriSSO ending in a slash, the post goes to that base followed by
                // oauth2/authorize/; any failure inside Request comes back as an error Result
                // rather than an exception.
                return this.Request(string.Format("{0}oauth2/authorize/", ARKAuthorize.UriSSO), "POST", requestPars, dic4Headers);
            }
            catch (Exception Ex)
            {
                // Turns any unexpected exception into a Data error Result, so callers of this
                // method inspect a Result in every case.
                return new Result(ErrorType.Data, "客户端授权", Ex.Message);
            }
        }

        /// <summary>刷新Token
        /// </summary>
        /// <param name="scope">授权范围</param>
        /// <param name="grant_type">默认：client_credentials</param>
        /// <param name="refresh_token">刷新令牌</param>
        /// <param name="time">请求时间（格式：yyyy-MM-dd HH:mm:ss）</param>
        /// <returns></returns>
        public Result RefreshToken(string scope, string grant_type, string refresh_token, string time)
        {
            // Posts scope, grant_type, the refresh token and the encoded time to
            // oauth2/refresh_token/; SSOTokenManager calls this while it holds a refresh token.
            try
            {
                if (string.IsNullOrEmpty(scope))
                {
                    return new Result(ErrorType.RequestPars, "刷新Token", "参数Scope要求必传。");
                }
                if (string.IsNullOrEmpty(grant_type))
                {
                    return new Result(ErrorType.RequestPars, "刷新Token", "参数Grant_Type要求必传。");
                }
                if (string.IsNullOrEmpty(refresh_token))
                {
                    return new Result(ErrorType.RequestPars, "刷新Token", "参数Refresh_token不能为空");
                }
                if (string.IsNullOrEmpty(time))
                {
                    return new Result(ErrorType.RequestPars, "客户端授权", "参数time要求必传");
                }

                IDictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("scope", scope);
                dic.Add("grant_type", grant_type);
                dic.Add("refresh_token", refresh_token);
                dic.Add("time", HttpUtility.UrlEncode(time));

                // The encrypted text is not checked here; an empty string is sent as no body,
                // because Request writes a body only when the text is non-empty.
                string requestPars = this.CreateAESRequestPars(dic);

                IDictionary<string, string> dic4Headers = new Dictionary<string, string>();
                dic4Headers.Add("Authorization", string.Format("Basic {0}", ARKAuthorize.ClientId4Base64));

                return this.Request(string.Format("{0}oauth2/refresh_token/", ARKAuthorize.UriSSO), "POST", requestPars, dic4Headers);
            }
            catch (Exception Ex)
            {
                return new Result(ErrorType.Data, "刷新Token", Ex.Message);
            }
        }

        /// <summary>Token认证
        /// </summary>
        /// <param name="token">需校验的Token信息</param>
        public Result TokenAuth(string token)
        {
            // Sends the token under the key Token to oauth2/tokenauth/ and returns the service's
            // reply unchanged; apart from the empty check, no validation happens locally.
            try
            {
                if (string.IsNullOrEmpty(token))
                {
                    return new Result(ErrorType.RequestPars, "Token认证", "参数token不能为空");
                }

                IDictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("Token", token);

                string requestPars = this.CreateAESRequestPars(dic);

                IDictionary<string, string> dic4Headers = new Dictionary<string, string>();
                dic4Headers.Add("Authorization", string.Format("Basic {0}", ARKAuthorize.ClientId4Base64));

                return this.Request(string.Format("{0}oauth2/tokenauth/", ARKAuthorize.UriSSO), "POST", requestPars, dic4Headers);
            }
            catch (Exception Ex)
            {
                return new Result(ErrorType.Data, "刷新Token", Ex.Message);
            }
        }

        /// <summary>Token认证（第三方认证）
        /// </summary>
        /// <param name="token">需校验的Token信息</param>
        public Result TokenAuthTPA(string token, string tpaClientId)
        {
            // Like TokenAuth, but also sends TPAClientId; an empty tpaClientId is dropped from the
            // pairs, which leaves only the token.
            try
            {
                if (string.IsNullOrEmpty(token))
                {
                    return new Result(ErrorType.RequestPars, "Token认证", "参数token不能为空");
                }

                IDictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("Token", token);
                dic.Add("TPAClientId", tpaClientId);

                string requestPars = this.CreateAESRequestPars(dic);

                IDictionary<string, string> dic4Headers = new Dictionary<string, string>();
                dic4Headers.Add("Authorization", string.Format("Basic {0}", ARKAuthorize.ClientId4Base64));

                return this.Request(string.Format("{0}oauth2/tokenauthtpa/", ARKAuthorize.UriSSO), "POST", requestPars, dic4Headers);
            }
            catch (Exception Ex)
            {
                return new Result(ErrorType.Data, "刷新Token", Ex.Message);
            }
        }

        /// <summary>解析Header中Authoriztion
        /// </summary>
        /// <param name="auth"></param>
        /// <returns></returns>
        public static string AnalysisAuthoStr(string auth)
        {
            // Expects exactly two space-separated parts, "Basic" and a Base64 value: "Basic " plus
            // the Base64 of "abc" gives "abc". Another scheme, extra parts, bad Base64 or a null
            // input all give an empty string.
            try
            {
                string[] sArray = auth.Split(" ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                if (sArray.Length == 2
                    && sArray[0] == "Basic")
                {
                    return Encoding.UTF8.GetString(Convert.FromBase64String(sArray[1]));
                }
                else
                {
                    return string.Empty;
                }
            }
            catch
            {
                return string.Empty;
            }
        }
        #endregion

        #region 三方调用
        /// <summary>请求操作
        /// </summary>
        /// <param name="url"></param>
        /// <param name="methodType"></param>
        /// <param name="requestDatas">请求报文</param>
        /// <returns></returns>
        public Result Request(string url, string methodType, string requestDatas, IDictionary<string, string> dic4Headers)
        {
            // Runs one blocking HTTP exchange; every failure is caught and returned as a Data
            // error Result, including the WebException that GetResponse raises for an error
            // status.
            try
            {
                if (string.IsNullOrEmpty(url)
                    || string.IsNullOrEmpty(methodType))
                {
                    return new Result(ErrorType.Data, "三方请求", "参数错误。");
                }

                HttpWebRequest req = null;
                if (url.StartsWith("https://"))
                {
                    // Replaces the process-wide certificate callback on each https call, then
                    // sends the request as HTTP/1.0; CheckValidationResult accepts only
                    // certificates with no policy errors.
                    ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(CheckValidationResult);
                    req = WebRequest.Create(url) as HttpWebRequest;
                    req.ProtocolVersion = HttpVersion.Version10;
                }
                else
                {
                    req = WebRequest.Create(url) as HttpWebRequest;
                }
               
                req.Method = methodType;
                //请求头信息
                if (dic4Headers != null && dic4Headers.Count > 0)
                {
                    // Null or empty values are skipped, and a header already present on the
                    // request is overwritten with Set instead of being added again.
                    foreach (string key in dic4Headers.Keys)
                    {
                        if (!string.IsNullOrEmpty(dic4Headers[key]))
                        {
                            if (!string.IsNullOrEmpty(req.Headers.Get(key)))
                            {
                                req.Headers.Set(key, dic4Headers[key]);
                            }
                            else
                            {
                                req.Headers.Add(key, dic4Headers[key]);
                            }
                        }
                    }
                }
                //请求数据
                if (requestDatas.Length > 0)
                {
                    // Non-empty text is written as UTF-8, and the stream is closed before the
                    // response is requested.
                    byte[] data2Bytes = Encoding.UTF8.GetBytes(requestDatas);
                    System.IO.Stream outstream = req.GetRequestStream();
                    outstream.Write(data2Bytes, 0, data2Bytes.Length);
                    outstream.Close();
                }

                HttpWebResponse httpResponse = req.GetResponse() as HttpWebResponse;               
                string result = string.Empty;
                // Any length other than an explicit zero, including -1, takes the reading branch;
                // a zero-length reply becomes the status text, such as "OK,OK" for status 200 with
                // description OK.
                if (httpResponse.ContentLength != 0)
                {
                    byte[] bret = null;
                    using (Stream stream = httpResponse.GetResponseStream())
                    {
                        MemoryStream bodyStream = new MemoryStream();//长度未知（如分块传输）时同样读至流末尾
                        stream.CopyTo(bodyStream);
                        bret = bodyStream.ToArray();
                    }

                    if (bret != null)
                    {
                        result = Encoding.UTF8.GetString(bret);                        
                        // NUL characters are stripped from the decoded text before it is returned
                        // or decrypted.
                        result = result.Replace("\0","");
                    }
                }
                else
                {
                    result = httpResponse.StatusCode.ToString() + "," + httpResponse.StatusDescription ;
                }

                // The header value must equal "true" exactly; the body is then AES-decrypted with
                // AESHelper's default key, otherwise the text is returned as is.
                if (httpResponse.Headers["YTIsEncrypt"] != null && httpResponse.Headers["YTIsEncrypt"] == "true")
                {
                    return new Result(AESHelper.AESDecrypt(result));
                }

                return new Result(result);
            }
            catch ( Exception Ex)
            {
                return new Result(ErrorType.Data, "三方请求", Ex.Message);
            }
        }

        /// <summary>三方请求（异步操作）
        /// </summary>
        /// <param name="url">请求Url</param>
        /// <param name="requestDatas">请求报文</param>
        /// <param name="dic4Headers">请求头集合</param>
        /// <param name="callback">异步回调方法（不允许为Null）</param>
        /// <param name="state">回调时传回的状态参数</param> 
        public void Request(string url, string methodType, string requestDatas, IDictionary<string,string> dic4Headers, AsyncCallback callback, object state)
        {
            try
            {
                // Argument errors, and any failure before BeginGetRequestStream returns, are
                // thrown to the caller; later failures reach the callback as an
                // AsyncResult4Callback with IsCompleted false and Ex set.
                if (string.IsNullOrEmpty(url))
                {
                    throw new ArgumentException("参数url不能为空。");
                }

                if (string.IsNullOrEmpty(methodType))
                {
                    throw new ArgumentException("参数methodType不能为空。");
                }

                // callback must be non-null because it is the only route by which a result or an
                // error gets back out.
                if (callback == null)
                {
                    throw new ArgumentNullException("callback不允许传入Null值，当前参数指定该方法为异步方法。若希望使用同步调用，可以选择其他重载方法。");
                }

                HttpWebRequest httpRequest = null;
                if (url.StartsWith("https://"))
                {
                    ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(CheckValidationResult);

                    httpRequest = WebRequest.Create(url) as HttpWebRequest;
                    httpRequest.ProtocolVersion = HttpVersion.Version10;
                }
                else
                {
                    httpRequest = WebRequest.Create(url) as HttpWebRequest;
                }
                httpRequest.Method = methodType;

                if (dic4Headers != null && dic4Headers.Count > 0)
                {
                    foreach (string key in dic4Headers.Keys)
                    {
                        if (!string.IsNullOrEmpty(dic4Headers[key]))
                        {
                            if (!string.IsNullOrEmpty(httpRequest.Headers.Get(key)))
                            {
                                httpRequest.Headers.Set(key, dic4Headers[key]);
                            }
                            else
                            {
                                httpRequest.Headers.Add(key, dic4Headers[key]);
                            }
                        }
                    }
                }
                
                // The caller's callback, state, request and body travel as an AsyncBusiData nested
                // inside the AsyncState of an AsyncResult4RequestStream, which
                // AsyncWriteRequestStream unwraps two levels deep.
                AsyncResult4RequestStream ar4RequstStream = new AsyncResult4RequestStream() 
                {
                    AsyncState = new AsyncBusiData()
                    {
                        BusiCallback = callback,
                        BusiState = state,
                        Request = httpRequest,
                        RequestDatas = requestDatas
                    }
                };

                // A request stream is opened even when requestDatas is empty;
                // AsyncWriteRequestStream then just closes it.
                httpRequest.BeginGetRequestStream(new AsyncCallback(AsyncWriteRequestStream), ar4RequstStream);
            }
            catch (ArgumentException Ex)
            {
                throw Ex;
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }

        /// <summary>_异步写入请求报文的回调方法
        /// </summary>
        /// <param name="ar"></param>
        private static void AsyncWriteRequestStream(IAsyncResult ar)
        {
            // The state is unwrapped before the try so that the catch can still reach the caller's
            // callback; a failure while writing the body or starting the response is reported
            // there with IsCompleted false.
            AsyncBusiData busiData = (AsyncBusiData)((AsyncResult4RequestStream)ar.AsyncState).AsyncState;
            try
            {
                //将请求信息写入请求流                
                if (busiData.RequestDatas.Length > 0)
                {
                    byte[] postBytes = Encoding.UTF8.GetBytes(busiData.RequestDatas);

                    // EndGetRequestStream is called in both branches to finish the pending stream
                    // operation before BeginGetResponse; the response stage that follows receives
                    // the AsyncBusiData itself, not the wrapper.
                    using (Stream myStream = busiData.Request.EndGetRequestStream(ar))
                    {
                        myStream.Write(postBytes, 0, postBytes.Length);                        
                    }
                }
                else
                {
                    busiData.Request.EndGetRequestStream(ar).Close();
                }

                //异步获取响应内容
                busiData.Request.BeginGetResponse(new AsyncCallback(AsyncRequestDataHandler), busiData);
            }
            catch (Exception Ex)
            {
                busiData.BusiCallback(new AsyncResult4Callback() { IsCompleted = false, Ex = Ex });
            }
        }

        /// <summary>_发送请求获取响应结果的异步回调方法
        /// </summary>
        /// <param name="ar"></param>
        private static void AsyncRequestDataHandler(IAsyncResult ar)
        {
            // Casts ar.AsyncState directly to AsyncBusiData and calls the caller's callback with
            // IsCompleted true and an AsyncARKResult on success, or with IsCompleted false and the
            // exception otherwise.
            try
            {
                AsyncBusiData busiData = (AsyncBusiData)ar.AsyncState;
                bool isCalledBack = false;//回调方法只调用一次，其自身抛出的异常不再以失败结果重复回调

                try
                {
                    busiData.Request.Timeout = 2000;//超时时间2s

                    using (HttpWebResponse httpResponse = busiData.Request.EndGetResponse(ar) as HttpWebResponse)
                    {
                        string result = string.Empty;
                        // Reading the response, stripping NUL characters and checking YTIsEncrypt
                        // follow the same rules as the blocking Request.
                        if (httpResponse.ContentLength != 0)
                        {
                            byte[] bret = null;
                            using (Stream stream = httpResponse.GetResponseStream())
                            {
                                MemoryStream bodyStream = new MemoryStream();//长度未知（如分块传输）时同样读至流末尾
                                stream.CopyTo(bodyStream);
                                bret = bodyStream.ToArray();
                            }

                            if (bret != null)
                            {
                                result = Encoding.UTF8.GetString(bret);
                                result = result.Replace("\0", "");
                            }
                        }
                        else
                        {
                            result = httpResponse.StatusCode.ToString() + "," + httpResponse.StatusDescription;
                        }

                        Result rst = null;
                        if (httpResponse.Headers["YTIsEncrypt"] != null && httpResponse.Headers["YTIsEncrypt"] == "true")
                        {
                            rst = new Result(AESHelper.AESDecrypt(result));
                        }
                        else
                        {
                            rst = new Result(result);
                        }

                        // RequestBeforeState hands back the state the caller passed to Request,
                        // and ResponseState carries the Result.
                        AsyncARKResult ar4Result = new AsyncARKResult()
                        {
                            RequestBeforeState = busiData.BusiState,
                            ResponseState = rst
                        };

                        AsyncResult4Callback ar4Callback = new AsyncResult4Callback()
                        {
                            IsCompleted = true,
                            AsyncState = ar4Result
                        };

                        isCalledBack = true;
                        busiData.BusiCallback(ar4Callback);
                    }
                }
                catch (NullReferenceException Ex)
                {
                    if (isCalledBack) return;
                    AsyncResult4Callback ar4Callback = new AsyncResult4Callback()
                    {
                        IsCompleted = false,
                        Ex = Ex
                    };

                    busiData.BusiCallback(ar4Callback);
                }
                catch (Exception Ex)
                {
                    if (isCalledBack) return;
                    AsyncResult4Callback ar4Callback = new AsyncResult4Callback()
                    {
                        IsCompleted = false,
                        Ex = Ex
                    };

                    busiData.BusiCallback(ar4Callback);
                }
            }
            catch (NullReferenceException Ex)
            {
                // Exceptions that escape the inner handlers, such as one thrown by the failure
                // callback itself, are rethrown out of this callback.
                throw Ex;
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }

        /// <summary>验证请求证书
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="certificate"></param>
        /// <param name="chain"></param>
        /// <param name="errors"></param>
        /// <returns></returns>
        private static bool CheckValidationResult(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors errors)
        {
            // Returns true only when the platform reported no SSL policy errors, so certificates
            // with name or chain errors make the request fail.
            return errors == System.Net.Security.SslPolicyErrors.None;
        }
        #endregion

        /// <summary>生成AES加密请求报文
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        private string CreateAESRequestPars(IDictionary<string, string> dic)
        {
            try
            {
                // Joins non-empty values as key=value pairs separated by & in the order the
                // dictionary enumerates them, with no escaping beyond what the caller did, and
                // encrypts the result with AESHelper's default key; no pairs, or any exception,
                // give an empty string.
                StringBuilder sbRequestPars = new StringBuilder();
                foreach (string key in dic.Keys)
                {
                    if (!string.IsNullOrEmpty(dic[key]))
                    {
                        sbRequestPars.AppendFormat("{0}={1}&", key, dic[key]);
                    }
                }
                // Removes only the ampersand left after the last pair: "scope=s&grant_type=g&"
                // becomes "scope=s&grant_type=g".
                string requestPars = sbRequestPars.ToString().TrimEnd("&".ToCharArray());

                if (string.IsNullOrEmpty(requestPars))
                {
                    return string.Empty;
                }

                return AESHelper.AESEncrypt(requestPars);
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }
    }

    /// <summary>业务层异步操作数据
    /// </summary>
    public class AsyncBusiData
    {
        /// <summary>异步回调方法
        /// </summary>
        public AsyncCallback BusiCallback
        {
            // Called with an AsyncResult4Callback when the asynchronous request finishes or fails.
            get;
            set;
        }

        /// <summary>异步委托开启时传入的参数
        /// </summary>
        public object BusiState
        {
            get;
            set;
        }

        /// <summary>Http请求对象
        /// </summary>
        public HttpWebRequest Request
        {
            // The request whose stream and response the callback chain completes.
            get;
            set;
        }

        /// <summary>请求报文
        /// </summary>
        public string RequestDatas
        {
            get;
            set;
        }
    }
}
