/*
 * Response envelope with a pmkt string and rows bound by field name. Each row holds TRADE_DATE as
 * an unparsed string, QUANTITY as an int, and PRICE and GROSS_AMOUNT as doubles.
 */
using System.Collections.Generic;

namespace TalvoFen.Classes
{
    public class ClientOpenPositionFuture
    {
        public bool success;
        public List<ClientOpenPositionFutureData> aData;
        public string pmkt;
        public string msg;
        public string execTime;
        public string dateTime;
    }

    public class ClientOpenPositionFutureData
    {
        public string TRADE_DATE;
        public int QUANTITY;
        public double PRICE;
        public double GROSS_AMOUNT;
    }
}
