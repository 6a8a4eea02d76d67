/*
 * Deserializes a JSON message into a SymbolsInfo object and publishes it via OnParsed.
 * ParseMessage hands the result to UpdateData, which raises the event synchronously.
 */
using TalvoFen.Classes;
using Newtonsoft.Json;
using System;

namespace TalvoFen.Parser
{
    public class DranevexSymbolsInfo
    {
        public delegate void SymbolsInfoEventHandler(object sender, SymbolsInfoEventArgs e);
        public event SymbolsInfoEventHandler OnParsed;
        public void ParseMessage(string text)
        {
            var symbolsInfo = JsonConvert.DeserializeObject<SymbolsInfo>(text);
            UpdateData(symbolsInfo);
        }

        private void UpdateData(SymbolsInfo symbolsInfo)
        {
            var args = new SymbolsInfoEventArgs(symbolsInfo);
            // Requires at least one OnParsed subscriber, since a null event delegate makes this
            // Invoke throw.
            OnParsed.Invoke(this, args);
        }

        public class SymbolsInfoEventArgs : EventArgs
        {
            public SymbolsInfoEventArgs(SymbolsInfo symbolsInfo)
            {
                ParsedData = symbolsInfo;
            }

            public SymbolsInfo ParsedData { get; private set; }
        }
    }
}
