/*
 * Deserializes a JSON message into IndicativeNetAssets and raises OnParsed with the result wrapped
 * in IndicativeNetAssetsEventArgs. New serializer settings are built on every ParseMessage call,
 * and handlers run before the call returns.
 */
using System;
using Newtonsoft.Json;

namespace TalvoFen.Parser
{
    public class DranevexIndicativeNetAssets
    {
        public void ParseMessage(string text)
        {
            JsonSerializerSettings jsonSerializerSetting = new JsonSerializerSettings();
            // With IgnoreAndPopulate, a member missing from the JSON takes the value of its
            // DefaultValue attribute, if it has one, instead of the type's default.
            jsonSerializerSetting.DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate;
            // JSON null values are skipped, not assigned, so those members keep the value the
            // object was constructed with.
            jsonSerializerSetting.NullValueHandling = NullValueHandling.Ignore;
            UpdateData(JsonConvert.DeserializeObject<TalvoFen.Classes.IndicativeNetAssets>(text, jsonSerializerSetting));
        }

        private void UpdateData(TalvoFen.Classes.IndicativeNetAssets indicativeNetAssets)
        {
            IndicativeNetAssetsEventArgs e = new IndicativeNetAssetsEventArgs(indicativeNetAssets);
            // This call throws if no handler is attached to OnParsed.
            OnParsed(this, e);
        }

        public delegate void IndicativeNetAssetsEventHandler(object sender, IndicativeNetAssetsEventArgs e);
        public event IndicativeNetAssetsEventHandler OnParsed;

        public class IndicativeNetAssetsEventArgs : EventArgs
        {
            public IndicativeNetAssetsEventArgs(TalvoFen.Classes.IndicativeNetAssets indicativeNetAssets)
            {
                ParsedData = indicativeNetAssets;
            }
            public TalvoFen.Classes.IndicativeNetAssets ParsedData { get; private set; }
        }
    }
}
