/*
 * Holds one client account record read from a JSON object whose keys are the strings "1" to "9".
 * Newtonsoft's JsonProperty maps each numbered key to a named field, so the server's key numbers
 * must match the positions shown, whatever the field names say.
 */
using Newtonsoft.Json;

namespace TalvoFen.Classes
{
    public class ClientAccountListData
    {

        [JsonProperty("1")]
        public string ClientCode;
        [JsonProperty("2")]
        public string ClientName;
        [JsonProperty("3")]
        public string ClientEmail;
        [JsonProperty("4")]
        public string ClientCNICNo;
        [JsonProperty("5")]
        public string ClientMobileNo;
        [JsonProperty("6")]
        public string ClientAgentName;
        [JsonProperty("7")]
        public string ClientCDCId;
        [JsonProperty("8")]
        public string ClientAddress;
        [JsonProperty("9")]
        public string ShariahCompliantStatus;
    }
}
