/*
 * Deserializes a JSON message into MarketSummary and raises OnParsed so subscribers receive it in
 * MarketSummaryEventArgs. Settings are rebuilt on each ParseMessage call, and handlers run
 * synchronously.
 */
using System;
using Newtonsoft.Json;

namespace TalvoFen.Parser
{
    public class DranevexMarketSummary
    {
        public void ParseMessage(string text)
        {
            JsonSerializerSettings jsonSerializerSetting = new JsonSerializerSettings();
            // Members absent from the JSON take their DefaultValue attribute values where one is
            // declared.
            jsonSerializerSetting.DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate;
            // Null JSON values are not assigned, so those members keep their constructed values.
            jsonSerializerSetting.NullValueHandling = NullValueHandling.Ignore;
            UpdateData(JsonConvert.DeserializeObject<TalvoFen.Classes.MarketSummary>(text, jsonSerializerSetting));
        }

        private void UpdateData(TalvoFen.Classes.MarketSummary marketSummary)
        {
            MarketSummaryEventArgs e = new MarketSummaryEventArgs(marketSummary);
            // Throws if no handler is attached, since the event is raised without a null check.
            OnParsed(this, e);
        }

        public delegate void MarketSummaryEventHandler(object sender, MarketSummaryEventArgs e);
        public event MarketSummaryEventHandler OnParsed;

        public class MarketSummaryEventArgs : EventArgs
        {
            public MarketSummaryEventArgs(TalvoFen.Classes.MarketSummary marketSummary)
            {
                ParsedData = marketSummary;
            }
            public TalvoFen.Classes.MarketSummary ParsedData { get; private set; }
        }
    }
}
