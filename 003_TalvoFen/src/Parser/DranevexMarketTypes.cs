/*
 * Deserializes a JSON message into MarketTypes with default Json.NET settings and raises the
 * ParsedMarketTypes event with the object wrapped in MarketTypesEventArgs.
 */
using System;
using Newtonsoft.Json;

namespace TalvoFen.Parser
{
    public class DranevexMarketTypes
    {
        public void ParseMessage(string text)
        {
            // Invalid JSON throws from DeserializeObject, and no event is raised.
            UpdateData(JsonConvert.DeserializeObject<TalvoFen.Classes.MarketTypes>(text));
        }

        private void UpdateData(TalvoFen.Classes.MarketTypes marketTypes)
        {
            MarketTypesEventArgs e = new MarketTypesEventArgs(marketTypes);
            // ParsedMarketTypes is invoked directly, so a subscriber must be attached before
            // ParseMessage is called.
            ParsedMarketTypes(this, e);
        }

        public delegate void MarketTypesEventHandler(object sender, MarketTypesEventArgs e);
        public event MarketTypesEventHandler ParsedMarketTypes;

        public class MarketTypesEventArgs : EventArgs
        {
            public MarketTypesEventArgs(TalvoFen.Classes.MarketTypes marketTypes)
            {
                ParsedData = marketTypes;
            }
            public TalvoFen.Classes.MarketTypes ParsedData { get; private set; }
        }
    }
}
