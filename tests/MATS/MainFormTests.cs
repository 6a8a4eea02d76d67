/*
 * Builds the main window without a server, using SetSession to put AppControlBox into the state a
 * login and the start-up data would leave. The first test fills the exchange statistics and checks
 * the index bar, the status boxes and the open-orders grid through the form's own methods. The
 * second test checks that the server time is parsed under a culture with other AM and PM
 * designators. Every form is created and disposed on the UI thread through Ui.Run.
 */
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using global::MATS;
using global::MATS.Classes;
using global::MATS.Forms;
using TalvoFen.Classes;
using Xunit;

namespace Tests.MATS
{
    [Collection("UI")]
    public class MainFormTests
    {
        /// <summary>AppControlBox as a login and the start-up data leave it.</summary>
        public static void SetSession()
        {
            AppControlBox.BrokerCode = "000";
            AppControlBox.UserType = "2";
            AppControlBox.CurrentUserName = "trader1";
            AppControlBox.ServerName = "UAT";
            AppControlBox.MarketStatus = "OPENED";
            // Nothing serves this address, so no test here depends on a live server.
            AppControlBox.ServerURL = "http://127.0.0.1:9";
            AppControlBox.DomainIP = "127.0.0.1";
            AppControlBox.CurrentServerDate = "18-12-2026 10:00:00 AM";
            AppControlBox.TopSymbolsList = new List<string> { "OGDC", "HBL" };
            // These preferences turn the tool bar, the index bar and the status bar on.
            AppControlBox.CustomPreferences = new Dictionary<object, object> { { "PsxToolBarPosition", "Top" }, { "ToolBar", true }, { "Indices", true }, { "StatusBar", true } };
            AppControlBox.userSavedSettings = new UserSavedSettings
            {
                FontWindowSettings = new List<Font> { new Font("Tahoma", 8, FontStyle.Bold), new Font("Tahoma", 10), new Font("Tahoma", 10), new Font("Tahoma", 10), new Font("Tahoma", 10), new Font("Tahoma", 9) },
                SymbolListMarketByOrder = new Dictionary<int, string> { { 0, "REG_HBL" } },
                SymbolListMarketByPrice = new Dictionary<int, string> { { 0, "REG_OGDC" } }
            };
        }

        [Fact]
        public void IndexBarStatusBoxesAndOpenOrdersGrid()
        {
            SetSession();
            // This is a static setting, so the finally block resets it for later tests.
            AppControlBox.IsChinaBasedSystem = true;
            AppControlBox.ESData = new ExchangeStatisticsAPI.RecData
            {
                adv = "210", dec = "150", unc = "40", tot_vol = 12345678, pre_vol = 2500000,
                KSE100 = new ExchangeStatisticsAPI.ExchangeStatsRecord { current_index = 45100, net_change = 100, high_index = 45200, low_index = 44900, volume_traded = 250000000 },
                ALLSHR = new ExchangeStatisticsAPI.ExchangeStatsRecord { current_index = 30000, net_change = -30, high_index = 30100, low_index = 29900, volume_traded = 400000000 }
            };

            // WindowMainForm is set before LoadInitialSettings, because code the form starts may
            // look itself up through AppControlBox.
            MAINFORM form = Ui.Run(() => { var f = new MAINFORM(); AppControlBox.WindowMainForm = f; f.LoadInitialSettings(); f.Show(); return f; });
            try
            {
                Label current = Ui.Field<Label>(form, "labelCurrentIndex");
                // Changes are measured from the current index minus the net change: 45100 − 100 =
                // 45000. That gives high 45200 − 45000 = 200 and low 44900 − 45000 = −100.
                Ui.WaitFor(() => current.Text == "45,100.00 ( 100.00 0.22% )");
                Ui.Run(() =>
                {
                    Assert.Equal(AppConstants.GreenValueColor, current.ForeColor);
                    Assert.Equal("High 45,200.00 ( 200.00 0.44% )", Ui.Field<Label>(form, "labelHighIndex").Text);
                    Assert.Equal("Low 44,900.00 ( -100.00 -0.22% )", Ui.Field<Label>(form, "labelLowIndex").Text);
                    // The expected 400.00M is ALLSHR's traded volume, even though KSE100 is the
                    // index shown.
                    Assert.Equal("Reg Vol: 400.00M", Ui.Field<Label>(form, "lblRegVolume").Text);
                    Assert.Equal("Adv: 210", Ui.Field<Label>(form, "labelAdvance").Text);
                    // tot_vol 12345678 is shown in millions with two places: 12.35M.
                    Assert.Equal("Exch. Vol: 12.35M", Ui.Field<Label>(form, "labelMarketVolume").Text);
                    Ui.Field<ComboBox>(form, "comboBoxIndices").Text = "ALLSHR";
                    // Choosing ALLSHR redraws the label at once, and its negative net change turns
                    // it red.
                    Assert.Equal(AppConstants.RedValueColor, current.ForeColor);
                    Assert.Equal("30,000.00 ( -30.00 -0.10% )", current.Text);
                });

                TextBox market = Ui.Field<TextBox>(form, "txbPSXStatus"), feed = Ui.Field<TextBox>(form, "txbFeedServerStatus");
                Ui.Run(() => Assert.Equal(("OPENED", Color.Green, "Offline", Color.Red), (market.Text, market.ForeColor, feed.Text, feed.ForeColor)));
                // Before this call the feed box shows Offline in red; the 'F' status CONNECTED
                // switches it to Online in green.
                Ui.Run(() => form.SetStatusSync('F', "CONNECTED"));
                Ui.Run(() => Assert.Equal(("Online", Color.Green), (feed.Text, feed.ForeColor)));

                Ui.WaitFor(() => Ui.Field<FrmOutStandingLogsIM>(form, "windowOutstandingLogs") != null);
                DataGridView grid = Ui.Field<FrmOutStandingLogsIM>(form, "windowOutstandingLogs").dgvOutStandingLogs;
                var order = new OrderFixResponse { HOUSE_ORDER_ID = "H1", EXCH_ORDER_ID = "E1", SECURITY_SYMBOL = "OGDC", ORDERED_QTY = 100, ORDER_PRICE = 120.5, REMAINING_QTY = 100 };
                Ui.Run(() => form.AddQueueOrdersOutstandingWindow(order, "Queued"));
                Ui.Run(() => form.AddQueueOrdersOutstandingWindow(new OrderFixResponse { HOUSE_ORDER_ID = "H2", EXCH_ORDER_ID = "E2", SECURITY_SYMBOL = "HBL" }, "Queued"));
                // The change matches H1 and E1, so it updates the existing row's quantity, price
                // and status instead of adding a third row.
                Ui.Run(() => form.AddChangeOrderOutstandingWindow(new OrderFixResponse { HOUSE_ORDER_ID = "H1", EXCH_ORDER_ID = "E1", ORDERED_QTY = 200, ORDER_PRICE = 121, REMAINING_QTY = 200 }));
                Ui.Run(() =>
                {
                    Assert.Equal(2, grid.Rows.Count);
                    Assert.Equal((200, 121d, "Changed"), ((int)grid.Rows[0].Cells["dgvcQuantity"].Value, (double)grid.Rows[0].Cells["dgvcPrice"].Value, grid.Rows[0].Cells["dgvcStatus"].Value));
                });
                // Cancelling H1 removes its row and leaves only H2.
                Ui.Run(() => form.ClearCancelledOrder("E1", "H1"));
                Ui.Run(() => Assert.Equal("H2", Assert.Single(grid.Rows.Cast<DataGridViewRow>()).Cells["dgvcHouseOrderId"].Value));
            }
            finally
            {
                Ui.Run(() => form.Dispose());
                AppControlBox.IsChinaBasedSystem = false;
            }
        }

        [Fact]
        public void ServerTimeIsReadWhateverTheCultureCallsAMAndPM()
        {
            SetSession();
            MAINFORM form = Ui.Run(() =>
            {
                var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
                // The culture is switched only while the form is constructed, and the finally
                // block restores it so later work on the UI thread uses the old culture.
                System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("ko-KR");
                try { return new MAINFORM(); }
                finally { System.Threading.Thread.CurrentThread.CurrentCulture = culture; }
            });
            try
            {
                // Only the hour and minute prefix is checked, which shows the AM time was parsed
                // despite the culture.
                Ui.Run(() => Assert.StartsWith("10:00:", Ui.Field<ToolStripLabel>(form, "tslCurrentServerTime").Text));
            }
            finally
            {
                Ui.Run(() => form.Dispose());
            }
        }
    }
}
