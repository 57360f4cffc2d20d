/*
 * Tests DalsaliaRequest's synchronous and asynchronous calls against a local HttpListener that
 * echoes each request back. The constructor picks a free loopback port, starts the listener and
 * arms the first asynchronous accept. Serve re-arms the accept for each request it takes, and
 * Dispose closes the listener after the test. xUnit builds a new instance for every test, so each
 * test gets its own listener and port. Because the echo packs method, content type, X-Test header
 * and body into one string, a single assertion checks all four.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Dalsalia.Net.HttpAccess;
using Dalsalia.Net.HttpAccess.Core;
using Dalsalia.Net.HttpAccess.Enums;
using Xunit;

namespace Dalsalia.Tests
{
    public class HttpAccessTests : IDisposable
    {
        private readonly HttpListener mListener = new HttpListener();
        private readonly string mUrl;

        /// <summary>A listener on 127.0.0.1 that answers "METHOD|content type|X-Test header|body" with an X-Echo header, chunked to a PUT.</summary>
        public HttpAccessTests()
        {
            // The prefix ends in "/", so requests to the bare base URL reach this listener.
            mUrl = "http://127.0.0.1:" + FreePort() + "/";
            mListener.Prefixes.Add(mUrl);
            mListener.Start();
            mListener.BeginGetContext(Serve, null);
        }

        /// <summary>
        /// Binding port 0 makes the OS assign an unused loopback port. The listener is stopped
        /// before the port is returned, so the caller can bind it, or, as in the refused-connection
        /// test, rely on nothing listening there.
        /// </summary>
        internal static int FreePort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        private void Serve(IAsyncResult ar)
        {
            try
            {
                HttpListenerContext ctx = mListener.EndGetContext(ar);
                // Re-arming comes before the request is handled, so the next request can be
                // accepted while this one is still being answered.
                mListener.BeginGetContext(Serve, null);
                string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
                byte[] bts = Encoding.UTF8.GetBytes(ctx.Request.HttpMethod + "|" + ctx.Request.ContentType + "|" + ctx.Request.Headers["X-Test"] + "|" + body);
                ctx.Response.AddHeader("X-Echo", "yes");
                // For PUT no Content-Length is set, so the client has to read a body sent without
                // a length.
                if (ctx.Request.HttpMethod != "PUT") { ctx.Response.ContentLength64 = bts.Length; }
                ctx.Response.OutputStream.Write(bts, 0, bts.Length);
                ctx.Response.Close();
            }
            catch
            {
            }
        }

        public void Dispose()
        {
            mListener.Close();
        }

        [Theory]
        [InlineData(DalsaliaRequestMethod.GET, null, "GET||h|")]
        [InlineData(DalsaliaRequestMethod.POST, "金额=1", "POST|text/plain|h|金额=1")]
        [InlineData(DalsaliaRequestMethod.PUT, "块", "PUT|text/plain|h|块")]
        public void Request_ReturnsBodyStatusAndHeaders(DalsaliaRequestMethod method, string data, string expected)
        {
            using (DalsaliaRequest req = new DalsaliaRequest())
            {
                // With no data the content type is empty, so GET echoes "GET||h|". The X-Empty
                // header with an empty value is sent as well and must not make the request fail.
                DalsaliaRequestResult rst = req.Request(mUrl, method, data == null ? "" : "text/plain", data, new Dictionary<string, string> { { "X-Test", "h" }, { "X-Empty", "" } }, 5000);
                Assert.True(rst.IsCompleted, rst.ErrorMsg + rst.Ex);
                Assert.Equal(HttpStatusCode.OK, rst.StatusCode);
                Assert.Equal(expected, rst.Data);
                Assert.Equal("yes", rst.ResponseHeaders["X-Echo"]);
            }
        }

        [Fact]
        public void Request_ReportsParameterErrorsAndRefusedConnection()
        {
            DalsaliaRequest req = new DalsaliaRequest();
            // An empty URL and a GET that carries a body both come back as ParameterError results,
            // not as thrown exceptions.
            Assert.Equal(DalsaliaRequestErrorType.ParameterError, req.Request("", "x").ErrorType);
            Assert.Equal(DalsaliaRequestErrorType.ParameterError, req.Request(mUrl, DalsaliaRequestMethod.GET, "x").ErrorType);
            // A freshly freed port has no listener, so the connection is refused. The failure is
            // reported as ErrorType Exception with Ex set.
            DalsaliaRequestResult refused = req.Request("http://127.0.0.1:" + FreePort() + "/", DalsaliaRequestMethod.GET, null);
            Assert.False(refused.IsCompleted);
            Assert.Equal(DalsaliaRequestErrorType.Exception, refused.ErrorType);
            Assert.NotNull(refused.Ex);
        }

        [Theory]
        [InlineData(DalsaliaRequestMethod.GET, null, "GET||h|")]
        [InlineData(DalsaliaRequestMethod.POST, "异步", "POST||h|异步")]
        [InlineData(DalsaliaRequestMethod.PUT, null, "PUT||h|")]
        public void RequestAsync_DeliversResultWithBusiState(DalsaliaRequestMethod method, string data, string expected)
        {
            DalsaliaRequestResult rst = null;
            using (ManualResetEvent done = new ManualResetEvent(false))
            {
                // This overload takes no content type, so the POST echo has an empty second field.
                // The callback's argument is cast to DalsaliaRequestResult, and the "state" object
                // comes back as BusiState.
                new DalsaliaRequest().RequestAsync(mUrl, method, data, new Dictionary<string, string> { { "X-Test", "h" } }, ar => { rst = (DalsaliaRequestResult)ar; done.Set(); }, "state");
                Assert.True(done.WaitOne(10000));
            }
            Assert.True(rst.IsCompleted, rst.ErrorMsg + rst.Ex);
            Assert.Equal(HttpStatusCode.OK, rst.StatusCode);
            Assert.Equal(expected, rst.Data);
            Assert.Equal("state", rst.BusiState);
        }

        [Fact]
        public void RequestAsync_ThrowsForBadParameters()
        {
            DalsaliaRequest req = new DalsaliaRequest();
            // Unlike the synchronous call, RequestAsync throws for bad parameters:
            // ArgumentException for an empty URL and ProtocolViolationException for a GET with a
            // body.
            Assert.Throws<ArgumentException>(() => req.RequestAsync("", "x", ar => { }, null));
            Assert.Throws<ProtocolViolationException>(() => req.RequestAsync(mUrl, DalsaliaRequestMethod.GET, "x", ar => { }, null));
        }
    }
}
