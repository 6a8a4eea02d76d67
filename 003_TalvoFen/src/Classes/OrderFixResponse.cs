/*
 * Carries one order update. A few auto-properties (type, status, ordHash, _rtk) sit alongside
 * public fields for the order's identity, prices, quantities, times and trade-report details.
 */
namespace TalvoFen.Classes
{
    public class OrderFixResponse
    {
        public string type { get; set; }
        public string status { get; set; }

        public string ordHash { get; set; }
        public string _rtk { get; set; }

        public string CLIENT_CODE;
        public int DISCLOSED_VOLUME;
        public string EXCH_ORDER_ID;
        public int FILLED_QTY;
        public string HOUSE_ORDER_ID;
        public string HOUSE_TERMINAL_NO;
        public string MARKET_TYPE;
        public string msg;
        public double ORDER_LAST_PRICE;
        public double ORDER_PRICE;
        public string ORDER_SIDE;
        public double ORDER_STOP_PRICE;
        /// <summary>
        /// ORDER_TIME and time are kept as strings, unlike TradeDate below, so no date parsing
        /// happens on them here.
        /// </summary>
        public string ORDER_TIME;
        public string ORDER_TYPE;
        public int ORDERED_QTY;
        public string orderStatus;
        public string origHOrderId;
        public int REMAINING_QTY;
        public string SECURITY_SYMBOL;
        public string ticketNo;
        public string time;
        public string EXEC_TYPE;
        public string ErrorCode;
        public string RefMsgType;
        public string TraderCode;
        /// <summary>
        /// TradeDate and SettlementDate are non-nullable, so when never set they read as
        /// DateTime.MinValue rather than null. The int quantities likewise default to 0.
        /// </summary>
        public System.DateTime TradeDate;
        public System.DateTime SettlementDate;
        public string TrdRptTransType;
        public string TrdRptType;
        public string TrdRptStatus;
        public string TrdAckStatus;
        public string TrdRptRefId;
        public int OrderCumQty;
    }
}
