/*
 * Reads a JSON account statement into Classes.AccountStatement and publishes it through OnParsed.
 * ParseMessage deserializes the text, then UpdateData wraps the object and raises the event on the
 * calling thread, so every handler has run before ParseMessage returns.
 */
using Newtonsoft.Json;
using System;

namespace TalvoFen.Parser
{
    public class DranevexAccountStatement
    {
        #region Public Events
        public event AccountStatementEventHandler OnParsed;

        public class AccountStatementEventArgs : EventArgs
        {
            public Classes.AccountStatement ParsedData { get; private set; }

            public AccountStatementEventArgs(Classes.AccountStatement accountStatement)
            {
                ParsedData = accountStatement;
            }
        }

        public delegate void AccountStatementEventHandler(object sender, AccountStatementEventArgs e);

        #endregion

        #region Public Function
        public void ParseMessage(string text)
        {
            JsonSerializerSettings serializerSettings = new JsonSerializerSettings();
            // When reading, IgnoreAndPopulate gives members missing from the JSON the value of
            // their DefaultValue attribute.
            serializerSettings.DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate;
            // A field sent as null, as in {"X":null}, is skipped, so that member keeps its
            // initialized value.
            serializerSettings.NullValueHandling = NullValueHandling.Ignore;

            UpdateData(JsonConvert.DeserializeObject<Classes.AccountStatement>(text, serializerSettings));
        }
        #endregion

        #region Private Function
        private void UpdateData(Classes.AccountStatement accountStatement)
        {
            AccountStatementEventArgs e = new AccountStatementEventArgs(accountStatement);
            // OnParsed is raised without a null check, so subscribe a handler before calling
            // ParseMessage or this line throws NullReferenceException.
            OnParsed(this, e);

        }
        #endregion
    }
}
