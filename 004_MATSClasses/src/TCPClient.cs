using TalvoFen.Parser;
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Timers;

namespace MATS.Classes
{
    /// <summary>
    /// Market feed client. It connects on its own thread when constructed and sends a heartbeat
    /// every 10 seconds. Incoming text is rebuilt into messages that start with {"t":, and parsed
    /// feeds go to the market watch.
    /// </summary>
    public class TCPClient
    {
        private static readonly object lockDataSend = new object();
        /// <summary>
        /// Static, so every instance shares this partial-message buffer and the send lock.
        /// </summary>
        private static string concatenatedString = string.Empty;
        private static string dataStartingText = "{\"t\":";

        private string processName;

        private DranevexSocketParser dranevexSocketParser = null;
        private Socket clientSocket = null;

        public TCPClient()
        {
            processName = "TCPClient";

            dranevexSocketParser = new DranevexSocketParser("TCPClient", false);
            dranevexSocketParser.OnParsedMarketFeed += DranevexSocketParser_OnParsedMarketFeed;

            //Separate Thread for Client Socket Connection
            Thread startClientThread = new Thread(
                new ThreadStart(() =>
                {
                    try
                    {
                        StartClientSocketConnection();
                    }
                    catch (Exception ex)
                    {
                        AppControlBox.LogError("TCPClient", ex.ToString());
                    }
                }));
            startClientThread.Start();
        }

        /// <summary>
        /// Encodes as ASCII, so characters outside ASCII go out as '?'. It never throws: failures,
        /// including a send before the socket exists, are only logged.
        /// </summary>
        public void SendMessage(string message)
        {
            try
            {
                lock (lockDataSend)
                {
                    clientSocket.Send(Encoding.ASCII.GetBytes(message));
                    AppControlBox.LogSocketOut(processName + "-> " + message, LogType.FeedOut);
                }
            }
            catch (Exception er)
            {
                AppControlBox.LogError("SendMessage", er.ToString());
            }
        }

        #region Socket Connection

        private void StartClientSocketConnection()
        {
            try
            {
                clientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

                // Port is fixed at 7777. DomainIP must be a literal IPv4 address, because
                // IPAddress.Parse does no name lookup.
                IPEndPoint serverIP = new IPEndPoint(IPAddress.Parse(AppControlBox.DomainIP), 7777);
                clientSocket.Connect(serverIP);

                // The heartbeat starts only after Connect succeeds.
                StartTimer();

                AppControlBox.LogSocketOut("Client has been Connected", LogType.Connectivity);

                string receivedText = string.Empty;

                // Ends only when the server closes or a receive or parse call throws. Either way
                // it is reported as a network disconnection.
                while (true)
                {
                    try
                    {
                        int recievedLength = 0;
                        byte[] data = new byte[1024];

                        // Blocks until data arrives; a return of 0 means the server closed the
                        // connection.
                        recievedLength = clientSocket.Receive(data);
                        if (recievedLength == 0)
                        {
                            AppControlBox.WindowMainForm.NewtorkDisconnection();
                            break;
                        }
                        receivedText = Encoding.UTF8.GetString(data, 0, recievedLength);

                        if (!string.IsNullOrWhiteSpace(receivedText))
                        {
                            ParsedReceivedData(receivedText);
                        }
                    }
                    catch (Exception er)
                    {
                        AppControlBox.LogError("StartClientSocketConnection[ILE]", er.ToString());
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
        }

        /// <summary>
        /// Splits the buffered text on {"t": and puts the prefix back on each piece. A piece that
        /// starts with a quote and ends with } is parsed; anything else becomes the buffer. E.g.
        /// {"t":"a"}{"t":"b parses "a"} and keeps "b for the next read.
        /// </summary>
        private void ParsedReceivedData(string text)
        {
            try
            {
                concatenatedString += text;

                string[] splitMessages = concatenatedString.Split(new string[] { dataStartingText }, StringSplitOptions.RemoveEmptyEntries);

                foreach (string message in splitMessages)
                {
                    if (message.StartsWith("\"") && message.EndsWith("}"))
                    {
                        ParseSocketMessage(dataStartingText + message);
                        // Cleared after each complete message so it is not parsed again on the
                        // next read.
                        concatenatedString = string.Empty;
                    }
                    else
                    {
                        // Each piece overwrites the buffer, so only the last piece decides what
                        // survives.
                        concatenatedString = message;
                    }
                }
            }
            catch (Exception er)
            {
                AppControlBox.LogError("ParsedReceivedData", er.ToString());
            }
        }

        private void ParseSocketMessage(string message)
        {
            try
            {
                dranevexSocketParser.ParseSocketMessage(message);
            }
            catch (Exception er)
            {
                AppControlBox.LogError("ParseSocketMessage", er.ToString() + Environment.NewLine + "ReceivedText:" + message);
            }
        }

        /// <summary>
        /// Sends "0,HB" every 10000 ms. The first failed send disables the timer, and nothing here
        /// turns it back on.
        /// </summary>
        private void StartTimer()
        {
            try
            {
                System.Timers.Timer heartBeatTimer = new System.Timers.Timer();
                heartBeatTimer.Interval = 10000;
                heartBeatTimer.AutoReset = true;

                heartBeatTimer.Elapsed += new ElapsedEventHandler(
                    (s, a) =>
                    {
                        try
                        {
                            clientSocket.Send(Encoding.ASCII.GetBytes("0,HB"));
                            AppControlBox.LogSocketOut("TCPClient-> 0,HB", LogType.FeedOut);
                        }
                        catch (Exception er)
                        {
                            AppControlBox.LogError("heartBeatTimer-Elapsed", er.ToString());
                            heartBeatTimer.Enabled = false;
                        }
                    });

                heartBeatTimer.Enabled = true;
            }
            catch (Exception er)
            {
                AppControlBox.LogError("StartTimer", er.ToString());
            }
        }

        #endregion

        #region Parser

        /// <summary>
        /// Exceptions from the market watch are logged here rather than passed back into the
        /// parser.
        /// </summary>
        private void DranevexSocketParser_OnParsedMarketFeed(object sender, DranevexSocketParser.MarketFeedEventArgs e)
        {
            try
            {
                AppControlBox.WindowMainForm.windowMarketWatch.SetMarketFeed(e.marketFeedData);
            }
            catch (Exception er)
            {
                AppControlBox.LogError("DranevexSocketParser_OnParsedMarketFeed", er.ToString());
            }
        }

        #endregion
    }
}
