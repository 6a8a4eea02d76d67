/*
 * Deserializes a JSON message into a TransactionStatement with lenient settings and passes it to
 * OnParsed handlers in TransactionStatementEventArgs. ParseMessage must not be called before a
 * handler is attached, because the raise has no null check.
 */
using TalvoFen.Classes;
using Newtonsoft.Json;
using System;

namespace TalvoFen.Parser
{
    public class DranevexTransactionStatement
    {
        public delegate void TransactionStatementEventHandler(object sender, TransactionStatementEventArgs e);
        public event TransactionStatementEventHandler OnParsed;
        public void ParseMessage(string text)
        {
            // IgnoreAndPopulate assigns DefaultValue attribute values to members whose keys are
            // absent. NullValueHandling.Ignore leaves members untouched when the JSON holds null.
            var settings = new JsonSerializerSettings()
            {
                DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate,
                NullValueHandling = NullValueHandling.Ignore
            };
            var transactionStatement = JsonConvert.DeserializeObject<TransactionStatement>(text,settings);
            UpdateData(transactionStatement);
        }

        private void UpdateData(TransactionStatement transactionStatement)
        {
            var args = new TransactionStatementEventArgs(transactionStatement);
            OnParsed.Invoke(this, args);
        }

        public class TransactionStatementEventArgs : EventArgs
        {
            public TransactionStatementEventArgs(TransactionStatement transactionStatement)
            {
                ParsedData = transactionStatement;
            }

            public TransactionStatement ParsedData { get; private set; }
        }
    }
}
