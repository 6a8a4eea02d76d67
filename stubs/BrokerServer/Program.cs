// Stand-in for the broker's servers, which are not part of this source: a small HTTP server on
// 127.0.0.1 that answers the client's web calls from the data files beside it (data/users.json,
// data/symbols.json, data/indices.json) and from each request, in the reply shapes of TalvoFen's
// classes. It is no trading system: it keeps its state in memory for as long as it runs.
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using TalvoFen.Classes;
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
        public double Close, Last;
        public long Volume;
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
        }

        public void Start() { http.Start(); }
        public void Stop() { http.Stop(); }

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
                    aClients = user.Clients, scHash = token, socketServerAddr = "127.0.0.1", aLsnrPorts = new List<string>(), pingSec = 30, sessionValidity = 480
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
