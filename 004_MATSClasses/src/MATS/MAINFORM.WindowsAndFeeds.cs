/*
 * Runs the main window's child windows and live market feeds. It builds the fixed MDI children,
 * lays them out over the free screen area and opens other windows on demand at saved or default
 * positions. It also pushes exchange statistics and market-depth data into the index labels and
 * open windows. Statistics are marshalled onto the UI thread and formatted per index into
 * PSXIndices, and the labels refresh only for the index selected in comboBoxIndices. Window bounds
 * go through AppControlBox's form settings: computed layouts and default placements are stored
 * there and read back when a window is shown again. Most methods catch their own exceptions and
 * log them under a short code instead of propagating them.
 */
using System;
using System.Collections.Concurrent;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows.Forms;
using TalvoFen.Classes;
using TalvoFen.Settings;
using TalvoFen.Parser;
using MATS.Classes;
using MATS.Forms;
using Newtonsoft.Json.Linq;
using MATS.Properties;

namespace MATS
{
    public partial class MAINFORM : Form
    {
        /// <summary>
        /// Formats an index reading as "value ( change pct% )", with thousands separators and two
        /// decimals. Mode 'C' describes the current index against the previous close. Any other
        /// mode describes highLowIndex against the previous close, so the 'H' and 'L' callers
        /// differ only in which extreme they pass. Both branches rebuild the previous close as
        /// currentIndex - netChange.
        /// </summary>
        string CalculateFormulation(double? netChange, double? currentIndex, double? highLowIndex, char mode)
        {
            try
            {
                string netChangePerc = string.Empty;
                if (mode.Equals('C'))
                {
                    // Casting a null difference to double throws, which lands in the catch and
                    // yields the zero string. Example: current 1000 with net change 20 gives
                    // previous 980 and 20*100/980 = 2.04, so the text is "1,000.00 ( 20.00 2.04%
                    // )".
                    double prevIndex = (double)(currentIndex - netChange);
                    netChangePerc = currentIndex.Value.ToString("###,###,###,###,##0.00") + " ( " + netChange.Value.ToString("###,###,###,###,##0.00") + " ";
                    // A zero previous index would mean dividing by zero, so the percentage is
                    // written as 0.00% instead.
                    if (prevIndex == 0)
                    {
                        netChangePerc += "0.00% )";
                    }
                    else
                    {
                        netChangePerc += Math.Round((double)(netChange * 100) / prevIndex, 2).ToString("###,###,###,###,##0.00") + "% )";
                    }
                    return netChangePerc;
                }
                else
                {
                    // Here the change and percentage are measured from the previous close, not
                    // from the current index. Example: high 1010, current 1000 and net change 20
                    // give previous 980, difference 30 and 30/980*100 = 3.06, so the text is
                    // "1,010.00 ( 30.00 3.06% )". A null highLowIndex makes .Value throw, which
                    // returns the zero string.
                    double? previousPrice = currentIndex - netChange;
                    double? previousComp = highLowIndex - previousPrice;
                    return highLowIndex.Value.ToString("###,###,###,###,##0.00") + " ( " + previousComp.Value.ToString("###,###,###,###,##0.00") + " " + Math.Round((double)(previousComp / previousPrice) * 100, 2).ToString("###,###,###,###,##0.00") + "% )";
                }
            }
            catch (Exception error)
            {
                // Any failure, null inputs included, returns a fixed all-zero text with the same
                // shape as a normal result.
                return "0.00 ( 0.00 0.00% )";
            }
        }

        #region Delegates
        /// <summary>
        /// Refreshes the labels only when keyText is the index now selected in comboBoxIndices, so
        /// updates for other indices change the stored data but not the screen. When
        /// syncContextRequired is true, the check and update run at once on the calling thread.
        /// UpdatePSXIndices relies on this because it already runs inside Invoke. When it is false,
        /// the work is posted asynchronously through synchronizationContext and the method returns
        /// before the labels change.
        /// </summary>
        void SetComboBoxIndices(string keyText, bool syncContextRequired)
        {
            try
            {
                if (syncContextRequired)
                {
                    if (comboBoxIndices.Text.Equals(keyText))
                    {
                        UpdateIndicesGUI(keyText);
                    }
                }
                else
                {
                    synchronizationContext.Post(_ =>
                    {
                        if (comboBoxIndices.Text.Equals(keyText))
                        {
                            UpdateIndicesGUI(keyText);
                        }
                    }, null);
                }
            }
            catch (Exception exc)
            {
                AppControlBox.LogError("M1-012", exc.ToString());
            }
        }

        /// <summary>
        /// Copies the preformatted strings stored in PSXIndices for keyText into the header labels
        /// and ignores keys not in the dictionary. The current-index colour follows the sign of
        /// NetChange: red below zero, green above and blue at exactly zero.
        /// </summary>
        void UpdateIndicesGUI(string keyText)
        {
            try
            {
                if (PSXIndices.ContainsKey(keyText))
                {
                    Color fontColor;
                    if (PSXIndices[keyText].NetChange < 0)
                    {
                        fontColor = AppConstants.RedValueColor;
                    }
                    else if (PSXIndices[keyText].NetChange > 0)
                    {
                        fontColor = AppConstants.GreenValueColor;
                    }
                    else
                    {
                        fontColor = AppConstants.BlueValueColor;
                    }

                    labelCurrentIndex.ForeColor = fontColor;
                    labelCurrentIndex.Text = PSXIndices[keyText].CurrentIndex;
                    labelHighIndex.Text = "High " + PSXIndices[keyText].HighIndex;
                    labelLowIndex.Text = "Low " + PSXIndices[keyText].LowIndex;
                    labelVolume.Text = "Vol: " + PSXIndices[keyText].Volume;
                    // Regular volume always comes from the ALLSHR entry, whatever index is shown.
                    // If that key is missing, the lookup throws after the other labels are already
                    // set, and the error is logged.
                    lblRegVolume.Text = "Reg Vol: " + PSXIndices["ALLSHR"].Volume;
                }
            }
            catch (Exception exc)
            {
                AppControlBox.LogError("M1-013", exc.ToString());
            }
        }

        /// <summary>
        /// Each count is written only when it is non-blank, so a blank field in a feed message
        /// leaves the previous value on screen instead of clearing it.
        /// </summary>
        void UpdateSymbolsInfo(string adv, string dec, string unc)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(adv))
                {
                    SetThreadSafeCall(labelAdvance, "Adv: " + adv);
                }

                if (!string.IsNullOrWhiteSpace(dec))
                {
                    SetThreadSafeCall(labelDecline, "Dec: " + dec);
                }

                if (!string.IsNullOrWhiteSpace(unc))
                {
                    SetThreadSafeCall(labelUnchanged, "UnC: " + unc);
                }
            }
            catch (Exception exc)
            {
                AppControlBox.LogError("M1-014", exc.ToString());
            }
        }

        /// <summary>
        /// Off the UI thread, Invoke on the main form blocks the caller until the UI thread has set
        /// the text. On the UI thread the text is set directly.
        /// </summary>
        void SetThreadSafeCall(Label labelControl, string text)
        {
            try
            {
                if (labelControl.InvokeRequired)
                {
                    Invoke((MethodInvoker)delegate
                    {
                        labelControl.Text = text;
                    });
                }
                else
                {
                    labelControl.Text = text;
                }
            }
            catch (Exception exc)
            {
                AppControlBox.LogError("M1-015", exc.ToString());
            }
        }

        void SetTotalMarketVolume(long totVolume)
        {
            try
            {
                // The 1000000.0 literal forces floating-point division, so fractions of a million
                // are kept. Example: 2,500,000 becomes 2.50 and is shown as "Exch. Vol: 2.50M"; 0
                // shows as "0.00M".
                double millions = totVolume / 1000000.0;
                SetThreadSafeCall(labelMarketVolume, "Exch. Vol: " + millions.ToString("###,###,###,###,##0.00") + "M");
            }
            catch (Exception exc)
            {
                AppControlBox.LogError("M1-016", exc.ToString());
            }
        }

        /// <summary>
        /// Creates the message, market watch, cancel-order, change-order and order windows and
        /// makes each an MDI child. The message and market watch windows are registered in
        /// AppControlBox. The market watch must exist before the order window, because FrmOrder
        /// takes it as a constructor argument. Sizing and showing happen later in
        /// ShowCompulsoryWindows.
        /// </summary>
        public void InitializeCompulsoryWindows()
        {
            try 
            {
                messageWindow = new FrmMessageWindow(this);
                AppControlBox.WindowMessageWindow = messageWindow;
                windowMarketWatch = new FrmMarketWatch();
                // HandleCreated is hooked before the window is ever shown, so the handler sees the
                // first handle creation.
                windowMarketWatch.HandleCreated += WindowMarketWatch_HandleCreated;
                AppControlBox.WindowMarketWatch = windowMarketWatch;
                windowMarketWatch.OnMouseDoubleClickRequest += WindowMarketWatch_OnMouseDoubleClick;

                SetDefaultProperties(messageWindow);
                SetDefaultProperties(windowMarketWatch);

                cancelOrderWindow = new FrmCancelOrder();
                SetDefaultProperties(cancelOrderWindow);

                changeOrderWindow = new FrmChangeOrder();
                SetDefaultProperties(changeOrderWindow);

                orderWindow = new FrmOrder(windowMarketWatch);
                SetDefaultProperties(orderWindow);
            }
            catch (Exception exc)
            {
                AppControlBox.LogError("M1-017", exc.ToString());
            }
        }

        /// <summary>
        /// Makes the form an MDI child of this main form and routes every move and resize of it to
        /// LocationSizeChanged.
        /// </summary>
        void SetDefaultProperties(System.Windows.Forms.Form formWindow)
        {
            try
            {
                formWindow.MdiParent = this;
                formWindow.LocationChanged += LocationSizeChanged;
                formWindow.SizeChanged += LocationSizeChanged;
            }
            catch (Exception exc)
            {
                AppControlBox.LogError("M1-018", exc.ToString());
            }
        }

        /// <summary>
        /// Tiles the fixed windows over the height left after the title bar, menu, toolbar, indices
        /// strip and trailer, plus the ticker strip when it is visible. The market watch takes the
        /// left area at 70% of that height, with the message window under it at 30%. The
        /// market-by-order and market-by-price windows share a 388-pixel column on the right, half
        /// the height each.
        /// </summary>
        void ShowCompulsoryWindows()
        {
            try
            {
                int height;
                Rectangle contentRect = RectangleToScreen(ClientRectangle);
                // The gap between the screen top of the client area and the form's Top is the
                // title bar height.
                int titlebarHeight = contentRect.Top - Top;
                int totalMinusTemporaryHeight = titlebarHeight + menuStripMain.Height + tsButtonToolBar.Height + tlpIndices.Height + pnlTrailer.Height;
                if (tlpTickers.Visible)
                {
                    totalMinusTemporaryHeight += tlpTickers.Height;
                }
                // Example: a 1040-pixel working area minus 164 pixels of title bar and strips
                // leaves partitionHeight 876. On a 1920-pixel width, marketWidth is 1920 - 388 -
                // 10 = 1522. The market watch is then 1522x613 and the message window 1522x262,
                // since integer division drops the remainders.
                int partitionHeight = Screen.PrimaryScreen.WorkingArea.Height - totalMinusTemporaryHeight;
                int marketWidth = Screen.PrimaryScreen.WorkingArea.Width - 388 - 10;
                #region MARKET WATCH
                windowMarketWatch.StartPosition = FormStartPosition.Manual;
                windowMarketWatch.Location = new Point(3, 3);
                height = (70 * partitionHeight) / 100;
                windowMarketWatch.Size = new Size(marketWidth, height);
                int heightMarketWatch = height;
                #region MESSAGE WINDOW
                messageWindow.StartPosition = FormStartPosition.Manual;
                messageWindow.Location = new Point(3, 3 + heightMarketWatch + 1);
                height = (30 * partitionHeight) / 100;
                messageWindow.Size = new Size(marketWidth, height);
                #endregion
                #endregion
                #region Market By Order Window
                // A new market-by-order window is built when none exists or the previous one was
                // disposed. Otherwise the existing one is only moved and resized.
                if (marketByOrderWindow == null || marketByOrderWindow.IsDisposed)
                {
                    marketByOrderWindow = new FrmMBO();
                    AppControlBox.WindowMarketByOrder = marketByOrderWindow;
                    SetDefaultProperties(marketByOrderWindow);
                    marketByOrderWindow.StartPosition = FormStartPosition.Manual;
                    marketByOrderWindow.Location = new Point(3 + marketWidth + 1, 3);
                    height = partitionHeight / 2;
                    marketByOrderWindow.Size = new Size(388, height);
                    // Removing each handler before adding it keeps exactly one subscription. On a
                    // freshly created window the removal does nothing.
                    marketByOrderWindow.FormClosing -= MarketByOrderWindow_FormClosing;
                    marketByOrderWindow.FormClosing += MarketByOrderWindow_FormClosing;
                    marketByOrderWindow.OnRequest -= MarketByOrderWindow_OnRequest;
                    marketByOrderWindow.OnRequest += MarketByOrderWindow_OnRequest;
                }
                else
                {
                    marketByOrderWindow.Location = new Point(3 + marketWidth + 1, 3);
                    height = partitionHeight / 2;
                    marketByOrderWindow.Size = new Size(388, height);
                }
                #endregion
                #region Market By Price Window
                // The market-by-price window is built only when the field is null; an existing
                // instance is repositioned. Its Y position is computed before height is
                // reassigned, so it uses the market-by-order height and sits one pixel below that
                // window. With partitionHeight 876 that is 3 + 438 + 1 = 442.
                if (marketByPriceWindow == null)
                {
                    marketByPriceWindow = new FrmMBP();
                    AppControlBox.WindowMarketByPrice = marketByPriceWindow;
                    SetDefaultProperties(marketByPriceWindow);
                    marketByPriceWindow.StartPosition = FormStartPosition.Manual;
                    marketByPriceWindow.Location = new Point(3 + marketWidth + 1, 3 + height + 1);
                    height = partitionHeight / 2;
                    marketByPriceWindow.Size = new Size(388, height);
                    marketByPriceWindow.FormClosing -= MarketByPriceWindow_FormClosing;
                    marketByPriceWindow.FormClosing += MarketByPriceWindow_FormClosing;
                    marketByPriceWindow.OnRequest -= MarketByPriceWindow_OnRequest;
                    marketByPriceWindow.OnRequest += MarketByPriceWindow_OnRequest;
                }
                else
                {
                    marketByPriceWindow.Location = new Point(3 + marketWidth + 1, 3 + height + 1);
                    height = partitionHeight / 2;
                    marketByPriceWindow.Size = new Size(388, height);
                }
                #endregion

                // Stores each fixed window's computed bounds under its Name, so later reads of the
                // form settings can restore these positions.
                AppControlBox.SetFormWindowSettings(windowMarketWatch.Name, new FormProperties() { Location = windowMarketWatch.Location, FormSize = windowMarketWatch.Size });
                AppControlBox.SetFormWindowSettings(messageWindow.Name, new FormProperties() { Location = messageWindow.Location, FormSize = messageWindow.Size });
                AppControlBox.SetFormWindowSettings(marketByOrderWindow.Name, new FormProperties() { Location = marketByOrderWindow.Location, FormSize = marketByOrderWindow.Size });
                AppControlBox.SetFormWindowSettings(marketByPriceWindow.Name, new FormProperties() { Location = marketByPriceWindow.Location, FormSize = marketByPriceWindow.Size });
                // The market watch is shown last, after the other three. Only then is the message
                // window scrolled to its newest row and focus given to the market watch.
                ActivateOrShowWindow(messageWindow);
                ActivateOrShowWindow(marketByOrderWindow);
                ActivateOrShowWindow(marketByPriceWindow);
                ShowMarketWatch();
                messageWindow.SetScrollToLastRow();
                windowMarketWatch.SetActiveControl();
            }
            catch (Exception exc)
            {
                AppControlBox.LogError("M1-019", exc.ToString());
            }
        }

        /// <summary>
        /// Open windows are only brought to the front. Closed or never-shown ones are shown without
        /// touching their position.
        /// </summary>
        void ActivateOrShowWindow(System.Windows.Forms.Form formWindow)
        {
            if (IsFormOpened(formWindow))
            {
                formWindow.Activate();
            }
            else
            {
                formWindow.Show();
            }
        }

        /// <summary>
        /// An open market watch is just activated. Otherwise its saved bounds are restored, or,
        /// when none are saved, it goes to the default position, which is then saved too.
        /// SetProfileOneAsActiveWindow runs before Show, and Invalidate(true) then repaints the
        /// window with all its child controls.
        /// </summary>
        void ShowMarketWatch()
        {
            try
            {
                if (IsFormOpened(windowMarketWatch))
                {
                    windowMarketWatch.Activate();
                }
                else
                {
                    FormProperties frmProps = AppControlBox.GetFormWindowSettings("FrmMarketWatch");
                    if (frmProps == null)
                    {
                        SetDefaultLocation(windowMarketWatch, "FrmMarketWatch");
                    }
                    else
                    {
                        windowMarketWatch.StartPosition = FormStartPosition.Manual;
                        windowMarketWatch.Location = frmProps.Location;
                        windowMarketWatch.Size = frmProps.FormSize;
                    }
                    windowMarketWatch.SetProfileOneAsActiveWindow();
                    windowMarketWatch.Show();
                    windowMarketWatch.Invalidate(true);
                }
            }
            catch (Exception exc)
            {
                AppControlBox.LogError("M1-020", exc.ToString());
            }
        }

        /// <summary>
        /// Only the activity-log and trade-log windows get focus handling; any other form passes
        /// through untouched. isReset reaches only the trade-log window.
        /// </summary>
        void SetFocusALTL(Form formWindow, bool isReset)
        {
            if (formWindow == windowActivityLogs)
            {
                windowActivityLogs.SetClientCodeFocus();
            }
            else if (formWindow == windowTradeLogs)
            {
                windowTradeLogs.SetClientCodeFocus(isReset);
            }
        }

        /// <summary>
        /// Reuses the instance passed in instead of creating one. If it is open it is activated;
        /// otherwise its saved or default bounds are applied before Show. The focus helper gets
        /// isReset false when the window was already open and true when it is being shown again.
        /// </summary>
        void ShowNonCloseableFormWindow(System.Windows.Forms.Form formWindow, string formName)
        {
            try
            {
                if (IsFormOpened(formWindow))
                {
                    formWindow.Activate();
                    SetFocusALTL(formWindow, false);
                }
                else
                {
                    FormProperties frmProps = AppControlBox.GetFormWindowSettings(formName);
                    if (frmProps == null)
                    {
                        SetDefaultLocation(formWindow, formName);
                    }
                    else
                    {
                        formWindow.StartPosition = FormStartPosition.Manual;
                        formWindow.Location = frmProps.Location;
                        formWindow.Size = frmProps.FormSize;
                    }
                    formWindow.Show();
                    formWindow.Invalidate(true);
                    SetFocusALTL(formWindow, true);
                }
            }
            catch (Exception exc)
            {
                AppControlBox.LogError("M1-020", exc.ToString());
            }
        }

        /// <summary>
        /// Each call builds a fresh WebApiData for the previous-statistics URL, replaces
        /// previousESAPI and starts the request. The response arrives later through
        /// PreviousESAPI_OnReceivedData instead of being returned here.
        /// </summary>
        void GetPreviousIndices()
        {
            try
            {
                previousESAPI = new WebApiData(AppControlBox.URLExchangeStatisticsPrevious);
                previousESAPI.OnReceivedData += PreviousESAPI_OnReceivedData;
                previousESAPI.GetPublicAPIData();
            }
            catch (Exception exc)
            {
                AppControlBox.LogError("GetPreviousIndices", exc.ToString());
            }
        }

        /// <summary>
        /// Opens the window by clicking the market watch's menu item, so it takes the same path as
        /// a user choosing that menu entry.
        /// </summary>
        void ShowMarketByOrderWindow()
        {
            try
            {
                windowMarketWatch.tsmiMBO.PerformClick();
            }
            catch (Exception exc)
            {
                AppControlBox.LogError("M1-021", exc.ToString());
            }
        }

        /// <summary>
        /// Same approach as the market-by-order case, through the market watch's MBP menu item.
        /// </summary>
        void ShowMarketByPriceWindow()
        {
            try
            {
                windowMarketWatch.tsmiMBP.PerformClick();
            }
            catch (Exception exc)
            {
                AppControlBox.LogError("M1-022", exc.ToString());
            }
        }

        /// <summary>
        /// Reads the dgvcScrip cell of the market watch's current row. With no current row or a
        /// null cell the call throws, the error is logged and an empty string is returned, so
        /// callers must accept an empty symbol code.
        /// </summary>
        string GetCurrentSymbolCode()
        {
            string symbolCode = string.Empty;
            try
            {
                symbolCode = windowMarketWatch.GetCurrentDataGridViewRow().Cells["dgvcScrip"].Value.ToString();
            }
            catch (Exception exc)
            {
                AppControlBox.LogError("GetCurrentSymbolCode", exc.ToString());
            }
            return symbolCode;
        }

        /// <summary>
        /// If the passed window is still open, it is activated. Otherwise the switch builds a new
        /// form for formName and stores it both in its own field and in the local formWindow.
        /// FrmTradeLogs, FrmActivityLogs and names without a case keep the instance passed in. The
        /// result then becomes an MDI child and gets saved or default bounds before Show.
        /// </summary>
        void ShowCloseableFormWindow(System.Windows.Forms.Form formWindow, string formName)
        {
            try
            {
                if (IsFormOpened(formWindow))
                {
                    if (formName.Equals("FrmSymbolWisePosition"))
                    {
                        // An open symbol-wise position window is retargeted to the symbol now
                        // selected in the market watch before it is activated.
                        windowSymbolWisePosition.SetSymbolCode(GetCurrentSymbolCode());
                    }
                    formWindow.Activate();
                }
                else
                {
                    switch (formName)
                    {
                        case "FrmPreferences": formWindow = windowPreferences = new FrmPreferences(); break;
                        case "FrmChangePassword": formWindow = windowChangePassword = new FrmChangePassword(null); break;
                        case "FrmChangePinCode":
                            bool isFirstChange = false;
                            // isFirstChange is true only when AppControlBox.PromptID is "2" or
                            // "4"; any other value, null included, leaves it false.
                            switch (AppControlBox.PromptID)
                            {
                                case "2":
                                case "4":
                                    isFirstChange = true;
                                    break;
                            }
                            formWindow = windowChangePinCode = new FrmChangePinCode(isFirstChange);
                            break;
                        case "FrmForgotPinCode": formWindow = windowForgotPinCode = new FrmForgotPinCode(); break;
                        case "FrmNDMOpenRequests": formWindow = NDMOpenRequestsWindow = new FrmNDMOpenRequests(); break;
                        case "FrmSymbolBrowse": formWindow = windowSymbolBrowse = new FrmSymbolBrowse(); break;
                        case "FrmSectorPerformance": formWindow = windowSectorPerformance = new FrmSectorPerformance(); break;
                        case "FrmTopPerformers": formWindow = windowTopPerformers = new FrmTopPerformers(); break;
                        case "FrmExchangeStatistics": formWindow = windowExchangeStatistics = new FrmExchangeStatistics(); break;
                        case "FrmNetPosition": formWindow = windowNetPosition = new FrmNetPosition(); break;
                        case "FrmWaterFallTicker": formWindow = windowWaterFallTicker = new FrmWaterFallTicker(); break;
                        case "FrmDetailedQuote": formWindow = windowDetailedQuote = new FrmDetailedQuote(); break;
                        case "FrmClientAccountList": formWindow = windowClientAccountList = new FrmClientAccountList(); break;
                        case "FrmSymbolWisePosition": formWindow = windowSymbolWisePosition = new FrmSymbolWisePosition();
                            windowSymbolWisePosition.SetSymbolCode(GetCurrentSymbolCode());
                            break;
                        case "FrmNetAssetValue": formWindow = windowNetAssetValue = new FrmNetAssetValue(); break;
                        case "FrmTradeLogs":
                            break;
                        case "FrmActivityLogs":
                            break;
                        case "FrmPriceSummary": formWindow = windowPriceSummary = new FrmPriceSummary(); break;
                        case "FrmGainersLosers": formWindow = windowGainersLosers = new FrmGainersLosers(); break;
                        case "FrmSquareUpSymbols": formWindow = windowSquareUpSymbols = new FrmSquareUpSymbols(); break;
                        // The statement and report windows receive the stored server date-time
                        // value at construction.
                        case "FrmAccountStatement": formWindow = windowAccountStatement = new FrmAccountStatement(dtServerDateTime); break;
                        case "FrmTransactionStatement": formWindow = windowTransactionStatement = new FrmTransactionStatement(dtServerDateTime); break;
                        case "FrmCashWithdrawalStatement": formWindow = windowCashWithdrawalStatement = new FrmCashWithdrawalStatement(dtServerDateTime); break;
                        case "FrmReports": formWindow = windowReports = new FrmReports(dtServerDateTime); break;
                        case "FrmAnnualStatements": formWindow = windowAnnualStatements = new FrmAnnualStatements(); break;
                        case "FrmQuarterlyStatements": formWindow = windowQuarterlyStatements = new FrmQuarterlyStatements(); break;
                        case "FrmCashWithdrawalRequest": formWindow = windowCashWithDrawalRequest = new FrmCashWithdrawalRequest(); break;
                        case "FrmShortcutKeys": formWindow = windowShortcutKeys = new FrmShortcutKeys(); break;
                        case "FrmAutoCancelOrders": formWindow = windowAutoCancelOrders = new FrmAutoCancelOrders(); break;
                    }
                    SetDefaultProperties(formWindow);
                    FormProperties frmProps = AppControlBox.GetFormWindowSettings(formName);
                    if (frmProps == null)
                    {
                        SetDefaultLocation(formWindow, formName);
                    }
                    else
                    {
                        formWindow.StartPosition = FormStartPosition.Manual;
                        formWindow.Location = frmProps.Location;
                        formWindow.Size = frmProps.FormSize;
                    }
                    formWindow.Show();
                }
            }
            catch (Exception exc)
            {
                AppControlBox.LogError("M1-024", exc.ToString());
            }
        }

        /// <summary>
        /// Compares by reference against Application.OpenForms. It returns false for a form that
        /// was never shown, has been closed, or is a different instance of the same type. If
        /// enumeration throws, the error is logged and false is returned.
        /// </summary>
        bool IsFormOpened(System.Windows.Forms.Form form)
        {
            bool isFormOpen = false;
            try
            {
                FormCollection fc = Application.OpenForms;
                foreach (System.Windows.Forms.Form currentForm in fc)
                {
                    if (currentForm == form)
                    {
                        isFormOpen = true;
                        break;
                    }
                }
            }
            catch (Exception exc)
            {
                AppControlBox.LogError("M1-025", exc.ToString());
            }
            return isFormOpen;
        }

        /// <summary>
        /// Places the form at a fixed (40, 70) and records that point with the form's current size.
        /// The next open then finds saved settings and restores the same bounds.
        /// </summary>
        void SetDefaultLocation(System.Windows.Forms.Form formWindow, string formName)
        {
            try
            {
                formWindow.StartPosition = FormStartPosition.Manual;
                Point point = new Point(40, 70);
                formWindow.Location = point;
                AppControlBox.SetFormWindowSettings(formName, new FormProperties() { Location = point, FormSize = formWindow.Size });
            }
            catch (Exception exc)
            {
                AppControlBox.LogError("M1-026", exc.ToString());
            }
        }
        #endregion
        #region Methods
        /// <summary>
        /// Asks each existing market-depth window to subscribe its own feed; windows not yet
        /// created are skipped.
        /// </summary>
        void GetMarketDepthSymbols()
        {
            try
            {
                if (marketByOrderWindow != null)
                {
                    marketByOrderWindow.SubscribeMarketByOrderFeed();
                }
                if (marketByPriceWindow != null)
                {
                    marketByPriceWindow.SubscribeMarketByPriceFeed();
                }
            }
            catch (Exception exc)
            {
                AppControlBox.LogError("M1-028", exc.ToString());
            }
        }

        /// <summary>
        /// Runs the whole update synchronously on the UI thread via Invoke, so the feed thread
        /// waits until the refresh is done. Each listed index is formatted into PSXIndices, then
        /// the advance, decline and unchanged counts are set. The summary and statistics windows
        /// receive the same object, and the intraday graph is told to reload its data. The inner
        /// catch logs failures in the UI work; the outer one catches Invoke itself failing, for
        /// example when the form has no window handle.
        /// </summary>
        void ProcessExchangeStatisticsFeed(ExchangeStatistics es)
        {
            try
            {
                Invoke((MethodInvoker)delegate
                {
                    try
                    {
                        UpdatePSXIndices("ALLSHR", es.ALLSHR);
                        UpdatePSXIndices("BKTi", es.BKTi);
                        UpdatePSXIndices("KMI30", es.KMI30);
                        UpdatePSXIndices("KMIALLSHR", es.KMIALLSHR);
                        UpdatePSXIndices("KSE100", es.KSE100);
                        UpdatePSXIndices("KSE30", es.KSE30);
                        UpdatePSXIndices("OGTi", es.OGTi);
                        UpdatePSXIndices("NITPGI", es.NITPGI);
                        UpdatePSXIndices("UPP9", es.UPP9);
                        UpdatePSXIndices("MZNPI", es.MZNPI);
                        UpdatePSXIndices("NBPPGI", es.NBPPGI);
                        UpdatePSXIndices("JSMFI", es.JSMFI);
                        UpdatePSXIndices("ACI", es.ACI);
                        UpdatePSXIndices("PSXDIV20", es.PSXDIV20);
                        UpdatePSXIndices("JSGBKTI", es.JSGBKTI);
                        UpdateSymbolsInfo(es.adv, es.dec, es.unc);
                        //Indices Summary window opened
                        if (windowIndicesSummary != null)
                        {
                            windowIndicesSummary.SetCurrentIndices(es);
                        }
                        //Exchange Statistics window opened
                        if (windowExchangeStatistics != null && !windowExchangeStatistics.IsDisposed)
                        {
                            windowExchangeStatistics.SetCurrentIndices(es, false);
                        }
                        //Intra Day graph window opened
                        if (windowIndexGraph != null && !windowIndexGraph.IsDisposed)
                        {
                            windowIndexGraph.GetData();
                        }
                    }
                    catch (Exception ex)
                    {
                        AppControlBox.LogError("M1-029T", ex.ToString());
                    }
                });
            }
            catch (Exception exc)
            {
                AppControlBox.LogError("M1-029", exc.ToString());
            }
        }

        /// <summary>
        /// Null records and keys absent from PSXIndices are skipped, so only indices already
        /// present in the dictionary are tracked. NetChange is stored before the label refresh
        /// because UpdateIndicesGUI picks the colour from it.
        /// </summary>
        void UpdatePSXIndices(string keyText, ExchangeStatistics.ExchangeStatsRecord es)
        {
            try
            {
                if (es != null)
                {
                    if (PSXIndices.ContainsKey(keyText))
                    {
                        PSXIndices[keyText].CurrentIndex = CalculateFormulation(es.net_change, es.current_index, null, 'C');
                        PSXIndices[keyText].HighIndex = CalculateFormulation(es.net_change, es.current_index, es.high_index, 'H');
                        PSXIndices[keyText].LowIndex = CalculateFormulation(es.net_change, es.current_index, es.low_index, 'L');
                        PSXIndices[keyText].NetChange = es.net_change;
                        // Example: a traded volume of 123,456,789 becomes 123.46 and is stored as
                        // "123.46M".
                        double mils = es.volume_traded / 1000000.0;
                        PSXIndices[keyText].Volume = mils.ToString("###,###,###,###,##0.00") + "M";
                        // Passing true refreshes the labels directly. That is valid here because
                        // this runs inside the Invoke in ProcessExchangeStatisticsFeed.
                        SetComboBoxIndices(keyText, true);
                    }
                }
            }
            catch (Exception exc)
            {
                AppControlBox.LogError("M1-030", exc.ToString());
            }
        }

        void MarketByPriceFeedHandler(string receivedData)
        {
            try
            {
                Task.Run(() =>
                {
                    try
                    {
                        if (marketByPriceWindow != null)
                        {
                        }
                    }
                    catch (Exception exc)
                    {
                        AppControlBox.LogError("M1-031T", exc.ToString());
                    }
                });
            }
            catch (Exception exc)
            {
                AppControlBox.LogError("M1-031", exc.ToString());
            }
        }
        /// <summary>
        /// Forwards an already parsed market-by-price message to the depth window on the thread
        /// that raised it; any marshalling to the UI thread is left to SetMBPData. When the window
        /// does not exist, the message is dropped.
        /// </summary>
        void MarketByPriceFeedHandler(MarketByPrice receivedData)
        {
            try
            {
                if (marketByPriceWindow != null)
                {
                    marketByPriceWindow.SetMBPData(receivedData);
                }
            }
            catch (Exception exc)
            {
                AppControlBox.LogError("M1-031", exc.ToString());
            }
        }

        void MarketByOrderFeedHandler(string receivedData)
        {
            try
            {
                Task.Run(() =>
                {
                    try
                    {
                        if (marketByOrderWindow != null)
                        {
                        }
                    }
                    catch (Exception exc)
                    {
                        AppControlBox.LogError("M1-032T", exc.ToString());
                    }
                });
            }
            catch (Exception exc)
            {
                AppControlBox.LogError("M1-032", exc.ToString());
            }
        }
        /// <summary>
        /// Same routing as the market-by-price overload, for market-by-order messages and
        /// SetMBOData.
        /// </summary>
        void MarketByOrderFeedHandler(MarketByOrder receivedData)
        {
            try
            {
                if (marketByOrderWindow != null)
                {
                    marketByOrderWindow.SetMBOData(receivedData);
                }
            }
            catch (Exception exc)
            {
                AppControlBox.LogError("M1-032", exc.ToString());
            }
        }

        /// <summary>
        /// Each call replaces the request client and the parser with new instances. The POST
        /// response comes back through ActivityLogsAPI_OnReceivedData, which hands the data to the
        /// current parser.
        /// </summary>
        private void GetActivityLogs()
        {
            try
            {
                activityLogsAPI = new WebApiData();
                // On a new instance the removal is a no-op, and the pair keeps exactly one
                // subscription.
                activityLogsAPI.OnReceivedData -= ActivityLogsAPI_OnReceivedData;
                activityLogsAPI.OnReceivedData += ActivityLogsAPI_OnReceivedData;

                activityLogs = new DranevexActivityLog();
                activityLogs.OnParsed -= ActivityLogs_OnParsed;
                activityLogs.OnParsed += ActivityLogs_OnParsed;

                // Every filter except the order sides is null. String concatenation turns null
                // into an empty string, so these fields go out with empty values such as
                // "account=".
                ActivityInfo activityInfo = new ActivityInfo();
                activityInfo.ClientCode = null;
                activityInfo.HouseOrderSide = "BUY,LBUY,LSELL,SELL,SHORT SELL";
                activityInfo.HouseTerminalNo = null;
                activityInfo.MarketCode = null;
                activityInfo.SymbolCode = null;

                // The first three entries are the URL, the HTTP method and a further setting. The
                // rest are name=value pieces, each after the first starting with '&'.
                activityLogsAPI.GetWebResponse(new string[] { AppControlBox.URLActivityLogs, "POST", "0",
                    "account=" + activityInfo.ClientCode, "&hOrdSides=" + activityInfo.HouseOrderSide,
                    "&hTerminalNo=" + activityInfo.HouseTerminalNo, "&mktType=" + activityInfo.MarketCode,
                    "&symbol=" + activityInfo.SymbolCode }, 0, "");
            }
            catch (Exception exc)
            {
                AppControlBox.LogError("GetActivityLogs", exc.ToString());
            }
        }

        /// <summary>
        /// Task.Run moves parsing off the thread that raised the event, so this handler returns at
        /// once. An incomplete response, an exception while parsing and a failure to start the task
        /// all end in the same "Failed to load Activity Logs." message. Only the two exception
        /// paths are also logged.
        /// </summary>
        private void ActivityLogsAPI_OnReceivedData(object sender, WebApiData.ReceiveMessageEventArgs e)
        {
            try
            {
                Task.Run(() =>
                {
                    try
                    {
                        if (e.Completed)
                        {
                            activityLogs.ParseMessage(e.Data);
                        }
                        else
                        {
                            AppControlBox.WindowMessageWindow.AddActivityMessage("Failed to load Activity Logs.", AppConstants.RMMessageB, AppConstants.RMMessageF, true, false);
                        }
                    }
                    catch (Exception exc)
                    {
                        AppControlBox.WindowMessageWindow.AddActivityMessage("Failed to load Activity Logs.", AppConstants.RMMessageB, AppConstants.RMMessageF, true, false);
                        AppControlBox.LogError("ActivityLogsAPI_OnReceivedData-T", exc.ToString());
                    }
                });
            }
            catch (Exception exc)
            {
                AppControlBox.WindowMessageWindow.AddActivityMessage("Failed to load Activity Logs.", AppConstants.RMMessageB, AppConstants.RMMessageF, true, false);
                AppControlBox.LogError("ActivityLogsAPI_OnReceivedData", exc.ToString());
            }
        }
        #endregion
    }
}
