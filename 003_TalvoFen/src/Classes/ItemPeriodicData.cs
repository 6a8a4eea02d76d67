/*
 * Response envelope with aHeader strings and rows read from JSON objects keyed "1" to "6". The
 * three rates are doubles, but the three volumes are ints, so AverageVolume cannot hold a
 * fractional value.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace TalvoFen.Classes
{
    public class ItemPeriodicData
    {
        public bool success;
        public List<ItemPeriodicDataRecord> aData;
        public List<string> aHeader;
        public string msg;
        public string execTime;
        public string dateTime;
    }
    
    public class ItemPeriodicDataRecord
    {
        [JsonProperty("1")]
        public double LowRate;
        [JsonProperty("2")]
        public double HighRate;
        [JsonProperty("3")]
        public double AverageRate;
        [JsonProperty("4")]
        public int LowVolume;
        [JsonProperty("5")]
        public int HighVolume;
        [JsonProperty("6")]
        public int AverageVolume;
    }
}
