/*
 * Loads a chain of startup data from web endpoints, one request at a time, and stores the results
 * in the shared AppControlBox state. LoadSymbolList starts the chain. In each stage a WebApiData
 * request's OnReceivedData handler passes the raw response to a parser, and the parser's event
 * stores the result and starts the next stage. The order is symbol list, then user preferences and
 * profile settings, then optionally top symbols, then exchange statistics. Every stage reports
 * through the EchoBack event, and a failed stage does not start the next one; exceptions are
 * logged through AppControlBox.LogError and reported, not rethrown.
 */
using System;
using System.Collections.Generic;
using System.Data;

using TalvoFen.Parser;
using System.Threading.Tasks;

namespace MATS.Classes
{
    public class InitialDataLoading
    {
        /// <summary>
        /// This is the only progress channel for callers. Each raise carries a stage tag such as
        /// "SL", "UP", "TS" or "ES", or the method name when setup itself throws. IsCompleted is
        /// true on success, and either StatusText or ErrorText is filled while the other is empty.
        /// </summary>
        public event EchoBackEventHandler EchoBack;
        /// <summary>
        /// Rebuilt by InitializeDataTable on each successful symbol parse and then handed to
        /// AppControlBox.dtSymbolList; it stays null until the first such parse.
        /// </summary>
        DataTable dtSymbolList = null;

        /// <summary>
        /// Parsers and request objects are kept in fields because the receive handlers reach each
        /// parser through them; each Load method replaces them with new instances.
        /// </summary>
        DranevexExchangeStatistics exchangeStatistics = null;
        DranevexSymbolsInfo symbolsInfo = null;
        DranevexTopSymbols topSymbols = null;
        DranevexUserPreferences userPreferences = null;
        DranevexUserProfileSettings userProfileSettings = null;

        WebApiData exchangeStatisticsAPI = null;
        WebApiData symbolsInfoAPI = null;
        WebApiData topSymbolsAPI = null;
        WebApiData userPreferencesAPI = null;

     

        /// <summary>
        /// Immutable once built: every property has a private setter and is set only by the
        /// constructor.
        /// </summary>
        public class EchoBackEventArgs : EventArgs
        {
            public String CallerName { get; private set; }
            public Boolean IsCompleted { get; private set; }
            public String StatusText { get; private set; }
            public String ErrorText { get; private set; }

            public EchoBackEventArgs(String callerName, Boolean isCompleted, String statusText, String errorText)
            {
                this.CallerName = callerName;
                this.IsCompleted = isCompleted;
                this.StatusText = statusText;
                this.ErrorText = errorText;
            }
        }
        public delegate void EchoBackEventHandler(object sender, EchoBackEventArgs e);

        /// <summary>
        /// Public entry point of the whole chain. It only sends the request and returns; the
        /// remaining stages run from the response and parser events.
        /// </summary>
        public void LoadSymbolList()
        {
            try
            {
                // The parser is created and wired before the request is sent, so
                // SymbolsInfoAPI_OnReceivedData finds a ready parser in symbolsInfo when the
                // response arrives.
                this.symbolsInfo = new DranevexSymbolsInfo();
                this.symbolsInfo.OnParsed += new DranevexSymbolsInfo.SymbolsInfoEventHandler(SymbolsInfo_OnParsed);
                this.symbolsInfoAPI = new WebApiData(AppControlBox.URLSymbolList);
                this.symbolsInfoAPI.OnReceivedData += new WebApiData.ReceiveMessageEventHandler(SymbolsInfoAPI_OnReceivedData);
                this.symbolsInfoAPI.GetWebResponse(new String[] { AppControlBox.URLSymbolList, "POST", "1" }, 0, "");
            }
            catch (Exception ex)
            {
                AppControlBox.LogError("LoadSymbolList", ex.ToString());
                EchoBackData("LoadSymbolList", false, String.Empty, "System Error .....");
            }
        }

        /// <summary>
        /// Every column holds strings and allows nulls. Their order must match the Object array
        /// built in SymbolsInfo_OnParsed, because DataRowCollection.Add assigns values by position,
        /// so adding, removing or reordering a column here needs the same change there.
        /// </summary>
        private void InitializeDataTable()
        {
            try
            {
                String[] columnList = { "dcMarketType", "dcScrip", "dcItemName", "dcSectorCode", "dcSectorName", "dcRiskType", "dcAppStatus", "dcCotStatus", "dcIndexList", "dcActive", "dcShariahStatus" };

                // A new table replaces any previous one, so a repeated symbol load starts empty
                // instead of appending to old rows.
                this.dtSymbolList = new DataTable();

                for (int i = 0; i < columnList.Length; i++)
                {
                    this.dtSymbolList.Columns.Add(columnList[i], typeof(System.String)).AllowDBNull = true;
                }
            }
            catch (Exception ex)
            {
                AppControlBox.LogError("InitializeDataTable", ex.ToString());
                EchoBackData("InitializeDataTable", false, String.Empty, "System Error .....");
            }
        }


        /// <summary>
        /// Second stage, started only after the symbol list is stored. It wires two parsers: the
        /// preferences parser receives the raw response, and the profile settings parser is fed
        /// from that result in UserPreferences_OnParsed.
        /// </summary>
        private void LoadUserProfileSettings()
        {
            try
            {
                this.userPreferences = new DranevexUserPreferences();
                this.userPreferences.OnParsed += new DranevexUserPreferences.UserPreferencesEventHandler(UserPreferences_OnParsed);
                this.userProfileSettings = new DranevexUserProfileSettings();
                this.userProfileSettings.OnParsed += new DranevexUserProfileSettings.UserProfileSettingsEventHandler(UserProfileSettings_OnParsed);        

                this.userPreferencesAPI = new WebApiData();
                this.userPreferencesAPI.OnReceivedData += new WebApiData.ReceiveMessageEventHandler(UserPreferencesAPI_OnReceivedData);
                this.userPreferencesAPI.GetWebResponse(new String[] { AppControlBox.URLGetUserProfileSettings, "POST", "0" }, 0, "");
            }
            catch (Exception ex)
            {
                AppControlBox.LogError("LoadUserProfileSettings", ex.ToString());
                EchoBackData("LoadUserProfileSettings", false, String.Empty, "System Error .....");
            }
        }

        /// <summary>
        /// Called only when the loaded profile has no ProfileWatchOneSymbolList; its parsed handler
        /// continues to LoadExchangeStatistics.
        /// </summary>
        private void LoadTopSymbolsListWithoutData()
        {
            try
            {
                this.topSymbols = new DranevexTopSymbols();
                this.topSymbols.OnParsed += new DranevexTopSymbols.TopSymbolsEventHandler(TopSymbols_OnParsed);
                this.topSymbolsAPI = new WebApiData(AppControlBox.URLTopSymbols);
                this.topSymbolsAPI.OnReceivedData += new WebApiData.ReceiveMessageEventHandler(TopSymbolsAPI_OnReceivedData);
                this.topSymbolsAPI.GetWebResponse(new String[] { AppControlBox.URLTopSymbols, "POST", "1" }, 0, "");
            }
            catch (Exception ex)
            {
                AppControlBox.LogError("LoadTopSymbolsListWithoutData", ex.ToString());
                EchoBackData("LoadTopSymbolsListWithoutData", false, String.Empty, "System Error .....");
            }
        }


        /// <summary>
        /// Final stage, reached either directly from UserProfileSettings_OnParsed or after the top
        /// symbols stage. Unlike the other stages, it calls GetPublicAPIData and listens to
        /// ESAPIPostParser rather than OnParsed.
        /// </summary>
        private void LoadExchangeStatistics()
        {
            try
            {
                this.exchangeStatistics = new DranevexExchangeStatistics();
                this.exchangeStatistics.ESAPIPostParser += new DranevexExchangeStatistics.ESAPIDataEventHandler(ExchangeStatistics_ESAPIPostParser);              
                this.exchangeStatisticsAPI = new WebApiData(AppControlBox.URLExchangeStatistics);                
                this.exchangeStatisticsAPI.OnReceivedData += new WebApiData.ReceiveMessageEventHandler(ExchangeStatisticsAPI_OnReceivedData);              
                this.exchangeStatisticsAPI.GetPublicAPIData();
            }
            catch (Exception ex)
            {
                AppControlBox.LogError("LoadExchangeStatistics", ex.ToString());
                EchoBackData("LoadExchangeStatistics", false, String.Empty, "System Error .....");
            }
        }



        /// <summary>
        /// If a subscriber throws, the catch reports it once through this method again; a second
        /// failure there is only logged.
        /// </summary>
        private void EchoBackData(String callerName, Boolean isCompleted, String statusText, String errorText)
        {
            try
            {
                // With no subscribers nothing is raised and the report is dropped. Subscribers run
                // on the calling thread, which for the symbol list reports is a thread-pool thread
                // from Task.Run, so subscribers that touch UI must marshal.
                if (EchoBack != null)
                {
                    EchoBackEventArgs eArgs = new EchoBackEventArgs(callerName, isCompleted, statusText, errorText);
                    this.EchoBack(this, eArgs);
                }
            }
            catch (Exception ex)
            { 
                AppControlBox.LogError("EchoBackData", ex.ToString());
                if (callerName != "EchoBackData")
                    EchoBackData("EchoBackData", false, String.Empty, "System Error .....");
            }        
        }

        /// <summary>
        /// Maps the raw status code to display text by exact string match. "1" gives "Approved" and
        /// "2" gives "Un-Approved"; null, whitespace or any other value, including " 1" with a
        /// leading space, gives an empty string.
        /// </summary>
        private String GetSymbolSecurityAcceptance(String status)
        {
            if (String.IsNullOrWhiteSpace(status)) return String.Empty;
            else if (status.Equals("1")) return "Approved";
            else if (status.Equals("2")) return "Un-Approved";
            else return String.Empty;
        }



        /// <summary>
        /// Every receive handler here follows one pattern: a completed response goes to its parser,
        /// whose event drives the next step, while an incomplete one is reported as a connection
        /// failure and the chain stops there.
        /// </summary>
        private void SymbolsInfoAPI_OnReceivedData(object sender, WebApiData.ReceiveMessageEventArgs e)
        {
            try
            {
                if (e.Completed)
                {
                    this.symbolsInfo.ParseMessage(e.Data);
                }
                else
                {
                    EchoBackData("SL", false, String.Empty, "Failed to connect to Server .....");
                }
            }
            catch (Exception ex)
            {
                AppControlBox.LogError("SymbolsInfoAPI_OnReceivedData", ex.ToString());
                EchoBackData("SL", false, String.Empty, "System Error .....");
            }
        }

        private void SymbolsInfo_OnParsed(object sender, DranevexSymbolsInfo.SymbolsInfoEventArgs e)
        {
            try
            {
                // Row building runs on the thread pool, so this handler returns at once. The outer
                // catch only sees failures to queue the task, and errors inside the body are
                // handled by the inner catch.
                Task.Run(() =>
                {
                    try
                    {
                        if (e.ParsedData.success)
                        {
                            InitializeDataTable();

                            // A new list replaces the shared one before filling, so codes from an
                            // earlier load are not kept; duplicate codes within one response are
                            // kept.
                            AppControlBox.ListSymbolCode = new List<String>();

                            // Every symbol gets a table row and a code entry, even with a blank
                            // market type. Only symbols with a market type are added to the name
                            // lists and the symbol configuration.
                            foreach (TalvoFen.Classes.SymbolsInfoData eachSymbol in e.ParsedData.aData)
                            {
                                // The app status column stores the translated text from
                                // GetSymbolSecurityAcceptance, not the raw code.
                                dtSymbolList.Rows.Add(new Object[] { eachSymbol.MKT_TYPE, eachSymbol.ITEM_SYMBOL, eachSymbol.ITEM_NAME, eachSymbol.SECTOR_CODE, eachSymbol.SECTOR_NAME,
                            eachSymbol.RISK_TYPE, GetSymbolSecurityAcceptance(eachSymbol.APP_STATUS), eachSymbol.COT_STATUS, eachSymbol.INDEX_LIST, eachSymbol.ACTIVE, eachSymbol.SHARIA_COMP_STATUS });

                                AppControlBox.ListSymbolCode.Add(eachSymbol.ITEM_SYMBOL);

                                if (!String.IsNullOrWhiteSpace(eachSymbol.MKT_TYPE))
                                {
                                    AppControlBox.SetListSymbolCodeWithName(eachSymbol.ITEM_SYMBOL, eachSymbol.ITEM_NAME);

                                    // SymbolName joins the name and the sector: an item name
                                    // "Alpha" with sector "Energy" gives "Alpha - Energy Sector".
                                    AppControlBox.ConfigureSymbolNameList(eachSymbol.ITEM_SYMBOL, new CustomSymbolData()
                                    {
                                        ValidSymbol = true,
                                        MarketCode = eachSymbol.MKT_TYPE,
                                        SymbolName = eachSymbol.ITEM_NAME + " - " + eachSymbol.SECTOR_NAME + " Sector",
                                        CotStatus = eachSymbol.COT_STATUS
                                    });

                                    AppControlBox.ConfigueSymbolList(eachSymbol);
                                }
                            }

                            // The table is published only after all rows are added, so readers of
                            // AppControlBox.dtSymbolList do not see it partly filled.
                            AppControlBox.dtSymbolList = dtSymbolList;

                            EchoBackData("SL", true, "Symbol List completed .....", String.Empty);

                            // The next stage starts from inside the task, after the success
                            // report, and only when parsing succeeded.
                            LoadUserProfileSettings();
                        }
                        else
                        {
                            EchoBackData("SL", false, String.Empty, "SymbolsInfo_OnParsed" + e.ParsedData.msg);
                        }
                    }
                    catch (Exception ex)
                    {
                        AppControlBox.LogError("SymbolsInfo_OnParsed[Task]", ex.ToString());
                        EchoBackData("SL", false, String.Empty, "System Error .....");
                    }

                });
                
            }
            catch (Exception ex)
            {
                AppControlBox.LogError("SymbolsInfo_OnParsed", ex.ToString());
                EchoBackData("SL", false, String.Empty, "System Error .....");
            }
        }


        private void UserPreferencesAPI_OnReceivedData(object sender, WebApiData.ReceiveMessageEventArgs e)
        {
            try
            {
                if (e.Completed)
                {
                    this.userPreferences.ParseMessage(e.Data);
                }
                else
                {
                    EchoBackData("UP", false, String.Empty, "Failed to connect to Server .....");
                }
            }
            catch (Exception ex)
            {
                AppControlBox.LogError("UserPreferencesAPI_OnReceivedData", ex.ToString());
                EchoBackData("UP", false, String.Empty, "System Error .....");
            }
        }

        /// <summary>
        /// On success the preferences payload is handed to the profile settings parser. Its
        /// OnParsed is wired to UserProfileSettings_OnParsed, which continues the chain, and the
        /// "UP" success report is sent after ParseData returns.
        /// </summary>
        private void UserPreferences_OnParsed(object sender, DranevexUserPreferences.UserPreferencesEventArgs e)
        {
            try
            {
                if (e.ParsedData.success)
                {
                    this.userProfileSettings.ParseData(e.ParsedData.aData);
                    EchoBackData("UP", true, "Loading User Profile Settings completed .....", String.Empty);
                }
                else
                {
                    EchoBackData("UP", false, String.Empty, e.ParsedData.msg);
                }
            }
            catch (Exception ex)
            {
                AppControlBox.LogError("UserPreferences_OnParsed", ex.ToString());
                EchoBackData("UP", false, String.Empty, "System Error .....");
            }
        }

        /// <summary>
        /// The parsed settings are applied through UserSettingsLoader before branching. A null
        /// ProfileWatchOneSymbolList sends the chain through the top symbols request, while any
        /// list, even an empty one, goes straight to exchange statistics; both branches end in
        /// LoadExchangeStatistics.
        /// </summary>
        private void UserProfileSettings_OnParsed(object sender, DranevexUserProfileSettings.UserProfileSettingsEventArgs e)
        {
            try
            {
                UserSettingsLoader loadSettings = new UserSettingsLoader();
                loadSettings.Load(e.ParsedData);

                if (e.ParsedData.ProfileWatchOneSymbolList == null)
                {
                    LoadTopSymbolsListWithoutData();
                }
                else
                {
                    LoadExchangeStatistics();
                }        
            }
            catch (Exception ex)
            {
                AppControlBox.LogError("UserProfileSettings_OnParsed", ex.ToString());
                EchoBackData("UPS", false, String.Empty, "System Error .....");
            }
        }



        /// <summary>
        /// Dictionary.Add throws on an existing key, so the passed dictionary must not already hold
        /// any of these eleven keys; the values mix booleans, an integer and strings.
        /// </summary>
        private void LoadCustomPreferences(Dictionary<Object, Object> dictionary)
        {
            //Data/ Misc Preferences
            dictionary.Add("Indices", true);
            dictionary.Add("StatusBar", true);
            dictionary.Add("ToolBar", true);
            dictionary.Add("OSDefaultVolume", "0");
            dictionary.Add("OSPrice", "0.01");
            dictionary.Add("OSVolume", "3");
            dictionary.Add("TickerSettingsSpeed", 7);
            dictionary.Add("ShowCLA", true);
            dictionary.Add("ShowDQW", false);
            dictionary.Add("ShowLAW", true);
            dictionary.Add("PrefferedAccount", String.Empty);
        }

        private void TopSymbolsAPI_OnReceivedData(object sender, WebApiData.ReceiveMessageEventArgs e)
        {
            try
            {
                if (e.Completed)
                {
                    this.topSymbols.ParseMessage(e.Data);
                }
                else
                {
                    EchoBackData("TS", false, String.Empty, "Failed to connect to Server .....");
                }
            }
            catch (Exception ex)
            {
                AppControlBox.LogError("TopSymbolsAPI_OnReceivedData", ex.ToString());
                EchoBackData("TS", false, String.Empty, "System Error .....");
            }
        }
        /// <summary>
        /// On success the shared top symbols list is replaced. The progress report reuses the "UP"
        /// tag and text of the preferences stage before moving on to exchange statistics.
        /// </summary>
        private void TopSymbols_OnParsed(object sender, DranevexTopSymbols.TopSymbolsEventArgs e)
        {
            try
            {
                if (e.ParsedData.success)
                {
                    AppControlBox.TopSymbolsList = e.ParsedData.aData;

                    // Defaults are filled only when the saved dictionary is null and at least one
                    // top symbol exists, with key 0 mapped to "REG_" plus the first symbol; a
                    // first symbol "ABC" gives {0: "REG_ABC"}. A saved dictionary, even an empty
                    // one, is left as is, and an empty top list leaves both dictionaries null.
                    if (AppControlBox.userSavedSettings.SymbolListMarketByOrder == null && e.ParsedData.aData.Count > 0)
                    {
                        AppControlBox.userSavedSettings.SymbolListMarketByOrder = new Dictionary<Int32, String>();
                        AppControlBox.userSavedSettings.SymbolListMarketByOrder.Add(0, "REG_" + e.ParsedData.aData[0]);
                    }

                    if (AppControlBox.userSavedSettings.SymbolListMarketByPrice == null && e.ParsedData.aData.Count > 0)
                    {
                        AppControlBox.userSavedSettings.SymbolListMarketByPrice = new Dictionary<Int32, String>();
                        AppControlBox.userSavedSettings.SymbolListMarketByPrice.Add(0, "REG_" + e.ParsedData.aData[0]);
                    }

                    EchoBackData("UP", true, "Loading User Profile Settings completed .....", String.Empty);
                    LoadExchangeStatistics();
                }
                else
                {
                    EchoBackData("UP", false, String.Empty, e.ParsedData.msg);
                }
            }
            catch (Exception ex)
            {
                AppControlBox.LogError("TopSymbols_OnParsed", ex.ToString());
                EchoBackData("UP", false, String.Empty, "System Error .....");
            }
        }





        /// <summary>
        /// On a parse exception the raw response is appended to the logged error text.
        /// </summary>
        private void ExchangeStatisticsAPI_OnReceivedData(object sender, WebApiData.ReceiveMessageEventArgs e)
        {
            try
            {
                if (e.Completed)
                {
                    this.exchangeStatistics.ParseMessageApiData(e.Data);
                }
                else
                {
                    EchoBackData("ES", false, String.Empty, "Failed to connect to Server .....");
                }
            }
            catch (Exception ex)
            {
                AppControlBox.LogError("ExchangeStatisticsAPI_OnReceivedData", ex.ToString() + Environment.NewLine + e.Data);
                EchoBackData("ES", false, String.Empty, "System Error .....");
            }
        }
        /// <summary>
        /// Last step of the chain: it stores the statistics and the server date in AppControlBox
        /// and reports "ES" completion, and no further stage follows.
        /// </summary>
        private void ExchangeStatistics_ESAPIPostParser(object sender, DranevexExchangeStatistics.ESAPIDataEventArgs e)
        {
            try
            {
                if (e.ParsedData.success)
                {
                    AppControlBox.ESData = e.ParsedData.aData;
                    AppControlBox.CurrentServerDate = e.ParsedData.dateTime;
                    EchoBackData("ES", true, "ES Data completed .....", String.Empty);
                }
                else
                {
                    EchoBackData("ES", false, String.Empty, e.ParsedData.msg);
                }
            }
            catch (Exception ex)
            {
                AppControlBox.LogError("ExchangeStatistics_ESAPIPostParser", ex.ToString());
                EchoBackData("ES", false, String.Empty, "System Error .....");
            }
        }
    }
}
