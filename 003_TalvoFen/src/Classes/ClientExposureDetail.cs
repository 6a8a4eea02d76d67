/*
 * Response envelope whose aData lists ClientExposureDetailData rows. Each row is read from a JSON
 * object keyed "1" to "4" through JsonProperty, with Volume bound to an int and Price to a double.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace TalvoFen.Classes
{
    public class ClientExposureDetail
    {
        public bool success;
        public List<ClientExposureDetailData> aData;
        public string msg;
        public string execTime;
        public string dateTime;
    }

    public class ClientExposureDetailData
    {
        [JsonProperty("1")]
        public string MarketCode;
        [JsonProperty("2")]
        public string NatureCode;
        [JsonProperty("3")]
        public int Volume;
        [JsonProperty("4")]
        public double Price;
    }
}
