/*
 * Keeps one SSO access token for a client and renews it on demand when SSOToken is read. Init
 * supplies the scope, grant type, ytid and, optionally, a starting token with its expiry and
 * refresh token. The getter returns the cached token while it is unexpired; otherwise it tries
 * mRefreshToken, which falls back to mApplyToken on any failure, and each path stores the new
 * token, expiry and refresh token from the JSON reply. Outcomes are reported through the success
 * and error events, and SSOTokenManagerInstance wraps one shared manager in static members.
 * ARKAuthorize.Init must have set the client id and SSO address, or each renewal ends with an
 * error event.
 */
using System;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using Dalsalia.GTResult;
using Dalsalia.GTException;

namespace Dalsalia.Wellario.Token
{
    public class SSOTokenManager
    {
        /// <summary>
        /// Cached access token; an empty value means none has been obtained yet.
        /// </summary>
        private string mSSOToken = string.Empty;
        /// <summary>
        /// Local time after which the token counts as expired; Init(scope, grantType) sets it to
        /// now, so the first read renews the token.
        /// </summary>
        private DateTime mToken_Expires = DateTime.Now;
        /// <summary>
        /// Token sent to the refresh endpoint; replaced by the refresh_token of each successful
        /// reply.
        /// </summary>
        private string mRefresh_Token = string.Empty;
        private string mScope = string.Empty;//授权申请的动作
        private string mGrant_Type = string.Empty;//授权申请类别，默认：client_credentials
        private string mYTID = string.Empty;//客户端标识ID

        /// <summary>初始化Token管理类（指定Scope及grant_type）
        /// </summary>
        /// <param name="_scope"></param>
        /// <param name="_grantType"></param>
        public void Init(string _scope, string _grantType)
        {
            this.Init(string.Empty, DateTime.Now, string.Empty, _scope, _grantType, string.Empty);
        }

        /// <summary>初始化Token管理类（指定Token，刷新Token，Scope及grant_type）
        /// </summary>
        /// <param name="_token"></param>
        /// <param name="_tokenExpires"></param>
        /// <param name="_refreshToken"></param>
        /// <param name="_scope"></param>
        /// <param name="_grantType"></param>
        public void Init(string _token, DateTime _tokenExpires, string _refreshToken, string _scope, string _grantType, string _ytid)
        {
            this.mSSOToken = _token;
            this.mToken_Expires = _tokenExpires;
            this.mRefresh_Token = _refreshToken;
            this.mScope = _scope;
            this.mGrant_Type = _grantType;
            this.mYTID = _ytid;
        }

        /// <summary>SSOToken
        /// </summary>
        public string SSOToken
        {
            get
            { 
                // Chooses between the cached token, a refresh and a fresh application; both
                // renewal paths update the fields before the final expiry check below.
                if (!string.IsNullOrEmpty(this.mSSOToken))
                {
                    if (this.mToken_Expires > DateTime.Now)
                    {
                        return this.mSSOToken;
                    }
                    else
                    {
                        // An empty refresh token still leads somewhere: mRefreshToken returns
                        // early, and its finally block applies for a new token instead.
                        mRefreshToken();
                    }
                }
                else if (!string.IsNullOrEmpty(this.mRefresh_Token))
                {
                    //存在RefreshToken仍需要刷新，否则需重新申请
                    this.mRefreshToken();
                }
                else
                {
                    this.mApplyToken();
                }

                return this.mToken_Expires > DateTime.Now ? this.mSSOToken : string.Empty;//申请或刷新失败时不返回已过期的Token
            }        
        }

        /// <summary>SSO Token刷新成功委托方法
        /// </summary>
        /// <param name="token">token</param>
        /// <param name="expires_in">token有效时间</param>
        /// <param name="refresh_token">刷新token</param>
        public delegate void DelegateSSOTokenUpdateSuccess(string token, int expires_in, string refresh_token);

        /// <summary>SSO Token刷新成功事件
        /// </summary>
        public event DelegateSSOTokenUpdateSuccess OnSSOTokenUpdateSuccess;

        /// <summary>SSO Token刷新失败委托方法
        /// </summary>
        /// <param name="code">Token刷新错误码</param>
        /// <param name="msg">Token刷新错误描述</param>
        public delegate void DelegateSSOTokenUpdateError(int code, string msg);

        /// <summary>SSO Token刷新失败事件
        /// </summary>
        public event DelegateSSOTokenUpdateError OnSSOTokenUpdateError;

        /// <summary>刷新Token
        /// </summary>
        public void mRefreshToken()
        {
            // isSucceed is set only once the reply has code 0, and the finally block falls back to
            // mApplyToken whenever it stays false: after the early returns below, a failed call, a
            // non-zero code or any exception.
            bool isSucceed = false;
            try
            {
                if (string.IsNullOrEmpty(Dalsalia.Wellario.Authorize.ARKAuthorize.ClientId)
                    || string.IsNullOrEmpty(Dalsalia.Wellario.Authorize.ARKAuthorize.UriSSO)
                    || string.IsNullOrEmpty(this.mGrant_Type)
                    || string.IsNullOrEmpty(this.mScope))
                ///ClientId/SSOUrl/Grant_Type/Scope为必传项
                {
                    // Missing configuration ends the refresh silently here; mApplyToken, run by
                    // the finally block, then raises the error event that describes it.
                    return; 
                }

                if (string.IsNullOrEmpty(mRefresh_Token))
                {
                    return;
                }

                Authorize.ARKAuthorizeHelper arkAuthHelper = new Authorize.ARKAuthorizeHelper();
                // Expects rst.Data to be JSON shaped as code, msg and a data object holding
                // access_token, expires_in and refresh_token, with code 0 meaning success.
                Result rst = arkAuthHelper.RefreshToken(this.mScope, this.mGrant_Type, this.mRefresh_Token, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                if (rst.Succeed)
                {
                    JObject jo = JObject.Parse(rst.Data.ToString());
                    if (jo.Value<int>("code") == 0)
                    {
                        isSucceed = true;

                        string token = jo.Value<JObject>("data").Value<string>("access_token");
                        int expires_in = jo.Value<JObject>("data").Value<int>("expires_in");
                        string refresh_token = jo.Value<JObject>("data").Value<string>("refresh_token");

                        this.mSSOToken = token;
                        // expires_in counts seconds from the moment the reply is handled: 7200
                        // makes the token valid for two hours from now.
                        this.mToken_Expires = DateTime.Now.AddSeconds(expires_in);
                        this.mRefresh_Token = refresh_token;

                        // The fields are updated before the success event fires, so a handler
                        // reading SSOToken sees the new token. If a handler throws, the catch
                        // takes over, but isSucceed is already true, so no new application
                        // follows.
                        if (this.OnSSOTokenUpdateSuccess != null)
                        {
                            this.OnSSOTokenUpdateSuccess(token, expires_in, refresh_token);
                        }
                    }
                    else
                    {
                        if (this.OnSSOTokenUpdateError != null)
                        {
                            this.OnSSOTokenUpdateError(jo.Value<int>("code"), jo.Value<string>("msg"));
                        }
                    }
                }
                else
                {
                    if (this.OnSSOTokenUpdateError != null)
                    {
                        // -1 marks a failure of the call itself rather than a code from the
                        // service.
                        this.OnSSOTokenUpdateError(-1, rst.ErrorExplanation);
                    }
                }
            }
            catch (Exception Ex)
            {
                if (this.OnSSOTokenUpdateError != null)
                {
                    this.OnSSOTokenUpdateError(-1, Ex.Message);
                }
            }
            finally
            {
                if (!isSucceed)
                {
                    // May raise a second error event, because mApplyToken reports its own outcome
                    // after the refresh error above.
                    mApplyToken();
                }
            }
        }

        /// <summary>客户端授权
        /// </summary>
        public void mApplyToken()
        {
            // Requests a new token with the stored scope, grant type and ytid; unlike
            // mRefreshToken it has no fallback, so on failure the old fields stay as they were.
            try
            {
                if ( string.IsNullOrEmpty(Dalsalia.Wellario.Authorize.ARKAuthorize.ClientId)   
                    || string.IsNullOrEmpty(Dalsalia.Wellario.Authorize.ARKAuthorize.UriSSO)
                    || string.IsNullOrEmpty(this.mGrant_Type)
                    || string.IsNullOrEmpty(this.mScope) )
                ///ClientId/SSOUrl/Grant_Type/Scope为必传项
                {
                    if (this.OnSSOTokenUpdateError != null)
                    {
                        // The message shows all four values, so whichever is empty appears as
                        // nothing after its colon.
                        this.OnSSOTokenUpdateError(-1, string.Format("ClientId:{0}/UriSSO:{1}/mGrant_Type:{2}/mScope:{3}"
                            , Dalsalia.Wellario.Authorize.ARKAuthorize.ClientId
                            , Dalsalia.Wellario.Authorize.ARKAuthorize.UriSSO
                            , this.mGrant_Type
                            , this.mScope));
                    }
                    return; 
                }

                Authorize.ARKAuthorizeHelper arkAuthHelper = new Authorize.ARKAuthorizeHelper();
                Result rst = arkAuthHelper.Authorize4Client(this.mScope, this.mGrant_Type, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), this.mYTID);
                if (rst.Succeed)
                {
                    JObject jo = JObject.Parse(rst.Data.ToString());
                    if (jo.Value<int>("code") == 0)
                    {
                        string token = jo.Value<JObject>("data").Value<string>("access_token");
                        int expires_in = jo.Value<JObject>("data").Value<int>("expires_in");
                        string refresh_token = jo.Value<JObject>("data").Value<string>("refresh_token");

                        this.mSSOToken = token;
                        this.mToken_Expires = DateTime.Now.AddSeconds(expires_in);
                        this.mRefresh_Token = refresh_token;

                        if (this.OnSSOTokenUpdateSuccess != null)
                        {
                            this.OnSSOTokenUpdateSuccess(token, expires_in, refresh_token);
                        }
                    }
                    else
                    {
                        // Refusals from the service and failed calls are logged through
                        // ExceptionHelper as well as raised as events; exceptions caught below are
                        // only raised as events.
                        ExceptionHelper.RecordLogText(string.Format("SSO申请Token失败：{0}", rst.Data.ToString()));

                        if (this.OnSSOTokenUpdateError != null)
                        {
                            this.OnSSOTokenUpdateError(jo.Value<int>("code"), jo.Value<string>("msg"));
                        }
                    }
                }
                else
                {
                    ExceptionHelper.RecordLogText(string.Format("SSO申请Token失败：{0}", rst.ErrorExplanation));

                    if (this.OnSSOTokenUpdateError != null)
                    {
                        this.OnSSOTokenUpdateError(-1, rst.ErrorExplanation);
                    }
                }
            }
            catch (Exception Ex)
            {
                if (this.OnSSOTokenUpdateError != null)
                {
                    this.OnSSOTokenUpdateError(-1, Ex.Message);
                }
            }
        }
    }

    public class SSOTokenManagerInstance
    {
        /// <summary>
        /// One manager shared by the whole process; its Init methods replace the settings for every
        /// reader of SSOToken.
        /// </summary>
        private static SSOTokenManager mSSOTokenManager = new SSOTokenManager();

        public static string SSOToken
        {
            get
            {
                // Each read may trigger a blocking refresh or application over HTTP.
                return mSSOTokenManager.SSOToken;
            }
        }

        /// <summary>初始化Token管理类（指定Scope及grant_type）
        /// </summary>
        /// <param name="_scope"></param>
        /// <param name="_grantType"></param>
        public static void Init(string _scope, string _grantType)
        {
            // Same as the manager's two-argument Init: no starting token, expiry now, and an empty
            // refresh token and ytid.
            mSSOTokenManager.Init(string.Empty, DateTime.Now, string.Empty, _scope, _grantType, string.Empty);
        }

        /// <summary>初始化Token管理类（指定Token，刷新Token，Scope及grant_type）
        /// </summary>
        /// <param name="_token"></param>
        /// <param name="_tokenExpires"></param>
        /// <param name="_refreshToken"></param>
        /// <param name="_scope"></param>
        /// <param name="_grantType"></param>
        public static void Init(string _token, DateTime _tokenExpires, string _refreshToken, string _scope, string _grantType, string _ytid)
        {
            mSSOTokenManager.Init(_token, _tokenExpires, _refreshToken, _scope, _grantType, _ytid);
        }
    }
}
