/*
 * Deserializes a JSON message into a TopSymbols object with default Json.NET settings and raises
 * OnParsed, carrying the object in TopSymbolsEventArgs.
 */
using TalvoFen.Classes;
using Newtonsoft.Json;
using System;

namespace TalvoFen.Parser
{
    public class DranevexTopSymbols
    {
        public delegate void TopSymbolsEventHandler(object sender, TopSymbolsEventArgs e);

        public event TopSymbolsEventHandler OnParsed;

        public class TopSymbolsEventArgs : EventArgs
        {
            public TopSymbolsEventArgs(TopSymbols topSymbols)
            {
                ParsedData = topSymbols;
            }

            public TopSymbols ParsedData { get; private set; }
        }
        public void ParseMessage(string text)
        {
            var topSymbols = JsonConvert.DeserializeObject<TopSymbols>(text);
            UpdateData(topSymbols);
        }

        private void UpdateData(TopSymbols topSymbols)
        {
            var args = new TopSymbolsEventArgs(topSymbols);
            // Handlers run on the caller's thread before ParseMessage returns. A subscriber must
            // already exist, because invoking the null delegate of an event with no handlers
            // throws.
            OnParsed.Invoke(this, args);
        }
    }
}
