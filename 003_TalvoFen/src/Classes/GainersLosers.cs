/*
 * Response envelope with aHeader strings and rows read from JSON objects keyed "1" to "4".
 * NET_CHANGE is taken as sent rather than computed from LAST_TRADE_PRICE minus
 * LAST_DAY_CLOSE_PRICE.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace TalvoFen.Classes
{
    public class GainersLosers
    {
        public bool success;
        public List<GainersLosersData> aData;
        public List<string> aHeader;
        public string msg;
        public string execTime;
        public string dateTime;
    }
    public class GainersLosersData
    {
        [JsonProperty("1")]
        public string SYMBOL_CODE;
        [JsonProperty("2")]
        public double LAST_DAY_CLOSE_PRICE;
        [JsonProperty("3")]
        public double LAST_TRADE_PRICE;
        [JsonProperty("4")]
        public double NET_CHANGE;
    }
}
