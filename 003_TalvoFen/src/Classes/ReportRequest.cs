/*
 * Nests a payload D inside an outer success flag and message. D holds its own success flag, a
 * client flag, a response code, response text and a list of file-name and file-content
 * attachments.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace TalvoFen.Classes
{
    public class ReportRequest
    {
        public bool success { get; set; }
        public D d { get; set; }
        public string msg { get; set; }
    }

    public class D
    {

        public bool success { get; set; }
        /// <summary>
        /// The JSON keys contain hyphens, which C# identifiers cannot, so JsonProperty maps them
        /// onto these names.
        /// </summary>
        [JsonProperty("is-client")]
        public bool isclient { get; set; }
        public List<Attachment> attachments { get; set; }
        [JsonProperty("response-code")]
        public string responsecode { get; set; }
        [JsonProperty("response-text")]
        public string responsetext { get; set; }
    }

    public class Attachment
    {

        [JsonProperty("file-name")]
        public string filename { get; set; }
        [JsonProperty("file-content")]
        public string filecontent { get; set; }
    }

}
