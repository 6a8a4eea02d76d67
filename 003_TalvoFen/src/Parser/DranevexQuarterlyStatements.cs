/*
 * Deserializes a JSON message into QuarterlyStatements with default Json.NET settings and raises
 * OnParsed with the object in QuarterlyStatementsEventArgs, synchronously within ParseMessage.
 */
using System;
using Newtonsoft.Json;

namespace TalvoFen.Parser
{
    public class DranevexQuarterlyStatements
    {
        public void ParseMessage(string text)
        {
            // Malformed JSON throws from DeserializeObject and reaches the caller, so no event is
            // raised for it.
            UpdateData(JsonConvert.DeserializeObject<TalvoFen.Classes.QuarterlyStatements>(text));
        }

        private void UpdateData(TalvoFen.Classes.QuarterlyStatements quarterlyStatements)
        {
            QuarterlyStatementsEventArgs e = new QuarterlyStatementsEventArgs(quarterlyStatements);
            // OnParsed is raised without a null check, so a subscriber must be attached before
            // ParseMessage is called.
            OnParsed(this, e);
        }

        public delegate void QuarterlyStatementsEventHandler(object sender, QuarterlyStatementsEventArgs e);
        public event QuarterlyStatementsEventHandler OnParsed;

        public class QuarterlyStatementsEventArgs : EventArgs
        {
            public QuarterlyStatementsEventArgs(TalvoFen.Classes.QuarterlyStatements quarterlyStatements)
            {
                ParsedData = quarterlyStatements;
            }
            public TalvoFen.Classes.QuarterlyStatements ParsedData { get; private set; }
        }
    }
}
