/*
 * Turns a JSON message into a QuarterlyValuationsAndSummary object and hands it to subscribers
 * through the OnParsed event. ParseMessage deserializes the text with default Json.NET settings.
 * UpdateData then wraps the result in event args and raises the event synchronously on the
 * caller's thread.
 */
using TalvoFen.Classes;
using Newtonsoft.Json;
using System;

namespace TalvoFen.Parser
{
    public class DranevexQuarterlyValuationsAndSummary
    {
        public delegate void QuarterlyValuationsAndSummaryEventHandler(object sender,
            QuarterlyValuationsAndSummaryEventArgs e);
        
        
        public event QuarterlyValuationsAndSummaryEventHandler OnParsed;

        public class QuarterlyValuationsAndSummaryEventArgs : EventArgs
        {
            public QuarterlyValuationsAndSummaryEventArgs(QuarterlyValuationsAndSummary quarterlyValuationsAndSummary)
            {
                ParsedData = quarterlyValuationsAndSummary;
            }

            public QuarterlyValuationsAndSummary ParsedData { get; private set; }
        }

        public void ParseMessage(string text)
        {
            var quarterlyValuationsAndSummary = JsonConvert.DeserializeObject<QuarterlyValuationsAndSummary>(text);
            UpdateData(quarterlyValuationsAndSummary);
        }

        private void UpdateData(QuarterlyValuationsAndSummary quarterlyValuationsAndSummary)
        {
            var args = new QuarterlyValuationsAndSummaryEventArgs(quarterlyValuationsAndSummary);
            // Invoke is called without a null check, so at least one handler must be attached to
            // OnParsed before ParseMessage runs, or this line throws.
            OnParsed.Invoke(this, args);
        }
    }
}
