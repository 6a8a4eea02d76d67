using System;
using Newtonsoft.Json;
using TalvoFen.Classes;

namespace TalvoFen.Parser
{
    /// <summary>
    /// Class used to serialize the JSON Exposure Watch Exposure and handle parsing events.
    /// </summary>
    public class DranevexExposureWatchExposure
    {
        //Events
        public delegate void ExposureWatchExposureEventHandler(object sender, ExposureWatchExposureEventArgs e);
        public event ExposureWatchExposureEventHandler OnParsed;

        #region Methods
        /// <summary>
        /// Handles the Message
        /// </summary>
        /// <param name="text">The message text.</param>
        public void ParseMessage(string text)
        {
            var settings = new JsonSerializerSettings();
            settings.DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate;
            settings.NullValueHandling = NullValueHandling.Ignore;
            UpdateData(JsonConvert.DeserializeObject<ExposureWatchExposure>(text, settings));
        }

        private void UpdateData(ExposureWatchExposure exposureWatch)
        {
            ExposureWatchExposureEventArgs args = new ExposureWatchExposureEventArgs(exposureWatch);
            this.OnParsed(this, args);
        }
        #endregion

        /// <summary>
        /// Event Argument Class.
        /// </summary>
        public class ExposureWatchExposureEventArgs : EventArgs
        {
            public ExposureWatchExposureEventArgs(ExposureWatchExposure exposureWatch)
            {
                this.ParsedData = exposureWatch;
            }

            public ExposureWatchExposure ParsedData { get; private set; }
        }
    }
}
