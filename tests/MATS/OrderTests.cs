/*
 * Drives the main form through order entry, change, cancel, fill and rejection, and checks both
 * the form's grids and the `server` object's recorded state. Each test first calls LoggedIn,
 * because every helper acts on `main` and on the outstanding-log and trade-log windows that
 * LoggedIn waits for. Clicks go to the UI thread through Ui.Run or Ui.Post, and results are polled
 * with Ui.WaitFor, which reads its condition on the UI thread every 50 ms for up to 15 s. Server
 * collections are read under lock(server).
 */
using System.Linq;
using System.Windows.Forms;
using global::MATS;
using global::MATS.Classes;
using global::MATS.Forms;
using Xunit;

namespace Tests.MATS
{
    /// <summary>
    /// Joins the "UI" collection, which is defined with DisableParallelization, so these tests
    /// never run alongside other tests that share the one UI thread and the static AppControlBox
    /// settings.
    /// </summary>
    [Collection("UI")]
    public class OrderTests : StandIn
    {
        /// <summary>
        /// Main form of the latest login; LoggedIn replaces it, and Buy and ChooseOutstandingOrder
        /// act on it.
        /// </summary>
        MAINFORM main;

        /// <summary>
        /// Logs in and waits until the server counts exactly one order link and both log windows
        /// exist, because Outstanding and the trade-log checks read those windows.
        /// </summary>
        MAINFORM LoggedIn()
        {
            main = WaitForMainForm(Login("trader1", "pass123"));
            Ui.WaitFor(() => { lock (server) return server.orderLinks.Count == 1; });
            Ui.WaitFor(() => Ui.Field<FrmOutStandingLogsIM>(main, "windowOutstandingLogs") != null && Ui.Field<FrmTradelogIMD>(main, "windowTradeLogs") != null);
            return main;
        }

        /// <summary>
        /// Single throws if the symbol is missing from the server's list or appears in it twice.
        /// </summary>
        double Last(string symbol)
        {
            lock (server)
                return server.Symbols.Single(s => s.ITEM_SYMBOL == symbol).Last;
        }

        /// <summary>
        /// Buy from the Order menu for the market watch's current symbol (OGDC), from the market
        /// watch: the ticket opens in front of it.
        /// </summary>
        void Buy(string volume, double price)
        {
            Ui.Run(() => { main.windowMarketWatch.Activate(); Ui.Field<ToolStripMenuItem>(main, "tsmiBuyOrder").PerformClick(); });
            FrmOrder order = Ui.Field<FrmOrder>(main, "orderWindow");
            // The ticket must stand in front of the market watch before it is filled in; Stacking
            // gives each window's position among its parent's windows on the X server, bottom
            // first, or -1 when it is not found.
            Ui.WaitFor(() => Ui.Stacking(order) > Ui.Stacking(main.windowMarketWatch));
            // Two decimals in the invariant culture give a dot separator whatever the locale; for
            // example, a last price of 128.4 minus 5 is sent as "123.40".
            Ui.Run(() => Send(order, volume, price.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)));
        }

        /// <summary>Fills the open ticket and sends it; on the UI thread.</summary>
        static void Send(FrmOrder order, string volume, string price)
        {
            Ui.Field<TextBox>(order, "txbVolume").Text = volume;
            Ui.Field<TextBox>(order, "txbPrice").Text = price;
            Ui.Field<Button>(order, "btnSend").PerformClick();
        }

        /// <summary>
        /// Reads through the static AppControlBox window rather than `main`, so callers run it
        /// inside Ui.Run or WaitFor to stay on the UI thread.
        /// </summary>
        DataGridViewRow[] Outstanding()
        {
            return AppControlBox.WindowOutstandingLogs.dgvOutStandingLogs.Rows.Cast<DataGridViewRow>().ToArray();
        }

        bool MessageShown(string text)
        {
            // Matches any message that contains the text, so "Cancelled: H1 OGDC" also matches a
            // longer message.
            return Ui.Field<DataGridView>(AppControlBox.WindowMessageWindow, "dgvMessages").Rows.Cast<DataGridViewRow>().Any(r => ((string)r.Cells["dgvcMessage"].Value).Contains(text));
        }

        void ChooseOutstandingOrder(int row)
        {
            // Invokes the private cell-click handler by reflection with a null sender and a single
            // left click at column 0 of the given row; it must run on the UI thread, so callers
            // put it inside Ui.Run.
            typeof(MAINFORM).GetMethod("DgvOutStandingLogs_CellMouseClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(main, new object[] { null, new DataGridViewCellMouseEventArgs(0, row, 0, 0, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)) });
        }

        /// <summary>
        /// Logs out, logs in a second time, then queues, changes and cancels one order, ending with
        /// no outstanding rows and no open orders on the server.
        /// </summary>
        [Fact]
        public void SocketOrderIsQueuedChangedAndCancelledInTheUsersSecondSession()
        {
            LoggedIn();
            // Post instead of Run: the logout click opens the summary window, and Ui.Run would
            // wait until that window closes.
            Ui.Post(() => Ui.Field<ToolStripMenuItem>(main, "tsmiLogout").PerformClick());
            Ui.WaitFor(() => OpenForm("FrmLogoutWindow") != null);
            Ui.Run(() => OpenForm("FrmLogoutWindow").Dispose());
            // Clears the static main-form reference left by the first session before the second
            // login.
            AppControlBox.WindowMainForm = null;
            LoggedIn();

            // At five below the last price, the order is expected to rest as Queued, which the
            // next wait checks.
            Buy("500", Last("OGDC") - 5);
            Ui.WaitFor(() => Outstanding().Any(r => (string)r.Cells["dgvcScrip"].Value == "OGDC" && (string)r.Cells["dgvcStatus"].Value == "Queued"));

            Ui.Run(() =>
            {
                ChooseOutstandingOrder(0);
                Ui.Field<ToolStripMenuItem>(main, "tsmiChangeOrder").PerformClick();
                FrmChangeOrder change = Ui.Field<FrmChangeOrder>(main, "changeOrderWindow");
                Ui.Field<TextBox>(change, "txbNewPrice").Text = "50.25";
                Ui.Field<TextBox>(change, "txbNewVolume").Text = "400";
                Ui.Field<Button>(change, "btnSend").PerformClick();
            });
            // Waits for the price and the status to change together; the cast assumes the price
            // cell holds a double.
            Ui.WaitFor(() => (double)Outstanding()[0].Cells["dgvcPrice"].Value == 50.25 && (string)Outstanding()[0].Cells["dgvcStatus"].Value == "Changed");

            Ui.Run(() =>
            {
                ChooseOutstandingOrder(0);
                Ui.Field<ToolStripMenuItem>(main, "tsmiCancelOrder").PerformClick();
                FrmCancelOrder cancel = Ui.Field<FrmCancelOrder>(main, "cancelOrderWindow");
                // The cancel ticket shows the changed 400 and 50.25, not the original 500.
                Assert.Equal("H1 OGDC 400 @ 50.25", Ui.Field<Label>(cancel, "lblOrder").Text);
                Ui.Field<Button>(cancel, "btnSend").PerformClick();
            });
            Ui.WaitFor(() => Outstanding().Length == 0 && MessageShown("Cancelled: H1 OGDC"));
            Assert.Empty(server.OpenOrders);
        }

        /// <summary>
        /// In API mode, two tickets each get a confirmation of their own ordHash, and a later
        /// filled order reaches the trade log.
        /// </summary>
        [Fact]
        public void ApiOrderIsQueuedAndAFilledOrderReachesTheTradeLog()
        {
            LoggedIn();
            // Set after login, so only the tickets below go out in API mode.
            AppControlBox.ApplicationOrderMode = OrderMode.API;
            // A second ticket sent before the first reply: each reply confirms its own order's key.
            string price = (Last("OGDC") - 5).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
            // Both tickets are sent inside one Ui.Run, so the UI thread cannot handle the first
            // reply before the second ticket is sent.
            Ui.Run(() =>
            {
                main.windowMarketWatch.Activate();
                foreach (string volume in new[] { "500", "300" })
                {
                    Ui.Field<ToolStripMenuItem>(main, "tsmiBuyOrder").PerformClick();
                    Send(Ui.Field<FrmOrder>(main, "orderWindow"), volume, price);
                }
            });
            Ui.WaitFor(() => Outstanding().Count(r => (string)r.Cells["dgvcScrip"].Value == "OGDC") == 2);
            Ui.WaitFor(() => { lock (server) return server.ConfirmedKeys.Count == 2; });
            // Sorting both lists makes the check independent of reply order: every open order's
            // ordHash was confirmed exactly once.
            Assert.Equal(server.OpenOrders.Values.Select(o => o.ordHash).OrderBy(k => k), server.ConfirmedKeys.OrderBy(k => k));

            // One above the last price, this order is expected to fill; it is H3, after the queued
            // H1 and H2.
            Buy("1000", Last("OGDC") + 1);
            Ui.WaitFor(() => MessageShown("Filled: H3 OGDC 1000"));
            Ui.Run(() => Assert.Contains(Ui.Field<DataGridView>(AppControlBox.WindowTradeLog, "dgvLogs").Rows.Cast<DataGridViewRow>(),
                r => (string)r.Cells["dgvcHouseOrderNo"].Value == "H3" && (int)r.Cells["dgvcFilled"].Value == 1000));
            // After the fill, the two queued orders are the only outstanding rows.
            Ui.Run(() => Assert.Equal(2, Outstanding().Length));
        }

        [Fact]
        public void ChinaBasedSystemMovesTheIndexBarAndTakesNegotiatedDeals()
        {
            // Puts both the server and the client into China-based mode, and sets the user type
            // before login so that the login reply carries it.
            server.China = AppControlBox.IsChinaBasedSystem = true;
            server.Users.Single(u => u.UserName == "trader1").UserType = "1";
            LoggedIn();
            double first;
            lock (server)
                first = server.Market.Indices["KSE100"].Current;
            Label current = Ui.Field<Label>(main, "labelCurrentIndex");
            // The label must start with the moved index in the ###,###,###,###,##0.00 format
            // followed by " ( "; for example, 45000.5 shows as "45,000.50 ( ".
            Ui.WaitFor(() => { lock (server) return server.Market.Indices["KSE100"].Current != first && current.Text.StartsWith(server.Market.Indices["KSE100"].Current.ToString("###,###,###,###,##0.00") + " ( "); });

            Ui.Run(() =>
            {
                Assert.True(Ui.Field<ToolStripMenuItem>(main, "tsmiNegotiatedDeal").Available);
                // Opens the two negotiated-deal list windows before sending, so their grids exist
                // for the reads below.
                Ui.Field<ToolStripMenuItem>(main, "tsmiNDMOutstanding").PerformClick();
                Ui.Field<ToolStripMenuItem>(main, "tsmiNDMOpenRequests").PerformClick();
                Ui.Field<ToolStripMenuItem>(main, "tsmiNDMBuyOrder").PerformClick();
                FrmNDMOrder deal = Ui.Field<FrmNDMOrder>(main, "NDMOrderWindow");
                Ui.Field<TextBox>(deal, "txbSymbol").Text = "HBL";
                Ui.Field<TextBox>(deal, "txbVolume").Text = "100";
                Ui.Field<TextBox>(deal, "txbPrice").Text = "150";
                Ui.Field<TextBox>(deal, "txbContraCode").Text = "C300";
                Ui.Field<Button>(deal, "btnSend").PerformClick();
            });
            DataGridView outstanding = Ui.Field<DataGridView>(Ui.Field<FrmNDMOutStandingLogs>(main, "NDMOutStandingLogsWindow"), "dgvOrders");
            // The deal names C300 as the contra party, and the outstanding row carries the user's
            // own client code, C100.
            Ui.WaitFor(() => MessageShown("Negotiated deal: H1 HBL 100 @ 150") && outstanding.Rows.Count == 1 && (string)outstanding.Rows[0].Cells["dgvcClientCode"].Value == "C100");

            // The counterparty's deal with one of this user's accounts is an open request here.
            lock (server)
                server.TakeOrder(server.Users.Single(u => u.UserName == "trader2"), "pushNdmOrder", new System.Collections.Generic.Dictionary<string, string> {
                    { "symbol", "HBL" }, { "vol", "200" }, { "price", "151" }, { "ordSide", "2" }, { "clientCode", "C300" }, { "contraCode", "C100" }, { "repType", "0" } });
            DataGridView requests = Ui.Field<DataGridView>(Ui.Field<FrmNDMOpenRequests>(main, "NDMOpenRequestsWindow"), "dgvOrders");
            // The counterparty's deal appears as one request, H2, while the user's own outstanding
            // list stays at one row.
            Ui.WaitFor(() => requests.Rows.Count == 1 && (string)requests.Rows[0].Cells["dgvcHouseOrderId"].Value == "H2" && outstanding.Rows.Count == 1);
        }

        [Fact]
        public void RejectedOrdersReachTheMessageWindowAndClearTheirHeldEntry()
        {
            LoggedIn();
            // A zero volume is rejected with a message rather than queued.
            Buy("0", Last("OGDC"));
            Ui.WaitFor(() => MessageShown("volume must be more than zero"));

            // Adds a Queued row directly on the main form for an order, H999, that the server
            // never received.
            Ui.Run(() => main.AddQueueOrdersOutstandingWindow(new global::TalvoFen.Classes.OrderFixResponse { HOUSE_ORDER_ID = "H999", EXCH_ORDER_ID = "E999", SECURITY_SYMBOL = "HBL", MARKET_TYPE = "REG" }, "Queued"));
            AppControlBox.OrderList_SLO_OHO.Add("H999");
            Ui.Run(() =>
            {
                ChooseOutstandingOrder(0);
                Ui.Field<ToolStripMenuItem>(main, "tsmiCancelOrder").PerformClick();
                Ui.Field<Button>(Ui.Field<FrmCancelOrder>(main, "cancelOrderWindow"), "btnSend").PerformClick();
            });
            Ui.WaitFor(() => MessageShown("no open order H999") && Outstanding().Length == 0);
            // Reached only when the wait succeeds; a timeout leaves H999 in the static list.
            AppControlBox.OrderList_SLO_OHO.Clear();
        }
    }
}
