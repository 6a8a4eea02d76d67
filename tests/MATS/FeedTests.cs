using System.Linq;
using System.Windows.Forms;
using global::MATS;
using global::MATS.Classes;
using Xunit;

namespace Tests.MATS
{
    [Collection("UI")]
    public class FeedTests : StandIn
    {
        double Last(string symbol)
        {
            // Server values are read under a lock on the server object, so a feed update is not
            // read half-done.
            lock (server)
                return server.Symbols.Single(s => s.ITEM_SYMBOL == symbol).Last;
        }

        [Fact]
        public void FeedsFillTheIndexBarMarketWatchAndBooksAndADroppedQuoteFeedShowsOffline()
        {
            MAINFORM main = WaitForMainForm(Login("trader1", "pass123"));
            TextBox feed = Ui.Field<TextBox>(main, "txbFeedServerStatus"), message = Ui.Field<TextBox>(main, "txbMessageServerStatus");
            Ui.WaitFor(() => feed.Text == "Online" && message.Text == "Online");

            Label current = Ui.Field<Label>(main, "labelCurrentIndex");
            // The label must begin with the server's current index in the same number format,
            // followed by " ( ".
            Ui.WaitFor(() => { lock (server) return current.Text.StartsWith(server.Market.Indices["KSE100"].Current.ToString("###,###,###,###,##0.00") + " ( "); });
            Ui.WaitFor(() => main.windowMarketWatch.GetDataGridViewRowDataFromActiveGridView("REG", "OGDC").Cells["dgvcLast"].Value as double? == Last("OGDC"));

            DataGridView orderBook = Ui.Field<DataGridView>(AppControlBox.WindowMarketByOrder, "dgvDepth");
            DataGridView priceBook = Ui.Field<DataGridView>(AppControlBox.WindowMarketByPrice, "dgvDepth");
            // The top buy level is expected one step below the last price, rounded to two places
            // to drop floating-point noise: a last price of 100 gives 99.95.
            Ui.WaitFor(() => orderBook.Rows.Count == 5 && (double)orderBook.Rows[0].Cells["dgvcBuy"].Value == System.Math.Round(Last("HBL") - 0.05, 2)
                && (string)orderBook.Rows[0].Cells["dgvcBuyOrder"].Value == "HBLB1");
            Ui.WaitFor(() => priceBook.Rows.Count == 5 && (double)priceBook.Rows[0].Cells["dgvcSell"].Value == System.Math.Round(Last("OGDC") + 0.05, 2));

            server.DropQuoteFeed();
            Ui.WaitFor(() => feed.Text == "Offline");
        }
    }
}
