/*
 * Wraps statement rows, plus success, message and timing fields. Each row mixes double amounts and
 * rates, int quantities, and strings for codes, party, scrip, item name, nature and clearing type.
 */
using System.Collections.Generic;

namespace TalvoFen.Classes
{
    public class TransactionStatement
    {
        public bool success;
        public List<TransactionStatementData> aData;
        public string msg;
        public string execTime;
        public string dateTime;
    }

    public class TransactionStatementData
    {
        public double AVG_RATE;
        public double BUY_AMT;
        public double COMM_AMT;
        public double GROSS_AMT;
        public double NET_AMT;
        public double RATE;
        public double SELL_AMT;
        public double TAX_CHRG;
        public int BUY_QTY;
        public int QTY;
        public int SELL_QTY;
        public string CLEARING_TYPE;
        public string CLIENT_CODE;
        public string PARTY_NAME;
        public string PARTY_USER_CODE;
        public string SCRIP;
        /// <summary>
        /// Settlement and trade dates are strings here, so any date handling or sorting must parse
        /// them first. String order matches date order only for formats that put the year first.
        /// </summary>
        public string SETTLEMENT_DATE;
        public string TRADE_DATE;
        public string TRANS_NATURE;
        public string ITEM_NAME;
    }
}
