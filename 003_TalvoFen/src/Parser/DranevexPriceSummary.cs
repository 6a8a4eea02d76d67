/*
 * Deserializes a JSON message into PriceSummary and raises OnParsed, passing the object in
 * PriceSummaryEventArgs. Settings are created per call, and handlers run synchronously inside
 * ParseMessage.
 */
using System;
using Newtonsoft.Json;

namespace TalvoFen.Parser
{
    public class DranevexPriceSummary
    {
        public void ParseMessage(string text)
        {
            JsonSerializerSettings jsonSerializerSetting = new JsonSerializerSettings();
            // IgnoreAndPopulate fills absent members from their DefaultValue attributes.
            jsonSerializerSetting.DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate;
            // JSON nulls are ignored, so members keep their constructed values.
            jsonSerializerSetting.NullValueHandling = NullValueHandling.Ignore;
            UpdateData(JsonConvert.DeserializeObject<TalvoFen.Classes.PriceSummary>(text, jsonSerializerSetting));
        }

        private void UpdateData(TalvoFen.Classes.PriceSummary priceSummary)
        {
            PriceSummaryEventArgs e = new PriceSummaryEventArgs(priceSummary);
            // Throws if OnParsed has no subscriber when a message is parsed.
            OnParsed(this, e);
        }

        public delegate void PriceSummaryEventHandler(object sender, PriceSummaryEventArgs e);
        public event PriceSummaryEventHandler OnParsed;

        public class PriceSummaryEventArgs : EventArgs
        {
            public PriceSummaryEventArgs(TalvoFen.Classes.PriceSummary priceSummary)
            {
                ParsedData = priceSummary;
            }
            public TalvoFen.Classes.PriceSummary ParsedData { get; private set; }
        }
    }
}
