/*
 * Tests WebApiData and CommonAPICallerParser against a one-request HttpListener or against a port
 * where nothing listens. Await subscribes to OnReceivedData before it sends, then waits up to 15 s
 * for the first reply event. FreePort supplies both the listener's port and the unused port for
 * the failure cases.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using global::MATS.Classes;
using Xunit;

namespace Tests.MATS
{
    public class WebApiDataTests
    {
        /// <summary>
        /// Binding to port 0 lets the system pick a free loopback port, which is released again
        /// before it is returned.
        /// </summary>
        static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>
        /// TrySetResult keeps only the first event, and subscribing before send means a fast reply
        /// cannot be missed.
        /// </summary>
        static WebApiData.ReceiveMessageEventArgs Await(WebApiData api, System.Action send)
        {
            var got = new TaskCompletionSource<WebApiData.ReceiveMessageEventArgs>();
            api.OnReceivedData += (s, e) => got.TrySetResult(e);
            send();
            Assert.True(got.Task.Wait(15000));
            return got.Task.Result;
        }

        [Fact]
        public void PostsTheFormBodyAndHandsOnTheReply()
        {
            int port = FreePort();
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            string body = null, token = null, method = null;
            // A background thread serves exactly one request, records its method, RequestToken
            // header and body, and answers with a fixed JSON reply.
            new Thread(() =>
            {
                var context = listener.GetContext();
                method = context.Request.HttpMethod;
                token = context.Request.Headers[HeadersInfo.RequestToken];
                body = new StreamReader(context.Request.InputStream).ReadToEnd();
                byte[] reply = System.Text.Encoding.UTF8.GetBytes("{\"success\":true}");
                context.Response.OutputStream.Write(reply, 0, reply.Length);
                context.Response.Close();
            }) { IsBackground = true }.Start();

            var api = new WebApiData();
            // The array's fourth and later entries are joined into the body, so "a=1" and "&b=2"
            // become "a=1&b=2", and "hash1" must arrive in the RequestToken header.
            var e = Await(api, () => api.GetWebResponse(new[] { "http://127.0.0.1:" + port + "/api/newOrder", "POST", "0", "a=1", "&b=2" }, 1, "hash1"));
            listener.Stop();

            Assert.True(e.Completed);
            Assert.Equal("{\"success\":true}", e.Data);
            Assert.Equal(("POST", "a=1&b=2", "hash1"), (method, body, token));
        }

        [Fact]
        public void ACallerWithoutItsPanelShowsTheErrorOnItsStatusLabel()
        {
            var label = new System.Windows.Forms.ToolStripStatusLabel();
            // A caller given only a status label, with no panel, must put an error starting with
            // "[M1-001] " on that label when the connection fails.
            new CommonAPICallerParser(new global::MATS.Classes.ObjectInfo.CommonAPICallerObjectInfo { CallerStatusLabel = label })
                .GetWebResponse(new[] { "http://127.0.0.1:" + FreePort() + "/api/clientCode", "POST", "0" });
            Assert.StartsWith("[M1-001] ", label.Text);
        }

        [Fact]
        public void AFailedConnectionIsNotCompleted()
        {
            var api = new WebApiData("http://127.0.0.1:" + FreePort() + "/api/exchangeStatistics");
            // A refused connection still raises OnReceivedData, with Completed false.
            Assert.False(Await(api, api.GetPublicAPIData).Completed);
        }
    }
}
