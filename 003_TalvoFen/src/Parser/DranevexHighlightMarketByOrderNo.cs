/*
 * Deserializes a JSON message into HighlightMarketByOrderNo with default Json.NET settings and
 * raises OnParsed, carrying the object in HighlightMarketByOrderNoEventArgs. Handlers run
 * synchronously inside the ParseMessage call.
 */
using System;
using Newtonsoft.Json;

namespace TalvoFen.Parser
{
    public class DranevexHighlightMarketByOrderNo
    {
        public void ParseMessage(string text)
        {
            // Malformed JSON makes DeserializeObject throw here, so no event is raised and the
            // exception reaches the caller of ParseMessage.
            UpdateData(JsonConvert.DeserializeObject<TalvoFen.Classes.HighlightMarketByOrderNo>(text));
        }

        private void UpdateData(TalvoFen.Classes.HighlightMarketByOrderNo highlightMarketByOrderNo)
        {
            HighlightMarketByOrderNoEventArgs e = new HighlightMarketByOrderNoEventArgs(highlightMarketByOrderNo);
            // A handler must already be subscribed, because the event is invoked directly rather
            // than through a null-conditional call.
            OnParsed(this, e);
        }

        public delegate void HighlightMarketByOrderNoEventHandler(object sender, HighlightMarketByOrderNoEventArgs e);
        public event HighlightMarketByOrderNoEventHandler OnParsed;

        public class HighlightMarketByOrderNoEventArgs : EventArgs
        {
            public HighlightMarketByOrderNoEventArgs(TalvoFen.Classes.HighlightMarketByOrderNo highlightMarketByOrderNo)
            {
                ParsedData = highlightMarketByOrderNo;
            }
            public TalvoFen.Classes.HighlightMarketByOrderNo ParsedData { get; private set; }
        }
    }
}
