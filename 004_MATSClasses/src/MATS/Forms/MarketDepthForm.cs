/*
 * Market depth windows show the book of one symbol, whose key "MARKET_SYMBOL" sits at key 0 of a
 * profile dictionary that a delegate supplies. Typing or choosing a symbol rewrites that entry and
 * raises OnRequest; Subscribe then resets the grid, box and caption from the entry, and SetBook
 * drops any book whose market and symbol differ from it. FrmMBO and FrmMBP differ only in the
 * dictionary they read, their columns, and the flag they set when shown. Both build their rows the
 * same way, pairing the i-th buy level with the i-th sell level.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MATS.Classes;
using TalvoFen.Classes;

namespace MATS.Forms
{
    /// <summary>
    /// The book of one symbol, taken from the profile's market-depth symbol list ("MARKET_SYMBOL"
    /// at key 0). Choosing another symbol in the box stores it there and raises OnRequest.
    /// </summary>
    public class MarketDepthForm : Form
    {
        /// <summary>
        /// Raised after the dictionary entry is rewritten, so handlers already see the new key
        /// through SymbolKey.
        /// </summary>
        public event EventHandler OnRequest;

        protected readonly ComboBox cbxSymbol = new ComboBox { Dock = DockStyle.Top };
        protected readonly DataGridView dgvDepth;
        /// <summary>
        /// Called on every use rather than cached, so the window follows whatever dictionary the
        /// settings hold at that moment; a null dictionary makes SymbolKey null and RequestSymbol
        /// do nothing.
        /// </summary>
        private readonly Func<Dictionary<int, string>> symbolList;

        public MarketDepthForm(string name, string text, Func<Dictionary<int, string>> symbolList, params string[] columns)
        {
            Name = name;
            Text = text;
            this.symbolList = symbolList;
            dgvDepth = OrdersLogForm.CreateGrid(columns);
            Controls.Add(dgvDepth);
            Controls.Add(cbxSymbol);
            // The symbol list is copied into the box once, when the window is built.
            cbxSymbol.Items.AddRange(AppControlBox.ListSymbolCode.ToArray());
            // A selected item that is not a string becomes null and is ignored by RequestSymbol.
            cbxSymbol.SelectionChangeCommitted += (s, e) => RequestSymbol(cbxSymbol.SelectedItem as string);
            // Typed text is trimmed and upper-cased before use, e.g. " abc " becomes "ABC".
            cbxSymbol.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) RequestSymbol(cbxSymbol.Text.Trim().ToUpper()); };
            // The flag is set when the window is first shown; the base SetOpened does nothing, and
            // only the two subclasses record it.
            Shown += (s, e) => SetOpened(true);
        }

        protected virtual void SetOpened(bool opened)
        {
        }

        /// <summary>"MARKET_SYMBOL" of the window's symbol, or null.</summary>
        public string SymbolKey
        {
            get
            {
                string key = null;
                // TryGetValue leaves key null when entry 0 is absent.
                if (symbolList() != null)
                    symbolList().TryGetValue(0, out key);
                return key;
            }
        }

        private void RequestSymbol(string symbol)
        {
            if (string.IsNullOrEmpty(symbol) || symbolList() == null)
                return;
            // The market prefix of the current key is kept: with "SPOT_XYZ" stored and "ABC"
            // chosen, the new entry is "SPOT_ABC"; with no key yet, "REG" is used.
            string market = SymbolKey == null ? "REG" : SymbolKey.Split('_')[0];
            symbolList()[0] = market + "_" + symbol;
            OnRequest?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Clears the book and takes the symbol now in the list; the feed refills it.</summary>
        protected void Subscribe()
        {
            this.OnWindowThread(() =>
            {
                dgvDepth.Rows.Clear();
                // The box shows the text after the first underscore, e.g. "REG_AB_C" gives "AB_C";
                // with no underscore IndexOf returns -1, so the whole key is shown.
                cbxSymbol.Text = SymbolKey == null ? string.Empty : SymbolKey.Substring(SymbolKey.IndexOf('_') + 1);
                // Cutting at the first hyphen strips the previous " - key" suffix so suffixes
                // don't pile up: "Market By Price - REG_ABC" becomes "Market By Price" before the
                // new key is added.
                Text = Text.Split('-')[0].Trim() + (SymbolKey == null ? string.Empty : " - " + SymbolKey);
            });
        }

        /// <summary>Shows the book when it is this window's symbol; callable from any thread.</summary>
        protected void SetBook(string market, string symbol, List<object[]> rows)
        {
            this.OnWindowThread(() =>
            {
                // The check runs on the window thread, so it compares against the key as it is
                // when the update is applied, not when it arrived.
                if (SymbolKey != market + "_" + symbol)
                    return;
                dgvDepth.Rows.Clear();
                foreach (object[] row in rows)
                    dgvDepth.Rows.Add(row);
            });
        }
    }

    public class FrmMBO : MarketDepthForm
    {
        public FrmMBO() : base("FrmMBO", "Market By Order", () => AppControlBox.userSavedSettings.SymbolListMarketByOrder,
            "dgvcBuyOrder|Order No", "dgvcBuyVolume|Buy Vol", "dgvcBuy|Buy", "dgvcSell|Sell", "dgvcSellVolume|Sell Vol", "dgvcSellOrder|Order No")
        {
        }

        protected override void SetOpened(bool opened)
        {
            // Records in shared state that the by-order window is open.
            AppControlBox.IsMarketByOrderOpened = opened;
        }

        public void SubscribeMarketByOrderFeed()
        {
            Subscribe();
        }

        public void SetMBOData(MarketByOrder book)
        {
            List<object[]> rows = new List<object[]>();
            // The row count is the longer side: 3 buy levels and 1 sell level give 3 rows, the
            // last two with empty sell cells.
            for (int i = 0; i < Math.Max(book.data.aBuy.Count, book.data.aSell.Count); i++)
            {
                MarketByOrder.BuyRecord buy = i < book.data.aBuy.Count ? book.data.aBuy[i] : null;
                MarketByOrder.SellRecord sell = i < book.data.aSell.Count ? book.data.aSell[i] : null;
                // The null-conditional reads leave empty cells on the shorter side; the value
                // order matches the six columns.
                rows.Add(new object[] { buy?.orderNo, buy?.vol, buy?.buy, sell?.sell, sell?.vol, sell?.orderNo });
            }
            SetBook(book.type, book.symbol, rows);
        }
    }

    public class FrmMBP : MarketDepthForm
    {
        public FrmMBP() : base("FrmMBP", "Market By Price", () => AppControlBox.userSavedSettings.SymbolListMarketByPrice,
            "dgvcBuyVolume|Buy Vol", "dgvcBuy|Buy", "dgvcSell|Sell", "dgvcSellVolume|Sell Vol")
        {
        }

        protected override void SetOpened(bool opened)
        {
            // Records in shared state that the by-price window is open.
            AppControlBox.IsMarketByPriceOpened = opened;
        }

        public void SubscribeMarketByPriceFeed()
        {
            Subscribe();
        }

        public void SetMBPData(MarketByPrice book)
        {
            List<object[]> rows = new List<object[]>();
            for (int i = 0; i < Math.Max(book.data.aBuy.Count, book.data.aSell.Count); i++)
            {
                MarketByPrice.BuyRecord buy = i < book.data.aBuy.Count ? book.data.aBuy[i] : null;
                MarketByPrice.SellRecord sell = i < book.data.aSell.Count ? book.data.aSell[i] : null;
                rows.Add(new object[] { buy?.vol, buy?.buy, sell?.sell, sell?.vol });
            }
            // The book's type is the market part of the key that SetBook compares.
            SetBook(book.type, book.symbol, rows);
        }
    }
}
