/*
 * Deserializes JSON into Classes.ChangePinCode and delivers it through OnParsed. ParseMessage
 * parses, and UpdateData wraps the object in ChangePinCodeEventArgs and invokes the handlers
 * within the same call.
 */
using Newtonsoft.Json;
using System;

namespace TalvoFen.Parser
{
    public class DranevexChangePinCode
    {
        #region Public Events
        public event ChangePinCodeEventHandler OnParsed;

        public class ChangePinCodeEventArgs : EventArgs
        {
            public Classes.ChangePinCode ParsedData { get; private set; }

            public ChangePinCodeEventArgs(Classes.ChangePinCode changePinCode)
            {
                ParsedData = changePinCode;
            }
        }

        public delegate void ChangePinCodeEventHandler(object sender, ChangePinCodeEventArgs e);
        #endregion

        #region Public Function
        public void ParseMessage(string text)
        {
            // Default Json.NET settings apply: JSON nulls set members to null, and parse errors
            // throw here.
            UpdateData(JsonConvert.DeserializeObject<Classes.ChangePinCode>(text));
        }
        #endregion

        #region Private Function
        private void UpdateData(Classes.ChangePinCode changePinCode)
        {
            ChangePinCodeEventArgs e = new ChangePinCodeEventArgs(changePinCode);
            // OnParsed needs a handler attached, or this line throws.
            OnParsed(this, e);

        }
        #endregion
    }
}
