/*
 * Response envelope with aHeader strings and rows read from JSON objects keyed "1" to "9" through
 * JsonProperty. Apart from TraderCode and SymbolCode, every field is a double. NetAmount, the
 * averages and ProfitLoss are read as sent rather than derived from purchases and sales.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace TalvoFen.Classes
{
    public class NetPosition
    {
        public bool success;
        public List<NetPositionData> aData;
        public List<string> aHeader;
        public string msg;
        public string execTime;
        public string dateTime;
    }
    public class NetPositionData
    {
        [JsonProperty("1")]
        public string TraderCode;
        [JsonProperty("2")]
        public string SymbolCode;
        [JsonProperty("3")]
        public double TotalPurchases;
        [JsonProperty("4")]
        public double TotalSales;
        [JsonProperty("5")]
        public double GrossAmount;
        [JsonProperty("6")]
        public double NetAmount;
        [JsonProperty("7")]
        public double AveragePurchases;
        [JsonProperty("8")]
        public double AverageSales;
        [JsonProperty("9")]
        public double ProfitLoss;
    }
}
