/*
 * Wraps a list of order rows alongside a success flag, a message and timing strings. Each row has
 * a symbol, a price, ordered, cumulative and remaining quantities, codes, a side, a type and a
 * status.
 */
using System.Collections.Generic;

namespace TalvoFen.Classes
{
    public class OutStandingOrder
    {
        public bool success;
        public List<OutStandingOrderData> aData;
        public string msg;
        public string execTime;
        public string dateTime;
    }

    public class OutStandingOrderData
    {
        public string HOUSE_TERMINAL_NO;
        public string MARKET_TYPE;
        public string SECURITY_SYMBOL;
        public double ORDER_PRICE;
        public int ORDERED_QTY;
        public int ORDER_CUM_QTY;
        public int REMAINING_QTY;
        public string CLIENT_CODE;
        public string EXCH_ORDER_ID;
        public string HOUSE_ORDER_ID;
        public string ORDER_TYPE;
        public string ORDER_SIDE;
        /// <summary>
        /// Nullable, so a row without an order time holds null instead of a default date. Callers
        /// must check HasValue before using it.
        /// </summary>
        public System.DateTime? ORDER_TIME;
        public double ORDER_STOP_PRICE;
        public int DISCLOSED_VOLUME;
        public string STATUS;
        public string HOUSE_MARKET_TYPE;
        public string HOUSE_ORDER_SIDE;
        public string ORDER_ORG_ID;
    }
}
