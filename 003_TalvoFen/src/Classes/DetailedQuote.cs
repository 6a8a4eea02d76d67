/*
 * Response envelope whose single aData record holds three parts: a MarketFeed, an ItemDetails and
 * a MarketByPrice.Records.
 */
using Newtonsoft.Json;

namespace TalvoFen.Classes
{
    public class DetailedQuote
    {
        public bool success;
        public DetailedQuoteRecord aData;
        public string msg;
        public string execTime;
        public string dateTime;
    }

    public class DetailedQuoteRecord
    {
        public MarketFeed mf;
        public ItemDetails id;
        public MarketByPrice.Records mbp;
    }
    /// <summary>
    /// Read from a JSON object keyed "1" to "8" through JsonProperty. LotSize is an int,
    /// SettlementType, SectorCode and OpenDate stay strings, and the remaining fields are doubles.
    /// </summary>
    public class ItemDetails
    {
        [JsonProperty("1")]
        public double HairCut;
        [JsonProperty("2")]
        public double VARMargin;
        [JsonProperty("3")]
        public int LotSize;
        [JsonProperty("4")]
        public double FaceValue;
        [JsonProperty("5")]
        public double AcceptableQuantity;
        [JsonProperty("6")]
        public string SettlementType;
        [JsonProperty("7")]
        public string SectorCode;
        [JsonProperty("8")]
        public string OpenDate;
    }
}
