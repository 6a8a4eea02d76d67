// Stand-in for the broker's servers, which are not part of this source: a small HTTP server on
// 127.0.0.1 that answers the client's web calls from the data files beside it (data/users.json,
// data/symbols.json, data/indices.json) and from each request, in the reply shapes of TalvoFen's
// classes. Its feed side sends the server statuses, then each second the exchange statistics, the
// total volume, the server time and the depth of every symbol over WebSocket (the ports that its
// login reply names), and a quote of every symbol over TCP port 7777. Its prices start from the
// data files and move a little at each tick. It is no trading system: it keeps its state in
// memory for as long as it runs.
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using TalvoFen.Classes;
using WebSocketSharp;
using WebSocketSharp.Server;

namespace BrokerServer
{
    public class User
    {
        public string UserName, Password, UserType, PromptId;
        public List<string> Clients = new List<string>();
        public Dictionary<string, string> Profile = new Dictionary<string, string>();
    }

    public class Symbol : SymbolsInfoData
    {
        public double Close, Last, High, Low;
        public long Volume, LastVolume, Trades;
    }

    public class IndexData
    {
        public double Current, PreviousClose, High, Low, Value;
        public long Volume;
    }

    public class MarketData
    {
        public string MarketStatus;
        public Dictionary<string, IndexData> Indices;
        public PreviousDay Previous;

        public class PreviousDay
        {
            public long Volume;
            public Dictionary<string, IndexData> Indices;
        }
    }

    /// <summary>The request as a handler sees it: the form fields and the session's user.</summary>
    public class Request
    {
        public Dictionary<string, string> Form = new Dictionary<string, string>();
        public User User;
        public string Field(string name) { string value; return Form.TryGetValue(name, out value) ? value : string.Empty; }
    }

    public class Server
    {
        public const string SessionHeader = "trdlnks";
        public readonly int Port;
        public readonly List<User> Users;
        public readonly List<Symbol> Symbols;
        public readonly MarketData Market;
        public readonly Dictionary<string, User> Sessions = new Dictionary<string, User>();
        /// <summary>Each local time difference a client reported, as "user secDif curUtc".</summary>
        public readonly List<string> TimeDifferences = new List<string>();
        private readonly HttpServer http;
        private readonly Dictionary<string, Func<Request, object>> routes;
        /// <summary>WebSocket feeds on Port+1..Port+4: statistics and statuses, order book, price book, orders.</summary>
        public readonly List<HttpServer> Feeds = new List<HttpServer>();
        private readonly TcpListener quoteListener = new TcpListener(IPAddress.Loopback, 7777);
        private readonly List<TcpClient> quoteClients = new List<TcpClient>();
        private readonly Random random = new Random(7);
        private Timer ticker;

        public Server(int port, string dataFolder)
        {
            Port = port;
            Users = JsonConvert.DeserializeObject<List<User>>(File.ReadAllText(Path.Combine(dataFolder, "users.json")));
            Symbols = JsonConvert.DeserializeObject<List<Symbol>>(File.ReadAllText(Path.Combine(dataFolder, "symbols.json")));
            Market = JsonConvert.DeserializeObject<MarketData>(File.ReadAllText(Path.Combine(dataFolder, "indices.json")));
            routes = new Dictionary<string, Func<Request, object>>
            {
                { "/api/login", Login },
                { "/api/symbolList", r => new SymbolsInfo { success = true, aData = Symbols.Cast<SymbolsInfoData>().ToList() } },
                { "/api/userProfileSettings", r => new UserPreferences { success = true, aData = r.User.Profile.Select(p => new UserPreferencesData { PROPERTY_NAME = p.Key, PROPERTY_VALUE = p.Value }).ToList() } },
                { "/api/topSymbols", r => new TopSymbols { success = true, aData = Symbols.Where(s => s.MKT_TYPE == "REG").OrderByDescending(s => s.Volume).Select(s => s.ITEM_SYMBOL).ToList() } },
                { "/api/exchangeStatistics", r => Statistics(Market.Indices, Symbols.Sum(s => s.Volume)) },
                { "/api/exchangeStatisticsPrevious", r => Statistics(Market.Previous.Indices, Market.Previous.Volume) },
                { "/api/activityLogs", r => new ActivityLog { success = true, aData = new List<TradeLogRecord>() } },
                { "/api/clientCodes", r => new ClientCodes { success = true, aData = r.User.Clients } },
                { "/api/changePassword", ChangePassword },
                { "/api/localTimeDiff", LocalTimeDiff },
            };
            http = new HttpServer(IPAddress.Loopback, port);
            http.OnPost += (s, e) => Answer(e);
            http.OnGet += (s, e) => Answer(e);
            foreach (Symbol symbol in Symbols)
            {
                symbol.High = Math.Max(symbol.Last, symbol.Close);
                symbol.Low = Math.Min(symbol.Last, symbol.Close);
            }
            for (int i = 1; i <= 4; i++)
            {
                HttpServer feed = new HttpServer(IPAddress.Loopback, port + i);
                int kind = i;
                feed.AddWebSocketService<FeedSession>("/", session => { session.Server = this; session.Kind = kind; });
                Feeds.Add(feed);
            }
        }

        public void Start()
        {
            http.Start();
            Feeds.ForEach(f => f.Start());
            quoteListener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            quoteListener.Start();
            new Thread(AcceptQuoteClients) { IsBackground = true }.Start();
            ticker = new Timer(o => Tick(), null, 1000, 1000);
        }

        public void Stop()
        {
            ticker.Dispose();
            DropQuoteFeed();
            quoteListener.Stop();
            Feeds.ForEach(f => f.Stop());
            http.Stop();
        }

        /// <summary>Closes every TCP quote connection.</summary>
        public void DropQuoteFeed()
        {
            lock (quoteClients)
            {
                quoteClients.ForEach(c => c.Close());
                quoteClients.Clear();
            }
        }

        private void AcceptQuoteClients()
        {
            try
            {
                while (true)
                {
                    TcpClient client = quoteListener.AcceptTcpClient();
                    lock (quoteClients)
                        quoteClients.Add(client);
                    // The client's heartbeats ("0,HB") are read and dropped.
                    new Thread(() => { try { while (client.GetStream().Read(new byte[256], 0, 256) > 0) { } } catch (Exception) { } }) { IsBackground = true }.Start();
                }
            }
            catch (Exception)
            {
                // The listener was stopped.
            }
        }

        /// <summary>One WebSocket link; a link without a session is closed.</summary>
        public class FeedSession : WebSocketBehavior
        {
            public Server Server;
            public int Kind;

            protected override void OnOpen()
            {
                lock (Server)
                {
                    if (!Server.Sessions.ContainsKey(Context.QueryString["h"] ?? string.Empty))
                    {
                        Context.WebSocket.Close(CloseStatusCode.PolicyViolation, "No session");
                        return;
                    }
                    if (Kind == 1)
                    {
                        Send(Frame("hf", "CONNECTED"));
                        Send(Frame("hm", "CONNECTED"));
                        Send(Frame("ht", Server.Market.MarketStatus));
                    }
                }
            }
        }

        public static string Frame(string type, object data)
        {
            return JsonConvert.SerializeObject(new { t = type, d = data });
        }

        static string F(double value) { return value.ToString("0.00", CultureInfo.InvariantCulture); }

        /// <summary>Moves every price and index a little from its last value and sends the feeds.</summary>
        private void Tick()
        {
            List<string> statistics = new List<string>(), orderBooks = new List<string>(), priceBooks = new List<string>(), quotes = new List<string>();
            lock (this)
            {
                foreach (Symbol s in Symbols)
                {
                    s.Last = Math.Max(0.01, Math.Round(s.Last + (random.Next(21) - 10) * 0.05, 2));
                    s.High = Math.Max(s.High, s.Last);
                    s.Low = Math.Min(s.Low, s.Last);
                    s.LastVolume = s.LOT_SIZE * (1 + random.Next(10));
                    s.Volume += s.LastVolume;
                    s.Trades++;
                    quotes.Add(Frame("mf", Quote(s)));
                    var bids = Enumerable.Range(1, 5).Select(i => new { Price = F(s.Last - 0.05 * i), Volume = (s.LOT_SIZE * (i + random.Next(10))).ToString(), No = s.ITEM_SYMBOL + "B" + i }).ToList();
                    var asks = Enumerable.Range(1, 5).Select(i => new { Price = F(s.Last + 0.05 * i), Volume = (s.LOT_SIZE * (i + random.Next(10))).ToString(), No = s.ITEM_SYMBOL + "S" + i }).ToList();
                    orderBooks.Add(Frame("mo", new object[] { s.ITEM_SYMBOL, s.MKT_TYPE, new[] { bids.Select(b => new[] { b.Price, b.Volume, "", b.No }), asks.Select(a => new[] { a.Price, a.Volume, "", a.No }) } }));
                    priceBooks.Add(Frame("mp", new object[] { s.ITEM_SYMBOL, s.MKT_TYPE, new[] { bids.Select(b => new[] { "", b.Volume, b.Price }), asks.Select(a => new[] { "", a.Volume, a.Price }) } }));
                }
                foreach (IndexData index in Market.Indices.Values)
                {
                    index.Current = Math.Round(index.Current * (1 + (random.Next(21) - 10) / 20000.0), 2);
                    index.High = Math.Max(index.High, index.Current);
                    index.Low = Math.Min(index.Low, index.Current);
                    index.Volume += random.Next(100000);
                }
                string adv = Symbols.Count(s => s.Last > s.Close).ToString(), dec = Symbols.Count(s => s.Last < s.Close).ToString(), unc = Symbols.Count(s => s.Last == s.Close).ToString();
                statistics.Add(Frame("es", DateTime.Now.ToString("HHmmssfff") + adv + ";" + dec + ";" + unc + ";" + Symbols.Count + ";" + string.Join("$", Market.Indices.Select(i =>
                    i.Key + ";" + F(i.Value.Current) + ";" + i.Value.Volume + ";" + F(i.Value.Value) + ";" + F(i.Value.High) + ";" + F(i.Value.Low) + ";" + F(i.Value.Current - i.Value.PreviousClose))) + "$"));
                statistics.Add(Frame("tv", new[] { Symbols.Sum(s => s.Volume).ToString(), adv, dec, unc }));
                statistics.Add(Frame("st", new { dateTime = Now, time = (int)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds }));
            }
            Broadcast(1, statistics);
            Broadcast(2, orderBooks);
            Broadcast(3, priceBooks);
            byte[] bytes = Encoding.UTF8.GetBytes(string.Concat(quotes));
            lock (quoteClients)
            {
                foreach (TcpClient client in quoteClients.ToList())
                {
                    try { client.GetStream().Write(bytes, 0, bytes.Length); }
                    catch (Exception) { quoteClients.Remove(client); }
                }
            }
        }

        /// <summary>The 24 quote fields of the market feed.</summary>
        public static string[] Quote(Symbol s)
        {
            return new[] { s.ITEM_SYMBOL, s.MKT_TYPE, "O", "", (s.LOT_SIZE * 10).ToString(), F(s.Last - 0.05), F(s.Last + 0.05), (s.LOT_SIZE * 12).ToString(),
                F(s.Last), s.LastVolume.ToString(), DateTime.Now.ToString("HH:mm:ss"), F(s.Close), s.Last > s.Close ? "U" : s.Last < s.Close ? "D" : "N",
                F((s.High + s.Low) / 2), F(s.High), F(s.Low), F(s.Last - s.Close), s.Volume.ToString(), s.Trades.ToString(), F(s.Close),
                (s.LOT_SIZE * 40).ToString(), F(s.Last - 0.10), F(s.Last + 0.10), (s.LOT_SIZE * 45).ToString() };
        }

        public void Broadcast(int kind, IEnumerable<string> frames)
        {
            foreach (string frame in frames)
                Feeds[kind - 1].WebSocketServices["/"].Sessions.Broadcast(frame);
        }

        public static string Now { get { return DateTime.Now.ToString("dd-MM-yyyy hh:mm:ss tt", CultureInfo.InvariantCulture); } }

        private void Answer(HttpRequestEventArgs e)
        {
            object reply;
            lock (this)
            {
                Func<Request, object> route;
                string path = e.Request.Url.AbsolutePath;
                Request request = new Request();
                string body = new StreamReader(e.Request.InputStream, Encoding.UTF8).ReadToEnd();
                foreach (string pair in body.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] kv = pair.Split(new[] { '=' }, 2);
                    request.Form[Uri.UnescapeDataString(kv[0])] = kv.Length > 1 ? Uri.UnescapeDataString(kv[1].Replace('+', ' ')) : string.Empty;
                }
                Sessions.TryGetValue(e.Request.Headers[SessionHeader] ?? string.Empty, out request.User);

                if (!routes.TryGetValue(path, out route))
                    reply = new { success = false, msg = "Unknown call " + path };
                else if (request.User == null && path != "/api/login" && !path.StartsWith("/api/exchangeStatistics"))
                    reply = new { success = false, msg = "Session expired. Please log in again." };
                else
                    reply = route(request);
            }
            byte[] bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(reply));
            e.Response.ContentType = "application/json; charset=utf-8";
            e.Response.ContentLength64 = bytes.Length;
            e.Response.OutputStream.Write(bytes, 0, bytes.Length);
            e.Response.Close();
        }

        private object Login(Request r)
        {
            User user = Users.FirstOrDefault(u => u.UserName.Equals(r.Field("UserName"), StringComparison.OrdinalIgnoreCase) && u.Password == r.Field("Password"));
            if (user == null)
                return new LoginInfo { success = false, msg = "Invalid user name or password.", dateTime = Now };

            string token = Guid.NewGuid().ToString("N");
            Sessions[token] = user;
            return new LoginInfo
            {
                success = true,
                dateTime = Now,
                aData = new LoginInfoData
                {
                    userId = user.UserName, userType = user.UserType, promptId = user.PromptId, mktStat = Market.MarketStatus, serverName = "STAND-IN",
                    aClients = user.Clients, scHash = token, socketServerAddr = "127.0.0.1", aLsnrPorts = Feeds.Select(f => f.Port.ToString()).ToList(), pingSec = 30, sessionValidity = 480
                }
            };
        }

        private object ChangePassword(Request r)
        {
            if (r.Field("pass") != r.User.Password)
                return new ChangePassword { success = false, msg = "Current password is not correct." };
            if (string.IsNullOrEmpty(r.Field("newPass")) || r.Field("newPass") != r.Field("conPass"))
                return new ChangePassword { success = false, msg = "New password & confirm password should be same." };
            r.User.Password = r.Field("newPass");
            r.User.PromptId = "0";
            return new ChangePassword { success = true, msg = "Password changed successfully." };
        }

        private object LocalTimeDiff(Request r)
        {
            TimeDifferences.Add(r.User.UserName + " " + r.Field("secDif") + " " + r.Field("curUtc"));
            return new { success = true, msg = string.Empty };
        }

        /// <summary>Index statistics, with market breadth and volume from the symbols.</summary>
        private object Statistics(Dictionary<string, IndexData> indices, long totalVolume)
        {
            var data = new ExchangeStatisticsAPI.RecData
            {
                adv = Symbols.Count(s => s.Last > s.Close).ToString(),
                dec = Symbols.Count(s => s.Last < s.Close).ToString(),
                unc = Symbols.Count(s => s.Last == s.Close).ToString(),
                total = Symbols.Count.ToString(),
                tot_vol = totalVolume,
                pre_vol = Market.Previous.Volume
            };
            foreach (var index in indices)
            {
                typeof(ExchangeStatisticsAPI.RecData).GetField(index.Key).SetValue(data, new ExchangeStatisticsAPI.ExchangeStatsRecord
                {
                    current_index = index.Value.Current, high_index = index.Value.High, low_index = index.Value.Low, volume_traded = index.Value.Volume,
                    value_traded = index.Value.Value, net_change = Math.Round(index.Value.Current - index.Value.PreviousClose, 2)
                });
            }
            return new ExchangeStatisticsAPI { success = true, aData = data, dateTime = Now };
        }
    }

    public static class Program
    {
        /// <summary>BrokerServer.exe [port]: serves on 127.0.0.1 (port 18080 by default) until stopped.</summary>
        public static void Main(string[] args)
        {
            Server server = new Server(args.Length > 0 ? int.Parse(args[0]) : 18080, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data"));
            server.Start();
            Console.WriteLine("Stand-in broker server on http://127.0.0.1:" + server.Port);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
