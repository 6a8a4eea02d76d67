/*
 * Parses exchange-statistics JSON from two sources: ParseMessageApiData reads the API shape into
 * ExchangeStatisticsAPI and raises ESAPIPostParser, while ParseMessage reads the socket shape into
 * ExchangeStatistics and raises ESSocketPostParser. Both share one settings object built in the
 * constructor, and the private UpdateData overload is chosen by the static type of the
 * deserialized result. Events are raised synchronously on the caller's thread.
 */
using TalvoFen.Classes;
using Newtonsoft.Json;
using System;
namespace TalvoFen.Parser
{

    public class DranevexExchangeStatistics
    {
        public delegate void ESAPIDataEventHandler(object sender, ESAPIDataEventArgs e);

        public event ESAPIDataEventHandler ESAPIPostParser;

        public delegate void ESSocketDataEventHandler(object sender, ESSocketDataEventArgs e);

        public event ESSocketDataEventHandler ESSocketPostParser;

        /// <summary>
        /// Created once per instance and reused by both parse methods.
        /// </summary>
        private JsonSerializerSettings jsonSerializerSettings = null;

        public DranevexExchangeStatistics()
        {
            jsonSerializerSettings = new JsonSerializerSettings();
            // Missing members take DefaultValue attribute values and JSON nulls are skipped,
            // leaving initialized values in place.
            jsonSerializerSettings.DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate;
            jsonSerializerSettings.NullValueHandling = NullValueHandling.Ignore;
        }

        public void ParseMessageApiData(string text)
        {
            UpdateData(JsonConvert.DeserializeObject<ExchangeStatisticsAPI>(text, jsonSerializerSettings));
        }

        public void ParseMessage(string text)
        {
            UpdateData(JsonConvert.DeserializeObject<ExchangeStatistics>(text, jsonSerializerSettings));
        }

        private void UpdateData(ExchangeStatisticsAPI excStats)
        {
            ESAPIDataEventArgs e = new ESAPIDataEventArgs(excStats);
            // The null-conditional call makes an unsubscribed event a no-op, so parsing without
            // listeners simply discards the result.
            ESAPIPostParser?.Invoke(this, e);
        }

        private void UpdateData(ExchangeStatistics excStats)
        {
            ESSocketDataEventArgs e = new ESSocketDataEventArgs(excStats);
            ESSocketPostParser?.Invoke(this, e);
        }

        public class ESAPIDataEventArgs : EventArgs
        {
            public ESAPIDataEventArgs(ExchangeStatisticsAPI excStats)
            {
                ParsedData = excStats;
            }

            public ExchangeStatisticsAPI ParsedData { get; private set; }
        }

        public class ESSocketDataEventArgs : EventArgs
        {
            public ESSocketDataEventArgs(ExchangeStatistics excStats)
            {
                ParsedData = excStats;
            }

            public ExchangeStatistics ParsedData { get; private set; }
        }
    }
}
