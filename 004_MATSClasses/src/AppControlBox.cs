/*
 * Holds the client's process-wide state in static fields that any window or controller can read
 * and write. LoadSettings fills the settings group from MATS.settings.json beside the program. The
 * login form fills the session group from the login reply and stores the main window in
 * WindowMainForm. Every URL property joins the current ServerURL with a fixed path on each read,
 * so LoadSettings must run before any request is built. The Configure methods fill the concurrent
 * symbol maps, and both log methods go through one locked writer.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using MATS.Forms;
using TalvoFen.Classes;
using TalvoFen.Settings;

namespace MATS.Classes
{
    /// <summary>
    /// The client's shared state: settings, session values from the login reply, the server's
    /// URLs, the open windows and the logs.
    /// </summary>
    public static class AppControlBox
    {
        /// <summary>
        /// One lock is shared by both log files, so writes through WriteLog from any thread are
        /// appended one whole line at a time and never overlap.
        /// </summary>
        private static readonly object lockLog = new object();

        #region Settings
        /// <summary>
        /// These defaults apply until LoadSettings replaces them; it overwrites every field of this
        /// group. A form built earlier, such as the login window's title, shows the default
        /// ProductName "MATS".
        /// </summary>
        public static string ProductName = "MATS";
        public static string CompanyName = string.Empty;
        public static string BrokerCode = string.Empty;
        public static ApplicationTheme ClientApplicationTheme = ApplicationTheme.MATS;
        public static OrderMode ApplicationOrderMode = OrderMode.SOCKET;
        public static bool IsChinaBasedSystem = false;
        /// <summary>Base address of the broker's web service, e.g. http://127.0.0.1:8080.</summary>
        public static string ServerURL = string.Empty;
        /// <summary>IPv4 address of the market feed server (TCP port 7777).</summary>
        public static string DomainIP = string.Empty;
        public static string PortNo = string.Empty;
        public static string HAP_ServerIDValue = string.Empty;

        public static string GetCurrentApplicationVersion
        {
            // Read fresh on each access from the assembly running this code, in
            // major.minor.build.revision form.
            get { return Assembly.GetExecutingAssembly().GetName().Version.ToString(); }
        }
        #endregion

        #region Session
        /// <summary>
        /// The session fields start empty and are set by the login handler only after a successful
        /// reply.
        /// </summary>
        public static string CurrentUserName = string.Empty;
        public static string CurrentPassword = string.Empty;
        /// <summary>Session hash from the login reply, sent with every web request.</summary>
        public static string SessionToken = string.Empty;
        /// <summary>Feed server address and its WebSocket listener ports, from the login reply.</summary>
        public static string SocketServerAddress = string.Empty;
        /// <summary>
        /// The login handler replaces this whole list with the reply's list; it does not append to
        /// it.
        /// </summary>
        public static List<string> ListenerPorts = new List<string>();
        public static string UserType = string.Empty;
        public static string PromptID = string.Empty;
        public static string MarketStatus = string.Empty;
        public static string ServerName = string.Empty;
        /// <summary>Server date and time as "dd-MM-yyyy hh:mm:ss tt".</summary>
        public static string CurrentServerDate = string.Empty;
        /// <summary>
        /// Starts as null, unlike the empty-string fields around it, so readers must test for null.
        /// </summary>
        public static string CurrentServerDate2 = null;
        /// <summary>
        /// Replaced by LoadSettings with the comma-separated MarketTypes setting.
        /// </summary>
        public static List<string> MarketTypes = new List<string>();
        public static IEnumerable<string> AccountUserCodes = new List<string>();
        public static ExchangeStatisticsAPI.RecData ESData = null;
        /// <summary>
        /// Starts as an empty instance, so GetFormWindowSettings and the market watch constructor
        /// have an object to read before anything else assigns it.
        /// </summary>
        public static UserSavedSettings userSavedSettings = new UserSavedSettings();
        public static Dictionary<object, object> CustomPreferences = new Dictionary<object, object>();
        public static List<string> OrderList_SLO_OHO = new List<string>();
        public static bool IsMarketByOrderOpened = false;
        public static bool IsMarketByPriceOpened = false;
        public static WebSocketConnection OrderSocketConnection = null;
        public static WebSocketConnection OrderSLOSocketConnection = null;
        #endregion

        #region Symbols
        public static DataTable dtSymbolList = null;
        public static List<string> ListSymbolCode = new List<string>();
        public static List<string> TopSymbolsList = new List<string>();
        /// <summary>
        /// The concurrent maps let feed and loading threads write without taking a lock of their
        /// own.
        /// </summary>
        public static ConcurrentDictionary<string, string> ListSymbolCodeWithName = new ConcurrentDictionary<string, string>();
        public static ConcurrentDictionary<string, CustomSymbolData> SymbolNameList = new ConcurrentDictionary<string, CustomSymbolData>();
        /// <summary>Symbols by "MARKET_SYMBOL", e.g. "REG_OGDC".</summary>
        public static ConcurrentDictionary<string, SymbolsInfoData> SymbolList = new ConcurrentDictionary<string, SymbolsInfoData>();

        /// <summary>
        /// The indexer adds a new code or overwrites an existing one, so a repeated code keeps only
        /// its last name and never throws as Add would.
        /// </summary>
        public static void SetListSymbolCodeWithName(string symbolCode, string symbolName)
        {
            ListSymbolCodeWithName[symbolCode] = symbolName;
        }

        public static void ConfigureSymbolNameList(string symbolCode, CustomSymbolData symbolData)
        {
            SymbolNameList[symbolCode] = symbolData;
        }

        /// <summary>
        /// The market is part of the key, so the same code in two markets gets two entries. The
        /// same market and code again replaces the earlier entry.
        /// </summary>
        public static void ConfigueSymbolList(SymbolsInfoData symbolsInfoData)
        {
            SymbolList[symbolsInfoData.MKT_TYPE + "_" + symbolsInfoData.ITEM_SYMBOL] = symbolsInfoData;
        }
        #endregion

        #region Windows
        public static MAINFORM WindowMainForm = null;
        public static FrmMessageWindow WindowMessageWindow = null;
        public static FrmMarketWatch WindowMarketWatch = null;
        public static FrmMBO WindowMarketByOrder = null;
        public static FrmMBP WindowMarketByPrice = null;
        public static FrmOutStandingLogsIM WindowOutstandingLogs = null;
        public static FrmTradelogIMD WindowTradeLog = null;
        public static FrmActivitLogIM WindowActivityLogs = null;
        #endregion

        #region URLs
        /// <summary>
        /// Each URL is built on every read, so a change to ServerURL takes effect at once. A
        /// trailing "/" on ServerURL gives a double slash, and before LoadSettings runs each URL is
        /// just its path, e.g. "/api/activityLogs".
        /// </summary>
        public static string URLActivityLogs { get { return ServerURL + "/api/activityLogs"; } }
        public static string URLCancelOrder { get { return ServerURL + "/api/cancelOrder"; } }
        public static string URLChangeOrder { get { return ServerURL + "/api/changeOrder"; } }
        public static string URLChangePassword { get { return ServerURL + "/api/changePassword"; } }
        public static string URLClientAccountList { get { return ServerURL + "/api/clientAccountList"; } }
        public static string URLClientUserCodes { get { return ServerURL + "/api/clientCodes"; } }
        public static string URLDownloadPDFFile { get { return ServerURL + "/api/downloadPdf"; } }
        public static string URLExchangeStatistics { get { return ServerURL + "/api/exchangeStatistics"; } }
        public static string URLExchangeStatisticsPrevious { get { return ServerURL + "/api/exchangeStatisticsPrevious"; } }
        public static string URLLogin { get { return ServerURL + "/api/login"; } }
        public static string URLLogout { get { return ServerURL + "/api/logout"; } }
        public static string URLGetUserProfileSettings { get { return ServerURL + "/api/userProfileSettings"; } }
        public static string URLNewOrder { get { return ServerURL + "/api/newOrder"; } }
        public static string URLSetLocalTimeDiff { get { return ServerURL + "/api/localTimeDiff"; } }
        public static string URLSymbolList { get { return ServerURL + "/api/symbolList"; } }
        public static string URLTickerLowerLock { get { return ServerURL + "/api/tickerLowerLock"; } }
        public static string URLTickerUpperCap { get { return ServerURL + "/api/tickerUpperCap"; } }
        public static string URLTopSymbols { get { return ServerURL + "/api/topSymbols"; } }
        #endregion

        #region Methods
        /// <summary>
        /// Reads the settings file beside the program (MATS.settings.json): one value for each
        /// setting of the same name; MarketTypes is a comma-separated list.
        /// </summary>
        public static void LoadSettings()
        {
            // The file must hold a flat JSON object. A missing key throws KeyNotFoundException,
            // and a bad enum or boolean text throws from Parse. In either case, the fields
            // assigned before the failing line are already changed.
            var settings = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(Path.Combine(Application.StartupPath, "MATS.settings.json")));
            BrokerCode = settings["BrokerCode"];
            ProductName = settings["ProductName"];
            CompanyName = settings["CompanyName"];
            // Enum.Parse is case-sensitive here: "MATS" is accepted, but "mats" throws
            // ArgumentException.
            ClientApplicationTheme = (ApplicationTheme)Enum.Parse(typeof(ApplicationTheme), settings["ClientApplicationTheme"]);
            ApplicationOrderMode = (OrderMode)Enum.Parse(typeof(OrderMode), settings["ApplicationOrderMode"]);
            // bool.Parse accepts "true" or "False" in any case but rejects "1" or "yes" with
            // FormatException.
            IsChinaBasedSystem = bool.Parse(settings["IsChinaBasedSystem"]);
            ServerURL = settings["ServerURL"];
            DomainIP = settings["DomainIP"];
            PortNo = settings["PortNo"];
            HAP_ServerIDValue = settings["HAP_ServerIDValue"];
            // Split neither trims nor drops empty parts: "A,B" gives "A" and "B", "A, B" gives "A"
            // and " B", and "A,,B" gives an empty middle entry.
            MarketTypes = new List<string>(settings["MarketTypes"].Split(','));
        }

        /// <summary>A new key for every order sent.</summary>
        public static string ComputeOrderHashKey()
        {
            // The "N" format yields 32 hexadecimal digits with no hyphens or braces, and each call
            // draws a fresh Guid.
            return Guid.NewGuid().ToString("N");
        }

        /// <summary>A custom preference as a flag; a missing key or a non-boolean value is false.</summary>
        public static bool GetCustomPreferences(string key)
        {
            object value;
            bool flag;
            // The conditions short-circuit from left to right. A stored true or "True" gives true,
            // while "1", "yes", a null value or a missing key gives false.
            return CustomPreferences != null && CustomPreferences.TryGetValue(key, out value) && value != null && bool.TryParse(value.ToString(), out flag) && flag;
        }

        public static FormProperties GetFormWindowSettings(string formName)
        {
            // Returns null when there are no saved settings, no window dictionary or no entry for
            // formName, so callers must handle null.
            FormProperties formProperties = null;
            if (userSavedSettings != null && userSavedSettings.FormWindowSettings != null)
                userSavedSettings.FormWindowSettings.TryGetValue(formName, out formProperties);
            return formProperties;
        }

        public static void SetFormWindowSettings(string formName, FormProperties formProperties)
        {
            // Creates the dictionary on first use, and a later call for the same formName
            // overwrites the earlier entry. This requires userSavedSettings itself to be non-null.
            if (userSavedSettings.FormWindowSettings == null)
                userSavedSettings.FormWindowSettings = new Dictionary<string, FormProperties>();
            userSavedSettings.FormWindowSettings[formName] = formProperties;
        }

        /// <summary>Appends "time [code] text" to logs/Error.log beside the program.</summary>
        public static void LogError(string code, string text)
        {
            // For example, LogError("Login", "timeout") appends the timestamp followed by "[Login]
            // timeout".
            WriteLog("Error.log", "[" + code + "] " + text);
        }

        /// <summary>Appends "time [type] text" to logs/Socket.log beside the program.</summary>
        public static void LogSocketOut(string text, LogType logType)
        {
            // The enum is written by name, e.g. "[FeedOut] ...".
            WriteLog("Socket.log", "[" + logType + "] " + text);
        }

        private static void WriteLog(string fileName, string line)
        {
            // Any failure, such as a locked file or missing permission, is swallowed: the line is
            // lost, but logging never throws into the caller.
            try
            {
                lock (lockLog)
                {
                    string folder = Path.Combine(Application.StartupPath, "logs");
                    // CreateDirectory does nothing when the folder already exists, so calling it
                    // on every write is harmless.
                    Directory.CreateDirectory(folder);
                    // The timestamp is local time on a 24-hour clock with milliseconds, and each
                    // line ends with Environment.NewLine.
                    File.AppendAllText(Path.Combine(folder, fileName), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff ") + line + Environment.NewLine);
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion
    }
}
