/*
 * Reads exposure-watch client info from JSON into Classes.ExposureWatchClientInfo and delivers it
 * through OnParsed. ParseMessage deserializes with default settings, and UpdateData wraps the
 * result in ExposureWatchClientInfoEventArgs and calls the handlers synchronously.
 */
using Newtonsoft.Json;
using System;

namespace TalvoFen.Parser
{
    public class DranevexExposureWatchClientInfo
    {
        #region Public Events
        public event ExposureWatchClientInfoEventHandler OnParsed;

        public class ExposureWatchClientInfoEventArgs : EventArgs
        {
            public Classes.ExposureWatchClientInfo ParsedData { get; private set; }

            public ExposureWatchClientInfoEventArgs(Classes.ExposureWatchClientInfo exposureWatch)
            {
                ParsedData = exposureWatch;
            }
        }

        public delegate void ExposureWatchClientInfoEventHandler(object sender, ExposureWatchClientInfoEventArgs e);
        #endregion

        #region Public Function
        public void ParseMessage(string text)
        {
            // Default settings: JSON nulls overwrite members with null, and invalid text throws
            // before UpdateData.
            UpdateData(JsonConvert.DeserializeObject<Classes.ExposureWatchClientInfo>(text));

        }
        #endregion
        #region Private Function
        private void UpdateData(Classes.ExposureWatchClientInfo exposureWatch)
        {
            ExposureWatchClientInfoEventArgs e = new ExposureWatchClientInfoEventArgs(exposureWatch);
            // OnParsed must have a handler, or this throws NullReferenceException.
            OnParsed(this, e);
        }
        #endregion

    }
}
