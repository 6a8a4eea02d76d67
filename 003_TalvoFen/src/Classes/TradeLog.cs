/*
 * Holds a list of trade-log rows filled from numbered keys "1" to "17", plus a header list, a
 * success flag, a message and timing strings.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace TalvoFen.Classes
{

    public class TradeLog
    {
        public bool success;
        public List<TradeLogRecord> aData;
        public List<string> aHeader;
        public string msg;
        public string execTime;
        public string dateTime;
    }

    public class TradeLogRecord
    {
        [JsonProperty("1")]
        public string HouseTerminalNo;
        [JsonProperty("2")]
        public string ClientCode;
        /// <summary>
        /// Typed as object, unlike the other fields, so it holds whatever JSON value arrives.
        /// Callers must inspect that value before using it.
        /// </summary>
        [JsonProperty("3")]
        public object HouseMarketType;
        [JsonProperty("4")]
        public string MarketCode;
        [JsonProperty("5")]
        public string SymbolCode;
        [JsonProperty("6")]
        public string HouseOrderNo;
        [JsonProperty("7")]
        public string OrderNo;
        [JsonProperty("8")]
        public string TicketNo;
        [JsonProperty("9")]
        public string HouseOrderSide;
        [JsonProperty("10")]
        public string OrderStatus;
        /// <summary>
        /// Nullable, so a row with no transaction time keeps null.
        /// </summary>
        [JsonProperty("11")]
        public System.DateTime? TransactionTime;
        [JsonProperty("12")]
        public int OrderQuantity;
        [JsonProperty("13")]
        public int FilledQuantity;
        [JsonProperty("14")]
        public int RemainingQuantity;
        [JsonProperty("15")]
        public int DisclosedVolume;
        [JsonProperty("16")]
        public double OrderPrice;
        [JsonProperty("17")]
        public double OrderStopPrice;
        /// <summary>
        /// This field has no JsonProperty, so it binds by its own name rather than a number. It
        /// stays 0 when the payload has only numbered keys.
        /// </summary>
        public double OrderValue;
    }

}
