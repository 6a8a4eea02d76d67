/*
 * Deserializes annual-statement JSON into Classes.AnnualStatements and forwards it to OnParsed.
 * UpdateData builds AnnualStatementsEventArgs around the parsed object and calls the handlers
 * synchronously, inside the ParseMessage call.
 */
using Newtonsoft.Json;
using System;

namespace TalvoFen.Parser
{
    public class DranevexAnnualStatements
    {
        #region Public Events
        public event AnnualStatementsEventHandler OnParsed;

        public class AnnualStatementsEventArgs : EventArgs
        {
            public Classes.AnnualStatements ParsedData { get; private set; }

            public AnnualStatementsEventArgs(Classes.AnnualStatements annualStatements)
            {
                ParsedData = annualStatements;
            }
        }

        public delegate void AnnualStatementsEventHandler(object sender, AnnualStatementsEventArgs e);
        #endregion

        #region Public Function
        public void ParseMessage(string text)
        {
            // Uses default settings, so malformed JSON throws before any event fires, and a JSON
            // null field sets its member to null.
            UpdateData(JsonConvert.DeserializeObject<Classes.AnnualStatements>(text));

        }
        #endregion

        #region Private Function
        private void UpdateData(Classes.AnnualStatements annualStatements)
        {
            AnnualStatementsEventArgs e = new AnnualStatementsEventArgs(annualStatements);
            // Throws NullReferenceException if nobody has subscribed to OnParsed.
            OnParsed(this, e);

        }
        #endregion
    }
}
