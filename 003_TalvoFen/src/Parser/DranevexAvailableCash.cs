/*
 * Reads available-cash JSON into Classes.AvailableCash and raises OnParsed with it. ParseMessage
 * builds fresh lenient settings on each call, deserializes, and UpdateData wraps the object in
 * AvailableCashEventArgs before invoking the handlers synchronously.
 */
using Newtonsoft.Json;
using System;

namespace TalvoFen.Parser
{
    public class DranevexAvailableCash
    {
        #region Public Events
        public event AvailableCashEventHandler OnParsed;

        public class AvailableCashEventArgs : EventArgs
        {
            public Classes.AvailableCash ParsedData { get; private set; }

            public AvailableCashEventArgs(Classes.AvailableCash availableCash)
            {
                ParsedData = availableCash;
            }
        }

        public delegate void AvailableCashEventHandler(object sender, AvailableCashEventArgs e);
        #endregion

        #region Public Function
        public void ParseMessage(string text)
        {
            JsonSerializerSettings serializerSettings = new JsonSerializerSettings();
            // Members missing from the JSON are populated from their DefaultValue attributes
            // during reading.
            serializerSettings.DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate;
            // A property sent as null is ignored, so {"X":null} leaves X at its initialized value
            // rather than null.
            serializerSettings.NullValueHandling = NullValueHandling.Ignore;

            UpdateData(JsonConvert.DeserializeObject<Classes.AvailableCash>(text, serializerSettings));
        }
        #endregion

        #region  Private Function
        private void UpdateData(Classes.AvailableCash availableCash)
        {
            AvailableCashEventArgs e = new AvailableCashEventArgs(availableCash);
            // No null check is made; subscribe to OnParsed before parsing or this throws
            // NullReferenceException.
            OnParsed(this, e);

        }
        #endregion
    }
}
