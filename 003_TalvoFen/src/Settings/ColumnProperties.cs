/*
 * Holds a grid column's display index, width and optional visibility, written under the short JSON
 * keys "1", "2" and "3".
 */
using Newtonsoft.Json;

namespace TalvoFen.Settings
{
    public class ColumnProperties
    {
        [JsonProperty(PropertyName = "1")]
        public int DisplayIndex;

        [JsonProperty(PropertyName = "2")]
        public int Width;

        [JsonProperty(PropertyName = "3")]
        public bool? Visible;
    }
}
