/*
 * Response envelope with overall trades, vol and val, plus per-market rows read from JSON keys "1"
 * to "5". Counts are longs and values are doubles, and the overall totals are taken as sent, not
 * summed from the rows.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace TalvoFen.Classes
{
    public class MarketSummary
    {
        public bool success;
        public List<MarketSummaryData> aData;
        public List<string> aHeader;
        public long trades;
        public long vol;
        public double val;
        public string msg;
        public string execTime;
        public string dateTime;
    }

    public class MarketSummaryData
    {
        [JsonProperty("1")]
        public string MarketCode;
        [JsonProperty("2")]
        public string MarketStatus;
        [JsonProperty("3")]
        public long TotalTrade;
        [JsonProperty("4")]
        public long TotalVolume;
        [JsonProperty("5")]
        public double TotalValue;
    }
}
