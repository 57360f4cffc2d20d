// Stands in for the SSO sign-in server: answers POST oauth2/authorize/, refresh_token/, tokenauth/ and tokenauthtpa/
// on 127.0.0.1 as ARKAuthorizeHelper calls them. The body is AES-encrypted "k=v&..." text (AESHelper, the key and
// vector given at start), the client id comes from "Authorization: Basic"; tokens are made and checked by TokenHelper.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;

using Newtonsoft.Json;

using Dalsalia.Wellario;
using Dalsalia.Wellario.AES;
using Dalsalia.Wellario.Authorize;
using Dalsalia.Wellario.Token;

namespace Dalsalia.Stubs.SSO
{
    public class SSOServer
    {
        private readonly HttpListener mListener = new HttpListener();
        private readonly string mAesKey;
        private readonly string mAesVector;
        private Thread mThread;

        /// <summary>Token有效秒数
        /// </summary>
        public int ExpiresIn = 7200;

        /// <summary>以分块传输应答（不带Content-Length）
        /// </summary>
        public bool Chunked;

        public SSOServer(int port, string aesKey, string aesVector)
        {
            mAesKey = aesKey;
            mAesVector = aesVector;
            mListener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
        }

        public static void Main(string[] args)
        {
            if (args.Length != 3)
            {
                Console.WriteLine("usage: SSOServer.exe <port> <aesKey> <aesVector>");
                return;
            }
            SSOServer server = new SSOServer(int.Parse(args[0]), args[1], args[2]);
            server.Start();
            Console.WriteLine("SSO stand-in on http://127.0.0.1:{0}/ ; Ctrl+C stops it.", args[0]);
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            mListener.Start();
            mThread = new Thread(Listen) { IsBackground = true };
            mThread.Start();
        }

        public void Stop()
        {
            mListener.Close();
            mThread.Join(5000);
        }

        private void Listen()
        {
            while (mListener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = mListener.GetContext(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(delegate { Answer(ctx); });
            }
        }

        private void Answer(HttpListenerContext ctx)
        {
            try
            {
                string body;
                using (StreamReader reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8))
                {
                    body = reader.ReadToEnd();
                }
                string clientId = ARKAuthorizeHelper.AnalysisAuthoStr(ctx.Request.Headers["Authorization"] ?? "");
                Result4Json answer = ctx.Request.HttpMethod != "POST" ? new Result4Json(405, "只接受POST")
                    : Deal(ctx.Request.Url.AbsolutePath.Trim('/'), clientId, Parse(AESHelper.AESDecrypt(body, mAesKey, mAesVector)));
                byte[] bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(answer));
                ctx.Response.ContentType = "application/json; charset=utf-8";
                if (Chunked) ctx.Response.SendChunked = true;
                else ctx.Response.ContentLength64 = bytes.Length;
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
            catch (Exception)
            {
                ctx.Response.Abort();
            }
        }

        private Result4Json Deal(string path, string clientId, IDictionary<string, string> pars)
        {
            if (string.IsNullOrEmpty(clientId)) return new Result4Json(401, "缺少客户端标识（Authorization: Basic）");
            if (pars.Count == 0) return new Result4Json(400, "请求报文无法解密");
            switch (path)
            {
                case "oauth2/authorize":
                case "oauth2/refresh_token":
                    string scope = Get(pars, "scope"), grantType = Get(pars, "grant_type"), ytid = Get(pars, "ytid");
                    DateTime time;
                    if (scope.Length == 0) return new Result4Json(400, "缺少scope");
                    if (grantType != "client_credentials") return new Result4Json(400, "不支持的grant_type：" + grantType);
                    if (!DateTime.TryParse(HttpUtility.UrlDecode(Get(pars, "time")), out time)) return new Result4Json(400, "time无效");
                    if (path == "oauth2/refresh_token")
                    {
                        string refreshToken = Get(pars, "refresh_token");
                        IDictionary<string, string> tp = TokenHelper.GetTokenPars(refreshToken, mAesKey, mAesVector);
                        if (!TokenHelper.IsValid(refreshToken, mAesKey, mAesVector) || Get(tp, "isr") != "1" || Get(tp, "ci") != clientId)
                        {
                            return new Result4Json(401, "refresh_token无效或已过期");
                        }
                        ytid = Get(tp, "ytid");
                    }
                    return Issue(clientId, scope, grantType, ytid);
                case "oauth2/tokenauth":
                    return Check(Get(pars, "Token"), clientId);
                case "oauth2/tokenauthtpa":
                    return Check(Get(pars, "Token"), Get(pars, "TPAClientId"));
                default:
                    return new Result4Json(404, "未知接口：" + path);
            }
        }

        /// <summary>签发access_token与refresh_token（TokenHelper以北京时间UTC+8读入过期时间）
        /// </summary>
        private Result4Json Issue(string clientId, string scope, string grantType, string ytid)
        {
            DateTime now = DateTime.UtcNow.AddHours(8);
            string token = TokenHelper.CreateToken(clientId, now.AddSeconds(ExpiresIn), scope, grantType, ytid, false, mAesKey, mAesVector).Data as string;
            string refreshToken = TokenHelper.CreateToken(clientId, now.AddSeconds(ExpiresIn * 2), scope, grantType, ytid, true, mAesKey, mAesVector).Data as string;
            if (string.IsNullOrEmpty(token) || string.IsNullOrEmpty(refreshToken)) return new Result4Json(500, "创建Token失败");
            return new Result4Json(0, "OK", new { access_token = token, expires_in = ExpiresIn, refresh_token = refreshToken });
        }

        /// <summary>校验Token：有效、非刷新令牌、属于owner
        /// </summary>
        private Result4Json Check(string token, string owner)
        {
            IDictionary<string, string> tp = TokenHelper.GetTokenPars(token, mAesKey, mAesVector);
            if (!TokenHelper.IsValid(token, mAesKey, mAesVector) || Get(tp, "isr") == "1" || string.IsNullOrEmpty(owner) || Get(tp, "ci") != owner)
            {
                return new Result4Json(401, "token无效或已过期");
            }
            return new Result4Json(0, "OK", new { client_id = owner, ytid = Get(tp, "ytid"), expires = Get(tp, "e") });
        }

        private static IDictionary<string, string> Parse(string text)
        {
            IDictionary<string, string> dic = new Dictionary<string, string>();
            foreach (string par in (text ?? "").Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] kv = par.Split(new[] { '=' }, 2);
                if (kv.Length == 2 && !dic.ContainsKey(kv[0])) dic.Add(kv[0], kv[1]);
            }
            return dic;
        }

        private static string Get(IDictionary<string, string> dic, string key)
        {
            string value;
            return dic.TryGetValue(key, out value) && value != null ? value : "";
        }
    }
}
