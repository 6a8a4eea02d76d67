/*
 * Reads JSON into Classes.CapLockTicker and hands it to OnParsed subscribers. ParseMessage parses
 * the text and UpdateData wraps the object in CapLockTickerEventArgs, raising the event before
 * ParseMessage returns.
 */
using Newtonsoft.Json;
using System;

namespace TalvoFen.Parser
{
    public class DranevexCapLockTicker
    {
        #region Public Events
        public event CapLockTickerEventHandler OnParsed;

        public class CapLockTickerEventArgs : EventArgs
        {
            public Classes.CapLockTicker ParsedData { get; private set; }

            public CapLockTickerEventArgs(Classes.CapLockTicker capLockTicker)
            {
                ParsedData = capLockTicker;
            }
        }

        public delegate void CapLockTickerEventHandler(object sender, CapLockTickerEventArgs e);
        #endregion

        #region Public Function
        public void ParseMessage(string text)
        {
            // With default settings, invalid JSON throws before UpdateData, and nulls overwrite
            // members.
            UpdateData(JsonConvert.DeserializeObject<Classes.CapLockTicker>(text));
        }
        #endregion

        #region Private Function
        private void UpdateData(Classes.CapLockTicker capLockTicker)
        {
            CapLockTickerEventArgs e = new CapLockTickerEventArgs(capLockTicker);
            // A subscriber must exist; the event is not null-checked.
            OnParsed(this, e);

        } 
        #endregion

    }
}
