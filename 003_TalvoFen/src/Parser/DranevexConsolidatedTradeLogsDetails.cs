/*
 * Deserializes detailed consolidated trade-log JSON into Classes.ConsolidatedTradeLogDetails and
 * publishes it via OnParsed. ParseMessage builds lenient settings on each call, and UpdateData
 * wraps the object in ConsolidatedTradeLogsDetailsEventArgs and raises the event synchronously, so
 * handlers finish before ParseMessage returns.
 */
using Newtonsoft.Json;
using System;
using TalvoFen.Classes;

namespace TalvoFen.Parser
{
    public class DranevexConsolidatedTradeLogsDetails
    {
        #region Public Events
        public event ConsolidatedTradeLogsDetailsEventHandler OnParsed;

        public class ConsolidatedTradeLogsDetailsEventArgs : EventArgs
        {
            public Classes.ConsolidatedTradeLogDetails ParsedData { get; private set; }

            public ConsolidatedTradeLogsDetailsEventArgs(Classes.ConsolidatedTradeLogDetails tradeLog)
            {
                ParsedData = tradeLog;
            }
        }

        public delegate void ConsolidatedTradeLogsDetailsEventHandler(object sender, ConsolidatedTradeLogsDetailsEventArgs e);
        #endregion

        #region Public Function
        public void ParseMessage(string text)
        {
            JsonSerializerSettings serializerSettings = new JsonSerializerSettings();
            // Missing members are populated from their DefaultValue attributes when the JSON is
            // read.
            serializerSettings.DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate;
            // Properties sent as null are skipped rather than assigned, preserving initialized
            // values.
            serializerSettings.NullValueHandling = NullValueHandling.Ignore;

            // Malformed JSON throws here, before any event fires.
            UpdateData(JsonConvert.DeserializeObject<Classes.ConsolidatedTradeLogDetails>(text, serializerSettings));
        }
        #endregion

        #region Private Function
        private void UpdateData(Classes.ConsolidatedTradeLogDetails tradeLog)
        {
            ConsolidatedTradeLogsDetailsEventArgs e = new ConsolidatedTradeLogsDetailsEventArgs(tradeLog);
            // Throws NullReferenceException when OnParsed has no subscribers.
            OnParsed(this, e);

        }
        #endregion

    }
}
