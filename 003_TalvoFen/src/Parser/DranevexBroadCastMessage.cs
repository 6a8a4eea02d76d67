/*
 * Deserializes a broadcast message from JSON into Classes.BroadCastMessage and announces it
 * through OnReceived rather than OnParsed. ParseMessage parses, and UpdateData wraps the object in
 * BroadCastMessageEventArgs and invokes the handlers before returning.
 */
using Newtonsoft.Json;
using System;

namespace TalvoFen.Parser
{
    public class DranevexBroadCastMessage
    {
        #region Public Events
        public event BroadCastMessageEventHandler OnReceived;

        public class BroadCastMessageEventArgs : EventArgs
        {
            public Classes.BroadCastMessage ParsedData { get; private set; }

            public BroadCastMessageEventArgs(Classes.BroadCastMessage broadCastMessage)
            {
                ParsedData = broadCastMessage;
            }
        }

        public delegate void BroadCastMessageEventHandler(object sender, BroadCastMessageEventArgs e);
        #endregion

        #region Public Function
        public void ParseMessage(string text)
        {
            // Default settings apply; the JSON text null yields a null ParsedData, and invalid
            // JSON throws here.
            UpdateData(JsonConvert.DeserializeObject<Classes.BroadCastMessage>(text));
        }
        #endregion


        #region Private Function
        private void UpdateData(Classes.BroadCastMessage broadCastMessage)
        {
            BroadCastMessageEventArgs e = new BroadCastMessageEventArgs(broadCastMessage);
            // OnReceived is called directly, so at least one handler must be attached or this
            // throws NullReferenceException.
            OnReceived(this, e);
        }
        #endregion

    }
}
