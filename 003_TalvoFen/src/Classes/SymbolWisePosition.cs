/*
 * Wraps rows keyed by CLIENT_CODE and ITEM_SYMBOL, plus success, message and timing fields. Each
 * row holds available cash, market rate, and realized and unrealized amounts as doubles, together
 * with a set of int quantities.
 */
using System.Collections.Generic;

namespace TalvoFen.Classes
{
    public class SymbolWisePosition
    {
        public bool success;
        public List<SymbolWisePositionRecord> aData;
        public string msg;
        public string execTime;
        public string dateTime;
    }

    public class SymbolWisePositionRecord
    {
        public double AVAILABLE_CASH;
        public double MARKET_RATE;
        public double REALIZED_GAIN_LOSS;
        public double UNREALIZED_MTM_AMOUNT;
        /// <summary>
        /// The quantities are int, so each must fit in 32 bits, while the money amounts above use
        /// double.
        /// </summary>
        public int CDC_QTY;
        public int CUR_QTY;
        public int NET_QTY;
        public int OPEN_POS_QTY;
        public int PENDING_BUY_QTY;
        public int PENDING_SELL_QTY;
        public string CLIENT_CODE;
        public string ITEM_SYMBOL;
        public int AVAI_FOR_SELL;
    }
}
