/*
 * Deserializes JSON into Classes.CancelPayRequest and forwards it to OnParsed. UpdateData builds
 * CancelPayRequestEventArgs around the object and calls the handlers on the caller's thread,
 * inside ParseMessage.
 */
using Newtonsoft.Json;
using System;

namespace TalvoFen.Parser
{
    public class DranevexCancelPayRequest
    {
        #region Public Events
        public event CancelPayRequestEventHandler OnParsed;

        public class CancelPayRequestEventArgs : EventArgs
        {
            public Classes.CancelPayRequest ParsedData { get; private set; }

            public CancelPayRequestEventArgs(Classes.CancelPayRequest cancelPayRequest)
            {
                ParsedData = cancelPayRequest;
            }
        }

        public delegate void CancelPayRequestEventHandler(object sender, CancelPayRequestEventArgs e);
        #endregion

        #region Public Function
        public void ParseMessage(string text)
        {
            // Default Json.NET settings: a JSON null overwrites the member with null, and parse
            // failures throw here.
            UpdateData(JsonConvert.DeserializeObject<Classes.CancelPayRequest>(text));

        }
        #endregion

        #region Private Function
        private void UpdateData(Classes.CancelPayRequest cancelPayRequest)
        {
            CancelPayRequestEventArgs e = new CancelPayRequestEventArgs(cancelPayRequest);
            // Throws NullReferenceException if OnParsed has no handlers.
            OnParsed(this, e);

        }
        #endregion
    }
}
