/*
 * A fourteen-column log grid with a client-code drop-down that filters rows in place by hiding the
 * rows of other clients, plus two windows built on it. The trade log gets one row per fill from
 * any thread, and the activity log has its rows replaced with each reply. Rows enter only through
 * AddLogRows, which reapplies the filter, so new rows follow the current selection. Index 0 of the
 * drop-down means no filter.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using MATS.Classes;
using TalvoFen.Classes;

namespace MATS.Forms
{
    /// <summary>
    /// A grid of trade-log rows under a client code box ("All" first) that filters them.
    /// </summary>
    public class TradeLogsForm : Form
    {
        protected readonly ComboBox cbxClientCode = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };
        protected readonly DataGridView dgvLogs;

        public TradeLogsForm(string name, string text)
        {
            Name = name;
            Text = text;
            dgvLogs = OrdersLogForm.CreateGrid("dgvcTerminal|Terminal", "dgvcClientCode|Client", "dgvcMarket|Market", "dgvcScrip|Symbol",
                "dgvcHouseOrderNo|House Order", "dgvcOrderNo|Order No", "dgvcTicketNo|Ticket", "dgvcSide|Side", "dgvcStatus|Status",
                "dgvcTime|Time", "dgvcQuantity|Volume", "dgvcFilled|Filled", "dgvcRemaining|Remaining", "dgvcPrice|Price");
            Controls.Add(dgvLogs);
            Controls.Add(cbxClientCode);
            // The codes are copied into the box once, at construction, so later changes to
            // DefaultSettings.ListClientCode do not reach it.
            cbxClientCode.Items.AddRange(DefaultSettings.ListClientCode.ToArray());
            // This also fires when code sets the index, as SetClientCodeFocus does on a reset.
            cbxClientCode.SelectedIndexChanged += (s, e) => ApplyClientFilter();
        }

        protected void AddLogRows(IEnumerable<TradeLogRecord> records)
        {
            foreach (TradeLogRecord r in records)
                dgvLogs.Rows.Add(r.HouseTerminalNo, r.ClientCode, r.MarketCode, r.SymbolCode, r.HouseOrderNo, r.OrderNo, r.TicketNo, r.HouseOrderSide,
                    r.OrderStatus, r.TransactionTime, r.OrderQuantity, r.FilledQuantity, r.RemainingQuantity, r.OrderPrice);
            ApplyClientFilter();
        }

        private void ApplyClientFilter()
        {
            // Index 0, or -1 when nothing is selected, shows every row. Any other index filters on
            // the box's text; for example, choosing the third entry shows only rows whose Client
            // cell equals that text exactly.
            string client = cbxClientCode.SelectedIndex > 0 ? cbxClientCode.Text : null;
            foreach (DataGridViewRow row in dgvLogs.Rows)
                row.Visible = client == null || client.Equals(row.Cells["dgvcClientCode"].Value as string);
        }
    }

    public class FrmTradelogIMD : TradeLogsForm
    {
        public FrmTradelogIMD() : base("FrmTradelogIMD", "Trade Logs")
        {
        }

        /// <summary>Adds the trade of a filled order; callable from any thread.</summary>
        public void AddTrade(OrderFixResponse order)
        {
            // Each call adds one row. TransactionTime is this PC's clock when the message is
            // handled, not a time taken from the order.
            this.OnWindowThread(() => AddLogRows(new[] { new TradeLogRecord { HouseTerminalNo = order.HOUSE_TERMINAL_NO, ClientCode = order.CLIENT_CODE, MarketCode = order.MARKET_TYPE,
                SymbolCode = order.SECURITY_SYMBOL, HouseOrderNo = order.HOUSE_ORDER_ID, OrderNo = order.EXCH_ORDER_ID, TicketNo = order.ticketNo,
                HouseOrderSide = order.ORDER_SIDE, OrderStatus = order.orderStatus, TransactionTime = System.DateTime.Now, OrderQuantity = order.ORDERED_QTY,
                FilledQuantity = order.FILLED_QTY, RemainingQuantity = order.REMAINING_QTY, OrderPrice = order.ORDER_LAST_PRICE } }));
        }

        /// <summary>Focuses the client code box; a reset selects "All".</summary>
        public void SetClientCodeFocus(bool isReset)
        {
            // Setting the index raises SelectedIndexChanged, which clears the filter; the Count
            // check avoids setting an index on an empty list.
            if (isReset && cbxClientCode.Items.Count > 0)
                cbxClientCode.SelectedIndex = 0;
            cbxClientCode.Focus();
        }
    }

    public class FrmActivitLogIM : TradeLogsForm
    {
        public FrmActivitLogIM() : base("FrmActivitLogIM", "Activity Logs")
        {
        }

        public void SetClientCodeFocus()
        {
            cbxClientCode.Focus();
        }

        /// <summary>Shows the rows of an activity-log reply in place of the previous ones.</summary>
        public void SetActivityLogs(List<TradeLogRecord> records)
        {
            // Clearing first makes the reply replace the grid; AddLogRows then reapplies the
            // current client filter to the new rows.
            dgvLogs.Rows.Clear();
            AddLogRows(records);
        }
    }
}
