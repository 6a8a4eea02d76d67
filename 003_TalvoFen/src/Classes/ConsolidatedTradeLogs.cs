/*
 * Service reply with a list of trade-log rows whose property names match the JSON keys directly,
 * with no JsonProperty attributes.
 */
using System.Collections.Generic;

namespace TalvoFen.Classes
{
    public class ConsolidatedTradeLogs
    {
        public bool success { get; set; }
        public List<ConsolidatedTradeLogsData> aData { get; set; }
        public string msg { get; set; }
        public string execTime { get; set; }
        public string dateTime { get; set; }
    }

    /// <summary>
    /// Three string identifiers are followed by three groups of QTY, RATE and AMT under the
    /// prefixes B, S and N, with each QTY an int and each RATE and AMT a double.
    /// </summary>
    public class ConsolidatedTradeLogsData
    {
        public string CLIENT_CODE { get; set; }

        public string ITEM_SYMBOL { get; set; }

        public string MARKET_TYPE { get; set; }

        public int BQTY { get; set; }

        public double  BRATE { get; set; }

        public double BAMT { get; set; }

        public int SQTY { get; set; }

        public double SRATE { get; set; }

        public double SAMT { get; set; }

        public int NQTY { get; set; }

        public double NRATE { get; set; }

        public double NAMT { get; set; }
    }
}
