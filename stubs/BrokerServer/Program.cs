// Stand-in for the broker's servers, which are not part of this source: a small HTTP server on
// 127.0.0.1 that answers the client's web calls from the data files beside it (data/users.json,
// data/symbols.json, data/indices.json) and from each request, in the reply shapes of TalvoFen's
// classes. Its feed side sends the server statuses, then each second the exchange statistics, the
// total volume, the server time and the depth of every symbol over WebSocket (the ports that its
// login reply names), and a quote of every symbol over TCP port 7777. Its prices start from the
// data files and move a little at each tick. It takes orders on the fourth WebSocket port and
// through the web service, keeps the open ones, answers each (queued, changed, cancelled, or
// rejected with a reason) and fills a buy at or above the ask, a sell at or below the bid; a
// negotiated deal also goes to the holders of its contra code. A user has one session: a new login
// ends the earlier one ("ds"); a change of the client lists in data/users.json is told to the
// users' sessions ("uc"). Started for a China-based system, it sends orders as FIX text and the
// statistics one index a frame. It also ends sessions at logout, lists the symbols nearest their
// upper cap and lower lock, and serves an account statement as a small PDF made from the user's
// data. It is no trading system: it keeps its state in memory for as long as it runs.
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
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
        public Dictionary<string, string> ClientNames = new Dictionary<string, string>();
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

    /// <summary>The request as a handler sees it: the form fields, the session and its user.</summary>
    public class Request
    {
        public Dictionary<string, string> Form = new Dictionary<string, string>();
        public string Session;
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
        /// <summary>Open orders by house order id, and the user of each.</summary>
        public readonly Dictionary<string, OrderFixResponse> OpenOrders = new Dictionary<string, OrderFixResponse>();
        private readonly Dictionary<string, User> orderOwners = new Dictionary<string, User>();
        /// <summary>Every order taken, for the activity logs.</summary>
        private readonly List<OrderFixResponse> allOrders = new List<OrderFixResponse>();
        /// <summary>The orders link of each user, by WebSocket session id.</summary>
        public readonly ConcurrentDictionary<string, User> orderLinks = new ConcurrentDictionary<string, User>();
        private int orderNumber = 0;
        /// <summary>Each local time difference a client reported, as "user secDif curUtc".</summary>
        public readonly List<string> TimeDifferences = new List<string>();
        /// <summary>Each order key a client confirmed on its orders link after a web service reply.</summary>
        public readonly List<string> ConfirmedKeys = new List<string>();
        private readonly HttpServer http;
        private readonly Dictionary<string, Func<Request, object>> routes;
        /// <summary>WebSocket feeds on Port+1..Port+4: statistics and statuses, order book, price book, orders.</summary>
        public readonly List<HttpServer> Feeds = new List<HttpServer>();
        private readonly TcpListener quoteListener = new TcpListener(IPAddress.Loopback, 7777);
        private readonly List<TcpClient> quoteClients = new List<TcpClient>();
        private readonly Random random = new Random(7);
        private Timer ticker;
        private readonly string dataFolder;
        private FileSystemWatcher usersWatcher;
        /// <summary>Started for a China-based system: order replies go as FIX text and statistics one index a frame.</summary>
        public bool China;
        /// <summary>The contra code of each negotiated deal, by house order id.</summary>
        private readonly Dictionary<string, string> dealContras = new Dictionary<string, string>();

        public Server(int port, string dataFolder)
        {
            Port = port;
            this.dataFolder = dataFolder;
            Users = ReadUsers();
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
                { "/api/activityLogs", ActivityLogs },
                { "/api/logout", r => { Sessions.Remove(r.Session); return new { success = true, msg = "Logged out." }; } },
                { "/api/tickerUpperCap", r => Tickers(s => s.Last > s.Close, -1) },
                { "/api/tickerLowerLock", r => Tickers(s => s.Last < s.Close, 1) },
                { "/api/clientAccountList", r => new ClientAccountList { success = true, adata = r.User.Clients.Select(c => new ClientAccountListData { ClientCode = c, ClientName = r.User.ClientNames[c] }).ToList() } },
                { "/api/downloadPdf", StatementLink },
                { "/api/clientCodes", r => new ClientCodes { success = true, aData = r.User.Clients } },
                { "/api/changePassword", ChangePassword },
                { "/api/localTimeDiff", LocalTimeDiff },
                { "/api/newOrder", r => ApiOrder(r, "pushOrder") },
                { "/api/cancelOrder", r => ApiOrder(r, "cancelOrder") },
                { "/api/changeOrder", r => ApiOrder(r, "changeOrder") },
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
            usersWatcher = new FileSystemWatcher(dataFolder, "users.json") { EnableRaisingEvents = true };
            usersWatcher.Changed += (s, e) => ReloadClients();
        }

        public void Stop()
        {
            ticker.Dispose();
            usersWatcher.Dispose();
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
                    // The client's heartbeats ("0,HB") are read and dropped; a closed connection is dropped.
                    new Thread(() =>
                    {
                        try { while (client.GetStream().Read(new byte[256], 0, 256) > 0) { } } catch (Exception) { }
                        lock (quoteClients)
                            quoteClients.Remove(client);
                    }) { IsBackground = true }.Start();
                }
            }
            catch (Exception)
            {
                // The listener was stopped.
            }
        }

        /// <summary>One WebSocket link of a login session; a link without a session is closed.</summary>
        public class FeedSession : WebSocketBehavior
        {
            public Server Server;
            public int Kind;
            public string Token;

            protected override void OnOpen()
            {
                lock (Server)
                {
                    Token = Context.QueryString["h"] ?? string.Empty;
                    if (!Server.Sessions.ContainsKey(Token))
                    {
                        Context.WebSocket.Close(CloseStatusCode.PolicyViolation, "No session");
                        return;
                    }
                    if (Kind == 4)
                        Server.orderLinks[ID] = Server.Sessions[Token];
                    if (Kind == 1)
                    {
                        Send(Frame("hf", "CONNECTED"));
                        Send(Frame("hm", "CONNECTED"));
                        Send(Frame("ht", Server.Market.MarketStatus));
                    }
                }
            }

            /// <summary>Orders: {"t":action,"d":{fields}}.</summary>
            protected override void OnMessage(MessageEventArgs e)
            {
                if (Kind != 4)
                    return;
                var message = JsonConvert.DeserializeObject<Dictionary<string, object>>(e.Data);
                var fields = ((Newtonsoft.Json.Linq.JObject)message["d"]).ToObject<Dictionary<string, string>>();
                lock (Server)
                {
                    User user = Server.orderLinks[ID];
                    string error = Server.TakeOrder(user, (string)message["t"], fields);
                    if (error != null)
                        Server.SendOrderReply(user, "mr", new OrderRejectResponseData { HOUSE_ORDER_ID = fields.ContainsKey("41") ? fields["41"] : string.Empty, msg = error });
                }
            }

            /// <summary>
            /// A closed orders link takes no more replies. The server's lock is not taken: the library
            /// closes links under its own lock, which a frame sent under the server's lock waits for.
            /// </summary>
            protected override void OnClose(CloseEventArgs e)
            {
                User closed;
                Server.orderLinks.TryRemove(ID, out closed);
            }
        }

        private List<User> ReadUsers()
        {
            return JsonConvert.DeserializeObject<List<User>>(File.ReadAllText(Path.Combine(dataFolder, "users.json")));
        }

        private List<string> SessionsOf(User user)
        {
            return Sessions.Where(s => s.Value == user).Select(s => s.Key).ToList();
        }

        /// <summary>Sends a frame to the links of the given login sessions on the first feed port.</summary>
        private void SendToSessions(string frame, List<string> tokens)
        {
            var links = Feeds[0].WebSocketServices["/"].Sessions;
            foreach (FeedSession link in links.Sessions.Cast<FeedSession>().Where(l => tokens.Contains(l.Token)).ToList())
                links.SendTo(frame, link.ID);
        }

        /// <summary>
        /// data/users.json changed: the users' client lists are read again, and the open sessions of
        /// each user whose list changed are told ("uc") to fetch it.
        /// </summary>
        private void ReloadClients()
        {
            List<User> read;
            try
            {
                read = ReadUsers();
            }
            catch (Exception)
            {
                return; // still being written: its next change reads it again
            }
            lock (this)
            {
                foreach (User user in Users)
                {
                    User now = read.FirstOrDefault(u => u.UserName == user.UserName);
                    if (now == null || now.Clients.SequenceEqual(user.Clients))
                        continue;
                    user.Clients = now.Clients;
                    user.ClientNames = now.ClientNames;
                    SendToSessions(Frame("uc", string.Empty), SessionsOf(user));
                }
            }
        }

        /// <summary>An order through the web service: the same rules, answered with an OrderMsg.</summary>
        private object ApiOrder(Request r, string action)
        {
            string error = TakeOrder(r.User, action, r.Form);
            return new OrderMsg { success = error == null, msg = error ?? "Order accepted.", ordKey = r.Field("ordHash"), dateTime = Now };
        }

        /// <summary>Carries out one order action; gives the reason when it is refused.</summary>
        public string TakeOrder(User user, string action, Dictionary<string, string> f)
        {
            Func<string, string> field = k => f.ContainsKey(k) ? f[k] : string.Empty;
            if (action == "ordKey")
            {
                ConfirmedKeys.Add(field("ordHash"));
                return null;
            }
            if (action == "pushOrder" || action == "pushSLO" || action == "pushNdmOrder")
            {
                bool ndm = action == "pushNdmOrder";
                string symbol = field(ndm ? "symbol" : "55"), market = ndm ? "REG" : field("143");
                int volume;
                double price;
                int.TryParse(field(ndm ? "vol" : "38"), out volume);
                double.TryParse(field(ndm ? "price" : "44"), NumberStyles.Float, CultureInfo.InvariantCulture, out price);
                if (!Symbols.Any(s => s.ITEM_SYMBOL == symbol && s.MKT_TYPE == market))
                    return "Order rejected: unknown symbol " + market + " " + symbol + ".";
                if (volume <= 0)
                    return "Order rejected: volume must be more than zero.";
                orderNumber++;
                OrderFixResponse order = new OrderFixResponse
                {
                    HOUSE_ORDER_ID = "H" + orderNumber, EXCH_ORDER_ID = "E" + orderNumber, CLIENT_CODE = field(ndm ? "clientCode" : "1"), MARKET_TYPE = market,
                    SECURITY_SYMBOL = symbol, ORDER_SIDE = field(ndm ? "ordSide" : "54"), ORDERED_QTY = volume, REMAINING_QTY = volume, ORDER_PRICE = price,
                    ORDER_TYPE = action == "pushSLO" ? "4" : field("40"), ORDER_TIME = DateTime.Now.ToString("HH:mm:ss"), ordHash = field("ordHash"), orderStatus = "0", type = "0",
                    TrdRptType = ndm ? field("repType") : null, TrdRptRefId = ndm ? field("refId") : null, TrdRptStatus = ndm ? "0" : null
                };
                if (ndm)
                    dealContras[order.HOUSE_ORDER_ID] = field("contraCode");
                double.TryParse(field("99"), NumberStyles.Float, CultureInfo.InvariantCulture, out order.ORDER_STOP_PRICE);
                OpenOrders[order.HOUSE_ORDER_ID] = order;
                allOrders.Add(order);
                orderOwners[order.HOUSE_ORDER_ID] = user;
                Reply(order);
                Match(order);
                return null;
            }

            OrderFixResponse open = OpenOrders.Values.FirstOrDefault(o => o.HOUSE_ORDER_ID == field(action == "changeOrder" ? "orderId" : "41") || o.EXCH_ORDER_ID == field("37"));
            if (open == null || orderOwners[open.HOUSE_ORDER_ID] != user)
                return "Order rejected: no open order " + field(action == "changeOrder" ? "orderId" : "41") + ".";
            if (action == "cancelOrder")
            {
                OpenOrders.Remove(open.HOUSE_ORDER_ID);
                open.orderStatus = open.type = "4";
                if (open.TrdRptType != null)
                    open.TrdRptStatus = "2";
                Reply(open);
                return null;
            }
            if (action == "changeOrder")
            {
                int volume;
                int.TryParse(field("newVol"), out volume);
                if (volume <= 0)
                    return "Order rejected: volume must be more than zero.";
                double.TryParse(field("newPrice"), NumberStyles.Float, CultureInfo.InvariantCulture, out open.ORDER_PRICE);
                open.ORDERED_QTY = open.REMAINING_QTY = volume;
                open.orderStatus = open.type = "5";
                Reply(open);
                Match(open);
                return null;
            }
            return "Unknown order action " + action + ".";
        }

        /// <summary>
        /// Fills an open order that meets the market: a buy at or above the ask, a sell at or below
        /// the bid; a stop-loss order waits until the price reaches its stop. A negotiated deal is
        /// no order of the book.
        /// </summary>
        private void Match(OrderFixResponse order)
        {
            if (order.TrdRptType != null)
                return;
            Symbol s = Symbols.First(x => x.ITEM_SYMBOL == order.SECURITY_SYMBOL && x.MKT_TYPE == order.MARKET_TYPE);
            bool buy = order.ORDER_SIDE == "1";
            if (order.ORDER_TYPE == "4" && (buy ? s.Last < order.ORDER_STOP_PRICE : s.Last > order.ORDER_STOP_PRICE))
                return;
            double ask = Math.Round(s.Last + 0.05, 2), bid = Math.Round(s.Last - 0.05, 2);
            if (buy ? order.ORDER_PRICE < ask : order.ORDER_PRICE > bid)
                return;
            OpenOrders.Remove(order.HOUSE_ORDER_ID);
            order.FILLED_QTY = order.OrderCumQty = order.REMAINING_QTY;
            order.REMAINING_QTY = 0;
            order.ORDER_LAST_PRICE = buy ? ask : bid;
            order.ticketNo = "T" + order.EXCH_ORDER_ID.Substring(1);
            order.orderStatus = order.type = "2";
            s.Volume += order.FILLED_QTY;
            Reply(order);
        }

        /// <summary>
        /// Sends an order's state to its owner; a negotiated deal goes as a trade report to the
        /// holders of its contra code too.
        /// </summary>
        private void Reply(OrderFixResponse order)
        {
            User owner = orderOwners[order.HOUSE_ORDER_ID];
            string contra;
            if (!dealContras.TryGetValue(order.HOUSE_ORDER_ID, out contra))
                SendOrderReply(owner, "pm", order);
            else
                foreach (User user in Users.Where(u => u == owner || u.Clients.Contains(contra)))
                    SendOrderReply(user, "tr", order);
        }

        public void SendOrderReply(User user, string type, object data)
        {
            string frame = Frame(type, China && data is OrderFixResponse ? Fix((OrderFixResponse)data) : data);
            foreach (var link in orderLinks.Where(l => l.Value == user).ToList())
                Feeds[3].WebSocketServices["/"].Sessions.SendTo(frame, link.Key);
        }

        /// <summary>An order as the FIX text of a China-based system: tag=value|…|.</summary>
        static string Fix(OrderFixResponse o)
        {
            object[] tags = { 1, o.CLIENT_CODE, 11, o.HOUSE_ORDER_ID, 14, o.OrderCumQty, 17, o.ticketNo, 31, F(o.ORDER_LAST_PRICE), 32, o.FILLED_QTY,
                37, o.EXCH_ORDER_ID, 38, o.ORDERED_QTY, 39, o.orderStatus, 40, o.ORDER_TYPE, 44, F(o.ORDER_PRICE), 54, o.ORDER_SIDE, 55, o.SECURITY_SYMBOL,
                58, o.msg, 60, o.ORDER_TIME, 99, F(o.ORDER_STOP_PRICE), 151, o.REMAINING_QTY, 1180, o.MARKET_TYPE, 856, o.TrdRptType, 939, o.TrdRptStatus, 572, o.TrdRptRefId };
            return string.Concat(Enumerable.Range(0, tags.Length / 2).Select(i => tags[2 * i] + "=" + tags[2 * i + 1] + "|"));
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
                foreach (OrderFixResponse order in OpenOrders.Values.ToList())
                    Match(order);
                foreach (IndexData index in Market.Indices.Values)
                {
                    index.Current = Math.Round(index.Current * (1 + (random.Next(21) - 10) / 20000.0), 2);
                    index.High = Math.Max(index.High, index.Current);
                    index.Low = Math.Min(index.Low, index.Current);
                    index.Volume += random.Next(100000);
                }
                string adv = Symbols.Count(s => s.Last > s.Close).ToString(), dec = Symbols.Count(s => s.Last < s.Close).ToString(), unc = Symbols.Count(s => s.Last == s.Close).ToString();
                if (China)
                    statistics.AddRange(Market.Indices.Select(i => Frame("es", i.Key + "|" + F(i.Value.Current) + "|" + F(i.Value.PreviousClose) + "|" + F(i.Value.High) + "|" + F(i.Value.Low) + "|" + i.Value.Volume + "|" + F(i.Value.Value))));
                else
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
                request.Session = e.Request.Headers[SessionHeader] ?? string.Empty;
                Sessions.TryGetValue(request.Session, out request.User);
                if (path.StartsWith("/files/statement-"))
                {
                    User owner;
                    Sessions.TryGetValue(path.Substring(17).Replace(".pdf", string.Empty), out owner);
                    Write(e, owner == null ? Encoding.UTF8.GetBytes("Not found") : Statement(owner), owner == null ? "text/plain" : "application/pdf");
                    return;
                }

                if (!routes.TryGetValue(path, out route))
                    reply = new { success = false, msg = "Unknown call " + path };
                else if (request.User == null && path != "/api/login" && !path.StartsWith("/api/exchangeStatistics"))
                    reply = new { success = false, msg = "Session expired. Please log in again." };
                else
                    reply = route(request);
            }
            Write(e, Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(reply)), "application/json; charset=utf-8");
        }

        private static void Write(HttpRequestEventArgs e, byte[] bytes, string contentType)
        {
            e.Response.ContentType = contentType;
            e.Response.ContentLength64 = bytes.Length;
            e.Response.OutputStream.Write(bytes, 0, bytes.Length);
            e.Response.Close();
        }

        private object Login(Request r)
        {
            User user = Users.FirstOrDefault(u => u.UserName.Equals(r.Field("UserName"), StringComparison.OrdinalIgnoreCase) && u.Password == r.Field("Password"));
            if (user == null)
                return new LoginInfo { success = false, msg = "Invalid user name or password.", dateTime = Now };

            // A user has one session: an earlier one ends, and its client is told on its first feed port.
            List<string> earlier = SessionsOf(user);
            earlier.ForEach(t => Sessions.Remove(t));
            SendToSessions(Frame("ds", "Logged out: " + user.UserName + " has logged in again elsewhere."), earlier);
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

        /// <summary>Each statement link given out.</summary>
        public readonly List<string> PdfLinks = new List<string>();

        private object StatementLink(Request r)
        {
            if (r.Field("type") != "AS")
                return new DownloadPDFFile { success = false, msg = "No statement of type " + r.Field("type") + "." };
            PdfLinks.Add("http://127.0.0.1:" + Port + "/files/statement-" + r.Session + ".pdf");
            return new DownloadPDFFile { success = true, aData = new DownloadPDFFileRecord { pdf = PdfLinks.Last() } };
        }

        private object ActivityLogs(Request r)
        {
            return new ActivityLog
            {
                success = true,
                aData = allOrders.Where(o => orderOwners[o.HOUSE_ORDER_ID] == r.User).Select(o => new TradeLogRecord
                {
                    ClientCode = o.CLIENT_CODE, MarketCode = o.MARKET_TYPE, SymbolCode = o.SECURITY_SYMBOL, HouseOrderNo = o.HOUSE_ORDER_ID, OrderNo = o.EXCH_ORDER_ID,
                    HouseOrderSide = o.ORDER_SIDE, OrderStatus = o.orderStatus, OrderQuantity = o.ORDERED_QTY, FilledQuantity = o.FILLED_QTY,
                    RemainingQuantity = o.REMAINING_QTY, OrderPrice = o.ORDER_PRICE
                }).ToList()
            };
        }

        /// <summary>Symbols that moved the given way, the furthest first.</summary>
        private object Tickers(Func<Symbol, bool> moved, int order)
        {
            return new CapLockTicker
            {
                success = true,
                dateTime = Now,
                aData = Symbols.Where(moved).OrderBy(s => order * (s.Last - s.Close) / s.Close).Select(s => new CapLockTickerData
                {
                    symbol_code = s.ITEM_SYMBOL, symbol_name = s.ITEM_NAME, current = F(s.Last), change = F(s.Last - s.Close),
                    perChange = F((s.Last - s.Close) * 100 / s.Close), volume = s.Volume.ToString()
                }).ToList()
            };
        }

        /// <summary>A one-page PDF listing the user's clients and orders.</summary>
        private byte[] Statement(User user)
        {
            List<string> lines = new List<string> { "Account statement - " + user.UserName + " - " + Now };
            lines.AddRange(user.Clients.Select(c => "Client " + c + " " + user.ClientNames[c]));
            lines.AddRange(allOrders.Where(o => orderOwners[o.HOUSE_ORDER_ID] == user).Select(o => o.HOUSE_ORDER_ID + " " + o.SECURITY_SYMBOL + " " + o.ORDERED_QTY + " @ " + F(o.ORDER_PRICE) + " status " + o.orderStatus));
            string text = "BT /F1 11 Tf 50 800 Td 14 TL " + string.Concat(lines.Select(l => "(" + l.Replace("(", "[").Replace(")", "]") + ") ' ")) + "ET";
            string[] objects = {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Contents 4 0 R /Resources << /Font << /F1 5 0 R >> >> >>",
                "<< /Length " + text.Length + " >>\nstream\n" + text + "\nendstream",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>" };
            StringBuilder pdf = new StringBuilder("%PDF-1.4\n");
            List<int> offsets = new List<int>();
            for (int i = 0; i < objects.Length; i++)
            {
                offsets.Add(pdf.Length);
                pdf.Append((i + 1) + " 0 obj\n" + objects[i] + "\nendobj\n");
            }
            int xref = pdf.Length;
            pdf.Append("xref\n0 " + (objects.Length + 1) + "\n0000000000 65535 f \n" + string.Concat(offsets.Select(o => o.ToString("D10") + " 00000 n \n")));
            pdf.Append("trailer\n<< /Size " + (objects.Length + 1) + " /Root 1 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
            return Encoding.ASCII.GetBytes(pdf.ToString());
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
        /// <summary>
        /// BrokerServer.exe [port [china]]: serves on 127.0.0.1 (port 18080 by default) until stopped;
        /// "china" serves a China-based system.
        /// </summary>
        public static void Main(string[] args)
        {
            Server server = new Server(args.Length > 0 ? int.Parse(args[0]) : 18080, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data"));
            server.China = args.Length > 1 && args[1] == "china";
            server.Start();
            Console.WriteLine("Stand-in broker server on http://127.0.0.1:" + server.Port);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
