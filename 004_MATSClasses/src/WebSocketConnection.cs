/*
 * Keeps one self-restoring WebSocket link per parser: the constructor stores the host, key and
 * parser and connects at once. Each incoming frame goes to the parser, and a parse failure is
 * logged together with the frame text. When the link closes, Connect runs again after 3000 ms
 * unless notReconnect is set; the flag is checked again when the delay ends, so a close asked for
 * during the wait still stops the reconnect. Outgoing frames are built by joining strings and are
 * logged after they are sent.
 */
using System;
using System.Threading.Tasks;
using TalvoFen.Parser;
using WebSocketSharp;

namespace MATS.Classes
{
    /// <summary>
    /// One WebSocket link to the feed server. Every received frame goes to its socket parser;
    /// orders go out as {"t":action,"d":{members}}. A dropped link reconnects after three seconds
    /// until CloseConnection(true).
    /// </summary>
    public class WebSocketConnection
    {
        private readonly string hostURL;
        private readonly DranevexSocketParser socketParser;
        private string secHashKey;
        private bool notReconnect = false;
        private WebSocket webSocket = null;

        public WebSocketConnection(string hostURL, string secHashKey, DranevexSocketParser socketParser)
        {
            this.hostURL = hostURL;
            this.secHashKey = secHashKey;
            this.socketParser = socketParser;
            Connect();
        }

        private void Connect()
        {
            // Escapes the key for the query string and treats a null key as empty; for example,
            // the key "a b" gives "/?h=a%20b", and a null key gives "/?h=".
            webSocket = new WebSocket(hostURL + "/?h=" + Uri.EscapeDataString(secHashKey ?? string.Empty));
            webSocket.OnMessage += (s, e) =>
            {
                try
                {
                    socketParser.ParseSocketMessage(e.Data);
                }
                catch (Exception ex)
                {
                    AppControlBox.LogError("WebSocketConnection-" + socketParser.socketName, ex.ToString() + Environment.NewLine + e.Data);
                }
            };
            webSocket.OnOpen += (s, e) => AppControlBox.LogSocketOut(socketParser.socketName + " connected to " + hostURL, LogType.Connectivity);
            webSocket.OnClose += (s, e) =>
            {
                AppControlBox.LogSocketOut(socketParser.socketName + " closed: " + e.Reason, LogType.Connectivity);
                if (!notReconnect)
                    Task.Delay(3000).ContinueWith(t => { if (!notReconnect) Connect(); });
            };
            webSocket.ConnectAsync();
        }

        /// <summary>
        /// Passing false closes the link but lets OnClose reconnect after three seconds, so the new
        /// connection picks up any key set by UpdateHostURL.
        /// </summary>
        public void CloseConnection(bool notReconnect)
        {
            this.notReconnect = notReconnect;
            webSocket.CloseAsync();
        }

        /// <summary>Keeps the new session key for the next connection.</summary>
        public void UpdateHostURL(string secHashKey)
        {
            // The open socket keeps the URL it was built with; the new key only takes effect when
            // Connect runs again.
            this.secHashKey = secHashKey;
        }

        /// <summary>
        /// jsonMembers is inserted as is and must already be valid JSON members; action "buy" with
        /// "\"q\":5" gives {"t":"buy","d":{"q":5}}.
        /// </summary>
        public void SendOrderOnSocket(string orderHashKey, string action, string jsonMembers)
        {
            Send("{\"t\":\"" + action + "\",\"d\":{" + jsonMembers + "}}");
        }

        /// <summary>Binds an order accepted through the web service to this link.</summary>
        public void SendOrderKeyValue(string orderHashKey)
        {
            Send("{\"t\":\"ordKey\",\"d\":{\"ordHash\":\"" + orderHashKey + "\"}}");
        }

        private void Send(string frame)
        {
            // The log line is written only after Send returns, so a frame whose send throws is not
            // logged.
            webSocket.Send(frame);
            AppControlBox.LogSocketOut(socketParser.socketName + "-> " + frame, LogType.FeedOut);
        }
    }
}
