/*
 * Deserializes market feed JSON with settings built once in the constructor. ParseMessageApiData
 * turns text into MarketFeedAPI and raises OnParsedList with it in MarketFeedListEventArgs, while
 * ParseMessage stores a ConsolidatedFeedParser in a private field and raises no event. Each
 * ParseMessage call overwrites the stored value, so only the most recent message is kept.
 */
using System;
using Newtonsoft.Json;

namespace TalvoFen.Parser
{
    public class DranevexMarketFeed
    {
        /// <summary>
        /// Shared by both parse methods: missing members take DefaultValue attribute values and
        /// JSON nulls are skipped.
        /// </summary>
        JsonSerializerSettings jsonSerializerSettings = null;
        private TalvoFen.Classes.MarketFeed marketFeed = null;
        /// <summary>
        /// Holds the result of the latest ParseMessage call and is replaced on every call.
        /// </summary>
        private TalvoFen.Classes.ConsolidatedFeedParser consolidatedFeedParser = null;

        public DranevexMarketFeed()
        {
            jsonSerializerSettings = new JsonSerializerSettings();
            jsonSerializerSettings.DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate;
            jsonSerializerSettings.NullValueHandling = NullValueHandling.Ignore;
            marketFeed = new TalvoFen.Classes.MarketFeed();
        }

        public void ParseMessage(string text)
        {
            // Invalid JSON throws here and leaves the previously stored value in place, because
            // the assignment happens only after deserialization succeeds.
            consolidatedFeedParser = JsonConvert.DeserializeObject<TalvoFen.Classes.ConsolidatedFeedParser>(text, jsonSerializerSettings);
        }

        public void ParseMessageApiData(string text)
        {
            // The MarketFeedAPI result goes to UpdateDataList, which raises OnParsedList.
            UpdateDataList(JsonConvert.DeserializeObject<TalvoFen.Classes.MarketFeedAPI>(text, jsonSerializerSettings));
        }

        private void UpdateData(TalvoFen.Classes.MarketFeed marketFeed)
        {
            if (ParsedMarketFeed == null)
                return;
            
            MarketFeedEventArgs e = new MarketFeedEventArgs(marketFeed);
            ParsedMarketFeed(this, e);
        }

        private void UpdateDataList(TalvoFen.Classes.MarketFeedAPI marketFeedAPI)
        {
            MarketFeedListEventArgs e = new MarketFeedListEventArgs(marketFeedAPI);
            // ?.Invoke lets ParseMessageApiData run when nothing is subscribed to OnParsedList.
            OnParsedList?.Invoke(this, e);
        }

        public delegate void MarketFeedEventHandler(object sender, MarketFeedEventArgs e);

        public delegate void MarketFeedListEventHandler(object sender, MarketFeedListEventArgs e);
        public event MarketFeedListEventHandler OnParsedList;
        public event MarketFeedEventHandler ParsedMarketFeed;

        public class MarketFeedEventArgs : EventArgs
        {
            public TalvoFen.Classes.MarketFeed marketFeedData { get; private set; }
            public MarketFeedEventArgs(TalvoFen.Classes.MarketFeed marketFeed)
            {
                this.marketFeedData = marketFeed;
            }
        }
        /// <summary>
        /// Wraps the whole MarketFeedAPI object, exposed as MarketFeedAPIData, for OnParsedList
        /// handlers.
        /// </summary>
        public class MarketFeedListEventArgs : EventArgs
        {
            public TalvoFen.Classes.MarketFeedAPI MarketFeedAPIData { get; private set; }

            public MarketFeedListEventArgs(TalvoFen.Classes.MarketFeedAPI marketFeedAPI)
            {
                this.MarketFeedAPIData = marketFeedAPI;
            }
        }
    }
}
