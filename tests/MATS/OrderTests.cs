using System.Linq;
using System.Windows.Forms;
using global::MATS;
using global::MATS.Classes;
using global::MATS.Forms;
using Xunit;

namespace Tests.MATS
{
    [Collection("UI")]
    public class OrderTests : StandIn
    {
        MAINFORM main;

        MAINFORM LoggedIn()
        {
            main = WaitForMainForm(Login("trader1", "pass123"));
            Ui.WaitFor(() => { lock (server) return server.orderLinks.Count == 1; });
            Ui.WaitFor(() => Ui.Field<FrmOutStandingLogsIM>(main, "windowOutstandingLogs") != null && Ui.Field<FrmTradelogIMD>(main, "windowTradeLogs") != null);
            return main;
        }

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
            Ui.WaitFor(() => Ui.Stacking(order) > Ui.Stacking(main.windowMarketWatch));
            Ui.Run(() =>
            {
                Ui.Field<TextBox>(order, "txbVolume").Text = volume;
                Ui.Field<TextBox>(order, "txbPrice").Text = price.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                Ui.Field<Button>(order, "btnSend").PerformClick();
            });
        }

        DataGridViewRow[] Outstanding()
        {
            return AppControlBox.WindowOutstandingLogs.dgvOutStandingLogs.Rows.Cast<DataGridViewRow>().ToArray();
        }

        bool MessageShown(string text)
        {
            return Ui.Field<DataGridView>(AppControlBox.WindowMessageWindow, "dgvMessages").Rows.Cast<DataGridViewRow>().Any(r => ((string)r.Cells["dgvcMessage"].Value).Contains(text));
        }

        void ChooseOutstandingOrder(int row)
        {
            typeof(MAINFORM).GetMethod("DgvOutStandingLogs_CellMouseClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(main, new object[] { null, new DataGridViewCellMouseEventArgs(0, row, 0, 0, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)) });
        }

        [Fact]
        public void SocketOrderIsQueuedChangedAndCancelled()
        {
            LoggedIn();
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
            Ui.WaitFor(() => (double)Outstanding()[0].Cells["dgvcPrice"].Value == 50.25 && (string)Outstanding()[0].Cells["dgvcStatus"].Value == "Changed");

            Ui.Run(() =>
            {
                ChooseOutstandingOrder(0);
                Ui.Field<ToolStripMenuItem>(main, "tsmiCancelOrder").PerformClick();
                FrmCancelOrder cancel = Ui.Field<FrmCancelOrder>(main, "cancelOrderWindow");
                Assert.Equal("H1 OGDC 400 @ 50.25", Ui.Field<Label>(cancel, "lblOrder").Text);
                Ui.Field<Button>(cancel, "btnSend").PerformClick();
            });
            Ui.WaitFor(() => Outstanding().Length == 0 && MessageShown("Cancelled: H1 OGDC"));
            Assert.Empty(server.OpenOrders);
        }

        [Fact]
        public void ApiOrderIsQueuedAndAFilledOrderReachesTheTradeLog()
        {
            LoggedIn();
            AppControlBox.ApplicationOrderMode = OrderMode.API;
            Buy("500", Last("OGDC") - 5);
            Ui.WaitFor(() => Outstanding().Any(r => (string)r.Cells["dgvcScrip"].Value == "OGDC"));
            Assert.Single(server.OpenOrders);

            Buy("1000", Last("OGDC") + 1);
            Ui.WaitFor(() => MessageShown("Filled: H2 OGDC 1000"));
            Ui.Run(() => Assert.Contains(Ui.Field<DataGridView>(AppControlBox.WindowTradeLog, "dgvLogs").Rows.Cast<DataGridViewRow>(),
                r => (string)r.Cells["dgvcHouseOrderNo"].Value == "H2" && (int)r.Cells["dgvcFilled"].Value == 1000));
            Ui.Run(() => Assert.Single(Outstanding()));
        }

        [Fact]
        public void RejectedOrdersReachTheMessageWindowAndClearTheirHeldEntry()
        {
            LoggedIn();
            Buy("0", Last("OGDC"));
            Ui.WaitFor(() => MessageShown("volume must be more than zero"));

            Ui.Run(() => main.AddQueueOrdersOutstandingWindow(new global::TalvoFen.Classes.OrderFixResponse { HOUSE_ORDER_ID = "H999", EXCH_ORDER_ID = "E999", SECURITY_SYMBOL = "HBL", MARKET_TYPE = "REG" }, "Queued"));
            AppControlBox.OrderList_SLO_OHO.Add("H999");
            Ui.Run(() =>
            {
                ChooseOutstandingOrder(0);
                Ui.Field<ToolStripMenuItem>(main, "tsmiCancelOrder").PerformClick();
                Ui.Field<Button>(Ui.Field<FrmCancelOrder>(main, "cancelOrderWindow"), "btnSend").PerformClick();
            });
            Ui.WaitFor(() => MessageShown("no open order H999") && Outstanding().Length == 0);
            AppControlBox.OrderList_SLO_OHO.Clear();
        }
    }
}
