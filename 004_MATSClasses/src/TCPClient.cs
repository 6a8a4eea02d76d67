/*
 * Keeps one TCP link to the market feed server. It reads the server's text stream on a background
 * thread and hands each complete message to DranevexSocketParser, whose parsed feeds go to the
 * market watch window. The constructor starts the connect-and-read thread, and that thread starts
 * a periodic heartbeat once connected. Incoming chunks are decoded as UTF-8, joined to any
 * leftover text and cut into messages at each {"t": prefix. SendMessage and the heartbeat share
 * one lock so their bytes don't interleave, and isClosed tells both the read loop and the
 * heartbeat to stop.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using TalvoFen.Parser;
using System.Timers;
using System.IO;
using System.Threading;

namespace MATS.Classes
{
    /// <summary>
    /// Holds the market feed TCP link, connected on a background thread as soon as the object is
    /// built, until CloseConnection.
    /// </summary>
    public class TCPClient
    {
        private string processName;

        private DranevexSocketParser dranevexSocketParser = null;

        private static readonly object lockDataSend = new object();
        private Socket clientSocket = null;
        /// <summary>
        /// Holds the leftover text of a message that isn't complete yet, joined with the next
        /// chunk. Because it is static, it is a single buffer shared by every TCPClient instance.
        /// </summary>
        private static string concatenatedString = string.Empty;
        /// <summary>
        /// Every feed message starts with this text. It is the split marker in ParsedReceivedData
        /// and is put back on each piece before parsing.
        /// </summary>
        private static string dataStartingText = "{\"t\":";
        /// <summary>
        /// Set by CloseConnection. It is volatile so the read thread and the heartbeat's pool
        /// thread both see the change.
        /// </summary>
        private volatile bool isClosed = false;

        public TCPClient()
        {
            processName = "TCPClient";
            dranevexSocketParser = new DranevexSocketParser("TCPClient", false);
            dranevexSocketParser.OnParsedMarketFeed += new DranevexSocketParser.MarketFeedEventHandler(DranevexSocketParser_OnParsedMarketFeed);

            // Connecting and reading block, so they run on their own thread. As a background
            // thread it doesn't keep the process alive, and any exception that escapes is only
            // logged.
            Thread startSocketConnection = new Thread(() =>
            {
                try
                {
                    StartClientSocketConnection();
                }
                catch (Exception ex)
                {
                    AppControlBox.LogError("TCPClient", ex.ToString());
                }
            });
            startSocketConnection.IsBackground = true;
            startSocketConnection.Start();
        }

        /// <summary>Ends the link and its heartbeat, at logout; nothing more is received.</summary>
        public void CloseConnection()
        {
            isClosed = true;
            // Closing the socket makes a blocked Receive throw. The read loop then sees isClosed
            // and leaves without reporting a disconnection, and the heartbeat disposes itself on
            // its next tick.
            clientSocket?.Close();
        }

        /// <summary>
        /// Sends the text as ASCII, so any non-ASCII character goes out as '?'. A failure is only
        /// logged and the caller isn't told, including a call made before the socket exists.
        /// </summary>
        public void SendMessage(string message)
        {
            try
            {
                lock (lockDataSend)
                {
                    clientSocket.Send(Encoding.ASCII.GetBytes(message));
                    AppControlBox.LogSocketOut("TCPClient-> " + message, LogType.FeedOut);
                }
            }
            catch (Exception ex)
            {
                AppControlBox.LogError("SendMessage", ex.ToString());
            }
        }

        #region Private Methods

        private void StartClientSocketConnection()
        {
            try
            {
                clientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                // DomainIP must be a literal IPv4 address. IPAddress.Parse doesn't resolve host
                // names and throws instead, which the outer catch reports as a disconnection.
                IPEndPoint remoteEP = new IPEndPoint(IPAddress.Parse(AppControlBox.DomainIP), 7777);
                clientSocket.Connect(remoteEP);

                StartTimer();
                AppControlBox.LogSocketOut("Client has been Connected", LogType.Connectivity);

                string receivedText = string.Empty;
                // Keeps the bytes of a character split between two reads until the rest arrives.
                Decoder utf8 = Encoding.UTF8.GetDecoder();
                char[] receivedChars = new char[Encoding.UTF8.GetMaxCharCount(1024)];

                while (!isClosed)
                {
                    try
                    {
                        int index = 0;
                        Byte[] receiveBuffer = new Byte[1024];
                        index = clientSocket.Receive(receiveBuffer);
                        // Receive returns 0 when the server has closed the connection.
                        if (index == 0)
                        {
                            AppControlBox.WindowMainForm.NewtorkDisconnection();
                            break;
                        }
                        // A multi-byte UTF-8 character split across two reads is decoded whole.
                        receivedText = new string(receivedChars, 0, utf8.GetChars(receiveBuffer, 0, index, receivedChars, 0));

                        if (!string.IsNullOrWhiteSpace(receivedText))
                        {
                            ParsedReceivedData(receivedText);
                        }
                    }
                    catch (Exception ex)
                    {
                        // An exception after CloseConnection is the expected result of closing the
                        // socket, so it ends the loop quietly.
                        if (isClosed)
                            break;
                        AppControlBox.LogError("StartClientSocketConnection[ILE]", ex.ToString());
                        AppControlBox.WindowMainForm.NewtorkDisconnection();
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                AppControlBox.LogError("StartClientSocketConnection", ex.ToString());
                AppControlBox.WindowMainForm.NewtorkDisconnection();
            }
            finally
            {
                // Nothing reconnects this link: its socket and heartbeat end with the loop.
                CloseConnection();
            }
        }

        private void ParsedReceivedData(string text)
        {
            try
            {
                concatenatedString += text;

                // For example, with an empty buffer the chunk {"t":"a","d":{}}{"t":"b" splits into
                // two pieces. The first, "a","d":{}}, has two '}' to one '{', so it is parsed as
                // {"t":"a","d":{}}; the second, "b", is kept. When ,"d":{}} arrives, the buffer
                // becomes "b","d":{}}, which is now complete and is parsed with the prefix put
                // back.
                string[] arr = concatenatedString.Split(new[] { dataStartingText }, StringSplitOptions.RemoveEmptyEntries);

                foreach (var val in arr)
                {
                    // A piece counts as complete only if it starts with a quote and closes the
                    // message's opening brace, not just an inner one; anything else is kept and
                    // joined with the next chunk.
                    if (val.StartsWith(@"""") && val.Count(c => c == '}') > val.Count(c => c == '{'))
                    {
                        ParseSocketMessage(dataStartingText + val);
                        // After the loop, the buffer holds the last piece if that piece is
                        // incomplete, and nothing otherwise.
                        concatenatedString = string.Empty;
                    }
                    else
                    {
                        concatenatedString = val;
                    }
                }
            }
            catch (Exception ex)
            {
                AppControlBox.LogError("ParsedReceivedData", ex.ToString());
            }
        }

        private void ParseSocketMessage(string message)
        {
            try
            {
                // Each message is logged before parsing. Parser errors are logged with the message
                // text and don't stop the read loop.
                AppControlBox.LogSocketOut(processName + " " + message, LogType.ExchangeStatistics);

                dranevexSocketParser.ParseSocketMessage(message);
            }
            catch (Exception ex)
            {
                AppControlBox.LogError("ParseSocketMessage", ex.ToString() + Environment.NewLine + "ReceivedText:" + message);
            }
        }

        private void StartTimer()
        {
            try
            {
                System.Timers.Timer heartBeatTimer = new System.Timers.Timer();
                // The heartbeat fires every 10 seconds on a thread-pool thread and, like
                // SendMessage, sends under lockDataSend.
                heartBeatTimer.Interval = 10000;
                heartBeatTimer.AutoReset = true;
                heartBeatTimer.Elapsed += (s, a) =>
                {
                    // After close, the next tick disposes the timer, which ends the heartbeat.
                    if (isClosed)
                    {
                        heartBeatTimer.Dispose();
                        return;
                    }
                    try
                    {
                        lock (lockDataSend)
                        {
                            clientSocket.Send(Encoding.ASCII.GetBytes("0,HB"));
                            AppControlBox.LogSocketOut("TCPClient-> 0,HB", LogType.FeedOut);
                        }
                    }
                    catch (Exception ex)
                    {
                        AppControlBox.LogError("heartBeatTimer-Elapsed", ex.ToString());
                        // A failed send stops the timer, and nothing here restarts it.
                        heartBeatTimer.Enabled = false;
                    }
                };
                heartBeatTimer.Enabled = true;
            }
            catch (Exception ex)
            {
                AppControlBox.LogError("StartTimer", ex.ToString());
            }
        }

        private void DranevexSocketParser_OnParsedMarketFeed(object sender, DranevexSocketParser.MarketFeedEventArgs e)
        {
            try
            {
                // Any failure while updating the market watch window is logged and swallowed.
                AppControlBox.WindowMainForm.windowMarketWatch.SetMarketFeed(e.marketFeedData);
            }
            catch (Exception ex)
            {
                AppControlBox.LogError("DranevexSocketParser_OnParsedMarketFeed", ex.ToString());
            }
        }

        #endregion
    }
}
