/*
 * Parses market-by-order JSON that arrives through two entry points. ParseWebData deserializes
 * into MarketByOrderAPI and raises OnWebDataParsed, and ParseSocketData deserializes into
 * MarketByOrder and raises OnSocketDataParsed. The overload of UpdateData is chosen by the static
 * type each parse method produces, and both parse methods share one settings object built in the
 * constructor. Either event may be left without subscribers, since both are raised through
 * null-conditional calls.
 */
using System;
using Newtonsoft.Json;

namespace TalvoFen.Parser
{
    public class DranevexMarketByOrder
    {
        /// <summary>
        /// This settings object is created once per instance and reused by every parse call, so
        /// each call deserializes with the same rules.
        /// </summary>
        JsonSerializerSettings jsonSerializerSettings = null;

        public DranevexMarketByOrder()
        {
            jsonSerializerSettings = new JsonSerializerSettings();
            // Members missing from the JSON take their DefaultValue attribute values, and null
            // values in the JSON are skipped and leave members at their constructed values.
            jsonSerializerSettings.DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate;
            jsonSerializerSettings.NullValueHandling = NullValueHandling.Ignore;
        }

        public void ParseWebData(string text)
        {
            // The MarketByOrderAPI result resolves to the first UpdateData overload, so only
            // OnWebDataParsed fires.
            UpdateData(JsonConvert.DeserializeObject<TalvoFen.Classes.MarketByOrderAPI>(text, jsonSerializerSettings));
        }

        public void ParseSocketData(string text)
        {
            // The MarketByOrder result resolves to the second UpdateData overload, so only
            // OnSocketDataParsed fires.
            UpdateData(JsonConvert.DeserializeObject<TalvoFen.Classes.MarketByOrder>(text, jsonSerializerSettings));
        }

        private void UpdateData(TalvoFen.Classes.MarketByOrderAPI marketByOrderAPI)
        {
            WebDataEventArgs e = new WebDataEventArgs(marketByOrderAPI);
            // ?.Invoke skips the call when no handler is attached, so parsing without subscribers
            // is allowed.
            OnWebDataParsed?.Invoke(this, e);
        }

        private void UpdateData(TalvoFen.Classes.MarketByOrder marketByOrder)
        {
            SocketDataEventArgs e = new SocketDataEventArgs(marketByOrder);
            OnSocketDataParsed?.Invoke(this, e);
        }

        public delegate void WebDataEventHandler(object sender, WebDataEventArgs e);
        public event WebDataEventHandler OnWebDataParsed;

        public delegate void SocketDataEventHandler(object sender, SocketDataEventArgs e);
        public event SocketDataEventHandler OnSocketDataParsed;

        /// <summary>
        /// WebDataEventArgs and SocketDataEventArgs keep the two payload types apart, exposing them
        /// as ParsedWebData and ParsedSocketData.
        /// </summary>
        public class WebDataEventArgs : EventArgs
        {
            public WebDataEventArgs(TalvoFen.Classes.MarketByOrderAPI marketByOrderAPI)
            {
                ParsedWebData = marketByOrderAPI;
            }
            public TalvoFen.Classes.MarketByOrderAPI ParsedWebData { get; private set; }
        }

        public class SocketDataEventArgs : EventArgs
        {
            public SocketDataEventArgs(TalvoFen.Classes.MarketByOrder marketByOrder)
            {
                ParsedSocketData = marketByOrder;
            }
            public TalvoFen.Classes.MarketByOrder ParsedSocketData { get; private set; }
        }
    }
}
