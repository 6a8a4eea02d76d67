/*
 * Wraps a list of records that Newtonsoft.Json fills from numbered keys, along with a header list,
 * a success flag, a message and two timing strings.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace TalvoFen.Classes
{
    public class IndicativeNetAssets
    {
        public bool success { get; set; }
        public List<IndicativeNetAssetsRecord> aData { get; set; }
        public List<string> aHeader { get; set; }
        public string msg { get; set; }
        public string execTime { get; set; }
        public string dateTime { get; set; }
    }

    public class IndicativeNetAssetsRecord
    {
        /// <summary>
        /// Keys "1" to "4" bind to the first four properties by number. Renaming a property leaves
        /// its binding intact, but changing an attribute's number changes which key lands in it.
        /// </summary>
        [JsonProperty("1")]
        public string SymbolCode { get; set; }

        [JsonProperty("2")]
        public double Volume { get; set; }

        [JsonProperty("3")]
        public double Rate { get; set; }

        [JsonProperty("4")]
        public double InavValue { get; set; }

        /// <summary>
        /// This property has no attribute, so Newtonsoft.Json matches it by its own name, InavTime,
        /// and not by a number. A payload holding only numbered keys leaves it null.
        /// </summary>
        public string InavTime { get; set; }
    }
}
