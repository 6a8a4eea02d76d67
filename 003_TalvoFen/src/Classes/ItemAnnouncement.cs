/*
 * Response envelope with aHeader strings and announcement rows read from JSON objects keyed "1" to
 * "8" through JsonProperty. Only ShareValue is numeric. The dates, book-closure bounds, fiscal
 * year and quarter stay strings, so no date format is enforced when deserializing.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace TalvoFen.Classes
{
    public class ItemAnnouncement
    {
        public bool success;
        public List<ItemAnnouncementRecord> aData;
        public List<string> aHeader;
        public string msg;
        public string execTime;
        public string dateTime;
    }

    public class ItemAnnouncementRecord
    {
        [JsonProperty("1")]
        public string EntitlementType;
        [JsonProperty("2")]
        public double ShareValue;
        [JsonProperty("3")]
        public string AnnouncementDate;
        [JsonProperty("4")]
        public string FromBookClosure;
        [JsonProperty("5")]
        public string ToBookClosure;
        [JsonProperty("6")]
        public string FiscalYear;
        [JsonProperty("7")]
        public string Quarter;
        [JsonProperty("8")]
        public string ExDate;
    }
}
