/*
 * Service reply whose aData is a list of order records sent with positional JSON keys "1" to "19".
 * Each record maps those keys to named public fields through JsonProperty. The key numbers, not
 * field order or names, decide where each value lands. Prices and quantities bind as double and
 * int, and three time values bind as DateTime.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace TalvoFen.Classes
{
    public class NDMOutstandingOrder
    {
        public bool success { get; set; }
        public List<NDMOutstandingOrderRecord> aData { get; set; }
        public string dateTime { get; set; }
        public string execTime { get; set; }
        public string msg { get; set; }
    }

    /// <summary>
    /// This class uses public fields rather than properties, and Newtonsoft binds them the same way
    /// through the JsonProperty attributes.
    /// </summary>
    public class NDMOutstandingOrderRecord
    {
        [JsonProperty("1")]
        public string HouseTerminalNo;
        [JsonProperty("2")]
        public string MarketCode;
        [JsonProperty("3")]
        public string SymbolCode;
        [JsonProperty("4")]
        public string ClientCode;
        [JsonProperty("5")]
        public string TargetHouse;
        /// <summary>
        /// Numeric fields take 0 when their key is missing, so an absent value cannot be told apart
        /// from a zero.
        /// </summary>
        [JsonProperty("6")]
        public double LastPrice;
        [JsonProperty("7")]
        public int LastQuantity;
        [JsonProperty("8")]
        public string OrderSide;
        [JsonProperty("9")]
        public string HouseOrderId;
        [JsonProperty("10")]
        public string ExchOrderId;
        /// <summary>
        /// The DateTime fields depend on Newtonsoft reading the JSON value as a date, and text it
        /// cannot read that way makes deserialization throw.
        /// </summary>
        [JsonProperty("11")]
        public DateTime TradeDate;
        [JsonProperty("12")]
        public DateTime SettlementDate;
        [JsonProperty("13")]
        public DateTime OrderTime;
        [JsonProperty("14")]
        public string BuyerTraderCode;
        [JsonProperty("15")]
        public string BuyerAccount;
        [JsonProperty("16")]
        public string SellerTraderCode;
        [JsonProperty("17")]
        public string SellerAccount;
        [JsonProperty("18")]
        public string BuyerTicketNo;
        [JsonProperty("19")]
        public string SellerTicketNo;
    }
}
