/*
 * Builds the main window's startup state and exposes runtime helpers that other parts of the
 * application call. The setup methods pick menu visibility, shortcuts, icon and colours from theme
 * and broker code, and record the gap between client and server clocks. They also set fonts and
 * initial values for the index toolbar, and create the web API clients, parsers, timers and idle
 * detector used later. The runtime methods forward order events to the outstanding-order windows,
 * enable or disable menus, close or re-target socket connections, and show the logout summary.
 * AddPSXIndices must fill PSXIndices before any UpdatePSXIndices call, because updates index it by
 * key. Every method except CallLocalTimeDiffApi catches its own exceptions and logs them under a
 * short code instead of throwing.
 */
using TalvoFen.Classes;
using TalvoFen.Parser;
using MATS.Classes;
using MATS.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Drawing;
using System.Linq;
using System.Management;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using TalvoFenClasses = TalvoFen.Classes;
using WebApiData = MATS.Classes.WebApiData;

namespace MATS
{
    public partial class MAINFORM : Form
    {

        /// <summary>
        /// Sets a baseline visibility for each menu item first, then lets market type, user type,
        /// theme and broker code turn items back on or restyle them. Any exception, such as a null
        /// UserType or BrokerCode reaching Equals, is logged as M1-001 and skips every step after
        /// it, so the menu keeps whatever was applied up to that point.
        /// </summary>
        private void SetMainMenuSettings()
        {
            try
            {

                // These defaults run on every call, so the overrides below only ever switch items
                // on or restyle them.
                tsmiNetPosition.Visible = true;
                tsmiWaterFallTicker.Visible = false;
                tsmiSymbolWisePosition.Visible = true;
                tsmiGainersLosers.Visible = true;
                tsmiSquareUpSymbols.Visible = false;
                toolStripSeparator19.Visible = true;
                tsmiFinancialStatementsMenu.Visible = false;
                tsbResearchPortal.Visible = false;
                tsmiNegotiatedDeal.Visible = false;
                tsmiKatsTheme.Visible = false;
                tsmiPriceSummary.Visible = false;
                tsmiServicesMenu.Visible = false;
                tsmiConsolidatedSummary.Visible = true;
                tsmiRefreshLogs.Visible = false;
                tsmiAutoCancelledOrders.Visible = true;

                // The null check comes first so that a missing market-type list just leaves
                // square-up hidden instead of throwing.
                if (AppControlBox.MarketTypes != null && AppControlBox.MarketTypes.Contains("SQR"))
                {
                    tsmiSquareUpSymbols.Visible = true;
                }


                // Both conditions must hold: a China-based system with UserType "1". Either one
                // alone leaves the negotiated-deal item hidden.
                if (AppControlBox.IsChinaBasedSystem && AppControlBox.UserType.Equals("1"))
                {
                    tsmiNegotiatedDeal.Visible = true;
                }


                // The two theme branches give MBO a different shortcut (Ctrl+F1 for KATS, Ctrl+F3
                // for KITS and MATS), while MBP stays on Ctrl+F2 in both. Any other theme keeps
                // the designer's shortcuts.
                if (AppControlBox.ClientApplicationTheme == ApplicationTheme.KATS)
                {
                    tsmiMBO.ShortcutKeys = Keys.F1 | Keys.Control;
                    tsmiMBP.ShortcutKeys = Keys.F2 | Keys.Control;
                    tsmiActivityLogs.ShowShortcutKeys = false;
                    // The ampersand marks E as the menu item's access key in WinForms, so the item
                    // can be opened with Alt+E.
                    tsmiIndicesSummary.Text = "&Exchange Statistics";
                    tsmiIndicesSummary.ShowShortcutKeys = false;
                    tsmiPriceSummary.Visible = true;

                    tsmiGainersLosers.Visible = true;
                    tsmiSquareUpSymbols.Visible = true;
                    tsmiSymbolWisePosition.Visible = true;

                }
                else if (AppControlBox.ClientApplicationTheme == ApplicationTheme.KITS || AppControlBox.ClientApplicationTheme == ApplicationTheme.MATS)
                {
                    // The symbol-wise position item is already visible from the baseline, so this
                    // branch only changes the MBO and MBP shortcuts.
                    tsmiMBO.ShortcutKeys = Keys.F3 | Keys.Control;
                    tsmiMBP.ShortcutKeys = Keys.F2 | Keys.Control;
                    if (AppControlBox.BrokerCode.Equals("000") || AppControlBox.BrokerCode.Equals("191"))
                    {
                        tsmiSymbolWisePosition.Visible = true;
                    }


                }

                // Only the broker codes listed here change the icon, the menu colour or the
                // research-portal button; any other code keeps the defaults. For "084", a theme
                // other than KATS, KITS or MATS leaves the icon unchanged but still applies the
                // button and colour.
                if (AppControlBox.BrokerCode.Equals("000"))
                {
                    Icon = Properties.Resources.TRADELINKS;
                    menuStripMain.BackColor = Color.FromArgb(69, 85, 206);
                }
                else if (AppControlBox.BrokerCode.Equals("084"))
                {
                    // The icon depends on both broker code and theme here, unlike the other codes,
                    // which set one icon for every theme.
                    if (AppControlBox.ClientApplicationTheme == ApplicationTheme.KATS)
                    {
                        Icon = Properties.Resources.Icon084KATS;
                    }
                    else if (AppControlBox.ClientApplicationTheme == ApplicationTheme.KITS || AppControlBox.ClientApplicationTheme == ApplicationTheme.MATS)
                    {
                        Icon = Properties.Resources.Icon084;
                    }

                    tsbResearchPortal.Image = Properties.Resources.ZENRAVIKFavicon;
                    tsbResearchPortal.Text = "GALVOVEL Analytics";
                    tsbResearchPortal.Visible = true;
                    menuStripMain.BackColor = Color.FromArgb(245, 127, 53);
                    lblConnectedTime.Font = AppConstants.DefaultHeaderFont;
                }
                else if (AppControlBox.BrokerCode.Equals("191"))
                {
                    Icon = Properties.Resources.Zenredex;

                    tsbResearchPortal.Image = Properties.Resources.faviconZenredex;
                    tsbResearchPortal.Text = "Zenredex Research";
                    tsbResearchPortal.Visible = true;
                }
                else if (AppControlBox.BrokerCode.Equals("006"))
                {
                    Icon = Properties.Resources.Icon006;
                }
                else if (AppControlBox.BrokerCode.Equals("150"))
                {
                    Icon = Properties.Resources.Icon150;
                    tsbResearchPortal.Image = Properties.Resources.FaviconTeltalor;
                    tsbResearchPortal.Text = "Teltalor Analytics";
                    tsbResearchPortal.Visible = true;
                }
                else if (AppControlBox.BrokerCode.Equals("410"))
                {
                    Icon = Properties.Resources.Icon410;
                    menuStripMain.BackColor = Color.FromArgb(203, 161, 53);
                    lblConnectedTime.Font = AppConstants.DefaultHeaderFont;
                    tsbResearchPortal.Image = Properties.Resources.FaviconLORMEZO;
                    tsbResearchPortal.Text = "LORMEZO Analytics";
                    tsbResearchPortal.Visible = true;
                }
                else if (AppControlBox.BrokerCode.Equals("526"))
                {
                    Icon = Properties.Resources.Icon526;
                    tsmiRefreshLogs.Visible = true;
                }
                else if (AppControlBox.BrokerCode.Equals("091"))
                {
                    Icon = Properties.Resources.Icon091;
                    tsbResearchPortal.Image = Properties.Resources.faviconIMS;
                    tsbResearchPortal.Text = "VelriVo Research";
                    tsbResearchPortal.Visible = true;
                }

                // Runs after the broker-specific styling, so whatever it sets is applied last.
                SetThemeMenuBGColor();

            }
            catch (Exception ex)
            {
                AppControlBox.LogError("M1-001", ex.ToString());
            }
        }

        /// <summary>
        /// Fills the status labels and tooltips from session values. SetServerDateTimeVariable runs
        /// first so the status-bar clock is set before the labels are shown.
        /// </summary>
        private void SetToolTips()
        {
            try
            {

                // A failure inside this call is logged as M1-003 and not rethrown, so the labels
                // below are still filled.
                SetServerDateTimeVariable();

                lblConnectedTime.Text = "Connected @ " + AppControlBox.CurrentServerDate;
                lblUserName.Text = AppControlBox.CurrentUserName + "|" + AppControlBox.ServerName;

                if (AppControlBox.UserType.Equals("1"))
                {
                    lblUserName.ForeColor = Color.DarkRed;
                }

                // The tooltip shows host, port and server id as "host:port|id" on the user-name
                // label.
                string tooltipServerInfo = AppControlBox.DomainIP + ":" + AppControlBox.PortNo + "|" + AppControlBox.HAP_ServerIDValue;
                toolTip1.SetToolTip(lblUserName, tooltipServerInfo);
            }
            catch (Exception ex)
            {
                AppControlBox.LogError("M1-002", ex.ToString());
            }
        }

        private void SetServerDateTimeVariable()
        {
            try
            {
                // "hh" with "tt" is a 12-hour clock with the server's AM/PM, read the same in every
                // culture. If parsing fails, the error is logged and the previous fields and label
                // stay as they were.
                dtServerDateTime = DateTime.ParseExact(AppControlBox.CurrentServerDate, "dd-MM-yyyy hh:mm:ss tt", System.Globalization.CultureInfo.InvariantCulture);
                // Positive when the client clock is ahead. For example, with server 10:00:00 and
                // client 10:00:05, the gap is +5 s, and tsElpasedTimeDifference on the next line
                // is −5 s.
                tsClientServeDifference = DateTime.Now - dtServerDateTime;

                tsElpasedTimeDifference = dtServerDateTime - DateTime.Now;
                // Shows the server's current time by taking the stored gap away from the local
                // clock. With a +5 s gap and a local time of 14:30:10, the label reads 14:30:05,
                // written on a 24-hour clock.
                tslCurrentServerTime.Text = (DateTime.Now - tsClientServeDifference).ToString("HH:mm:ss");
            }
            catch (Exception ex)
            {
                AppControlBox.LogError("M1-003", ex.ToString());
            }

        }

        /// <summary>
        /// Reports the client-to-server clock gap, in whole seconds, to the local-time-difference
        /// URL. It has no try block, so a CurrentServerDate2 that fails to parse throws to the
        /// caller.
        /// </summary>
        public void CallLocalTimeDiffApi()
        {
            // The gap is computed once here. The retries below send the same secDif but work out a
            // fresh curUtc for each attempt.
            DateTime serverDateTime = DateTime.ParseExact(AppControlBox.CurrentServerDate2, "dd-MM-yyyy hh:mm:ss tt", System.Globalization.CultureInfo.InvariantCulture);
            TimeSpan clientServeDifferenceApi = DateTime.Now - serverDateTime;

            // Captured by the handler below. Each incomplete reply triggers one more request until
            // three retries have been made, so at most four requests go out in total.
            int retryCount = 0;
            WebApiData webApiCall = new WebApiData();
            webApiCall.OnReceivedData += (s, a) =>
            {
                // A completed reply does nothing. After the third retry, a further incomplete
                // reply is dropped with no logging.
                if (!a.Completed && retryCount < 3)
                {
                    retryCount++;
                    webApiCall.GetWebResponse(new string[]
                        { AppControlBox.URLSetLocalTimeDiff,
                                "POST",
                                "0",
                                "secDif=" + (int)clientServeDifferenceApi.TotalSeconds,
                                "&curUtc=" + (int)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds}, 0, "");
                }
            };
            // curUtc is whole seconds since 1970-01-01, taken from UtcNow and truncated to int.
            // secDif is also truncated, so a gap of 5.9 s is sent as 5.
            webApiCall.GetWebResponse(new string[]
                    { AppControlBox.URLSetLocalTimeDiff,
                                "POST",
                                "0",
                                "secDif=" + (int)clientServeDifferenceApi.TotalSeconds,
                                "&curUtc=" + (int)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds}, 0, "");
        }

        /// <summary>
        /// Sizes the index toolbar labels to the primary screen and loads the saved check states of
        /// the toolbar, indices and status-bar menu items.
        /// </summary>
        private void SetExchangeStatisticsToolBar()
        {
            try
            {
                // The outer catch only sees errors raised while starting the task. Errors in the
                // task body are logged by the inner catch as M1-004T.
                Task.Run(() =>
                {
                    try
                    {
                        // Send runs the delegate on the synchronization context and blocks the
                        // background task until it returns, so every control access below happens
                        // in that context.
                        synchronizationContext.Send((o) =>
                        {
                            workingHeight = Screen.PrimaryScreen.WorkingArea.Height;
                            int resW = Screen.PrimaryScreen.WorkingArea.Width;
                            Font customFont;
                            // Exactly 1024 px gets 8 pt regular; 1025 to 1599 gets 9.5 pt bold;
                            // anything else, including widths under 1024, gets 10.5 pt bold. A
                            // 1366 px screen gets 9.5 pt bold, and an 800 px screen gets 10.5 pt
                            // bold.
                            if (resW == 1024)
                            {
                                customFont = new Font("Tahoma", 8F, FontStyle.Regular);
                            }
                            else if (resW > 1024 && resW < 1600)
                            {
                                customFont = new Font("Tahoma", 9.5F, FontStyle.Bold);
                            }
                            else
                            {
                                customFont = new Font("Tahoma", 10.5F, FontStyle.Bold);
                            }
                            // Only Label children change, and labelPSXIndices is skipped. All
                            // other labels share one Font instance.
                            foreach (var child in this.tlpIndices.Controls.OfType<Label>())
                            {
                                if (!child.Equals(this.labelPSXIndices))
                                {
                                    child.Font = customFont;
                                }
                            }

                            // Each menu item's check state is read from the saved custom
                            // preferences under its own key.
                            this.tsmiToolBar.Checked = AppControlBox.GetCustomPreferences("ToolBar");
                            this.tsmiIndices.Checked = AppControlBox.GetCustomPreferences("Indices");
                            this.tsmiStatusBar.Checked = AppControlBox.GetCustomPreferences("StatusBar");
                        }, null);
                    }
                    catch (Exception ex)
                    {
                        AppControlBox.LogError("M1-004T", ex.ToString());
                    }
                });
            }
            catch (Exception ex)
            {
                AppControlBox.LogError("M1-004", ex.ToString());
            }
        }

        /// <summary>
        /// Builds two independent pipelines, one for the upper-capped list and one for the
        /// lower-locked list. Each has its own web API client, parser and 100 ms UI timer, and each
        /// API's reply handler and parser handler are wired here.
        /// </summary>
        private void SetCapLockTimers()
        {
            try
            {
                tickerUpperCapAPI = new WebApiData(AppControlBox.URLTickerUpperCap);
                tickerUpperCapAPI.OnReceivedData += TickerUpperCapAPI_OnReceivedData;
                tickerUpperCap = new DranevexCapLockTicker();
                tickerUpperCap.OnParsed += TickerUpperCap_OnParsed;

                tickerLowerLockAPI = new WebApiData(AppControlBox.URLTickerLowerLock);
                tickerLowerLockAPI.OnReceivedData += TickerLowerLockAPI_OnReceivedData;
                tickerLowerLock = new DranevexCapLockTicker();
                tickerLowerLock.OnParsed += TickerLowerLock_OnParsed;

                // The timers are created and wired here but not started; Start must be called
                // elsewhere before they tick.
                tmrTickerUpperCap = new System.Windows.Forms.Timer();
                tmrTickerUpperCap.Interval = 100;
                tmrTickerUpperCap.Tick += TmrTickerUpperCap_Tick;

                tmrTickerLowerLock = new System.Windows.Forms.Timer();
                tmrTickerLowerLock.Interval = 100;
                tmrTickerLowerLock.Tick += TmrTickerLowerLock_Tick;
            }
            catch (Exception ex)
            {
                AppControlBox.LogError("M1-005", ex.ToString());
            }
        }

        /// <summary>
        /// Starts idle detection only when the broker code is not "084" and the theme is not KATS;
        /// if either condition fails, no idle handler exists.
        /// </summary>
        private void SetUnattendedModeSetupSettings()
        {
            try
            {
                if (!AppControlBox.BrokerCode.Equals("084") && AppControlBox.ClientApplicationTheme != ApplicationTheme.KATS)
                {
                    /// Setting the IdleTime.
                    applicationIdle = new Winforms.Components.ApplicationIdle();
                    // After 7 hours 30 minutes without input, ApplicationIdle_IdleAsync is raised.
                    applicationIdle.IdleTime = new TimeSpan(7, 30, 0);
                    applicationIdle.IdleAsync += ApplicationIdle_IdleAsync;
                    applicationIdle.Start();
                }
            }
            catch (Exception ex)
            {
                AppControlBox.LogError("M1-006", ex.ToString());
            }
        }

        /// <summary>
        /// Wires the client-code web API to its parser; the fetch and the parsed handling happen in
        /// the two event handlers.
        /// </summary>
        private void SetRefreshClientCodeListSetupData()
        {
            try
            {
                clientCodesAPI = new WebApiData(AppControlBox.URLClientUserCodes);
                clientCodesAPI.OnReceivedData += ClientCodesAPI_OnReceivedData;
                clientCodes = new DranevexClientCode();
                clientCodes.OnParsed += ClientCodes_OnParsed;
            }
            catch (Exception ex)
            {
                AppControlBox.LogError("M1-007", ex.ToString());
            }
        }

        /// <summary>
        /// Puts zero placeholders in every index-toolbar label before real statistics arrive. Highs
        /// and advances are shown green, lows and declines red, and unchanged counts blue.
        /// </summary>
        private void SetInitilizedSettingsIndicesToolBar()
        {
            try
            {
                labelCurrentIndex.Text = "0.00 ( 0.00 0.00% )";
                labelHighIndex.Text = "0.00 ( 0.00 0.00% )";
                labelLowIndex.Text = "0.00 ( 0.00 0.00% )";

                labelAdvance.Text = "0";
                labelDecline.Text = "0";
                labelUnchanged.Text = "0";
                labelVolume.Text = "0.00M";
                labelMarketVolume.Text = "Exch. Vol: 0.00M";
                lblPreviousVolume.Text = "PVol : 0.00M";
                labelHighIndex.ForeColor = AppConstants.GreenValueColor;
                labelAdvance.ForeColor = AppConstants.GreenValueColor;
                labelLowIndex.ForeColor = AppConstants.RedValueColor;
                labelDecline.ForeColor = AppConstants.RedValueColor;
                labelUnchanged.ForeColor = AppConstants.BlueValueColor;
                // Selects the fifth entry. If the combo box has fewer than five items, the
                // out-of-range error is logged as M1-008, after the labels above are already set.
                comboBoxIndices.SelectedIndex = 4;
            }
            catch (Exception ex)
            {
                AppControlBox.LogError("M1-008", ex.ToString());
            }
        }

        /// <summary>
        /// Creates one empty entry for each of the fifteen index keys. UpdatePSXIndices indexes
        /// PSXIndices by these exact keys, so this must run before any update.
        /// </summary>
        private void AddPSXIndices()
        {
            try
            {
                PSXIndices.Add("ACI", new CustomPSXIndices());
                PSXIndices.Add("ALLSHR", new CustomPSXIndices());
                PSXIndices.Add("BKTi", new CustomPSXIndices());
                PSXIndices.Add("JSMFI", new CustomPSXIndices());
                PSXIndices.Add("KMI30", new CustomPSXIndices());
                PSXIndices.Add("KMIALLSHR", new CustomPSXIndices());
                PSXIndices.Add("KSE100", new CustomPSXIndices());
                PSXIndices.Add("KSE30", new CustomPSXIndices());
                PSXIndices.Add("MZNPI", new CustomPSXIndices());
                PSXIndices.Add("NBPPGI", new CustomPSXIndices());
                PSXIndices.Add("NITPGI", new CustomPSXIndices());
                PSXIndices.Add("OGTi", new CustomPSXIndices());
                PSXIndices.Add("PSXDIV20", new CustomPSXIndices());
                PSXIndices.Add("UPP9", new CustomPSXIndices());
                PSXIndices.Add("JSGBKTI", new CustomPSXIndices());
            }
            catch (Exception ex)
            {
                AppControlBox.LogError("M1-009", ex.ToString());
            }
        }

        /// <summary>
        /// Refreshes one index entry from a statistics record, or resets it to zero placeholders
        /// when the record is null. Either way, it then redraws the combo box through
        /// SetComboBoxIndices.
        /// </summary>
        private void UpdatePSXIndices(string keyText, ExchangeStatisticsAPI.ExchangeStatsRecord record)
        {
            try
            {
                if (record != null)
                {
                    // The three strings come from CalculateFormulation with mode 'C', 'H' or 'L';
                    // the current value passes null in place of a high or low.
                    PSXIndices[keyText].CurrentIndex = CalculateFormulation(record.net_change, record.current_index, null, 'C');
                    PSXIndices[keyText].HighIndex = CalculateFormulation(record.net_change, record.current_index, record.high_index, 'H');
                    PSXIndices[keyText].LowIndex = CalculateFormulation(record.net_change, record.current_index, record.low_index, 'L');
                    PSXIndices[keyText].NetChange = record.net_change;
                    // Volume is shown in millions with two decimals. For example, 123,456,789
                    // becomes "123.46M", and 0 becomes "0.00M".
                    double volume = record.volume_traded / 1000000d;
                    PSXIndices[keyText].Volume = volume.ToString("###,###,###,###,##0.00") + "M";
                    toolTip1.SetToolTip(labelVolume, record.volume_traded.ToString("###,###,###,##0"));
                }
                else
                {
                    // These reset values match the startup placeholders, so an index with no
                    // record looks the same as one never loaded.
                    PSXIndices[keyText].CurrentIndex = "0.00 ( 0.00 0.00% )";
                    PSXIndices[keyText].HighIndex = "0.00 ( 0.00 0.00% )";
                    PSXIndices[keyText].LowIndex = "0.00 ( 0.00 0.00% )";
                    PSXIndices[keyText].NetChange = 0;
                    PSXIndices[keyText].Volume = "0.00M";
                }

                // Runs for both branches, so a reset entry is redrawn just like an updated one.
                SetComboBoxIndices(keyText, false);
            }
            catch (Exception ex)
            {
                AppControlBox.LogError("M1-011", ex.ToString());
            }
        }

        /// <summary>
        /// Pushes the latest exchange statistics into the toolbar: saved font, then one update per
        /// index key, then the symbol counts and both volume labels.
        /// </summary>
        private void SetIndicesToolBar()
        {
            try
            {
                foreach (Control control in tlpIndices.Controls)
                {
                    // Runs after any font chosen by SetExchangeStatisticsToolBar, so the saved
                    // font replaces it on every control in the table, labelPSXIndices included.
                    control.Font = AppControlBox.userSavedSettings.FontWindowSettings[0];
                }
                // These fifteen keys match those added in AddPSXIndices. A null record for a key
                // resets that index to zeros rather than skipping it.
                UpdatePSXIndices("ALLSHR", AppControlBox.ESData.ALLSHR);
                UpdatePSXIndices("BKTi", AppControlBox.ESData.BKTi);
                UpdatePSXIndices("KMI30", AppControlBox.ESData.KMI30);
                UpdatePSXIndices("KMIALLSHR", AppControlBox.ESData.KMIALLSHR);
                UpdatePSXIndices("KSE100", AppControlBox.ESData.KSE100);
                UpdatePSXIndices("KSE30", AppControlBox.ESData.KSE30);
                UpdatePSXIndices("OGTi", AppControlBox.ESData.OGTi);
                UpdatePSXIndices("NITPGI", AppControlBox.ESData.NITPGI);
                UpdatePSXIndices("UPP9", AppControlBox.ESData.UPP9);
                UpdatePSXIndices("MZNPI", AppControlBox.ESData.MZNPI);
                UpdatePSXIndices("NBPPGI", AppControlBox.ESData.NBPPGI);
                UpdatePSXIndices("JSMFI", AppControlBox.ESData.JSMFI);
                UpdatePSXIndices("ACI", AppControlBox.ESData.ACI);
                UpdatePSXIndices("PSXDIV20", AppControlBox.ESData.PSXDIV20);
                UpdatePSXIndices("JSGBKTI", AppControlBox.ESData.JSGBKTI);
                UpdateSymbolsInfo(AppControlBox.ESData.adv, AppControlBox.ESData.dec, AppControlBox.ESData.unc);

                // Previous-day volume in millions, for example 2,500,000 giving "PVol: 2.50M".
                SetThreadSafeCall(lblPreviousVolume, "PVol: " + ((double)AppControlBox.ESData.pre_vol / 1000000).ToString("###,###,###,###,##0.00") + "M");
                SetTotalMarketVolume(AppControlBox.ESData.tot_vol);
            }
            catch (Exception ex)
            {
                AppControlBox.LogError("M1-010", ex.ToString());
            }
        }

        public void ClearCancelledOrder(string exchangeOrderId, string houseOrderId, bool isMyOrderMessage = false)
        {
            try
            {
                if (windowOutstandingLogs != null)
                {
                    windowOutstandingLogs.ClearCancelledOrder(exchangeOrderId);
                }
            }
            catch (Exception ex)
            {
                AppControlBox.LogError("M0-010", ex.ToString());
            }
        }

        /// <summary>
        /// If the order's house id is in OrderList_SLO_OHO, its OHO entries are cleared first and
        /// then the order is queued. If windowOutstandingLogs is null, the resulting exception is
        /// caught and logged.
        /// </summary>
        public void AddQueueOrdersOutstandingWindow(OrderFixResponse order, string status)
        {
            try
            {
                // The house id decides both this clear and, in RejectedOrdersHandling, the
                // rejection cleanup, so both paths use the same list.
                if (AppControlBox.OrderList_SLO_OHO.Contains(order.HOUSE_ORDER_ID))
                {
                    windowOutstandingLogs.ClearOHOOrders(order.HOUSE_ORDER_ID);
                }
                windowOutstandingLogs.AddQueueOrders(order, status);
            }
            catch (Exception ex)
            {
                AppControlBox.LogError("AddQueueOrdersOutstandingWindow", ex.ToString());
            }
        }

        /// <summary>
        /// Only orders whose house id is in OrderList_SLO_OHO cause an action; other rejections are
        /// ignored here.
        /// </summary>
        public void RejectedOrdersHandling(string houseOrderID)
        {
            try
            {
                if (AppControlBox.OrderList_SLO_OHO.Contains(houseOrderID))
                {
                    windowOutstandingLogs.ClearOHOOrders(houseOrderID);
                }

            }
            catch (Exception ex)
            {
                AppControlBox.LogError("RejectedOrdersHandling", ex.ToString());
            }
        }

        public void AddChangeOrderOutstandingWindow(OrderFixResponse order)
        {
            try
            {
                windowOutstandingLogs.ChangedOrderImpact(order);
            }
            catch (Exception ex)
            {
                AppControlBox.LogError("AddQueueOrdersOutstandingWindow", ex.ToString());
            }
        }

        /// <summary>
        /// Applies one enabled state to the nine top-level menus and every toolbar button. It then
        /// switches unattended mode, logout and about back on, so the user can still leave the
        /// session while everything else is disabled.
        /// </summary>
        public void SetEnableDisableMenuItems(bool value)
        {
            try
            {
                SetDisbaleAllMenuItems(tsmiFileMenu, value);
                SetDisbaleAllMenuItems(tsmiOrderMenu, value);
                SetDisbaleAllMenuItems(tsmiMonitorMenu, value);
                SetDisbaleAllMenuItems(tsmiNegotiatedDeal, value);
                SetDisbaleAllMenuItems(tsmiInquiryMenu, value);
                SetDisbaleAllMenuItems(tsmiFinancialStatementsMenu, value);
                SetDisbaleAllMenuItems(tsmiServicesMenu, value);
                SetDisbaleAllMenuItems(tsmiTickersMenu, value);
                SetDisbaleAllMenuItems(tsmiHelpMenu, value);

                // These must come after the menu calls above, which would otherwise leave them
                // disabled when value is false.
                tsmiUnattendedMode.Enabled = true;
                tsmiLogout.Enabled = true;
                tsmiAbout.Enabled = true;


                // Only ToolStripButton items change; other toolbar item types keep their current
                // state.
                foreach (var item in tsButtonToolBar.Items.OfType<ToolStripButton>())
                {
                    item.Enabled = value;
                }

                tsbAbout.Enabled = true;
                tsbLogOut.Enabled = true;
            }
            catch (Exception ex)
            {
                AppControlBox.LogError("M0-005", ex.ToString());
            }
        }

        /// <summary>
        /// Both show methods pass the cached window field and the form's name to
        /// ShowCloseableFormWindow.
        /// </summary>
        public void ShowPinCodeWindow()
        {
            try
            {
                ShowCloseableFormWindow(windowForgotPinCode, "FrmForgotPinCode");
            }
            catch (Exception ex)
            {
                AppControlBox.LogError("M0-006", ex.ToString());
            }
        }

        public void ShowCashWithdrawalStatement()
        {
            try
            {
                ShowCloseableFormWindow(windowCashWithdrawalStatement, "FrmCashWithdrawalStatement");
            }
            catch (Exception ex)
            {
                AppControlBox.LogError("M0-007", ex.ToString());
            }
        }

        /// <summary>
        /// The index loop checks each slot for null, so a list with empty slots closes the rest
        /// without error.
        /// </summary>
        public void CloseAllWebSocketConnections(bool notReconnect = true)
        {
            try
            {
                // Null slots are skipped. notReconnect defaults to true, so a plain call asks each
                // connection not to reconnect. The quote feed closes with them.
                quoteFeed?.CloseConnection();
                for (int i = 0; i < dynamicSocketConnections.Count; i++)
                {
                    if (dynamicSocketConnections[i] != null)
                    {
                        dynamicSocketConnections[i].CloseConnection(notReconnect);
                    }
                }
            }
            catch (Exception ex)
            {
                AppControlBox.LogError("M0-008", ex.ToString());
            }
        }

        /// <summary>
        /// A new WebApiData is created for each call and not kept afterwards.
        /// </summary>
        public void GracefullyLogout()
        {
            try
            {
                WebApiData webApiCall = new WebApiData();
                webApiCall.GracefullyLogout();
            }
            catch (Exception ex)
            {
                AppControlBox.LogError("M0-009", ex.ToString());
            }
        }

        /// <summary>
        /// Replaces the workspace with the logout summary. It hides the toolbars and trailer panel,
        /// closes all secondary forms and shows the summary as a modal dialog.
        /// </summary>
        public void ShowLogoutSummaryWindow(string messageText = "")
        {
            try
            {
                // The lock makes other threads wait while one caller checks for and builds the
                // window. The same thread can re-enter the lock, so the IsFormOpened check is what
                // stops a second window from a nested call.
                lock (lockLogoutSummaryWindow)
                {
                    if (!IsFormOpened(windowLogout))
                    {
                        tsButtonToolBar.Visible = false;
                        tlpIndices.Visible = false;
                        pnlTrailer.Hide();
                        string[] excludedForms = { "FrmLoginForm", "MAINFORM" };
                        // Forms are closed from the last index down, because each Close removes
                        // the form from OpenForms and shifts the later indices. The login form and
                        // main form, matched by Name, stay open.
                        for (int i = Application.OpenForms.Count - 1; i >= 0; i--)
                        {
                            if (!excludedForms.Contains(Application.OpenForms[i].Name))
                            {
                                Application.OpenForms[i].Close();
                            }
                        }

                        // Captures the connect time plus the current text of the server-time and
                        // elapsed-time status labels for the summary. ShowDialog then blocks, with
                        // the lock held, until the user closes it.
                        windowLogout = new FrmLogoutWindow(AppControlBox.CurrentServerDate, tslCurrentServerTime.Text, tslElapsedTime.Text, messageText);
                        windowLogout.StartPosition = FormStartPosition.CenterScreen;
                        windowLogout.ShowDialog(this);
                        windowLogout.BringToFront();

                    }
                }
            }
            catch (Exception ex)
            {
                AppControlBox.LogError("M0-010", ex.ToString());
            }
        }

        /// <summary>
        /// Reapplies font settings to the three ticker windows, skipping any that is null or
        /// already disposed.
        /// </summary>
        public void SetTickersFont()
        {
            try
            {
                if (windowTickersLowerLocked != null && !windowTickersLowerLocked.IsDisposed)
                {
                    windowTickersLowerLocked.SetFontSettings();
                }
                if (windowTickersUpperCapped != null && !windowTickersUpperCapped.IsDisposed)
                {
                    windowTickersUpperCapped.SetFontSettings();
                }
                if (windowTickersTopMovers != null && !windowTickersTopMovers.IsDisposed)
                {
                    windowTickersTopMovers.SetFontSettings();
                }
            }
            catch (Exception ex)
            {
                AppControlBox.LogError("M0-011", ex.ToString());
            }
        }

        /// <summary>
        /// Passes the new key to every non-null socket connection. quoteFeed is not part of this
        /// loop, unlike in CloseAllWebSocketConnections.
        /// </summary>
        public void UpdateWebSocketConnectionHostURL(string secHashKey)
        {
            try
            {
                for (int i = 0; i < dynamicSocketConnections.Count; i++)
                {
                    if (dynamicSocketConnections[i] != null)
                    {
                        dynamicSocketConnections[i].UpdateHostURL(secHashKey);
                    }
                }
            }
            catch (Exception ex)
            {
                AppControlBox.LogError("M0-012", ex.ToString());
            }
        }

        /// <summary>
        /// The preference is saved before the switch, so a value other than "Top" or "Bottom" is
        /// still stored while the dock stays as it was.
        /// </summary>
        public void SetPSXIndicesToolBarPosition(string dockStyle)
        {
            try
            {
                AppControlBox.CustomPreferences["PsxToolBarPosition"] = dockStyle;
                switch (dockStyle)
                {
                    case "Top":
                        tlpIndices.Dock = DockStyle.Top;
                        break;
                    case "Bottom":
                        tlpIndices.Dock = DockStyle.Bottom;
                        break;
                }
            }
            catch (Exception ex)
            {
                AppControlBox.LogError("M0-013", ex.ToString());
            }
        }

        /// <summary>
        /// Returns the market-watch row for the market and symbol. It returns null when the
        /// market-watch window is not open or the lookup throws.
        /// </summary>
        public DataGridViewRow GetExistingSymbolData(string marketCode, string symbolCode)
        {
            try
            {
                if (IsFormOpened(windowMarketWatch))
                {
                    return windowMarketWatch.GetDataGridViewRowDataFromActiveGridView(marketCode, symbolCode);
                }
            }
            catch (Exception ex)
            {
                AppControlBox.LogError("M0-014", ex.ToString());
            }
            return null;
        }

        /// <summary>
        /// The three methods below each forward to their window only when that window field is
        /// non-null, and all three log under the same code M0-015.
        /// </summary>
        public void ClearNDMCancelledOrder(string exchangeOrderId)
        {
            try
            {
                if (NDMOutStandingLogsWindow != null)
                {
                    NDMOutStandingLogsWindow.ClearCancelledOrder(exchangeOrderId);
                }
            }
            catch (Exception ex)
            {
                AppControlBox.LogError("M0-015", ex.ToString());
            }
        }

        /// <summary>
        /// The order is handed to the outstanding-logs window whole; nothing is filtered here.
        /// </summary>
        public void AddNDMOrder(OrderFixResponse data)
        {
            try
            {
                if (NDMOutStandingLogsWindow != null)
                {
                    NDMOutStandingLogsWindow.AddOrder(data);
                }
            }
            catch (Exception ex)
            {
                AppControlBox.LogError("M0-015", ex.ToString());
            }
        }

        /// <summary>
        /// The operation mode, passed unchanged, tells the open-requests window whether to add or
        /// remove the data.
        /// </summary>
        public void AddRemoveNDMOpenRequests(OperationMode operationMode, OrderFixResponse data)
        {
            try
            {
                if (NDMOpenRequestsWindow != null)
                {
                    NDMOpenRequestsWindow.AddRemoveData(operationMode, data);
                }
            }
            catch (Exception ex)
            {
                AppControlBox.LogError("M0-015", ex.ToString());
            }
        }
    }
}
