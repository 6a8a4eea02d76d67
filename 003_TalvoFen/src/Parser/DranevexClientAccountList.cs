/*
 * Converts client-account-list JSON into Classes.ClientAccountList and raises OnParsed with it.
 * ParseMessage deserializes with default settings, and UpdateData wraps the result in
 * ClientAccountListEventArgs and invokes subscribers synchronously.
 */
using Newtonsoft.Json;
using System;

namespace TalvoFen.Parser
{
    public class DranevexClientAccountList
    {
        #region Public Events
        public event ClientAccountListEventHandler OnParsed;

        public class ClientAccountListEventArgs : EventArgs
        {
            public Classes.ClientAccountList ParsedData { get; private set; }

            public ClientAccountListEventArgs(Classes.ClientAccountList clientAccountList)
            {
                ParsedData = clientAccountList;
            }
        }

        public delegate void ClientAccountListEventHandler(object sender, ClientAccountListEventArgs e);
        #endregion

        #region Public Function
        public void ParseMessage(string text)
        {
            // Malformed JSON throws before UpdateData; the text null produces a null ParsedData
            // that is still raised.
            UpdateData(JsonConvert.DeserializeObject<Classes.ClientAccountList>(text));

        }
        #endregion

        #region Private Function
        private void UpdateData(Classes.ClientAccountList clientAccountList)
        {
            ClientAccountListEventArgs e = new ClientAccountListEventArgs(clientAccountList);
            // Subscribe before parsing; OnParsed is invoked without a null check.
            OnParsed(this, e);
        } 
        #endregion
    }
}
