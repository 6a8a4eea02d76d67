/*
 * Builds one grid per watch-list profile inside a tab control. Each grid has twelve columns, and
 * their order fixes the order of values in every row. Rows are seeded with market and symbol only,
 * and SetMarketFeed later fills every row, in any profile, whose market and symbol match a feed.
 * The shared context menu takes the active tab's current row, writes it into key 0 of the depth
 * window's saved symbol list and asks that window to subscribe before showing it. ActiveGrid maps
 * the selected tab to its grid for the lookup methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MATS.Classes;
using TalvoFen.Classes;

namespace MATS.Forms
{
    /// <summary>
    /// The user's three watch lists (profiles), one grid each, kept up to date by the market feed.
    /// A list entry is "MARKET_SYMBOL"; without a saved first list, the top symbols of market REG
    /// are shown. The grid's menu opens the market depth of the chosen symbol.
    /// </summary>
    public class FrmMarketWatch : Form
    {
        public event EventHandler OnMouseDoubleClickRequest;
        public ToolStripMenuItem tsmiMBO = new ToolStripMenuItem("Market By Order");
        public ToolStripMenuItem tsmiMBP = new ToolStripMenuItem("Market By Price");

        private readonly TabControl tabProfiles = new TabControl { Dock = DockStyle.Fill };
        private readonly List<DataGridView> grids = new List<DataGridView>();

        public FrmMarketWatch()
        {
            Name = "FrmMarketWatch";
            Text = "Market Watch";
            ContextMenuStrip menu = new ContextMenuStrip();
            menu.Items.AddRange(new ToolStripItem[] { tsmiMBO, tsmiMBP });
            // The depth window and its list are read from AppControlBox at click time, not when
            // the form is built.
            tsmiMBO.Click += (s, e) => ShowMarketDepth(AppControlBox.WindowMarketByOrder, AppControlBox.userSavedSettings.SymbolListMarketByOrder);
            tsmiMBP.Click += (s, e) => ShowMarketDepth(AppControlBox.WindowMarketByPrice, AppControlBox.userSavedSettings.SymbolListMarketByPrice);

            // Profile 1 falls back to TopSymbolsList with "REG_" prepended, e.g. "OGDC" becomes
            // "REG_OGDC", so that list must be filled before this form is built. Profiles 2 and 3
            // may be null and then get empty grids.
            List<Dictionary<int, List<string>>> profiles = new List<Dictionary<int, List<string>>> {
                AppControlBox.userSavedSettings.SymLstP1 ?? new Dictionary<int, List<string>> { { 0, AppControlBox.TopSymbolsList.Select(x => "REG_" + x).ToList() } },
                AppControlBox.userSavedSettings.SymLstP2, AppControlBox.userSavedSettings.SymLstP3 };
            for (int i = 0; i < profiles.Count; i++)
            {
                DataGridView grid = OrdersLogForm.CreateGrid("dgvcMarket|Market", "dgvcScrip|Symbol", "dgvcBidVolume|Bid Vol", "dgvcBid|Bid", "dgvcAsk|Ask",
                    "dgvcAskVolume|Ask Vol", "dgvcLast|Last", "dgvcLastVolume|Last Vol", "dgvcChange|Change", "dgvcHigh|High", "dgvcLow|Low", "dgvcVolume|Volume");
                // Price and volume columns are styled by name, so these names must match the ones
                // passed to CreateGrid.
                foreach (string price in new[] { "dgvcBid", "dgvcAsk", "dgvcLast", "dgvcChange", "dgvcHigh", "dgvcLow" })
                    grid.Columns[price].DefaultCellStyle = DefaultSettings.GetPriceCellStyle();
                foreach (string volume in new[] { "dgvcBidVolume", "dgvcAskVolume", "dgvcLastVolume", "dgvcVolume" })
                    grid.Columns[volume].DefaultCellStyle = DefaultSettings.GetVolumeCellStyle();
                grid.ContextMenuStrip = menu;
                // Double-clicking any cell raises OnMouseDoubleClickRequest with no row or symbol
                // information.
                grid.CellMouseDoubleClick += (s, e) => OnMouseDoubleClickRequest?.Invoke(this, EventArgs.Empty);
                // Lists are taken in key order and entries in list order, then split at the first
                // "_" only. "REG_AB_C" gives market "REG" and symbol "AB_C", while an entry with
                // no "_" puts the whole text in both cells.
                if (profiles[i] != null)
                    foreach (string entry in profiles[i].OrderBy(x => x.Key).SelectMany(x => x.Value))
                        grid.Rows.Add(entry.Split(new[] { '_' }, 2).First(), entry.Split(new[] { '_' }, 2).Last());
                TabPage page = new TabPage("Profile " + (i + 1));
                page.Controls.Add(grid);
                tabProfiles.TabPages.Add(page);
                grids.Add(grid);
            }
            Controls.Add(tabProfiles);
        }

        private DataGridView ActiveGrid
        {
            // SelectedIndex is -1 when no tab is selected; Math.Max maps that case to the first
            // grid.
            get { return grids[Math.Max(tabProfiles.SelectedIndex, 0)]; }
        }

        public void SetProfileOneAsActiveWindow()
        {
            tabProfiles.SelectedIndex = 0;
        }

        public void SetActiveControl()
        {
            ActiveControl = ActiveGrid;
        }

        public DataGridViewRow GetCurrentDataGridViewRow()
        {
            return ActiveGrid.CurrentRow;
        }

        public DataGridViewRow GetDataGridViewRowDataFromActiveGridView(string marketCode, string symbolCode)
        {
            // The comparison is a case-sensitive string match against the cell values, and the
            // method returns null when no row matches.
            return ActiveGrid.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => marketCode.Equals(r.Cells["dgvcMarket"].Value) && symbolCode.Equals(r.Cells["dgvcScrip"].Value));
        }

        /// <summary>Updates every row of the feed's symbol; callable from any thread.</summary>
        public void SetMarketFeed(MarketFeed feed)
        {
            this.OnWindowThread(() =>
            {
                foreach (DataGridViewRow row in grids.SelectMany(g => g.Rows.Cast<DataGridViewRow>()))
                {
                    // A symbol listed in several profiles, or twice in one profile, has all of its
                    // rows updated; both market and symbol must match.
                    if (!feed.symbol_code.Equals(row.Cells["dgvcScrip"].Value) || !feed.market_code.Equals(row.Cells["dgvcMarket"].Value))
                        continue;
                    // The values follow the twelve-column order exactly, so the last column,
                    // Volume, receives total_traded_volume.
                    row.SetValues(feed.market_code, feed.symbol_code, feed.bid_volume, feed.bid_price, feed.ask_price, feed.ask_volume, feed.last_trade_price,
                        feed.last_trade_volume, feed.net_change, feed.high_price, feed.low_price, feed.total_traded_volume);
                    // A net change of exactly zero is coloured as up.
                    row.Cells["dgvcChange"].Style.ForeColor = feed.net_change < 0 ? AppConstants.DownValueColor : AppConstants.UpValueColor;
                }
            });
        }

        /// <summary>Points the depth window at the current row's symbol and shows it.</summary>
        private void ShowMarketDepth(Form depthWindow, Dictionary<int, string> symbolList)
        {
            DataGridViewRow row = GetCurrentDataGridViewRow();
            // With no current row, the list keeps its previous symbol. Either way, the window
            // still subscribes and is shown.
            if (row != null && symbolList != null)
                symbolList[0] = row.Cells["dgvcMarket"].Value + "_" + row.Cells["dgvcScrip"].Value;
            // Any window that is not an FrmMBO is treated as an FrmMBP.
            if (depthWindow is FrmMBO)
                ((FrmMBO)depthWindow).SubscribeMarketByOrderFeed();
            else
                ((FrmMBP)depthWindow).SubscribeMarketByPriceFeed();
            depthWindow.Show();
            depthWindow.Activate();
        }
    }
}
