/*
 * Deserializes JSON into Classes.AutoUpdater and passes it to OnParsed handlers. ParseMessage
 * parses the text, and UpdateData wraps the result in AutoUpdaterEventArgs and raises the event
 * synchronously.
 */
using Newtonsoft.Json;
using System;

namespace TalvoFen.Parser
{
    public class DranevexAutoUpdater
    {
        #region Public Events
        public event AutoUpdaterEventHandler OnParsed;

        public class AutoUpdaterEventArgs : EventArgs
        {
            public Classes.AutoUpdater ParsedData { get; private set; }

            public AutoUpdaterEventArgs(Classes.AutoUpdater autoUpdater)
            {
                ParsedData = autoUpdater;
            }
        }

        public delegate void AutoUpdaterEventHandler(object sender, AutoUpdaterEventArgs e);
        #endregion

        #region Public Function
        public void ParseMessage(string text)
        {
            // Default Json.NET settings apply, so JSON nulls overwrite members and parse errors
            // throw before any event.
            UpdateData(JsonConvert.DeserializeObject<Classes.AutoUpdater>(text));
        }
        #endregion

        #region Private Function
        private void UpdateData(Classes.AutoUpdater autoUpdater)
        {
            AutoUpdaterEventArgs e = new AutoUpdaterEventArgs(autoUpdater);
            // OnParsed must have a subscriber, or this call throws.
            OnParsed(this, e);

        }
        #endregion

    }
}
