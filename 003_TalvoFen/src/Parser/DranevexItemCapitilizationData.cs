/*
 * Deserializes a JSON message into ItemCapitilizationData and raises OnParsed so subscribers
 * receive the object in ItemCapitilizationDataEventArgs. ParseMessage builds the serializer
 * settings per call and passes the result straight to UpdateData with no validation.
 */
using System;
using Newtonsoft.Json;

namespace TalvoFen.Parser
{
    public class DranevexItemCapitilizationData
    {
        public void ParseMessage(string text)
        {
            JsonSerializerSettings jsonSerializerSetting = new JsonSerializerSettings();
            // IgnoreAndPopulate fills absent members from their DefaultValue attributes rather
            // than leaving the type defaults.
            jsonSerializerSetting.DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate;
            // A JSON null does not clear a member; it keeps its constructed value.
            jsonSerializerSetting.NullValueHandling = NullValueHandling.Ignore;
            UpdateData(JsonConvert.DeserializeObject<TalvoFen.Classes.ItemCapitilizationData>(text, jsonSerializerSetting));
        }

        private void UpdateData(TalvoFen.Classes.ItemCapitilizationData itemCapitilizationData)
        {
            ItemCapitilizationDataEventArgs e = new ItemCapitilizationDataEventArgs(itemCapitilizationData);
            // An unsubscribed OnParsed makes this line throw, so a handler is required before
            // parsing.
            OnParsed(this, e);
        }

        public delegate void ItemCapitilizationDataEventHandler(object sender, ItemCapitilizationDataEventArgs e);
        public event ItemCapitilizationDataEventHandler OnParsed;

        public class ItemCapitilizationDataEventArgs : EventArgs
        {
            public ItemCapitilizationDataEventArgs(TalvoFen.Classes.ItemCapitilizationData itemCapitilizationData)
            {
                ParsedData = itemCapitilizationData;
            }
            public TalvoFen.Classes.ItemCapitilizationData ParsedData { get; private set; }
        }
    }
}
