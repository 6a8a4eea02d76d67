/*
 * Parses a password-change response from JSON into Classes.ChangePassword and publishes it via
 * OnParsed. UpdateData wraps it in ChangePasswordEventArgs and runs the handlers synchronously.
 */
using Newtonsoft.Json;
using System;

namespace TalvoFen.Parser
{
    public class DranevexChangePassword
    {
        #region Public Events
        public event ChangePasswordEventHandler OnParsed;

        public class ChangePasswordEventArgs : EventArgs
        {
            public Classes.ChangePassword ParsedData { get; private set; }

            public ChangePasswordEventArgs(Classes.ChangePassword changePassword)
            {
                ParsedData = changePassword;
            }
        }

        public delegate void ChangePasswordEventHandler(object sender, ChangePasswordEventArgs e);
        #endregion

        #region Public Functions
        public void ParseMessage(string text)
        {
            // Default settings: the text null yields a null ParsedData, and malformed input throws
            // before any event.
            UpdateData(JsonConvert.DeserializeObject<Classes.ChangePassword>(text));
        }
        #endregion

        #region Private Function
        private void UpdateData(Classes.ChangePassword changePassword)
        {
            ChangePasswordEventArgs e = new ChangePasswordEventArgs(changePassword);
            // Throws NullReferenceException when nothing is subscribed to OnParsed.
            OnParsed(this, e);
        } 
        #endregion
    }
}
