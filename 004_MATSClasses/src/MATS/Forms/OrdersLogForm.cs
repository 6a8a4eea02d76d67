/*
 * Order grids with one row per house order, plus the two helpers every window in these forms uses:
 * CreateGrid builds a grid from "name|header" specs and OnWindowThread moves UI work onto the
 * window's thread. AddOrUpdateOrder and RemoveOrder find rows by comparing a column's cell text,
 * and each row's Tag holds the latest OrderFixResponse shown in it. FrmOutStandingLogsIM also
 * updates changed orders in place, FrmNDMOutStandingLogs lists negotiated deals, and
 * FrmNDMOpenRequests adds or removes rows by operation mode.
 */
using System;
using System.Windows.Forms;
using MATS.Classes;
using TalvoFen.Classes;

namespace MATS.Forms
{
    /// <summary>
    /// A window with one grid of orders, one row per house order. Updates may come from any
    /// thread; they are carried out on the window's thread.
    /// </summary>
    public class OrdersLogForm : Form
    {
        protected readonly DataGridView dgvOrders;

        public OrdersLogForm(string name, string text)
        {
            Name = name;
            Text = text;
            // Other code finds cells by these names, so renaming a column means updating those
            // lookups.
            dgvOrders = CreateGrid("dgvcHouseOrderId|House Order", "dgvcExchOrderId|Order No", "dgvcClientCode|Client", "dgvcMarket|Market",
                "dgvcScrip|Symbol", "dgvcSide|Side", "dgvcQuantity|Volume", "dgvcPrice|Price", "dgvcRemaining|Remaining", "dgvcStatus|Status", "dgvcTime|Time");
            Controls.Add(dgvOrders);
        }

        /// <summary>A read-only grid filling its window; each column is "name|header".</summary>
        public static DataGridView CreateGrid(params string[] columns)
        {
            DataGridView grid = new DataGridView { Dock = DockStyle.Fill };
            grid.ApplyDataGridViewSettings(true);
            foreach (string column in columns)
                grid.Columns.Add(column.Split('|')[0], column.Split('|')[1]);
            return grid;
        }

        protected DataGridViewRow FindRow(string column, string value)
        {
            foreach (DataGridViewRow row in dgvOrders.Rows)
                if (value != null && value.Equals(row.Cells[column].Value as string))
                    return row;
            return null;
        }

        /// <summary>Adds the order, or updates its row when the house order is already listed.</summary>
        protected void AddOrUpdateOrder(OrderFixResponse order, string status)
        {
            this.OnWindowThread(() =>
            {
                // A null HOUSE_ORDER_ID never matches, so each such update adds a new row.
                DataGridViewRow row = FindRow("dgvcHouseOrderId", order.HOUSE_ORDER_ID) ?? dgvOrders.Rows[dgvOrders.Rows.Add()];
                row.Tag = order;
                // Values go in the constructor's column order; status comes from the caller, not
                // the order.
                row.SetValues(order.HOUSE_ORDER_ID, order.EXCH_ORDER_ID, order.CLIENT_CODE, order.MARKET_TYPE, order.SECURITY_SYMBOL, order.ORDER_SIDE,
                    order.ORDERED_QTY, order.ORDER_PRICE, order.REMAINING_QTY, status, order.ORDER_TIME);
            });
        }

        protected void RemoveOrder(string column, string value)
        {
            this.OnWindowThread(() =>
            {
                DataGridViewRow row = FindRow(column, value);
                // A value with no row is ignored.
                if (row != null)
                    dgvOrders.Rows.Remove(row);
            });
        }
    }

    public static class WindowThread
    {
        /// <summary>Runs the action on the window's thread: queued there when called from another thread.</summary>
        public static void OnWindowThread(this Control window, Action action)
        {
            // Before the handle exists the action runs on the caller's thread; otherwise
            // BeginInvoke queues it and returns at once, so the caller goes on before the grid
            // changes.
            if (window.IsHandleCreated && window.InvokeRequired)
                window.BeginInvoke(action);
            else
                action();
        }
    }

    public class FrmOutStandingLogsIM : OrdersLogForm
    {
        /// <summary>
        /// The underlying grid, for code that reads the selected row.
        /// </summary>
        public DataGridView dgvOutStandingLogs { get { return dgvOrders; } }

        public FrmOutStandingLogsIM() : base("FrmOutStandingLogsIM", "Outstanding Logs")
        {
        }

        public void AddQueueOrders(OrderFixResponse order, string status)
        {
            AddOrUpdateOrder(order, status);
        }

        /// <summary>Shows the new price and volume of a changed order, which the row now holds.</summary>
        public void ChangedOrderImpact(OrderFixResponse order)
        {
            this.OnWindowThread(() =>
            {
                // A changed order is looked up by exchange order id first, then by its original
                // house order id; the row then takes the new house id, so later lookups by that id
                // find it. A missing row is not added.
                DataGridViewRow row = FindRow("dgvcExchOrderId", order.EXCH_ORDER_ID) ?? FindRow("dgvcHouseOrderId", order.origHOrderId);
                if (row == null)
                    return;
                row.Tag = order;
                row.Cells["dgvcHouseOrderId"].Value = order.HOUSE_ORDER_ID;
                row.Cells["dgvcQuantity"].Value = order.ORDERED_QTY;
                row.Cells["dgvcPrice"].Value = order.ORDER_PRICE;
                row.Cells["dgvcRemaining"].Value = order.REMAINING_QTY;
                row.Cells["dgvcStatus"].Value = "Changed";
            });
        }

        /// <summary>
        /// Cancelled orders are removed by exchange order id.
        /// </summary>
        public void ClearCancelledOrder(string exchangeOrderId)
        {
            RemoveOrder("dgvcExchOrderId", exchangeOrderId);
        }

        /// <summary>
        /// These orders are removed by house order id instead.
        /// </summary>
        public void ClearOHOOrders(string houseOrderId)
        {
            RemoveOrder("dgvcHouseOrderId", houseOrderId);
        }
    }

    public class FrmNDMOutStandingLogs : OrdersLogForm
    {
        public FrmNDMOutStandingLogs() : base("FrmNDMOutStandingLogs", "Negotiated Deal Outstanding")
        {
        }

        public void AddOrder(OrderFixResponse order)
        {
            // Status comes from the order's own orderStatus.
            AddOrUpdateOrder(order, order.orderStatus);
        }

        public void ClearCancelledOrder(string exchangeOrderId)
        {
            RemoveOrder("dgvcExchOrderId", exchangeOrderId);
        }
    }

    public class FrmNDMOpenRequests : OrdersLogForm
    {
        public FrmNDMOpenRequests() : base("FrmNDMOpenRequests", "Negotiated Deal Open Requests")
        {
        }

        public void AddRemoveData(OperationMode operationMode, OrderFixResponse order)
        {
            // Any mode other than Add removes the row by house order id.
            if (operationMode == OperationMode.Add)
                AddOrUpdateOrder(order, order.orderStatus);
            else
                RemoveOrder("dgvcHouseOrderId", order.HOUSE_ORDER_ID);
        }
    }
}
