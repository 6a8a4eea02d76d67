/*
 * Holds a list of price rows filled from numbered keys "1" to "5", plus a header list, a success
 * flag, a message and timing strings.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace TalvoFen.Classes
{
    public class PriceSummary
    {
        public bool success;
        public List<PriceSummaryData> aData;
        public List<string> aHeader;
        public string msg;
        public string execTime;
        public string dateTime;
    }

    public class PriceSummaryData
    {
        [JsonProperty("1")]
        public double LastTradePrice;
        [JsonProperty("2")]
        public int TotalTrades;
        /// <summary>
        /// Nullable so that a null trade time can be held as null instead of forcing a date value.
        /// </summary>
        [JsonProperty("3")]
        public System.DateTime? LastTradeTime;
        [JsonProperty("4")]
        public int TotalVolume;
        [JsonProperty("5")]
        public double TotalValue;
    }
}
