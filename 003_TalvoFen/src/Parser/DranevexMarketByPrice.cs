/*
 * Parses market-by-price JSON from two entry points. ParseWebData produces MarketByPriceAPI and
 * raises OnWebDataParsed, and ParseSocketData produces MarketByPrice and raises
 * OnSocketDataParsed. The deserialized type picks the UpdateData overload, and one settings object
 * built in the constructor serves both paths. Both events are raised with null-conditional calls,
 * so having no subscribers is fine.
 */
using System;
using Newtonsoft.Json;

namespace TalvoFen.Parser
{
    public class DranevexMarketByPrice
    {
        /// <summary>
        /// Assigned once in the constructor and shared by both parse methods for the life of the
        /// instance.
        /// </summary>
        JsonSerializerSettings jsonSerializerSettings = null;

        public DranevexMarketByPrice()
        {
            jsonSerializerSettings = new JsonSerializerSettings();
            // IgnoreAndPopulate fills absent members from their DefaultValue attributes, and
            // ignoring nulls keeps a member's constructed value when the JSON holds null.
            jsonSerializerSettings.DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate;
            jsonSerializerSettings.NullValueHandling = NullValueHandling.Ignore;
        }

        public void ParseWebData(string text)
        {
            // Deserializing to MarketByPriceAPI routes to the web overload of UpdateData.
            UpdateData(JsonConvert.DeserializeObject<TalvoFen.Classes.MarketByPriceAPI>(text, jsonSerializerSettings));
        }

        public void ParseSocketData(string text)
        {
            // Deserializing to MarketByPrice routes to the socket overload of UpdateData.
            UpdateData(JsonConvert.DeserializeObject<TalvoFen.Classes.MarketByPrice>(text, jsonSerializerSettings));
        }

        private void UpdateData(TalvoFen.Classes.MarketByPriceAPI marketByPriceAPI)
        {
            WebDataEventArgs e = new WebDataEventArgs(marketByPriceAPI);
            OnWebDataParsed?.Invoke(this, e);
        }

        private void UpdateData(TalvoFen.Classes.MarketByPrice marketByPrice)
        {
            SocketDataEventArgs e = new SocketDataEventArgs(marketByPrice);
            // Nothing happens when OnSocketDataParsed has no handlers.
            OnSocketDataParsed?.Invoke(this, e);
        }

        public delegate void WebDataEventHandler(object sender, WebDataEventArgs e);
        public event WebDataEventHandler OnWebDataParsed;

        public delegate void SocketDataEventHandler(object sender, SocketDataEventArgs e);
        public event SocketDataEventHandler OnSocketDataParsed;

        public class WebDataEventArgs : EventArgs
        {
            public WebDataEventArgs(TalvoFen.Classes.MarketByPriceAPI marketByPriceAPI)
            {
                ParsedWebData = marketByPriceAPI;
            }
            public TalvoFen.Classes.MarketByPriceAPI ParsedWebData { get; private set; }
        }

        /// <summary>
        /// Carries the socket payload as ParsedSocketData, separate from the web payload type.
        /// </summary>
        public class SocketDataEventArgs : EventArgs
        {
            public SocketDataEventArgs(TalvoFen.Classes.MarketByPrice marketByPrice)
            {
                ParsedSocketData = marketByPrice;
            }
            public TalvoFen.Classes.MarketByPrice ParsedSocketData { get; private set; }
        }
    }
}
