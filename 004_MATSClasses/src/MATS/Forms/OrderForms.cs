/*
 * Order tickets share a base that lays out label and control pairs in a two-column table and whose
 * Send button calls the subclass's Send and then hides the ticket. FrmOrder turns its fields into
 * an OrderInfo for a new order; FrmCancelOrder and FrmChangeOrder act on an OrderFixResponse
 * handed to them through SetOrder; FrmNDMOrder sends a negotiated deal. Rows appear in the order
 * the constructors call Field, and AddSendButton is called last so the button sits in the bottom
 * row. Field values are passed on as the typed text, without parsing here.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using MATS.Classes;
using TalvoFen.Classes;

namespace MATS.Forms
{
    /// <summary>
    /// An order ticket: labelled fields and a Send button. Closing it only hides it, so the main
    /// window reuses the same ticket.
    /// </summary>
    public class OrderTicketForm : Form
    {
        /// <summary>
        /// Two columns, so each label and its control fill one row; AutoScroll lets a tall ticket
        /// scroll inside its fixed client size.
        /// </summary>
        private readonly TableLayoutPanel fields = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoScroll = true, Padding = new Padding(6) };
        protected readonly Button btnSend = new Button { Name = "btnSend", Text = "Send" };

        public OrderTicketForm(string name, string text)
        {
            Name = name;
            Text = text;
            ClientSize = new System.Drawing.Size(300, 340);
            Controls.Add(fields);
            // Hide runs after Send even when Send returns early, e.g. a cancel with no order
            // selected.
            btnSend.Click += (s, e) => { Send(); Hide(); };
            // Only a close by the user is turned into a hide; closes for other reasons, such as
            // application exit, go ahead.
            FormClosing += (s, e) => { if (e.CloseReason == CloseReason.UserClosing) { e.Cancel = true; Hide(); } };
        }

        protected T Field<T>(string label, T control) where T : Control
        {
            // Every control gets the same width of 150 pixels, whatever it is.
            control.Width = 150;
            fields.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left });
            fields.Controls.Add(control);
            return control;
        }

        protected void AddSendButton()
        {
            // The empty label takes the first column so the button lands in the second, under the
            // controls.
            fields.Controls.Add(new Label());
            fields.Controls.Add(btnSend);
            // Pressing Enter anywhere on the ticket clicks Send.
            AcceptButton = btnSend;
        }

        protected virtual void Send()
        {
        }

        protected static ComboBox Choices(params string[] items)
        {
            ComboBox comboBox = new ComboBox();
            comboBox.Items.AddRange(items);
            // The first item is preselected; with no items nothing is selected and the text is
            // empty.
            if (items.Length > 0)
                comboBox.SelectedIndex = 0;
            return comboBox;
        }
    }

    /// <summary>New order for the market watch's symbol; a stop-loss order goes by SendSLOOrder.</summary>
    public class FrmOrder : OrderTicketForm
    {
        private readonly FrmMarketWatch marketWatch;
        /// <summary>
        /// One message object per ticket, reused by every Send.
        /// </summary>
        private readonly NewOrderMessage newOrderMessage = new NewOrderMessage();
        private readonly ComboBox cbxClientCode, cbxMarket, cbxType;
        private readonly TextBox txbSymbol, txbVolume, txbPrice, txbStopPrice, txbDisclosedVolume, txbPinCode, txbRemarks;
        private string side, houseOrderSide;

        public FrmOrder(FrmMarketWatch marketWatch) : base("FrmOrder", "Order")
        {
            this.marketWatch = marketWatch;
            // Client and market choices are copied from the shared lists once, when the ticket is
            // built.
            cbxClientCode = Field("Client", Choices(AppControlBox.AccountUserCodes.ToArray()));
            cbxMarket = Field("Market", Choices(AppControlBox.MarketTypes.ToArray()));
            txbSymbol = Field("Symbol", new TextBox { CharacterCasing = CharacterCasing.Upper });
            txbVolume = Field("Volume", new TextBox());
            cbxType = Field("Type", Choices("Limit", "Market", "Stop Loss"));
            txbPrice = Field("Price", new TextBox());
            txbStopPrice = Field("Stop Price", new TextBox());
            txbDisclosedVolume = Field("Disclosed", new TextBox());
            txbPinCode = Field("Pin Code", new TextBox { UseSystemPasswordChar = true });
            txbRemarks = Field("Remarks", new TextBox());
            AddSendButton();
            // Leaving the symbol box looks up that market and symbol in the market watch's active
            // grid; when no row is found, SetPrice leaves the price as it was.
            txbSymbol.Leave += (s, e) => SetPrice(marketWatch.GetDataGridViewRowDataFromActiveGridView(cbxMarket.Text, txbSymbol.Text));
        }

        /// <summary>Sets the side (FIX 54 and the house side) and takes the market watch's current symbol.</summary>
        public void SetOrderSide(string side, string houseOrderSide, string caption)
        {
            // Side "1" makes SetPrice take the ask; any other side takes the bid.
            this.side = side;
            this.houseOrderSide = houseOrderSide;
            Text = caption;
            // With no current row in the market watch, market, symbol and price keep their earlier
            // values.
            DataGridViewRow row = marketWatch.GetCurrentDataGridViewRow();
            if (row != null)
            {
                cbxMarket.Text = row.Cells["dgvcMarket"].Value as string;
                txbSymbol.Text = row.Cells["dgvcScrip"].Value as string;
                SetPrice(row);
            }
        }

        /// <summary>A buy takes the ask, a sell the bid.</summary>
        private void SetPrice(DataGridViewRow row)
        {
            // Before SetOrderSide runs, side is null and so the bid is used.
            object price = row == null ? null : row.Cells[side == "1" ? "dgvcAsk" : "dgvcBid"].Value;
            if (price != null)
                txbPrice.Text = Convert.ToDouble(price).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
        }

        protected override void Send()
        {
            // The type index maps Limit to "2", Market to "1" and Stop Loss to "4"; typed text
            // leaves SelectedIndex at -1, which Math.Max turns into Limit. Time in force is always
            // "0".
            OrderInfo orderInfo = new OrderInfo
            {
                ClientCode = cbxClientCode.Text, Quantity = txbVolume.Text, Type = new[] { "2", "1", "4" }[Math.Max(cbxType.SelectedIndex, 0)],
                Price = txbPrice.Text, Side = side, SymbolCode = txbSymbol.Text, TimeInForce = "0", StopPrice = txbStopPrice.Text,
                DisclosedVolume = txbDisclosedVolume.Text, MarketCode = cbxMarket.Text, Remarks = txbRemarks.Text, HouseOrderSide = houseOrderSide, PinCode = txbPinCode.Text
            };
            // Index 2 is Stop Loss, type "4", the same value FrmCancelOrder checks to cancel on
            // the stop-loss path.
            if (cbxType.SelectedIndex == 2)
                newOrderMessage.SendSLOOrder(orderInfo);
            else
                newOrderMessage.SendOrder(orderInfo);
        }
    }

    /// <summary>A ticket for the order chosen in the outstanding-orders window.</summary>
    public class SelectedOrderForm : OrderTicketForm
    {
        protected readonly Label lblOrder = new Label { AutoSize = true };
        /// <summary>
        /// Each subclass places this box with Field, so its row follows the fields that subclass
        /// adds first.
        /// </summary>
        protected readonly TextBox txbPinCode = new TextBox { UseSystemPasswordChar = true };
        /// <summary>
        /// Null until SetOrder is called, and null again after SetOrder(null); Send then sends
        /// nothing.
        /// </summary>
        protected OrderFixResponse order;

        public SelectedOrderForm(string name, string text) : base(name, text)
        {
            // The base constructor runs first, so the order summary is always the top row.
            Field("Order", lblOrder);
        }

        public void SetOrder(OrderFixResponse order)
        {
            this.order = order;
            // Shows house order id, symbol, remaining quantity and price, e.g. "H1 ABC 100 @
            // 12.5".
            lblOrder.Text = order == null ? string.Empty : order.HOUSE_ORDER_ID + " " + order.SECURITY_SYMBOL + " " + order.REMAINING_QTY + " @ " + order.ORDER_PRICE;
            // Called after the field is stored, so overrides read the new order, including null.
            OnOrderSet();
        }

        protected virtual void OnOrderSet()
        {
        }
    }

    public class FrmCancelOrder : SelectedOrderForm
    {
        private readonly CancelOrderMessage cancelOrderMessage = new CancelOrderMessage();

        public FrmCancelOrder() : base("FrmCancelOrder", "Cancel Order")
        {
            Field("Pin Code", txbPinCode);
            AddSendButton();
        }

        /// <summary>A stop-loss order is cancelled on the stop-loss connection.</summary>
        protected override void Send()
        {
            // No order selected: nothing is sent, though the button still hides the ticket.
            if (order == null)
                return;
            CancelOrderInfo cancelOrderInfo = new CancelOrderInfo
            {
                OrderId = order.EXCH_ORDER_ID, RefOrderId = order.HOUSE_ORDER_ID, Side = order.ORDER_SIDE, SymbolCode = order.SECURITY_SYMBOL,
                MarketCode = order.MARKET_TYPE, ClientCode = order.CLIENT_CODE, PinCode = txbPinCode.Text
            };
            // Type "4" is the stop-loss type that FrmOrder sends.
            if (order.ORDER_TYPE == "4")
                cancelOrderMessage.SendSLOOrder(cancelOrderInfo);
            else
                cancelOrderMessage.SendOrder(cancelOrderInfo);
        }
    }

    public class FrmChangeOrder : SelectedOrderForm
    {
        private readonly ChangeOrderMessage changeOrderMessage = new ChangeOrderMessage();
        private readonly TextBox txbNewPrice, txbNewVolume;

        public FrmChangeOrder() : base("FrmChangeOrder", "Change Order")
        {
            txbNewPrice = Field("New Price", new TextBox());
            txbNewVolume = Field("New Volume", new TextBox());
            Field("Pin Code", txbPinCode);
            AddSendButton();
        }

        protected override void OnOrderSet()
        {
            // Formats the price with the invariant culture, so the decimal separator is "." in any
            // locale; both boxes are emptied when no order is set.
            txbNewPrice.Text = order == null ? string.Empty : order.ORDER_PRICE.ToString(System.Globalization.CultureInfo.InvariantCulture);
            txbNewVolume.Text = order == null ? string.Empty : order.REMAINING_QTY.ToString();
        }

        protected override void Send()
        {
            // The order is named by client code and house order id only; price and volume go as
            // typed.
            if (order != null)
                changeOrderMessage.SendOrder(new ChangeOrderInfo { ClientCode = order.CLIENT_CODE, RefOrderId = order.HOUSE_ORDER_ID, NewPrice = txbNewPrice.Text, NewQuantity = txbNewVolume.Text, PinCode = txbPinCode.Text });
        }
    }

    /// <summary>A negotiated deal with a counterparty.</summary>
    public class FrmNDMOrder : OrderTicketForm
    {
        private readonly NDMNewOrderMessage ndmNewOrderMessage = new NDMNewOrderMessage();
        private readonly TextBox txbSymbol, txbVolume, txbPrice, txbSettlementDate, txbTradeDate, txbContraCode, txbTransType, txbRefId, txbReportType, txbPinCode;
        private readonly ComboBox cbxClientCode;
        private string side;

        public FrmNDMOrder() : base("FrmNDMOrder", "Negotiated Deal")
        {
            cbxClientCode = Field("Client", Choices(AppControlBox.AccountUserCodes.ToArray()));
            txbSymbol = Field("Symbol", new TextBox { CharacterCasing = CharacterCasing.Upper });
            txbVolume = Field("Volume", new TextBox());
            txbPrice = Field("Price", new TextBox());
            // Dates use the local clock at construction in yyyyMMdd form; since closing only hides
            // the ticket, they keep these values until edited.
            txbTradeDate = Field("Trade Date", new TextBox { Text = DateTime.Now.ToString("yyyyMMdd") });
            // Two calendar days after the trade date default.
            txbSettlementDate = Field("Settlement Date", new TextBox { Text = DateTime.Now.AddDays(2).ToString("yyyyMMdd") });
            txbContraCode = Field("Contra Code", new TextBox());
            // Trans type and report type default to "0" and are sent as typed.
            txbTransType = Field("Trans Type", new TextBox { Text = "0" });
            txbRefId = Field("Ref Id", new TextBox());
            txbReportType = Field("Report Type", new TextBox { Text = "0" });
            txbPinCode = Field("Pin Code", new TextBox { UseSystemPasswordChar = true });
            AddSendButton();
        }

        /// <summary>
        /// Side stays null until this is called, and it is sent as is.
        /// </summary>
        public void SetOrderSide(string side, string caption)
        {
            this.side = side;
            Text = caption;
        }

        protected override void Send()
        {
            ndmNewOrderMessage.SendOrder(new MATS.Classes.ObjectInfo.NDMOrderInfo
            {
                Price = txbPrice.Text, Quantity = txbVolume.Text, Side = side, SymbolCode = txbSymbol.Text, SettlementDate = txbSettlementDate.Text,
                TradeDate = txbTradeDate.Text, ClientCode = cbxClientCode.Text, ContraCode = txbContraCode.Text, TransType = txbTransType.Text,
                RefId = txbRefId.Text, ReportType = txbReportType.Text, PinCode = txbPinCode.Text
            });
        }
    }
}
