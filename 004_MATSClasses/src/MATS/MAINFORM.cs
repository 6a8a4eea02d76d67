/*
 * Builds and runs the trading terminal's main window. The constructor creates the controls,
 * captures the UI synchronization context, sets up the menus, tool tips and toolbars, shows the
 * starting status text, and subscribes to system display and clock events. It then starts
 * GetTradeLogDataIM without waiting for it; that method creates the log windows about a second
 * later and only then turns the minimise box back on. LoadInitialSettings queues the indices
 * toolbar and compulsory-window setup onto the UI thread. SetStatus and SetStatusSync turn market,
 * feed and message-server status strings into coloured text, either marshalled to the UI thread or
 * run directly.
 */
using System;
using System.Media;
using System.Drawing;
using System.Threading;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;
using System.Management;
using System.Threading.Tasks;
using System.Collections.Generic;

using Winforms.Components;

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Dynamic = System.Dynamic;

using MATS.Forms;
using MATS.Classes;
using TalvoFen;
using TalvoFen.Parser;
using TalvoFen.Classes;
using System.Collections.Concurrent;
using WebSocketSharp;

namespace MATS
{
    /// <summary>
    /// Description of MAINFORM.
    /// </summary>
    public partial class MAINFORM : Form
    {
        #region PUBLIC DECLARATIONS

        /// <summary>
        /// Set once, right after InitializeComponent, which is the only place a readonly field can
        /// be set. LoadInitialSettings posts its UI work through it, so it must not be null when
        /// that method runs.
        /// </summary>
        public readonly System.Threading.SynchronizationContext synchronizationContext;
        public ApplicationIdle applicationIdle = null;

        #endregion

        #region PRIVATE DECLARATIONS

        private static int workingHeight = 0;
        private DateTime dtServerDateTime;
        public TimeSpan tsClientServeDifference;
        private TimeSpan tsElpasedTimeDifference;
        private System.Windows.Forms.Timer tmrTickerLowerLock = null;
        private System.Windows.Forms.Timer tmrTickerUpperCap = null;
        private DranevexExchangeStatistics exchangeStatistics = null;
        private DranevexCapLockTicker tickerLowerLock = null;
        private DranevexCapLockTicker tickerUpperCap = null;
        private WebApiData tickerLowerLockAPI = null;
        private WebApiData tickerUpperCapAPI = null;
        private WebApiData clientCodesAPI = null;
        private DranevexClientCode clientCodes = null;
        private bool canShowDetailedQuoteWindow = false;
        private bool IsMainFormActivatedFirstTime = true;
        private DranevexSocketParser socketParser = null;
        /// <summary>
        /// Static, so every MAINFORM instance shares one queue, and each new instance replaces it
        /// at the end of its constructor. ConcurrentQueue lets several threads add and remove items
        /// without a lock.
        /// </summary>
        private static ConcurrentQueue<OrderFixResponse> receivedOrderMessages;
        private int socketIndexMBO;
        private int socketIndexMBP;
        private int socketIndexMF;
        private int socketIndexPM;
        private WebApiData previousESAPI = null;
        /// <summary>
        /// Created in the constructor, with its ESAPIPostParser handler attached straight away, so
        /// the handler is already in place before any statistics are parsed.
        /// </summary>
        private DranevexExchangeStatistics previousES = null;

        #endregion

        #region FORMS DECLARATION

        private FrmPreferences windowPreferences = null;
        private FrmChangePassword windowChangePassword = null;
        private FrmChangePinCode windowChangePinCode = null;
        private FrmForgotPinCode windowForgotPinCode = null;
        private FrmUnattendedMode windowUnattendedMode = null;
        public FrmMarketWatch windowMarketWatch = null;
        private FrmMessageWindow messageWindow = null;
        private FrmOrder orderWindow = null;
        private FrmCancelOrder cancelOrderWindow = null;
        private FrmChangeOrder changeOrderWindow = null;
        private FrmOrderKats orderKATSWindow = null;
        private FrmNDMOrder NDMOrderWindow = null;
        private FrmNDMOutStandingLogs NDMOutStandingLogsWindow = null;
        private FrmNDMOpenRequests NDMOpenRequestsWindow = null;
        private FrmNDMSummary NDMSummaryWindow = null;
        private FrmTradeRectificationModification tradeRectificationModificationWindow = null;
        private FrmMBP marketByPriceWindow = null;
        private FrmMBO marketByOrderWindow = null;
        private FrmSymbolBrowse windowSymbolBrowse = null;
        private FrmSectorPerformance windowSectorPerformance = null;
        private FrmTopPerformers windowTopPerformers = null;
        private FrmIndicesSummary windowIndicesSummary = null;
        private FrmExchangeStatistics windowExchangeStatistics = null;
        private FrmNetPosition windowNetPosition = null;
        private FrmWaterFallTicker windowWaterFallTicker = null;
        private FrmDetailedQuote windowDetailedQuote = null;
        private FrmClientAccountList windowClientAccountList = null;
        private FrmSymbolWisePosition windowSymbolWisePosition = null;
        private FrmNetAssetValue windowNetAssetValue = null;
        private FrmExposureWatch windowExposureWatch = null;
        private FrmExposureWatchTabWise windowExposureWatchTabWise = null;
        private FrmExposureWatchTC windowExposureWatchTC = null;
        private FrmConsolidatedSummary windowConsolidatedSummary = null;
        /// <summary>
        /// These four log-related windows stay null until GetTradeLogDataIM runs, about one second
        /// after construction, so any code that reads them earlier has to cope with null.
        /// </summary>
        private FrmOutStandingLogsIM windowOutstandingLogs = null;
        private FrmTradelogIMD windowTradeLogs = null;

        private FrmActivitLogIM windowActivityLogs = null;

        private FrmPriceSummary windowPriceSummary = null;
        private FrmGainersLosers windowGainersLosers = null;
        private FrmSquareUpSymbols windowSquareUpSymbols = null;
        private FrmAccountStatement windowAccountStatement = null;
        private FrmTransactionStatement windowTransactionStatement = null;
        private FrmCashWithdrawalStatement windowCashWithdrawalStatement = null;
        private FrmReports windowReports = null;
        private FrmParam windowParam = null;
        private FrmAutoCancelOrders windowAutoCancelOrders = null;
        private FrmAnnualStatements windowAnnualStatements = null;
        private FrmQuarterlyStatements windowQuarterlyStatements = null;
        private FrmCashWithdrawalRequest windowCashWithDrawalRequest = null;
        private FrmScripGraph windowScripGraph = null;
        private FrmIndexGraph windowIndexGraph = null;
        private FrmTickersUpperCapped windowTickersUpperCapped = null;
        private FrmTickersLowerLocked windowTickersLowerLocked = null;
        private FrmTickersTopMovers windowTickersTopMovers = null;
        private FrmShortcutKeys windowShortcutKeys = null;
        private FrmAbout windowAbout = null;
        private FrmConsolidatedLogs windowConsolidatedLogs = null;
        private FrmLogoutWindow windowLogout = null;
        private DranevexActivityLog activityLogs = null;
        private WebApiData activityLogsAPI = null;

        /// <summary>
        /// Field initialisers run before the constructor body, so this holds the local time at
        /// which the form object was created.
        /// </summary>
        DateTime mettisglobalAPIDateTime = DateTime.Now;               
        #endregion

        #region DYNAMICS
        
        private string capitalStakeSymbolCode = string.Empty;

        private List<DranevexSocketParser> dynamicSocketParser = null;
        private List<WebSocketConnection> dynamicSocketConnections = null;

        #endregion

        #region CONTROLS DECLARATION

        private System.ComponentModel.IContainer components = null;
        private MenuStrip menuStripMain;
        private ToolStripMenuItem tsmiFileMenu;
        private ToolStripMenuItem tsmiMonitorMenu;
        private ToolStripMenuItem tsmiSymbolBrowse;
        private ToolStripMenuItem tsmiIndicesSummary;
        private ToolStripMenuItem tsmiOrderMenu;
        private ToolStripMenuItem tsmiBuyOrder;
        private ToolStripMenuItem tsmiSellOrder;
        private ToolStripMenuItem tsmiLeverageBuyOrder;
        private ToolStripMenuItem tsmiLeverageSellOrder;
        private ToolStripMenuItem tsmiShortSellOrder;
        private ToolStripMenuItem tsmiCancelOrder;
        private System.Windows.Forms.Timer timerMain;
        private System.Windows.Forms.Timer timer2;
        private ToolStripMenuItem tsmiInquiryMenu;
        private ToolStripMenuItem tsmiServicesMenu;
        private ToolStripMenuItem tsmiTickersMenu;
        private ToolStripMenuItem tsmiHelpMenu;
        private ToolStripMenuItem tsmiPreferences;
        private ToolStripMenuItem tsmiChangePassword;
        private ToolStripMenuItem tsmiChangePinCode;
        private ToolStripMenuItem tsmiForgotPinCode;
        private ToolStripMenuItem tsmiUnattendedMode;
        private ToolStripMenuItem tsmiLogout;
        private ToolStrip tsButtonToolBar;
        private ToolStripButton tsbPreferences;
        private ToolStripButton tsbBuyOrder;
        private ToolStripMenuItem tsmiViewMenu;
        private ToolStripMenuItem tsmiToolBar;
        private ToolStripMenuItem tsmiIndices;
        private ToolStripMenuItem tsmiMBP;
        private ToolStripMenuItem tsmiMBO;
        private ToolStripMenuItem tsmiTopPerformers;
        private ToolStripMenuItem tsmiSectorPerformance;
        private ToolStripMenuItem tsmiOutstandingLogs;
        private ToolStripMenuItem tsmiTransactionStatement;
        private ToolStripMenuItem tsmiAccountStatement;
        private ToolStripMenuItem tsmiCWStatement;
        private ToolStripMenuItem tsmiUpperCap;
        private ToolStripMenuItem tsmiLowerLock;
        private ToolStripMenuItem tsmiShortCutKeys;
        private ToolStripMenuItem tsmiAbout;
        private ToolStripButton tsbShortSellOrder;
        private Label labelVolume;
        private Label labelUnchanged;
        private Label labelDecline;
        private Label labelAdvance;
        private Label labelLowIndex;
        private Label labelHighIndex;
        private Panel panel2;
        private Label labelPSXIndices;
        private ComboBox comboBoxIndices;
        private Label labelMarketVolume;
        private Panel pnlTrailer;
        private Label label4;
        private Label lblMessageServerStatus;
        private Label lblFeedServerStatus;
        private ToolStripMenuItem tsmiActivityLogs;
        private ToolStripMenuItem tsmiTradeLogs;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripSeparator toolStripSeparator7;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripSeparator toolStripSeparator8;
        private ToolStripSeparator toolStripSeparator9;
        private Label labelCurrentIndex;
        private ToolStripButton tsbIndicesSummary;
        private ToolStripButton tsbSellOrder;
        private ToolStripButton tsbCancelOrder;
        private ToolStripButton tsbMarketByOrder;
        private ToolStripButton tsbMarketByPrice;
        private ToolStripButton tsbSymbolBrowse;
        private ToolStripButton tsbTopMovers;
        private ToolStripButton tsbDetailedQuote;
        private ToolStripButton tsbSectorPerformance;
        private ToolStripButton tsbOutStandingLogs;
        private ToolStripButton tsbTradeLogs;
        private ToolStripSeparator toolStripSeparator10;
        private ToolStripSeparator toolStripSeparator11;
        private ToolStripSeparator toolStripSeparator12;
        private ToolStripSeparator toolStripSeparator13;
        private ToolStripSeparator toolStripSeparator14;
        private ToolStripSeparator toolStripSeparator15;
        private ToolStripButton tsbChangePassword;
        private ToolStripButton tsbChangePinCode;
        private ToolStripButton tsbActivityLogs;
        private ToolStripButton tsbShortCutKeys;
        private ToolStripButton tsbAbout;
        private TextBox txbPSXStatus;
        private Label lblDummy;
        private TextBox txbFeedServerStatus;
        private TextBox txbMessageServerStatus;
        private TableLayoutPanel tlpFeedServerStatus;
        private Panel pnlFeedServerStatus;
        private TableLayoutPanel tlpMessageServerStatus;
        private Panel pnlMessageServerStatus;
        private TableLayoutPanel tlpPSXStatus;
        private Panel pnlPSXStatus;
        private Label lblConnectedTime;
        private ToolTip toolTip1;
        private PictureBox pictureBox1;
        private ToolStripMenuItem tsmiStatusBar;
        private ToolStripButton toolStripButton1;
        private ToolStripLabel toolStripLabel1;
        private ToolStripSeparator toolStripSeparator16;
        private ToolStripLabel tslElapsedTime;
        private ToolStripSeparator toolStripSeparator17;
        private ToolStripButton tsbLogOut;
        private ToolStripSeparator toolStripSeparator18;
        private ToolStripSeparator toolStripSeparator19;
        public ToolStripLabel tslCurrentServerTime;
        private ToolStripMenuItem tsmiChangeOrder;
        private ToolStripSeparator toolStripSeparator20;
        private ToolStripMenuItem tsmiWaterFallTicker;
        private ToolStripMenuItem tsmiDetailedQuote;
        private ToolStripSeparator toolStripSeparator21;
        private TableLayoutPanel tlpTickers;
        private ToolStripMenuItem tsmiFinancialStatementsMenu;
        private ToolStripMenuItem tsmiAnnualStatements;
        private ToolStripMenuItem tsmiQuarterlyStatements;
        private ToolStripButton tsbResearchPortal;
        private ToolStripMenuItem tsmiScripGraph;
        private ToolStripMenuItem tsmiIndexGraph;
        private ToolStripMenuItem tsmiNetAssetValue;
        public TableLayoutPanel tlpIndices;
        private Panel panel1;
        private Label lblPreviousVolume;
        private Button button1;
        private ToolStripMenuItem tsmiNegotiatedDeal;
        private ToolStripMenuItem tsmiNDMBuyOrder;
        private ToolStripMenuItem tsmiNDMSellOrder;
        private ToolStripSeparator toolStripSeparator24;
        private ToolStripMenuItem tsmiNDMOpenRequests;
        private ToolStripMenuItem tsmiNDMOutstanding;
        private ToolStripSeparator toolStripSeparator25;
        private ToolStripMenuItem tsmiNegotiatedDealSummary;
        public Label lblUserName;
        private ToolStripMenuItem tsmiTopTickerByVol;
        private ToolStripMenuItem tsmiTopTickerByPriceInc;
        private ToolStripMenuItem tsmiTopTickerByPriceDec;
        private ToolStripMenuItem tsmiTopTickerByPerInc;
        private ToolStripMenuItem tsmiTopTickerByPerDec;
        public ToolStripMenuItem tsmiTopMoversTickers;
        private ToolStripMenuItem tsmiConsolidatedSummary;
        private ToolStripMenuItem tsmiCWRequest;
        private ToolStripMenuItem tsmiRestoreButton;
        private ToolStripMenuItem tsmiMarketWatch;
        private ToolStripMenuItem tsmiMessageWindow;
        private ToolStripMenuItem tsmiClientAccountList;
        private ToolStripMenuItem tsmiSymbolWisePosition;
        private ToolStripMenuItem tsmiPriceSummary;
        private ToolStripMenuItem tsmiGainersLosers;
        private ToolStripMenuItem tsmiSquareUpSymbols;
        private ToolStripMenuItem tsmiNetPosition;
        private ToolStripMenuItem themesToolStripMenuItem;
        private ToolStripMenuItem tsmiDefaultTheme;
        private ToolStripMenuItem tsmiKitsTheme;
        private ToolStripMenuItem tsmiKatsTheme;
        private ToolStripMenuItem tsmiMiscellaneousReports;
        private ToolStripMenuItem reportsToolStripMenuItem;
        private ToolStripMenuItem setupReportsToolStripMenuItem;
        private ToolStripMenuItem tradeReportsToolStripMenuItem;
        private ToolStripMenuItem tradeSummaryToolStripMenuItem;
        private ToolStripMenuItem tradeDetailToolStripMenuItem;
        private ToolStripMenuItem accountsReportsToolStripMenuItem;
        private ToolStripMenuItem capitalGainReportsToolStripMenuItem;
        private Label lblRegVolume;
        private ToolStripButton tsmiCalc;
        private ToolStripMenuItem tsmiRefreshLogs;
        private ToolStripSeparator toolStripSeparator22;
        private ToolStripMenuItem tsmiAutoCancelledOrders;
        public ToolStripMenuItem tsmiExposureWatch;
        private ToolStripMenuItem consolidatedLogsToolStripMenuItem;
        private ToolStripMenuItem inventoryReportsToolStripMenuItem;
        private ToolStripMenuItem itemWiseInventoryToolStripMenuItem;

        #endregion

        #region CONSTRUCTOR

        /// <summary>
        /// Every step sits in one try block, so if any call throws, all later steps are skipped:
        /// for example, the handler subscriptions, the scheduling of the log windows and the
        /// creation of the order queue. The error is logged and not rethrown, so the caller still
        /// gets a form that may be only partly set up.
        /// </summary>
        public MAINFORM()
        {
            try
            {
                InitializeComponent();

                // Captured after InitializeComponent because WinForms installs its synchronization
                // context on the thread when the first control is created. Read any earlier,
                // Current could be null.
                synchronizationContext = SynchronizationContext.Current;
                // Stays off until GetTradeLogDataIM has made the log windows, or has failed.
                this.MinimizeBox = false;

                this.Text = AppControlBox.ProductName + "-" + AppControlBox.CompanyName +
                                " [ Version: " + AppControlBox.GetCurrentApplicationVersion + " ]";

                // These setup calls run in this order. A failure in one skips the rest, along with
                // everything after them in the constructor.
                SetMainMenuSettings();
                SetToolTips();
                SetExchangeStatisticsToolBar();
                SetUnattendedModeSetupSettings();
                SetRefreshClientCodeListSetupData();

                // The synchronous variant is used because the window handle does not exist yet
                // while the constructor runs, and SetStatus depends on BeginInvoke, which needs a
                // handle. "NOT CONNECTED" is not "CONNECTED", so both server boxes start as red
                // "Offline".
                this.SetStatusSync('M', AppControlBox.MarketStatus);
                this.SetStatusSync('F', "NOT CONNECTED");
                this.SetStatusSync('S', "NOT CONNECTED");

                // SystemEvents events are static, so these subscriptions keep the form reachable
                // until the handlers are removed.
                Microsoft.Win32.SystemEvents.DisplaySettingsChanged += SystemEvents_DisplaySettingsChanged;
                Microsoft.Win32.SystemEvents.TimeChanged += SystemEvents_TimeChanged;

                // One Enter handler is shared by all three status boxes.
                txbFeedServerStatus.Enter += Status_Enter;
                txbMessageServerStatus.Enter += Status_Enter;
                txbPSXStatus.Enter += Status_Enter;

                previousES = new DranevexExchangeStatistics();
                previousES.ESAPIPostParser += PreviousES_ESAPIPostParser;

                // The cast to dynamic makes the SetPSXIndicesToolBarPosition overload be chosen at
                // run time from the actual type of the stored preference. If no overload fits, the
                // binder throws, and the outer catch skips the remaining steps.
                SetPSXIndicesToolBarPosition((dynamic)AppControlBox.CustomPreferences["PsxToolBarPosition"]);

                // This raises the priority of the whole process, not just the UI thread.
                Process.GetCurrentProcess().PriorityClass = ProcessPriorityClass.High;

                GetCapLockLoginData();
                // This is an async void method, so the constructor does not wait for it. It
                // returns at its first await, which means the next line runs before any log window
                // exists.
                GetTradeLogDataIM();
                
                // This is created last. If an earlier step throws, this line is skipped and the
                // static queue keeps whatever value it had before.
                receivedOrderMessages = new ConcurrentQueue<OrderFixResponse>();
            }
            catch ( Exception ex )
            {
                AppControlBox.LogError("C0-001", ex.ToString());
            }
        }

        /// <summary>
        /// The method is async void, so no caller can observe its exceptions, which is why all of
        /// its work is inside its own try. After the await it resumes on the UI thread through the
        /// context captured by the constructor, so every window here is created on the thread that
        /// owns the form.
        /// </summary>
        private async void GetTradeLogDataIM()
        {
            try
            {
                // The await hands control back to the constructor, so the form finishes
                // construction and the rest of this method runs roughly 1000 ms later.
                await Task.Delay(1000);
                windowOutstandingLogs = new FrmOutStandingLogsIM();
                // The main form subscribes to the grid's click and double-click events. These
                // handlers belong to MAINFORM, not to the outstanding-logs window.
                windowOutstandingLogs.dgvOutStandingLogs.CellMouseClick += DgvOutStandingLogs_CellMouseClick;
                windowOutstandingLogs.dgvOutStandingLogs.CellMouseDoubleClick += DgvOutStandingLogs_CellMouseDoubleClick;
                this.SetDefaultProperties(windowOutstandingLogs);
                // Storing the window in AppControlBox makes it reachable by other code. Until this
                // line runs, that property does not point at this instance.
                AppControlBox.WindowOutstandingLogs = windowOutstandingLogs;

                windowTradeLogs = new FrmTradelogIMD();
                this.SetDefaultProperties(windowTradeLogs);
                AppControlBox.WindowTradeLog = windowTradeLogs;

                windowActivityLogs = new FrmActivitLogIM();
                this.SetDefaultProperties(windowActivityLogs);
                AppControlBox.WindowActivityLogs = windowActivityLogs;

                // Unlike the three windows above, this one is not stored in AppControlBox. It is
                // reachable only through this form's field.
                windowExposureWatchTC = new FrmExposureWatchTC();
                this.SetDefaultProperties(windowExposureWatchTC);
                // This is called only after all four windows exist, so any work it does on them
                // finds them in place.
                GetActivityLogs();

                // string.Equals(string) is ordinal and case-sensitive, so only that exact broker
                // code string triggers the call. A null BrokerCode would throw here and end up in
                // the catch below.
                if( AppControlBox.BrokerCode.Equals("526") )
                {
                    ClientAccountWithName.GetClientInfoDetails();
                }
                // The minimise box comes back only when every step above has succeeded. The catch
                // below does the same on failure, so the box is never left disabled.
                this.MinimizeBox = true;
            }
            catch (Exception ex)
            {
                // The minimise box, turned off in the constructor, is turned back on here too.
                this.MinimizeBox = true;
                // Windows already created before the failure keep their fields and AppControlBox
                // entries. The remaining ones stay null.
                AppControlBox.LogError("GetTradeLogDataIM", ex.ToString());
            }
        }

        /// <summary>
        /// This returns at once. The thread-pool task only posts the real work back to the UI
        /// thread, so the setup runs later, in the order the UI message queue delivers it.
        /// </summary>
        public void LoadInitialSettings()
        {
            try
            {
                Task.Run(() =>
                {
                    try
                    {
                        // The inner try covers only the Post call, including a
                        // NullReferenceException if the captured context is null. The callback
                        // body runs later on the UI thread, outside this try.
                        synchronizationContext.Post(new SendOrPostCallback(o =>
                        {
                            this.SetInitilizedSettingsIndicesToolBar();
                            // The indices toolbar is initialised and PSX indices are added before
                            // either branch below uses the toolbar. InitializeCompulsoryWindows
                            // runs last, after the indices are set up.
                            this.AddPSXIndices();

                            // Exactly one branch runs. When IsChinaBasedSystem is true, the
                            // toolbar is set directly; otherwise previous indices are fetched.
                            if (AppControlBox.IsChinaBasedSystem)
                            {
                                this.SetIndicesToolBar();
                            }
                            else
                            {
                                this.GetPreviousIndices();
                            }

                            this.InitializeCompulsoryWindows();
                        }), null);
                    }
                    catch (Exception ex)
                    {
                        AppControlBox.LogError("M0-001T", ex.ToString());
                    }
                });
            }
            catch ( Exception ex )
            {
                // This outer catch sees only failures to start the task itself. Errors inside the
                // task are logged as M0-001T.
                AppControlBox.LogError("M0-001", ex.ToString());
            }
        }

        #endregion

        #region PUBLIC METHODS

        /// <summary>
        /// This can be called from any thread. The work goes through Task.Run and then BeginInvoke
        /// onto the UI thread, so the text changes after the method returns. Separate calls run as
        /// separate tasks, so a later call can be applied before an earlier one. If the form's
        /// handle does not exist yet, BeginInvoke throws and the error is logged as M0-002T.
        /// </summary>
        public void SetStatus(char type, string status)
        {
            try
            {
                Task.Run(() =>
                {
                    try
                    {
                        BeginInvoke(new MethodInvoker(() =>
                        {
                            // The type character picks the box: 'M' is the market status box, 'F'
                            // the feed server box and 'S' the message server box. Any other
                            // character changes nothing.
                            switch (type)
                            {
                                case 'M':
                                    {
                                        Color color = Color.Black;
                                        // The market status text is shown exactly as given, and
                                        // only its colour is mapped. Matching is exact and
                                        // case-sensitive: "OPENED" shows green, "LOADED" blue,
                                        // "CLOSED" red, while "opened" or any status not listed
                                        // stays black.
                                        switch (status)
                                        {
                                            case "SUSPENDED":
                                            case "PRE-CLOSE":
                                            case "CLOSING":
                                            case "CLOSED":
                                            case "POST-CLOSE":
                                            case "OPEN-CLOSE":
                                            case "DUMPED":
                                                color = Color.Red;
                                                break;
                                            case "PRE-OPEN":
                                            case "PRE-OPENING":
                                            case "OPENING":
                                            case "OPENED":
                                                color = Color.Green;
                                                break;
                                            case "LOADED":
                                                color = Color.Blue;
                                                break;
                                        }
                                        txbPSXStatus.ForeColor = color;
                                        txbPSXStatus.Text = status;
                                    }
                                    break;
                                case 'F':
                                    // Only the exact string "CONNECTED" gives a green "Online".
                                    // Anything else, including "NOT CONNECTED", "connected" or
                                    // null (a null string switch goes to default), gives a red
                                    // "Offline".
                                    switch (status)
                                    {
                                        case "CONNECTED":
                                            txbFeedServerStatus.ForeColor = Color.Green;
                                            txbFeedServerStatus.Text = "Online";
                                            break;
                                        default:
                                            txbFeedServerStatus.ForeColor = Color.Red;
                                            txbFeedServerStatus.Text = "Offline";
                                            break;
                                    }
                                    break;
                                case 'S':
                                    switch (status)
                                    {
                                        case "CONNECTED":
                                            txbMessageServerStatus.ForeColor = Color.Green;
                                            txbMessageServerStatus.Text = "Online";
                                            break;
                                        default:
                                            txbMessageServerStatus.ForeColor = Color.Red;
                                            txbMessageServerStatus.Text = "Offline";
                                            break;
                                    }
                                    break;
                            }
                        }));
                    }
                    catch (Exception ex)
                    {
                        AppControlBox.LogError("M0-002T", ex.ToString());
                    }
                });
            }
            catch (Exception ex)
            {
                AppControlBox.LogError("M0-002", ex.ToString());
            }
        }

        /// <summary>
        /// This applies the same mapping as SetStatus, but directly on the calling thread, so it
        /// must run on the thread that owns the controls. That is how the constructor can use it
        /// before the handle exists. Because the mapping is written twice, a change to one copy has
        /// to be repeated in the other.
        /// </summary>
        public void SetStatusSync(char type, string status)
        {
            try
            {
                switch (type)
                {
                    case 'M':
                        {
                            Color color = Color.Black;
                            switch (status)
                            {
                                case "SUSPENDED":
                                case "PRE-CLOSE":
                                case "CLOSING":
                                case "CLOSED":
                                case "POST-CLOSE":
                                case "OPEN-CLOSE":
                                case "DUMPED":
                                    color = Color.Red;
                                    break;
                                case "PRE-OPEN":
                                case "PRE-OPENING":
                                case "OPENING":
                                case "OPENED":
                                    color = Color.Green;
                                    break;
                                case "LOADED":
                                    color = Color.Blue;
                                    break;
                            }
                            txbPSXStatus.ForeColor = color;
                            txbPSXStatus.Text = status;
                        }
                        break;
                    case 'F':
                        switch (status)
                        {
                            case "CONNECTED":
                                txbFeedServerStatus.ForeColor = Color.Green;
                                txbFeedServerStatus.Text = "Online";
                                break;
                            default:
                                txbFeedServerStatus.ForeColor = Color.Red;
                                txbFeedServerStatus.Text = "Offline";
                                break;
                        }
                        break;
                    case 'S':
                        switch (status)
                        {
                            case "CONNECTED":
                                txbMessageServerStatus.ForeColor = Color.Green;
                                txbMessageServerStatus.Text = "Online";
                                break;
                            default:
                                txbMessageServerStatus.ForeColor = Color.Red;
                                txbMessageServerStatus.Text = "Offline";
                                break;
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                // This uses the same error code as SetStatus's outer catch, so a log entry alone
                // does not show which method failed.
                AppControlBox.LogError("M0-002", ex.ToString());
            }
        }
        
        /// <summary>
        /// Resets the unattended-mode menu text, then reopens each depth window whose opened flag
        /// is set in AppControlBox. The two checks are independent, so both, one or neither window
        /// may be shown.
        /// </summary>
        public void RestoreMarketByOrderOrPriceWindows()
        {
            try
            {
                tsmiUnattendedMode.Text = "Unattended Mode";

                if (AppControlBox.IsMarketByOrderOpened)
                {
                    this.ShowMarketByOrderWindow();
                }
                
                if(AppControlBox.IsMarketByPriceOpened)
                {
                    this.ShowMarketByPriceWindow();
                }
            }
            catch ( Exception ex )
            {
                AppControlBox.LogError("M0-003", ex.ToString());
            }
        }

        /// <summary>
        /// Sends a request through clientCodesAPI with the client-codes URL, "POST" and "0", plus
        /// the 0 and empty-string arguments. Nothing is returned here. If clientCodesAPI is still
        /// null, the call throws and the error is logged as M0-004.
        /// </summary>
        public void GetRefreshClientCodeList()
        {
            try
            {
                this.clientCodesAPI.GetWebResponse
                (
                    new string[]
                    {   
                        AppControlBox.URLClientUserCodes, 
                        "POST", 
                        "0"
                    }
                    , 0, ""
                );

            }
            catch (Exception ex)
            {
                AppControlBox.LogError("M0-004", ex.ToString());
            }
        }

        #endregion
    }
}
