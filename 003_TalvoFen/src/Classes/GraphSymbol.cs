/*
 * Response envelope whose rows keep last trade time, volume and price all as strings. Callers must
 * parse them before any numeric use.
 */
using System.Collections.Generic;

namespace TalvoFen.Classes
{
    public class GraphSymbol
    {
        public bool success;
        public List<GraphSymbolRecord> aData;
        public string msg;
        public string execTime;
        public string dateTime;
    }
    public class GraphSymbolRecord
    {
        public string LAST_TRADE_TIME;
        public string LAST_TRADE_VOLUME;
        public string LAST_TRADE_PRICE;
    }
}
