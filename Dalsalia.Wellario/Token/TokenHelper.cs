/*
 * Builds and checks self-contained tokens, and keeps an in-memory list of tokens already accepted.
 * CreateToken joins the creation time, client id, expiry, ytid and an optional refresh flag into
 * key=value pairs, appends an MD5 digest of those pairs and AES-encrypts the whole string. IsValid
 * and GetTokenPars decrypt the token, split the pairs back out and recompute the digest, and
 * IsValid also compares the expiry with the UTC clock. TokenQueue caches accepted tokens keyed by
 * the MD5 of the token text, together with the expiry, client id and TokenAnalysis they were added
 * with.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.Collections;
using System.Collections.Generic;

using Dalsalia.GTResult;
using Dalsalia.GTCryptography;
using Dalsalia.GTCore;
using Dalsalia.Wellario.AES;

namespace Dalsalia.Wellario.Token
{
    /// <summary>Token操作助手
    /// </summary>
    public class TokenHelper
    {
        /// <summary>创建Token
        /// </summary>
        public static Result CreateToken(string client_Id, DateTime expires4Time, string scope, string grant_type, string ytid, bool isRefreshToken, string aesKey, string aesVctor)
        {
            try
            {
                // The md5 pair must be added last, because IsDigestMatched drops it and rebuilds
                // the string from the remaining pairs in the order they appear in the token.
                IDictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("t", DateTime.UtcNow.ToString("yyyyMMddHHmmss"));//创建时间utc，防止服务器端时间不一致导致Token过期判断失常
                dic.Add("ci", client_Id);
                // The expiry is shifted back eight hours before conversion. IsValid reads e as
                // seconds after 1970-01-01 and compares it with UtcNow, so the value written here
                // has to be on that same basis.
                dic.Add("e", Dalsalia.GTDateTime.DateTimeHelper.GetTimestamp(expires4Time.AddHours(-8)).ToString());
                // An empty ytid, like any empty value, is left out of the joined string and so is
                // absent after parsing.
                dic.Add("ytid", ytid);
                if (isRefreshToken)
                {
                    dic.Add("isr", "1");
                }
                // Values must not contain &, since parsing splits on it; an = inside a value
                // survives, because only the first = separates key from value.
                dic.Add("md5", CreateMD5String(dic));

                string token = CreateAESString(dic, aesKey, aesVctor);
                // Empty when every value was empty or the encryption threw.
                if (string.IsNullOrEmpty(token))
                {
                    return new Result(ErrorType.Data, "创建Token", "Token加密失败。");
                }
                return new Result(token);
            }
            catch (Exception Ex)
            {
                return new Result(ErrorType.Data, "创建Token", Ex.Message);
            }
        }

        /// <summary>Token校验
        /// </summary>
        public static bool IsValid(string token, string aesKey, string aesVector)
        {
            try
            {
                if (string.IsNullOrEmpty(token))
                {
                    return false;
                }

                // Decryption, parsing, the digest and the expiry check all have to pass; any
                // exception, including one from a missing e key, gives false.
                IDictionary<string, string> dic = AnalysisPars(AESHelper.AESDecrypt(token, aesKey, aesVector)); 
                if (dic.Keys.Count == 0)
                {
                    return false;
                }

                if (!IsDigestMatched(dic))
                {
                    return false;
                }

                // An unparsable e converts to 0, which is 1970-01-01, so such a token reads as
                // expired.
                long timestamp = DataConvertHelper.StoneConvert<long>(dic["e"], 0);
                DateTime dtExpires = new DateTime(1970, 1, 1);
                dtExpires = dtExpires.AddSeconds(timestamp);

                // The token stays valid up to and including its exact expiry second.
                if (System.DateTime.UtcNow <= dtExpires)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>获取Token参数
        /// </summary>
        /// <param name="token"></param>
        /// <param name="aesKey"></param>
        /// <param name="aesVector"></param>
        /// <returns></returns>
        public static IDictionary<string, string> GetTokenPars(string token, string aesKey, string aesVector)
        {
            try
            {
                if (string.IsNullOrEmpty(token))
                {
                    return new Dictionary<string, string>();
                }

                // Returns the parsed pairs, md5 included, only when the digest matches; expiry is
                // not checked, so callers that need it must use IsValid.
                IDictionary<string, string> dic = AnalysisPars(AESHelper.AESDecrypt(token, aesKey, aesVector));
                if (!IsDigestMatched(dic))
                {
                    return new Dictionary<string, string>();
                }

                return dic;
            }
            catch
            {
                return new Dictionary<string, string>();
            }
        }

        /// <summary>校验Token参数摘要
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        private static bool IsDigestMatched(IDictionary<string, string> dic)
        {
            string md5;
            // A token without an md5 pair, or with an empty one, never matches.
            if (dic == null || !dic.TryGetValue("md5", out md5) || string.IsNullOrEmpty(md5))
            {
                return false;
            }

            IDictionary<string, string> pars = new Dictionary<string, string>();
            foreach (KeyValuePair<string, string> kv in dic)
            {
                if (kv.Key != "md5")
                {
                    pars.Add(kv.Key, kv.Value);
                }
            }

            // For pairs t, ci, e and ytid, the expected digest is the MD5 of
            // "t=..&ci=..&e=..&ytid=.." built by CreateParsString, and it is compared without
            // regard to case.
            string expected = CreateMD5String(pars);
            return !string.IsNullOrEmpty(expected) && string.Equals(expected, md5, StringComparison.OrdinalIgnoreCase);
        }


        /// <summary>构建请求报文
        /// </summary>
        private static string CreateParsString(IDictionary<string, string> dic)
        {
            try
            {
                // Shared by the digest and the encryption so that both see the same text; empty
                // values are skipped and the trailing & is trimmed.
                StringBuilder sbRequestPars = new StringBuilder();
                foreach (string key in dic.Keys)
                {
                    if (!string.IsNullOrEmpty(dic[key]))
                    {
                        sbRequestPars.AppendFormat("{0}={1}&", key, dic[key]);
                    }
                }
                string requestPars = sbRequestPars.ToString().TrimEnd("&".ToCharArray());

                if (string.IsNullOrEmpty(requestPars))
                {
                    return string.Empty;
                }

                return requestPars;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>解构请求字符串信息
        /// </summary>
        /// <param name="pars"></param>
        /// <returns></returns>
        private static IDictionary<string, string> AnalysisPars(string pars)
        {
            try
            {
                IDictionary<string, string> dic = new Dictionary<string, string>();

                //解析请求参数
                if (string.IsNullOrEmpty(pars))
                {
                    return dic;
                }

                // Empty segments from doubled & are dropped; a segment without =, or with an empty
                // key or value, yields fewer than two parts and is skipped, and a repeated key
                // keeps its first value.
                string[] parArray = pars.Split("&".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                foreach (string par in parArray)
                {
                    string[] item = par.Split("=".ToCharArray(), 2, StringSplitOptions.RemoveEmptyEntries);
                    if (item.Length == 2)
                        if (!dic.ContainsKey(item[0]))
                            dic.Add(item[0], item[1]);
                }

                return dic;
            }
            catch (Exception)
            {
                return new Dictionary<string, string>();
            }
        }

        /// <summary>生成摘要信息
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        private static string CreateMD5String(IDictionary<string, string> dic)
        {
            try
            {
                string pars = CreateParsString(dic);

                if (string.IsNullOrEmpty(pars))
                {
                    return string.Empty;
                }

                return CryptographyHelper.GetMD5HashCode(pars);
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>生成AES加密字符串
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        private static string CreateAESString(IDictionary<string, string> dic, string aesKey, string aesVector)
        {
            try
            {
                string pars = CreateParsString(dic);

                if (string.IsNullOrEmpty(pars))
                {
                    return string.Empty;
                }

                // The given key and vector are used only when both are non-empty; otherwise
                // AESHelper's default key and vector apply.
                if (!string.IsNullOrEmpty(aesKey) && !string.IsNullOrEmpty(aesVector))
                {
                    return AESHelper.AESEncrypt(pars, aesKey, aesVector);
                }
                else
                {
                    return AESHelper.AESEncrypt(pars);
                }
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }
    }

    /// <summary>Token队列（已检验通过）
    /// </summary>
    public class TokenQueue
    {
        /// <summary>
        /// Shared by all threads; the synchronized wrapper guards single operations, while
        /// enumeration needs the SyncRoot lock taken in Add.
        /// </summary>
        static Hashtable mTokens = Hashtable.Synchronized(new Hashtable());
        /// <summary>
        /// Local time of the last sweep for expired entries; only Add reads and moves it.
        /// </summary>
        static DateTime mLastCheckTokenTime = DateTime.Now;

        /// <summary>判断Token有效性
        /// </summary>
        /// <param name="token"></param>
        public static bool IsValid(string token)
        {
            try
            {
                if (string.IsNullOrEmpty(token))
                {
                    return false;
                }

                // Looks entries up by the MD5 of the token text, so only the same token string
                // finds its entry; the entry must also have an Expires later than UtcNow, so
                // Expires has to be stored in UTC.
                string key = CryptographyHelper.GetMD5HashCode(token);
                if (mTokens.ContainsKey(key) && ((TokenQueueItem)mTokens[key]).Expires > DateTime.UtcNow)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>将Token加入队列
        /// </summary>
        /// <param name="token"></param>
        /// <param name="expires">Token过期时间</param>
        public static void Add(string clientId, string token, DateTime expires, TokenAnalysis ta)
        {
            // Any exception is swallowed, so Add never throws to its caller.
            try
            {
                // Adding a token that is already present replaces its entry, so the latest expiry
                // and TokenAnalysis win.
                string key = CryptographyHelper.GetMD5HashCode(token);

                TokenQueueItem tqi = new TokenQueueItem();
                tqi.ClientId = clientId;
                tqi.Token = token;
                tqi.Expires = expires;
                tqi.TA = ta;

                if (!mTokens.ContainsKey(key))
                {
                    mTokens.Add(key, tqi);
                }
                else
                {
                    mTokens[key] = tqi;
                }

                //每30分钟清理已过期的token，防止token无序增长（如不再请求接口，token将继续滞留于队列）
                if (DateTime.Now > mLastCheckTokenTime.AddMinutes(30))
                {
                    // The timestamp moves before the sweep starts, so calls to Add made during the
                    // sweep see the new time.
                    mLastCheckTokenTime = DateTime.Now;
                    ArrayList tokenShouldDelete = new ArrayList();
                    lock (mTokens.SyncRoot)//枚举期间不允许其他线程写入
                    {
                        foreach (string _key in mTokens.Keys)
                        {
                            if (((TokenQueueItem)mTokens[_key]).Expires <= DateTime.UtcNow)
                            {
                                tokenShouldDelete.Add(_key);
                            }
                        }
                    }

                    // Keys are removed after the lock is released; ContainsKey is checked again
                    // because another thread may have removed the entry in between.
                    if (tokenShouldDelete.Count > 0)
                    {
                        for (int i = 0; i < tokenShouldDelete.Count; i++)
                        {
                            string _key = (string)tokenShouldDelete[i];
                            if (mTokens.ContainsKey(_key))
                            {
                                mTokens.Remove(_key);
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }
    }

    /// <summary>Token队列详细信息
    /// </summary>
    public class TokenQueueItem
    {
        /// <summary>客户端ClientId
        /// </summary>
        public string ClientId
        {
            get;
            set;
        }

        /// <summary>token信息
        /// </summary>
        public string Token
        {
            get;
            set;
        }

        /// <summary>token过期时间
        /// </summary>
        public DateTime Expires
        {
            // Compared with DateTime.UtcNow both in IsValid and in the sweep.
            get;
            set;
        }

        /// <summary>Token解析详情（包含Token在创建Token对象时指定的原始参数值）
        /// </summary>
        public TokenAnalysis TA
        {
            get;
            set;
        }
    }

    /// <summary>Token解析详情
    /// </summary>
    public  class TokenAnalysis
    {
        /// <summary>客户端ClientId
        /// </summary>
        public string ClientId
        {
            get;
            set;
        }

        /// <summary>操作范围
        /// </summary>
        public string Scope
        {
            get;
            set;
        }

        /// <summary>Token过期时间
        /// </summary>
        public long Expires
        { 
            // Held as a long, unlike the DateTime Expires of TokenQueueItem.
            get;
            set;
        }

        /// <summary>授权方式：默认client_credentials
        /// </summary>
        public string GrantType
        {
            get;
            set;
        }

        /// <summary>上次申请Token的刷新令牌
        /// </summary>
        public string RefreshToken
        {
            get;
            set;
        }

        /// <summary>客户端标识
        /// </summary>
        public string YTID
        {
            get;
            set;
        }
    }
}
