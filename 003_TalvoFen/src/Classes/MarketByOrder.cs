/*
 * Maps an order-book message made of symbol and type strings and a Records object. Records holds
 * the lower and upper bounds, the last trade price, and separate buy and sell lists. Each row
 * carries an orderNo string, and the price field is named buy on one side and sell on the other.
 */
using System.Collections.Generic;

namespace TalvoFen.Classes
{
    public class MarketByOrder
    {
        public string symbol;
        public string type;
        public Records data;
        public class Records
        {
            public double lower;
            public double upper;
            public double lastTradePrice;
            public string symbol;
            public string mktType;
            public List<BuyRecord> aBuy;
            public List<SellRecord> aSell;
        }
        public class BuyRecord
        {
            public string flag;
            public int vol;
            public double buy;
            public string orderNo;
        }
        public class SellRecord
        {
            public string flag;
            public int vol;
            public double sell;
            public string orderNo;
        }
    }
}
