/*
 * Has the same shape as MarketByOrder, but the book rows hold only flag, vol and a buy or sell
 * price, with no orderNo. The nested types are distinct, so MarketByOrder rows must be copied, not
 * assigned, into them.
 */
using System.Collections.Generic;

namespace TalvoFen.Classes
{
    public class MarketByPrice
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
        }
        public class SellRecord
        {
            public string flag;
            public int vol;
            public double sell;
        }
    }
}
