/*
 * Deserializes a JSON message into a TradeLog and raises OnParsed with it in TradeLogEventArgs.
 * The event is invoked without a null check, so a handler must be attached before ParseMessage is
 * called.
 */
using TalvoFen.Classes;
using Newtonsoft.Json;
using System;

namespace TalvoFen.Parser
{
    public class DranevexTradeLog
    {
        public delegate void TradeLogOrderEventHandler(object sender, TradeLogEventArgs e);
        
        
        public event TradeLogOrderEventHandler OnParsed;

        public class TradeLogEventArgs : EventArgs
        {
            public TradeLogEventArgs(TradeLog tradeLog)
            {
                ParsedData = tradeLog;
            }

            public TradeLog ParsedData { get; private set; }
        }

        public void ParseMessage(string text)
        {
            // The settings are rebuilt on every call. Missing keys get their DefaultValue
            // attribute values, and JSON nulls are skipped instead of overwriting members.
            var jsonSerializerSettings = new JsonSerializerSettings
            {
                DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate,
                NullValueHandling = NullValueHandling.Ignore
            };

            var tradeLog = JsonConvert.DeserializeObject<TradeLog>(text, jsonSerializerSettings);
            UpdateData(tradeLog);
        }

        private void UpdateData(TradeLog tradeLog)
        {
            var args = new TradeLogEventArgs(tradeLog);
            OnParsed.Invoke(this, args);
        }
    }
}
