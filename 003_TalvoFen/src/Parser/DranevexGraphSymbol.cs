/*
 * Turns one JSON message into a GraphSymbol object and passes it to subscribers. ParseMessage
 * deserializes with default Json.NET settings, and UpdateData wraps the result in
 * GraphSymbolEventArgs and raises OnParsed synchronously on the caller's thread.
 */
using System;
using Newtonsoft.Json;

namespace TalvoFen.Parser
{
    public class DranevexGraphSymbol
    {
        public void ParseMessage(string text)
        {
            UpdateData(JsonConvert.DeserializeObject<TalvoFen.Classes.GraphSymbol>(text));
        }

        private void UpdateData(TalvoFen.Classes.GraphSymbol graphSymbol)
        {
            GraphSymbolEventArgs e = new GraphSymbolEventArgs(graphSymbol);
            // OnParsed is raised without a null check, so a handler must be attached before
            // ParseMessage is called or this line throws.
            OnParsed(this, e);
        }

        public delegate void GraphSymbolEventHandler(object sender, GraphSymbolEventArgs e);
        public event GraphSymbolEventHandler OnParsed;

        public class GraphSymbolEventArgs : EventArgs
        {
            public GraphSymbolEventArgs(TalvoFen.Classes.GraphSymbol graphSymbol)
            {
                ParsedData = graphSymbol;
            }
            public TalvoFen.Classes.GraphSymbol ParsedData { get; private set; }
        }
    }
}
