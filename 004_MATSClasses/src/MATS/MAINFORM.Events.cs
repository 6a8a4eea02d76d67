/*
 * Event handlers and helpers of the main window. They wire one socket parser per listener port to
 * the handlers that update status, market depth, orders and server time, and they route order
 * messages to the log windows. They also run the upper-cap and lower-lock ticker requests, keep
 * the toolbar clocks, lock the client in unattended mode and open windows from the menus and
 * toolbar. Parser and web-API callbacks that touch controls go through BeginInvoke or
 * synchronizationContext.Post. On the first activation the code waits for the market watch to
 * exist, shows the fixed windows and only then connects the feeds, whose fourth (or last) socket
 * becomes the order socket.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using MATS.Classes;
using MATS.Forms;
using TalvoFen.Classes;
using TalvoFen.Parser;
using TalvoFen.Settings;

namespace MATS
{
    public partial class MAINFORM : Form
    {
        /// <summary>Display texts of each index of the indices bar, by index code.</summary>
        private readonly Dictionary<string, CustomPSXIndices> PSXIndices = new Dictionary<string, CustomPSXIndices>();
        private readonly object lockLogoutSummaryWindow = new object();
        /// <summary>
        /// Null until the market watch's handle is first created; the handler then makes one client
        /// and reuses it.
        /// </summary>
        private TCPClient quoteFeed = null;
        /// <summary>
        /// The latest lists from successful ticker replies. A failed reply leaves the previous
        /// list, and each stays null until its first success, which gives an empty grid in a ticker
        /// window.
        /// </summary>
        private List<CapLockTickerData> upperCapTickers, lowerLockTickers;
        /// <summary>
        /// Set on the first server time so the feed reports the local time difference only once;
        /// later clock changes on this PC report it again through SystemEvents_TimeChanged.
        /// </summary>
        private bool isLocalTimeDiffSent = false;

        #region Methods

        /// <summary>Starts the upper cap and lower lock tickers.</summary>
        private void GetCapLockLoginData()
        {
            // The timers are configured before they start. Each tick handler stops its timer and
            // sends one request, so each start gives exactly one request.
            SetCapLockTimers();
            tmrTickerUpperCap.Start();
            tmrTickerLowerLock.Start();
        }

        /// <summary>Colours the menu for the theme and checks the theme's menu item.</summary>
        private void SetThemeMenuBGColor()
        {
            // Only KATS and KITS recolour the menu strip; for MATS or any other value the strip
            // keeps whatever colours it already has.
            switch (AppControlBox.ClientApplicationTheme)
            {
                case ApplicationTheme.KATS:
                    menuStripMain.BackColor = Color.FromArgb(34, 49, 63);
                    menuStripMain.ForeColor = Color.White;
                    break;
                case ApplicationTheme.KITS:
                    menuStripMain.BackColor = Color.FromArgb(0, 102, 153);
                    menuStripMain.ForeColor = Color.White;
                    break;
            }
            // Each check mark is computed from the current theme, so exactly one is checked when
            // the theme is one of these three.
            tsmiDefaultTheme.Checked = AppControlBox.ClientApplicationTheme == ApplicationTheme.MATS;
            tsmiKitsTheme.Checked = AppControlBox.ClientApplicationTheme == ApplicationTheme.KITS;
            tsmiKatsTheme.Checked = AppControlBox.ClientApplicationTheme == ApplicationTheme.KATS;
        }

        /// <summary>Enables or disables a menu and every item under it.</summary>
        private void SetDisbaleAllMenuItems(ToolStripMenuItem menuItem, bool value)
        {
            menuItem.Enabled = value;
            foreach (ToolStripItem item in menuItem.DropDownItems)
            {
                // The code recurses only into menu items; separators and other ToolStripItem kinds
                // keep their state.
                if (item is ToolStripMenuItem)
                    SetDisbaleAllMenuItems((ToolStripMenuItem)item, value);
            }
        }

        /// <summary>
        /// Opens one feed connection, with its own parser, for each listener port of the login
        /// reply (in order: market feed and statistics, order book, price book, orders) and hands
        /// what each carries to the main window.
        /// </summary>
        private void ConnectFeeds()
        {
            // New lists are made on every call and replace the earlier ones; connections held in
            // the old lists are not closed here.
            dynamicSocketParser = new List<DranevexSocketParser>();
            dynamicSocketConnections = new List<WebSocketConnection>();
            // A null port list gives no parsers and no connections.
            foreach (string port in AppControlBox.ListenerPorts ?? new List<string>())
            {
                // Each parser is named from its port; for example, port 8081 gives "WS8081".
                DranevexSocketParser parser = new DranevexSocketParser("WS" + port, AppControlBox.IsChinaBasedSystem);
                parser.OnParsedExchangeStatistics += (s, e) => ProcessExchangeStatisticsFeed(e.ParsedData);
                parser.OnParsedTotalMarketVolume += (s, e) => { SetTotalMarketVolume(e.TotalMarketVolume); UpdateSymbolsInfo(e.Advance, e.Decline, e.Unchanged); };
                parser.OnParsedMarketByOrder += (s, e) => MarketByOrderFeedHandler(e.ParsedData);
                parser.OnParsedMarketByPrice += (s, e) => MarketByPriceFeedHandler(e.ParsedData);
                // Market-depth symbols are requested each time the feed server reports CONNECTED,
                // so a reconnection repeats the request.
                parser.OnParsedFeedServerStatus += (s, e) => { SetStatus('F', e.msg); if (e.msg == "CONNECTED") GetMarketDepthSymbols(); };
                parser.OnParsedMessageServerStatus += (s, e) => SetStatus('S', e.msg);
                parser.OnParsedTradingSessionStatus += (s, e) => SetStatus('M', e.msg);
                parser.OnParsedUpdateRequestToken += (s, e) => UpdateWebSocketConnectionHostURL(e.msg);
                parser.OnParsedServerTime += (s, e) => SetServerTime(e.ParsedData.d.dateTime);
                parser.OnParsedCapLockAlert += (s, e) => AppControlBox.WindowMessageWindow.AddActivityMessage(e.ParsedData.symbol + " " + e.ParsedData.text, AppConstants.RMMessageB, AppConstants.RMMessageF, true, false);
                // A forced logout is moved to the UI thread, where every socket closes before the
                // summary window shows the server's message.
                parser.OnParsedForcedLogout += (s, e) => BeginInvoke(new Action(() => { CloseAllWebSocketConnections(); ShowLogoutSummaryWindow(e.msg); }));
                parser.OnParsedUpdateClientList += (s, e) => GetRefreshClientCodeList();
                parser.OnParsedOrderMessage += (s, e) => OrderMessageHandler(e.ParsedData);
                // Only failed order-socket replies are shown; successful ones produce no message.
                parser.OnParsedOrderSocketResponse += (s, e) => { if (!e.ParsedData.success) OrderText(e.ParsedData.msg); };
                parser.OnParsedOrderReject += (s, e) => { RejectedOrdersHandling(e.ParsedData.HOUSE_ORDER_ID); OrderText(e.ParsedData.msg); };
                parser.OnParsedOrderFailure += (s, e) => OrderText(e.msg);
                parser.OnBusinessRejectMessage += (s, e) => OrderText(e.ParsedData.msg);
                dynamicSocketParser.Add(parser);
                dynamicSocketConnections.Add(new WebSocketConnection("ws://" + AppControlBox.SocketServerAddress + ":" + port, AppControlBox.SessionToken, parser));
            }
            // Sockets are mapped to roles by position. With fewer than four ports the later roles
            // fall back on the last connection; for example, two ports give MF 0, MBO 1, MBP 1 and
            // PM 1. With no ports, every index except MF becomes -1.
            int last = dynamicSocketConnections.Count - 1;
            socketIndexMF = 0;
            socketIndexMBO = Math.Min(1, last);
            socketIndexMBP = Math.Min(2, last);
            socketIndexPM = Math.Min(3, last);
            // Both order connections share the same socket. With no ports the order connections
            // are not set at all.
            if (last >= 0)
                AppControlBox.OrderSocketConnection = AppControlBox.OrderSLOSocketConnection = dynamicSocketConnections[socketIndexPM];
        }

        private void OrderText(string text)
        {
            // Order notices share the message window with the cap-lock alerts but pass true as the
            // last flag where those alerts pass false.
            AppControlBox.WindowMessageWindow.AddActivityMessage(text, AppConstants.RMMessageB, AppConstants.RMMessageF, true, true);
        }

        /// <summary>
        /// Hands an order message to the log windows by its status (FIX 39: 0 queued, 1 partly
        /// filled, 2 filled, 4 cancelled, 5 changed, 8 rejected) and reports it; a negotiated deal
        /// (a trade report) goes to the negotiated-deal windows.
        /// </summary>
        private void OrderMessageHandler(OrderFixResponse order)
        {
            string status;
            // A non-empty trade report type marks a negotiated deal, which takes this branch
            // whatever the order status.
            if (!string.IsNullOrEmpty(order.TrdRptType))
            {
                status = "Negotiated deal";
                // Cancelled deals are cleared by exchange order id. Deals whose client is one of
                // the account's own codes are added as orders. All other deals are open requests:
                // they are added when the report status is "0" and removed for any other value.
                if (order.orderStatus == "4")
                    ClearNDMCancelledOrder(order.EXCH_ORDER_ID);
                else if (AppControlBox.AccountUserCodes.Contains(order.CLIENT_CODE))
                    AddNDMOrder(order);
                else
                    AddRemoveNDMOpenRequests(order.TrdRptStatus == "0" ? OperationMode.Add : OperationMode.Remove, order);
            }
            else
            {
                switch (order.orderStatus)
                {
                    // Queued and partly filled orders both update the outstanding list; partial
                    // fills also add a trade row.
                    case "0":
                        status = "Queued";
                        AddQueueOrdersOutstandingWindow(order, status);
                        break;
                    case "1":
                        status = "Partially Filled";
                        AddQueueOrdersOutstandingWindow(order, status);
                        windowTradeLogs.AddTrade(order);
                        break;
                    case "2":
                        status = "Filled";
                        // A fill and a cancel both remove the order from the outstanding list by
                        // exchange and house order id; only the fill adds a trade row.
                        ClearCancelledOrder(order.EXCH_ORDER_ID, order.HOUSE_ORDER_ID, true);
                        windowTradeLogs.AddTrade(order);
                        break;
                    case "4":
                        status = "Cancelled";
                        ClearCancelledOrder(order.EXCH_ORDER_ID, order.HOUSE_ORDER_ID, true);
                        break;
                    case "5":
                        status = "Changed";
                        AddChangeOrderOutstandingWindow(order);
                        break;
                    case "8":
                        status = "Rejected";
                        RejectedOrdersHandling(order.HOUSE_ORDER_ID);
                        break;
                    // Other status codes still reach the message window, labelled with the raw
                    // code, for example "Status 6".
                    default:
                        status = "Status " + order.orderStatus;
                        break;
                }
            }
            // Every message, negotiated deals included, is reported. A filled order shows the
            // filled quantity at the last price, and every other status shows the ordered quantity
            // at the order price, for example "Queued: H1 ABC 100 @ 25.5". A message text, when
            // present, is appended.
            OrderText(status + ": " + order.HOUSE_ORDER_ID + " " + order.SECURITY_SYMBOL + " " + (order.orderStatus == "2" ? order.FILLED_QTY + " @ " + order.ORDER_LAST_PRICE : order.ORDERED_QTY + " @ " + order.ORDER_PRICE)
                + (string.IsNullOrEmpty(order.msg) ? string.Empty : " " + order.msg));
        }

        /// <summary>
        /// Keeps the server's clock: the offset from this PC, shown in the toolbar. Once the server
        /// time is first known, the PC's difference from it is reported.
        /// </summary>
        private void SetServerTime(string serverDateTime)
        {
            // The server time is stored as the string received.
            AppControlBox.CurrentServerDate2 = serverDateTime;
            // The offset is local time minus server time, parsed with a 12-hour clock and AM/PM.
            // For example, local 10:00:05 against a server time of 10:00:00 AM gives +5 s, so
            // local time minus the offset yields server time. A string in any other format makes
            // ParseExact throw inside the parser callback.
            tsClientServeDifference = DateTime.Now - DateTime.ParseExact(serverDateTime, "dd-MM-yyyy hh:mm:ss tt", System.Globalization.CultureInfo.InvariantCulture);
            if (!isLocalTimeDiffSent)
            {
                isLocalTimeDiffSent = true;
                CallLocalTimeDiffApi();
            }
            // The label is updated through BeginInvoke because this runs from the parser's
            // callback; TimerMain_Tick keeps it moving between messages.
            BeginInvoke(new Action(() => tslCurrentServerTime.Text = (DateTime.Now - tsClientServeDifference).ToString("HH:mm:ss")));
        }

        /// <summary>The market feed link dropped: the feed shows Offline.</summary>
        public void NewtorkDisconnection()
        {
            // 'F' is the same status slot that the feed-server status messages update.
            SetStatus('F', "DISCONNECTED");
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// On the first activation (or first showing, where no window manager activates the
        /// form) the fixed windows are laid out and shown, once LoadInitialSettings has created
        /// them.
        /// </summary>
        private async void MAINFORM_Activated(object sender, EventArgs e)
        {
            // Because this is an async void handler, the flag makes every later activation return
            // at once.
            if (!IsMainFormActivatedFirstTime)
                return;
            // The flag is cleared before the await, so an activation during the wait cannot start
            // a second run.
            IsMainFormActivatedFirstTime = false;
            // The loop checks every 50 ms without blocking the UI thread and keeps waiting as long
            // as the market watch is null.
            while (windowMarketWatch == null)
                await Task.Delay(50);
            ShowCompulsoryWindows();
            // The feeds connect only after the fixed windows exist and are shown, so the first
            // messages find those windows in place.
            ConnectFeeds();
        }

        /// <summary>The market watch can take quotes now: its font is set and the quote feed starts once.</summary>
        private void WindowMarketWatch_HandleCreated(object sender, EventArgs e)
        {
            // A handle can be recreated, and the null check keeps a single quote client across
            // recreations.
            if (quoteFeed == null)
                quoteFeed = new TCPClient();
            // Slot 1 of the saved fonts is the market watch's; with no list, or fewer than two
            // entries, the window keeps its font.
            if (AppControlBox.userSavedSettings.FontWindowSettings != null && AppControlBox.userSavedSettings.FontWindowSettings.Count > 1)
                windowMarketWatch.Font = AppControlBox.userSavedSettings.FontWindowSettings[1];
        }

        /// <summary>Keeps each window's bounds, so it opens there next time.</summary>
        private void LocationSizeChanged(object sender, EventArgs e)
        {
            Form form = (Form)sender;
            // Minimised and maximised bounds are not stored, so the saved values stay the last
            // normal ones, keyed by the form's Name.
            if (form.WindowState == FormWindowState.Normal)
                AppControlBox.SetFormWindowSettings(form.Name, new FormProperties() { Location = form.Location, FormSize = form.Size });
        }

        private void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
        {
            SetExchangeStatisticsToolBar();
        }

        private void SystemEvents_TimeChanged(object sender, EventArgs e)
        {
            // Exceptions are logged instead of escaping the system event handler.
            try
            {
                CallLocalTimeDiffApi();
            }
            catch (Exception ex)
            {
                AppControlBox.LogError("SystemEvents_TimeChanged", ex.ToString());
            }
        }

        /// <summary>The status boxes only show; focus does not stay in them.</summary>
        private void Status_Enter(object sender, EventArgs e)
        {
            // With ActiveControl set to null no control keeps focus, so the caret never stays in a
            // status box.
            ActiveControl = null;
        }

        private void TmrTickerUpperCap_Tick(object sender, EventArgs e)
        {
            // The timer stops before the request so that one tick sends exactly one request;
            // nothing here restarts it.
            tmrTickerUpperCap.Stop();
            tickerUpperCapAPI.GetWebResponse(new string[] { AppControlBox.URLTickerUpperCap, "POST", "0" }, 0, "");
        }

        private void TmrTickerLowerLock_Tick(object sender, EventArgs e)
        {
            tmrTickerLowerLock.Stop();
            tickerLowerLockAPI.GetWebResponse(new string[] { AppControlBox.URLTickerLowerLock, "POST", "0" }, 0, "");
        }

        /// <summary>The user closes a market-depth window: it is hidden for reuse and marked closed.</summary>
        private void MarketByOrderWindow_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only user closes are turned into hiding; closes for any other reason let the window
            // close normally.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                marketByOrderWindow.Hide();
                AppControlBox.IsMarketByOrderOpened = false;
            }
        }

        private void MarketByPriceWindow_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                marketByPriceWindow.Hide();
                AppControlBox.IsMarketByPriceOpened = false;
            }
        }

        private void MarketByOrderWindow_OnRequest(object sender, EventArgs e)
        {
            marketByOrderWindow.SubscribeMarketByOrderFeed();
        }

        private void MarketByPriceWindow_OnRequest(object sender, EventArgs e)
        {
            marketByPriceWindow.SubscribeMarketByPriceFeed();
        }

        /// <summary>A double click in the market watch opens the detailed quote when the user wants it.</summary>
        private void WindowMarketWatch_OnMouseDoubleClick(object sender, EventArgs e)
        {
            if (AppControlBox.GetCustomPreferences("ShowDQW"))
                ShowCloseableFormWindow(windowDetailedQuote, "FrmDetailedQuote");
        }

        private void ApplicationIdle_IdleAsync(object sender, EventArgs e)
        {
            // The idle timeout and the menu item share one entry point.
            EnterUnattendedMode();
        }

        private void UnattendedMode_Click(object sender, EventArgs e)
        {
            EnterUnattendedMode();
        }

        /// <summary>
        /// Locks the client until the user's password is given: menus and buttons are disabled and
        /// the market-depth windows close (their open flags kept, so they come back after).
        /// </summary>
        private void EnterUnattendedMode()
        {
            // A second request only brings the existing lock window to the front.
            if (IsFormOpened(windowUnattendedMode))
            {
                windowUnattendedMode.Activate();
                return;
            }
            SetEnableDisableMenuItems(false);
            tsmiUnattendedMode.Text = "Unattended Mode (On)";
            // Close called from code reports UserClosing, so the depth windows' handlers hide them
            // and clear their open flags. The flags are saved here and written back afterwards,
            // which lets RestoreMarketByOrderOrPriceWindows reopen the windows that were open.
            bool marketByOrderOpened = AppControlBox.IsMarketByOrderOpened, marketByPriceOpened = AppControlBox.IsMarketByPriceOpened;
            marketByOrderWindow?.Close();
            marketByPriceWindow?.Close();
            AppControlBox.IsMarketByOrderOpened = marketByOrderOpened;
            AppControlBox.IsMarketByPriceOpened = marketByPriceOpened;

            // A new lock window is made each time. Its FormClosed handler runs only after the
            // password matches, and it then re-enables the menus and restores the depth windows.
            windowUnattendedMode = new FrmUnattendedMode();
            windowUnattendedMode.FormClosed += (s, e) =>
            {
                SetEnableDisableMenuItems(true);
                RestoreMarketByOrderOrPriceWindows();
            };
            // The lock window is shown modeless with this form as its owner, so the rest of the
            // application keeps running behind it.
            windowUnattendedMode.Show(this);
        }

        /// <summary>Ends the session: the server is told, the feeds close and the summary shows.</summary>
        private void Logout_Click(object sender, EventArgs e)
        {
            // The server is told first, while the sockets are still open; they close only after
            // that.
            GracefullyLogout();
            CloseAllWebSocketConnections();
            ShowLogoutSummaryWindow();
        }

        /// <summary>Keeps the server time and the time since connecting in the toolbar.</summary>
        private void TimerMain_Tick(object sender, EventArgs e)
        {
            // Server time is local time minus the offset SetServerTime computed.
            tslCurrentServerTime.Text = (DateTime.Now - tsClientServeDifference).ToString("HH:mm:ss");
            // Elapsed time is local time plus tsElpasedTimeDifference minus dtServerDateTime. The
            // TimeSpan "hh" field shows only the hours part, so it wraps after 23 because days are
            // not shown.
            tslElapsedTime.Text = (DateTime.Now + tsElpasedTimeDifference - dtServerDateTime).ToString(@"hh\:mm\:ss");
        }

        private void UpperCap_Click(object sender, EventArgs e)
        {
            // A missing or disposed window is replaced with a new one and the field is updated in
            // the same expression; the last successful list then fills it.
            ShowTickersWindow(windowTickersUpperCapped = windowTickersUpperCapped == null || windowTickersUpperCapped.IsDisposed ? new FrmTickersUpperCapped() : windowTickersUpperCapped, upperCapTickers);
        }

        private void LowerLock_Click(object sender, EventArgs e)
        {
            ShowTickersWindow(windowTickersLowerLocked = windowTickersLowerLocked == null || windowTickersLowerLocked.IsDisposed ? new FrmTickersLowerLocked() : windowTickersLowerLocked, lowerLockTickers);
        }

        private void ShowTickersWindow(TickersForm tickersWindow, List<CapLockTickerData> tickers)
        {
            // A window without an MDI parent gets the default properties, and one that already has
            // a parent skips them.
            if (tickersWindow.MdiParent == null)
                SetDefaultProperties(tickersWindow);
            SetTickersFont();
            // A null list, before any successful reply, shows an empty grid.
            tickersWindow.SetTickers(tickers);
            ActivateOrShowWindow(tickersWindow);
        }

        private void PreviousESAPI_OnReceivedData(object sender, WebApiData.ReceiveMessageEventArgs e)
        {
            try
            {
                // An incomplete request is only logged, and nothing is parsed.
                if (e.Completed)
                    previousES.ParseMessageApiData(e.Data);
                else
                    AppControlBox.LogError("PreviousESAPI_OnReceivedData", "Failed to load previous exchange statistics.");
            }
            catch (Exception ex)
            {
                // A parse failure logs the raw reply together with the exception.
                AppControlBox.LogError("PreviousESAPI_OnReceivedData", ex.ToString() + Environment.NewLine + e.Data);
            }
        }

        /// <summary>The previous day's statistics fill the indices bar until the feed updates it.</summary>
        private void PreviousES_ESAPIPostParser(object sender, DranevexExchangeStatistics.ESAPIDataEventArgs e)
        {
            // A failed reply leaves ESData and the indices bar as they were.
            if (!e.ParsedData.success)
                return;
            // The bar's controls are changed on the UI context, and ESData is set there too, just
            // before the bar reads it.
            synchronizationContext.Post(o =>
            {
                AppControlBox.ESData = e.ParsedData.aData;
                SetIndicesToolBar();
            }, null);
        }

        private void TickerUpperCapAPI_OnReceivedData(object sender, WebApiData.ReceiveMessageEventArgs e)
        {
            ParseReply(e, tickerUpperCap.ParseMessage, "TickerUpperCapAPI_OnReceivedData");
        }

        private void TickerLowerLockAPI_OnReceivedData(object sender, WebApiData.ReceiveMessageEventArgs e)
        {
            ParseReply(e, tickerLowerLock.ParseMessage, "TickerLowerLockAPI_OnReceivedData");
        }

        private void ClientCodesAPI_OnReceivedData(object sender, WebApiData.ReceiveMessageEventArgs e)
        {
            ParseReply(e, clientCodes.ParseMessage, "ClientCodesAPI_OnReceivedData");
        }

        /// <summary>
        /// Shared by the ticker and client-code replies. An incomplete request logs a connection
        /// failure under the caller's name, and a parse exception logs the raw data with it, so
        /// none of these replies throws back into the web client.
        /// </summary>
        private void ParseReply(WebApiData.ReceiveMessageEventArgs e, Action<string> parse, string callerName)
        {
            try
            {
                if (e.Completed)
                    parse(e.Data);
                else
                    AppControlBox.LogError(callerName, "Failed to connect to Server.");
            }
            catch (Exception ex)
            {
                AppControlBox.LogError(callerName, ex.ToString() + Environment.NewLine + e.Data);
            }
        }

        private void TickerUpperCap_OnParsed(object sender, DranevexCapLockTicker.CapLockTickerEventArgs e)
        {
            // Only a successful reply replaces the stored list; ShowTickers also returns on
            // failure, so the strip keeps its previous text.
            if (e.ParsedData.success)
                upperCapTickers = e.ParsedData.aData;
            ShowTickers(0, "Upper Cap: ", e, windowTickersUpperCapped);
        }

        private void TickerLowerLock_OnParsed(object sender, DranevexCapLockTicker.CapLockTickerEventArgs e)
        {
            if (e.ParsedData.success)
                lowerLockTickers = e.ParsedData.aData;
            ShowTickers(1, "Lower Lock: ", e, windowTickersLowerLocked);
        }

        /// <summary>
        /// Writes a ticker list into its column of the tickers strip, shows the strip, and updates
        /// the list's window when it is open.
        /// </summary>
        private void ShowTickers(int column, string caption, DranevexCapLockTicker.CapLockTickerEventArgs e, TickersForm tickersWindow)
        {
            if (!e.ParsedData.success)
                return;
            // Each entry reads symbol, current (change percent%), for example "ABC 25.5 (1.2
            // 4.9%)", and the entries are joined with three spaces.
            List<string> tickers = new List<string>();
            foreach (var ticker in e.ParsedData.aData)
                tickers.Add(ticker.symbol_code + " " + ticker.current + " (" + ticker.change + " " + ticker.perChange + "%)");
            // The strip and the window are changed on the UI context, not on the thread that
            // raised the parsed event.
            synchronizationContext.Post(o =>
            {
                // Upper cap uses column 0 and lower lock uses column 1 of row 0. The label is
                // created on first use and reused after that.
                Control cell = tlpTickers.GetControlFromPosition(column, 0);
                if (cell == null)
                {
                    cell = new Label { AutoSize = true, Anchor = AnchorStyles.Left };
                    tlpTickers.Controls.Add(cell, column, 0);
                }
                cell.Text = caption + string.Join("   ", tickers);
                tlpTickers.Visible = true;
                // The window reference was read when the reply arrived; a closed (disposed) window
                // is skipped.
                if (tickersWindow != null && !tickersWindow.IsDisposed)
                    tickersWindow.SetTickers(e.ParsedData.aData);
            }, null);
        }

        private void ClientCodes_OnParsed(object sender, DranevexClientCode.ClientCodesEventArgs e)
        {
            // A failed reply keeps the previous codes. OrderMessageHandler uses these codes to
            // tell the account's own negotiated deals from open requests.
            if (e.ParsedData.success)
                AppControlBox.AccountUserCodes = e.ParsedData.aData;
        }

        private void ActivityLogs_OnParsed(object sender, DranevexActivityLog.ActivityLogEventArgs e)
        {
            if (!e.ParsedData.success)
            {
                // A failed reply shows its message and leaves the grid as it was.
                AppControlBox.WindowMessageWindow.AddActivityMessage(e.ParsedData.msg, AppConstants.RMMessageB, AppConstants.RMMessageF, true, false);
                return;
            }
            synchronizationContext.Post(o => windowActivityLogs.SetActivityLogs(e.ParsedData.aData), null);
        }

        /// <summary>The order clicked is the one the cancel and change tickets act on.</summary>
        private void DgvOutStandingLogs_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Header clicks give row index -1 and are ignored.
            if (e.RowIndex < 0)
                return;
            // Each row's Tag holds its order, and both tickets get the same order so either one
            // can act on it.
            OrderFixResponse order = (OrderFixResponse)windowOutstandingLogs.dgvOutStandingLogs.Rows[e.RowIndex].Tag;
            cancelOrderWindow.SetOrder(order);
            changeOrderWindow.SetOrder(order);
        }

        private void DgvOutStandingLogs_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex < 0)
                return;
            // A double click selects the order as a single click does, then opens the change
            // ticket.
            DgvOutStandingLogs_CellMouseClick(sender, e);
            ShowTicket(changeOrderWindow);
        }

        private void ComboBoxIndices_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateIndicesGUI(comboBoxIndices.Text);
        }

        private void ViewBar_CheckedChanged(object sender, EventArgs e)
        {
            // One handler serves the three View items: each bar follows its own item's check mark.
            tsButtonToolBar.Visible = tsmiToolBar.Checked;
            tlpIndices.Visible = tsmiIndices.Checked;
            pnlTrailer.Visible = tsmiStatusBar.Checked;
        }

        #endregion

        #region Menu and toolbar

        private void Preferences_Click(object sender, EventArgs e) { ShowCloseableFormWindow(windowPreferences, "FrmPreferences"); }
        private void ChangePassword_Click(object sender, EventArgs e) { ShowCloseableFormWindow(windowChangePassword, "FrmChangePassword"); }
        private void ChangePinCode_Click(object sender, EventArgs e) { ShowCloseableFormWindow(windowChangePinCode, "FrmChangePinCode"); }
        private void ForgotPinCode_Click(object sender, EventArgs e) { ShowPinCodeWindow(); }
        private void RestoreButton_Click(object sender, EventArgs e) { ShowCompulsoryWindows(); }
        private void MarketWatch_Click(object sender, EventArgs e) { ShowMarketWatch(); }
        private void MessageWindow_Click(object sender, EventArgs e) { ActivateOrShowWindow(messageWindow); }
        private void SymbolBrowse_Click(object sender, EventArgs e) { ShowCloseableFormWindow(windowSymbolBrowse, "FrmSymbolBrowse"); }
        private void IndicesSummary_Click(object sender, EventArgs e) { ShowCloseableFormWindow(windowExchangeStatistics, "FrmExchangeStatistics"); }
        private void MarketByOrder_Click(object sender, EventArgs e) { ShowMarketByOrderWindow(); }
        private void MarketByPrice_Click(object sender, EventArgs e) { ShowMarketByPriceWindow(); }
        private void TopPerformers_Click(object sender, EventArgs e) { ShowCloseableFormWindow(windowTopPerformers, "FrmTopPerformers"); }
        private void SectorPerformance_Click(object sender, EventArgs e) { ShowCloseableFormWindow(windowSectorPerformance, "FrmSectorPerformance"); }
        private void DetailedQuote_Click(object sender, EventArgs e) { ShowCloseableFormWindow(windowDetailedQuote, "FrmDetailedQuote"); }
        private void WaterFallTicker_Click(object sender, EventArgs e) { ShowCloseableFormWindow(windowWaterFallTicker, "FrmWaterFallTicker"); }
        private void NetAssetValue_Click(object sender, EventArgs e) { ShowCloseableFormWindow(windowNetAssetValue, "FrmNetAssetValue"); }
        private void PriceSummary_Click(object sender, EventArgs e) { ShowCloseableFormWindow(windowPriceSummary, "FrmPriceSummary"); }
        private void GainersLosers_Click(object sender, EventArgs e) { ShowCloseableFormWindow(windowGainersLosers, "FrmGainersLosers"); }
        private void SquareUpSymbols_Click(object sender, EventArgs e) { ShowCloseableFormWindow(windowSquareUpSymbols, "FrmSquareUpSymbols"); }
        private void NDMOpenRequests_Click(object sender, EventArgs e) { ShowCloseableFormWindow(NDMOpenRequestsWindow, "FrmNDMOpenRequests"); }
        /// <summary>
        /// The three log windows open through the non-closeable path, while the other windows in
        /// this list use the closeable one.
        /// </summary>
        private void OutstandingLogs_Click(object sender, EventArgs e) { ShowNonCloseableFormWindow(windowOutstandingLogs, "FrmOutStandingLogsIM"); }
        private void TradeLogs_Click(object sender, EventArgs e) { ShowNonCloseableFormWindow(windowTradeLogs, "FrmTradelogIMD"); }
        private void ActivityLogs_Click(object sender, EventArgs e) { ShowNonCloseableFormWindow(windowActivityLogs, "FrmActivitLogIM"); }
        private void AutoCancelledOrders_Click(object sender, EventArgs e) { ShowCloseableFormWindow(windowAutoCancelOrders, "FrmAutoCancelOrders"); }
        private void NetPosition_Click(object sender, EventArgs e) { ShowCloseableFormWindow(windowNetPosition, "FrmNetPosition"); }
        private void SymbolWisePosition_Click(object sender, EventArgs e) { ShowCloseableFormWindow(windowSymbolWisePosition, "FrmSymbolWisePosition"); }
        private void ClientAccountList_Click(object sender, EventArgs e) { ShowCloseableFormWindow(windowClientAccountList, "FrmClientAccountList"); }
        private void TransactionStatement_Click(object sender, EventArgs e) { ShowCloseableFormWindow(windowTransactionStatement, "FrmTransactionStatement"); }
        private void AccountStatement_Click(object sender, EventArgs e) { ShowCloseableFormWindow(windowAccountStatement, "FrmAccountStatement"); }
        private void CWStatement_Click(object sender, EventArgs e) { ShowCashWithdrawalStatement(); }
        private void AnnualStatements_Click(object sender, EventArgs e) { ShowCloseableFormWindow(windowAnnualStatements, "FrmAnnualStatements"); }
        private void QuarterlyStatements_Click(object sender, EventArgs e) { ShowCloseableFormWindow(windowQuarterlyStatements, "FrmQuarterlyStatements"); }
        private void CWRequest_Click(object sender, EventArgs e) { ShowCloseableFormWindow(windowCashWithDrawalRequest, "FrmCashWithdrawalRequest"); }
        private void ShortCutKeys_Click(object sender, EventArgs e) { ShowCloseableFormWindow(windowShortcutKeys, "FrmShortcutKeys"); }
        private void Reports_Click(object sender, EventArgs e) { ShowCloseableFormWindow(windowReports, "FrmReports"); }
        /// <summary>
        /// Buy and leverage buy share side "1", sell and leverage sell share "2", and short sell
        /// uses "5"; the house side text tells them apart.
        /// </summary>
        private void BuyOrder_Click(object sender, EventArgs e) { ShowOrderWindow("1", "BUY", "Buy Order"); }
        private void SellOrder_Click(object sender, EventArgs e) { ShowOrderWindow("2", "SELL", "Sell Order"); }
        private void ShortSellOrder_Click(object sender, EventArgs e) { ShowOrderWindow("5", "SHORT SELL", "Short Sell Order"); }
        private void LeverageBuyOrder_Click(object sender, EventArgs e) { ShowOrderWindow("1", "LBUY", "Leverage Buy Order"); }
        private void LeverageSellOrder_Click(object sender, EventArgs e) { ShowOrderWindow("2", "LSELL", "Leverage Sell Order"); }
        private void CancelOrder_Click(object sender, EventArgs e) { ShowTicket(cancelOrderWindow); }
        private void ChangeOrder_Click(object sender, EventArgs e) { ShowTicket(changeOrderWindow); }
        /// <summary>
        /// Negotiated deals use side "1" for buy and "2" for sell, like the order ticket.
        /// </summary>
        private void NDMBuyOrder_Click(object sender, EventArgs e) { ShowNDMOrderWindow("1", "Negotiated Deal - Buy"); }
        private void NDMSellOrder_Click(object sender, EventArgs e) { ShowNDMOrderWindow("2", "Negotiated Deal - Sell"); }

        private void ShowOrderWindow(string side, string houseOrderSide, string caption)
        {
            // A single order ticket serves every side, so its side and caption are reset before
            // each showing.
            orderWindow.SetOrderSide(side, houseOrderSide, caption);
            ShowTicket(orderWindow);
        }

        /// <summary>
        /// Order tickets hide when sent or closed, so they are shown again, in front, each time.
        /// Mono keeps a hidden MDI child first in its list while its window stays under the others,
        /// so BringToFront alone changes nothing: the ticket goes to the back, then to the front.
        /// </summary>
        private static void ShowTicket(Form ticket)
        {
            ticket.Show();
            ticket.SendToBack();
            ticket.BringToFront();
            ticket.Activate();
        }

        private void ShowNDMOrderWindow(string side, string caption)
        {
            // The ticket is created once, on first use, and reused after that.
            if (NDMOrderWindow == null)
            {
                NDMOrderWindow = new FrmNDMOrder();
                SetDefaultProperties(NDMOrderWindow);
            }
            NDMOrderWindow.SetOrderSide(side, caption);
            ShowTicket(NDMOrderWindow);
        }

        private void NDMOutstanding_Click(object sender, EventArgs e)
        {
            // The window is recreated when it has never been made or a close has disposed it.
            if (NDMOutStandingLogsWindow == null || NDMOutStandingLogsWindow.IsDisposed)
            {
                NDMOutStandingLogsWindow = new FrmNDMOutStandingLogs();
                SetDefaultProperties(NDMOutStandingLogsWindow);
            }
            ActivateOrShowWindow(NDMOutStandingLogsWindow);
        }

        #endregion
    }
}
