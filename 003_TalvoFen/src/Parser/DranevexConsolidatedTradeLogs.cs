/*
 * Parses consolidated trade-log JSON into Classes.ConsolidatedTradeLogs and raises OnParsed with
 * it. Each ParseMessage call builds its own lenient settings, deserializes, and passes the result
 * to UpdateData, which wraps it in ConsolidatedTradeLogsEventArgs and invokes the handlers before
 * returning.
 */
using Newtonsoft.Json;
using System;

namespace TalvoFen.Parser
{
    public class DranevexConsolidatedTradeLogs
    {
        #region Public Events
        public event ConsolidatedTradeLogsEventHandler OnParsed;

        public class ConsolidatedTradeLogsEventArgs : EventArgs
        {
            public Classes.ConsolidatedTradeLogs ParsedData { get; private set; }

            public ConsolidatedTradeLogsEventArgs(Classes.ConsolidatedTradeLogs tradeLog)
            {
                ParsedData = tradeLog;
            }
        }

        public delegate void ConsolidatedTradeLogsEventHandler(object sender, ConsolidatedTradeLogsEventArgs e);
        #endregion

        #region Public Function
        public void ParseMessage(string text)
        {
            JsonSerializerSettings serializerSettings = new JsonSerializerSettings();
            // On deserialization, members absent from the input take their DefaultValue attribute
            // value.
            serializerSettings.DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate;
            // JSON nulls are ignored, so {"X":null} keeps X's initialized value.
            serializerSettings.NullValueHandling = NullValueHandling.Ignore;

            // Malformed text throws before UpdateData, so no event is raised.
            UpdateData(JsonConvert.DeserializeObject<Classes.ConsolidatedTradeLogs>(text, serializerSettings));
        }
        #endregion

        #region Private Function
        private void UpdateData(Classes.ConsolidatedTradeLogs tradeLog)
        {
            ConsolidatedTradeLogsEventArgs e = new ConsolidatedTradeLogsEventArgs(tradeLog);
            // A subscriber is required; the event is invoked without a null check.
            OnParsed(this, e);

        }
        #endregion
    }
}
