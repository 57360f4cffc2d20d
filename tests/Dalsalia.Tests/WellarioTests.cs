/*
 * Tests the Wellario authorization client against a local SSO stub server. Covered are the AES
 * helpers, token creation and checking, the token queue, the helper's sync and async requests, the
 * SSO token manager and the JSON result shape. xUnit builds a new instance for each test, so the
 * constructor starts a fresh server on a free port. It also resets the static AES defaults and
 * ARKAuthorize settings, which undoes any Init call an earlier test made. Dispose stops that
 * test's server.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading;
using Dalsalia.GTDateTime;
using Dalsalia.GTResult;
using Dalsalia.Stubs.SSO;
using Dalsalia.Wellario;
using Dalsalia.Wellario.AES;
using Dalsalia.Wellario.Authorize;
using Dalsalia.Wellario.Token;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Dalsalia.Tests
{
    public class WellarioTests : IDisposable
    {
        /// <summary>
        /// The stub server, the default AES setup and every token call share this key and vector,
        /// so tokens the server issues verify here.
        /// </summary>
        const string Key = "0123456789abcdef0123456789abcdef", Vector = "fedcba9876543210";
        readonly SSOServer mServer;
        readonly string mUri;

        public WellarioTests()
        {
            int port = HttpAccessTests.FreePort();
            mUri = string.Format("http://127.0.0.1:{0}/", port);
            mServer = new SSOServer(port, Key, Vector);
            mServer.Start();
            AESHelper.SetKeyAndVector(Key, Vector);
            // The helper reads this client id and server URI for every request it builds.
            ARKAuthorize.Init("1001", mUri);
        }

        public void Dispose()
        {
            mServer.Stop();
        }

        /// <summary>
        /// Fails the test with the result's error explanation as the message, then parses Data as
        /// the JSON body the server returned.
        /// </summary>
        static JObject Json(Result r)
        {
            Assert.True(r.Succeed, r.ErrorExplanation);
            return JObject.Parse((string)r.Data);
        }

        // TokenHelper reads the expiry as Beijing time (UTC+8)
        static string Token(int minutes, bool isRefresh, string ytid = "yt-1")
        {
            return (string)TokenHelper.CreateToken("1001", DateTime.UtcNow.AddHours(8).AddMinutes(minutes), "all", "client_credentials", ytid, isRefresh, Key, Vector).Data;
        }

        [Fact]
        public void AESHelper_RoundTripsWithKeyDefaultKeyAndClientId()
        {
            string cipher = AESHelper.AESEncrypt("a=1&b=中文", Key, Vector);
            Assert.Equal("a=1&b=中文", AESHelper.AESDecrypt(cipher, Key, Vector));
            // Equal ciphers show encryption is deterministic for a fixed key and vector.
            Assert.Equal(cipher, AESHelper.AESEncrypt("a=1&b=中文"));
            Assert.Equal("a=1&b=中文", AESHelper.AESDecrypt(cipher));
            // This overload takes a client id instead of a key; the test checks only that it
            // round-trips and is non-empty.
            string perClient = AESHelper.AESEncrypt("x", "1001");
            Assert.NotEqual("", perClient);
            Assert.Equal("x", AESHelper.AESDecrypt(perClient, "1001"));
            // Bad key or vector lengths return an empty string rather than throwing.
            Assert.Equal("", AESHelper.AESEncrypt("x", Key.Substring(1), Vector));
            Assert.Equal("", AESHelper.AESEncrypt("x", Key, Vector + "0"));
            Assert.Equal("", AESHelper.AESDecrypt(cipher, Key, Vector.Substring(1)));
        }

        [Fact]
        public void TokenHelper_CreatesAndChecksTokens()
        {
            DateTime expires = DateTime.UtcNow.AddHours(8).AddMinutes(10);
            string token = (string)TokenHelper.CreateToken("1001", expires, "all", "client_credentials", "yt-1", false, Key, Vector).Data;
            Assert.True(TokenHelper.IsValid(token, Key, Vector));
            IDictionary<string, string> pars = TokenHelper.GetTokenPars(token, Key, Vector);
            Assert.Equal("1001", pars["ci"]);
            Assert.Equal("yt-1", pars["ytid"]);
            // The stored expiry is the UTC instant: a local expiry of UTC now plus 8 h plus 10 min
            // becomes the timestamp of now plus 10 min.
            Assert.Equal(DateTimeHelper.GetTimestamp(expires.AddHours(-8)).ToString(), pars["e"]);

            // Decrypts the token, overwrites its md5 field with 32 zeros and re-encrypts. The
            // result still decrypts, but its checksum no longer matches.
            string forged = AESHelper.AESEncrypt(Regex.Replace(AESHelper.AESDecrypt(token, Key, Vector), "md5=\\w+", "md5=" + new string('0', 32)), Key, Vector);
            Assert.False(TokenHelper.IsValid(forged, Key, Vector));
            Assert.Empty(TokenHelper.GetTokenPars(forged, Key, Vector));
            Assert.False(TokenHelper.IsValid(Token(-1, false), Key, Vector));
            Assert.False(TokenHelper.IsValid("", Key, Vector));
            // A shortened key makes token creation fail instead of producing a token.
            Assert.False(TokenHelper.CreateToken("1001", expires, "all", "client_credentials", "yt-1", false, Key.Substring(1), Vector).Succeed);

            TokenQueue.Add("1001", token, DateTime.UtcNow.AddMinutes(10), new TokenAnalysis { ClientId = "1001" });
            // An entry whose expiry is already past counts as invalid in the queue even though it
            // was added.
            TokenQueue.Add("1001", forged, DateTime.UtcNow.AddMinutes(-1), null);
            Assert.True(TokenQueue.IsValid(token));
            Assert.False(TokenQueue.IsValid(forged));
        }

        [Fact]
        public void ARKAuthorizeHelper_AuthorizesRefreshesAndChecksAgainstServer()
        {
            ARKAuthorizeHelper helper = new ARKAuthorizeHelper();
            JObject data = (JObject)Json(helper.Authorize4Client("all", "yt-1"))["data"];
            string token = (string)data["access_token"];
            Assert.Equal("yt-1", TokenHelper.GetTokenPars(token, Key, Vector)["ytid"]);
            // A code of 0 in the server's JSON body marks success.
            Assert.Equal(0, (int)Json(helper.RefreshToken("all", "client_credentials", (string)data["refresh_token"], DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")))["code"]);
            mServer.Chunked = true; // a reply without Content-Length is read to its end
            Assert.Equal(0, (int)Json(helper.TokenAuth(token))["code"]);
            Assert.Equal(0, (int)Json(helper.TokenAuthTPA(token, "1001"))["code"]);
        }

        [Fact]
        public void ARKAuthorizeHelper_MissingParsFailWithoutRequest()
        {
            ARKAuthorizeHelper helper = new ARKAuthorizeHelper();
            // Each empty or null required argument returns a RequestPars error without contacting
            // the server.
            Assert.Equal(ErrorType.RequestPars, helper.Authorize4Client("").ErrorType);
            Assert.Equal(ErrorType.RequestPars, helper.Authorize4Client("all", "", "2020-01-01 00:00:00").ErrorType);
            Assert.Equal(ErrorType.RequestPars, helper.RefreshToken("all", "client_credentials", "", "2020-01-01 00:00:00").ErrorType);
            Assert.Equal(ErrorType.RequestPars, helper.TokenAuth("").ErrorType);
            Assert.Equal(ErrorType.RequestPars, helper.TokenAuthTPA(null, "1001").ErrorType);
        }

        [Fact]
        public void ARKAuthorizeHelper_UnreachableServerIsDataFailure()
        {
            // No server listens on this fresh port, so the connection failure maps to
            // ErrorType.Data.
            ARKAuthorize.Init("1001", string.Format("http://127.0.0.1:{0}/", HttpAccessTests.FreePort()));
            Result r = new ARKAuthorizeHelper().Authorize4Client("all");
            Assert.False(r.Succeed);
            Assert.Equal(ErrorType.Data, r.ErrorType);
        }

        [Fact]
        public void ARKAuthorize_InitWithoutClientIdSendsNoOldClientId()
        {
            // With no client id the server still answers, and its 401 arrives inside a successful
            // result's body.
            ARKAuthorize.Init(null, mUri);
            Assert.Equal(401, (int)Json(new ARKAuthorizeHelper().Authorize4Client("all"))["code"]);
        }

        [Fact]
        public void ARKAuthorizeHelper_AsyncRequestCallsBackWithStateAndResponse()
        {
            mServer.Chunked = true;
            AsyncResult4Callback got = null;
            ManualResetEvent done = new ManualResetEvent(false);
            // Calls the raw async request directly. The body is encrypted with the default key,
            // the Basic header carries the client id and "state-1" is the caller state.
            new ARKAuthorizeHelper().Request(mUri + "oauth2/tokenauth/", "POST", AESHelper.AESEncrypt("Token=" + Token(10, false)),
                new Dictionary<string, string> { { "Authorization", "Basic " + ARKAuthorize.ClientId4Base64 } },
                ar => { got = (AsyncResult4Callback)ar; done.Set(); }, "state-1");
            // The callback runs on another thread, so the test waits up to ten seconds for it.
            Assert.True(done.WaitOne(10000));
            Assert.True(got.IsCompleted, got.Ex == null ? "" : got.Ex.ToString());
            // AsyncState pairs the caller's state with the response body.
            AsyncARKResult result = (AsyncARKResult)got.AsyncState;
            Assert.Equal("state-1", result.RequestBeforeState);
            Assert.Equal(0, (int)Json(result.ResponseState)["code"]);
        }

        [Fact]
        public void ARKAuthorizeHelper_AsyncRequestToUnreachableServerCallsBackWithFailure()
        {
            AsyncResult4Callback got = null;
            ManualResetEvent done = new ManualResetEvent(false);
            new ARKAuthorizeHelper().Request(string.Format("http://127.0.0.1:{0}/", HttpAccessTests.FreePort()), "POST", "x", null,
                ar => { got = (AsyncResult4Callback)ar; done.Set(); }, null);
            Assert.True(done.WaitOne(10000));
            // A failed connection is reported through IsCompleted false and the exception in Ex,
            // not by throwing.
            Assert.False(got.IsCompleted);
            Assert.IsType<System.Net.WebException>(got.Ex);
        }

        [Fact]
        public void SSOTokenManager_AppliesForTokenWhenNone()
        {
            SSOTokenManager manager = new SSOTokenManager();
            manager.Init("all", "client_credentials");
            string raised = null;
            manager.OnSSOTokenUpdateSuccess += (token, expiresIn, refreshToken) => raised = token;
            // The first read applies for a token synchronously and raises the update event before
            // returning, so raised already equals got.
            string got = manager.SSOToken;
            Assert.Equal(raised, got);
            Assert.True(TokenHelper.IsValid(got, Key, Vector));
            // A second read returns the cached token rather than applying again.
            Assert.Equal(got, manager.SSOToken);

            // The static instance follows the same apply-on-first-read path.
            SSOTokenManagerInstance.Init("all", "client_credentials");
            Assert.True(TokenHelper.IsValid(SSOTokenManagerInstance.SSOToken, Key, Vector));
        }

        [Fact]
        public void SSOTokenManager_RefreshesExpiredToken()
        {
            SSOTokenManager manager = new SSOTokenManager();
            // The access token expired one second ago, so reading SSOToken must use the refresh
            // token instead of applying.
            manager.Init("old", DateTime.Now.AddSeconds(-1), Token(60, true, "yt-refresh"), "all", "client_credentials", "yt-apply");
            string error = null;
            manager.OnSSOTokenUpdateError += (code, msg) => error = msg;
            string got = manager.SSOToken;
            Assert.Null(error);
            // the server carries the refresh token's ytid over; a new application would carry "yt-apply"
            Assert.Equal("yt-refresh", TokenHelper.GetTokenPars(got, Key, Vector)["ytid"]);
        }

        /// <summary>
        /// In the first case the server rejects the password grant with 400. In the second, no
        /// server URI is set and the manager reports -1.
        /// </summary>
        [Theory]
        [InlineData("1001", true, "password", 400)]
        [InlineData("1001", false, "client_credentials", -1)]
        public void SSOTokenManager_RaisesErrorOnFailure(string clientId, bool withUri, string grantType, int code)
        {
            ARKAuthorize.Init(clientId, withUri ? mUri : null);
            SSOTokenManager manager = new SSOTokenManager();
            manager.Init("all", grantType);
            int raised = 0;
            string msg = null;
            manager.OnSSOTokenUpdateError += (c, m) => { raised = c; msg = m; };
            // On any failure the property returns an empty string and reports the problem only
            // through the error event.
            Assert.Equal("", manager.SSOToken);
            Assert.Equal(code, raised);
            if (code == -1)
            {
                // string.Format renders a null URI as empty, so the prefix ends in "UriSSO:/".
                Assert.StartsWith(string.Format("ClientId:{0}/UriSSO:{1}/", clientId, withUri ? mUri : null), msg);
            }
        }

        [Fact]
        public void Result4Json_BuildsCodeMsgAndData()
        {
            // Properties serialize in code, msg, data order. The default constructor gives 0, "OK"
            // and an empty data object.
            Assert.Equal("{\"code\":1,\"msg\":\"err\",\"data\":{\"a\":1}}", JsonConvert.SerializeObject(new Result4Json(1, "err", new { a = 1 })));
            Assert.Equal("{\"code\":0,\"msg\":\"OK\",\"data\":{}}", JsonConvert.SerializeObject(new Result4Json()));
        }
    }
}
