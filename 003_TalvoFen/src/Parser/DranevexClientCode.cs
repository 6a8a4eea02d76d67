/*
 * Parses JSON into Classes.ClientCodes and publishes it to OnParsed subscribers. UpdateData wraps
 * the object in ClientCodesEventArgs and raises the event before ParseMessage returns.
 */
using Newtonsoft.Json;
using System;

namespace TalvoFen.Parser
{
    public class DranevexClientCode
    {
        #region Public Events
        public event ClientCodesEventHandler OnParsed;

        public class ClientCodesEventArgs : EventArgs
        {
            public Classes.ClientCodes ParsedData { get; private set; }

            public ClientCodesEventArgs(Classes.ClientCodes clientCodes)
            {
                ParsedData = clientCodes;
            }
        }

        public delegate void ClientCodesEventHandler(object sender, ClientCodesEventArgs e);
        #endregion

        #region Public Function
        public void ParseMessage(string text)
        {
            // Default settings: JSON nulls overwrite members, and invalid text throws here.
            UpdateData(JsonConvert.DeserializeObject<Classes.ClientCodes>(text));
        }
        #endregion

        #region Private Function
        private void UpdateData(Classes.ClientCodes clientCodes)
        {
            ClientCodesEventArgs e = new ClientCodesEventArgs(clientCodes);
            // Throws NullReferenceException when OnParsed has no handlers.
            OnParsed(this, e);

        }
        #endregion
    }
}
