/*
 * Service reply whose aData rows arrive with numeric JSON keys, which the detail class maps onto
 * named, typed properties.
 */
using System.Collections.Generic;

namespace TalvoFen.Classes
{
    public class ConsolidatedTradeLogDetails
    {
        public bool success { get; set; }
        public List<ConsolidatedTradeLogDetailsData> aData { get; set; }
        public string execTime { get; set; }
        public string msg { get; set; }
        public string dateTime { get; set; }
    }

    public class ConsolidatedTradeLogDetailsData
    {
        /// <summary>
        /// JsonProperty binds keys "1" to "4" to these properties, so renaming a property keeps the
        /// mapping intact, but changing a key string stops that value from binding.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("1")]
        public string MarketCode { get; set; }

        [Newtonsoft.Json.JsonProperty("2")]
        public string HouseOrderSide { get; set; }

        [Newtonsoft.Json.JsonProperty("3")]
        public int FilledQuantity { get; set; }

        [Newtonsoft.Json.JsonProperty("4")]
        public double OrderPrice { get; set; }
    }
}
