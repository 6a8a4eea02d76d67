/*
 * Deserializes a JSON message into ItemPeriodicData and raises OnParsed, passing the object inside
 * ItemPeriodicDataEventArgs. Fresh Json.NET settings are created on each ParseMessage call, and
 * handlers run synchronously.
 */
using System;
using Newtonsoft.Json;

namespace TalvoFen.Parser
{
    public class DranevexItemPeriodicData
    {
        public void ParseMessage(string text)
        {
            JsonSerializerSettings jsonSerializerSetting = new JsonSerializerSettings();
            // Members absent from the JSON take their DefaultValue attribute values where one is
            // declared.
            jsonSerializerSetting.DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate;
            // Null values in the JSON are ignored, so the affected members keep their constructed
            // values.
            jsonSerializerSetting.NullValueHandling = NullValueHandling.Ignore;
            UpdateData(JsonConvert.DeserializeObject<TalvoFen.Classes.ItemPeriodicData>(text, jsonSerializerSetting));
        }

        private void UpdateData(TalvoFen.Classes.ItemPeriodicData itemPeriodicData)
        {
            ItemPeriodicDataEventArgs e = new ItemPeriodicDataEventArgs(itemPeriodicData);
            // A handler must be attached, since the event is invoked directly.
            OnParsed(this, e);
        }

        public delegate void ItemPeriodicDataEventHandler(object sender, ItemPeriodicDataEventArgs e);
        public event ItemPeriodicDataEventHandler OnParsed;

        public class ItemPeriodicDataEventArgs : EventArgs
        {
            public ItemPeriodicDataEventArgs(TalvoFen.Classes.ItemPeriodicData itemPeriodicData)
            {
                ParsedData = itemPeriodicData;
            }
            public TalvoFen.Classes.ItemPeriodicData ParsedData { get; private set; }
        }
    }
}
