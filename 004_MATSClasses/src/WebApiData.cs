using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace MATS.Classes
{
    /// <summary>
    /// HTTP client of the broker's web service. Each call runs on a pool thread and ends by raising
    /// OnReceivedData with Completed and the reply text; Completed is false when the server cannot
    /// be reached or answers with an error status.
    /// </summary>
    public class WebApiData
    {
        private readonly string url;

        public event ReceiveMessageEventHandler OnReceivedData;
        public delegate void ReceiveMessageEventHandler(object sender, ReceiveMessageEventArgs e);

        public class ReceiveMessageEventArgs : EventArgs
        {
            public ReceiveMessageEventArgs(bool completed, string data)
            {
                Completed = completed;
                Data = data;
            }

            public bool Completed { get; private set; }
            public string Data { get; private set; }
        }

        public WebApiData() : this(null)
        {
        }

        public WebApiData(string url)
        {
            this.url = url;
        }

        /// <summary>
        /// request = { url, method, flag, form pieces... }: the pieces are joined into the form
        /// body. Mode 1 marks an order request, whose hash key goes in the request-token header.
        /// </summary>
        public void GetWebResponse(string[] request, int mode, string orderHashKey)
        {
            string body = string.Join(string.Empty, request, 3, Math.Max(request.Length - 3, 0));
            Send(request[0], request[1], body, mode == 1 ? orderHashKey : null);
        }

        /// <summary>Gets the URL given to the constructor.</summary>
        public void GetPublicAPIData()
        {
            Send(url, "GET", null, null);
        }

        /// <summary>Tells the server that the session ends.</summary>
        public void GracefullyLogout()
        {
            Send(AppControlBox.URLLogout, "POST", string.Empty, null);
        }

        private void Send(string requestUrl, string method, string body, string orderHashKey)
        {
            Task.Run(() =>
            {
                bool completed = false;
                string data = string.Empty;
                try
                {
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(requestUrl);
                    request.Method = method;
                    request.Headers[HeadersInfo.SessionToken] = AppControlBox.SessionToken;
                    if (orderHashKey != null)
                        request.Headers[HeadersInfo.RequestToken] = orderHashKey;

                    if (body != null && method != "GET")
                    {
                        byte[] bytes = Encoding.UTF8.GetBytes(body);
                        request.ContentType = "application/x-www-form-urlencoded";
                        request.ContentLength = bytes.Length;
                        using (Stream stream = request.GetRequestStream())
                            stream.Write(bytes, 0, bytes.Length);
                    }

                    using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                    using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                        data = reader.ReadToEnd();
                    completed = true;
                }
                catch (Exception ex)
                {
                    AppControlBox.LogError("WebApiData", requestUrl + Environment.NewLine + ex.ToString());
                }

                if (OnReceivedData != null)
                    OnReceivedData(this, new ReceiveMessageEventArgs(completed, data));
            });
        }
    }
}
