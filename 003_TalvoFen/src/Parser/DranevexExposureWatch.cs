/*
 * Converts a JSON exposure-watch message into ExposureWatch and delivers it through OnParsed,
 * wrapped in ExposureWatchEventArgs whose ParsedData subscribers can read but not replace;
 * delivery is synchronous.
 */
using TalvoFen.Classes;
using Newtonsoft.Json;
using System;
namespace TalvoFen.Parser
{
    public class DranevexExposureWatch
    {
        public delegate void ExposureWatchEventHandler(object sender, ExposureWatchEventArgs e);

        public event ExposureWatchEventHandler OnParsed;

        public void ParseMessage(string text)
        {
            JsonSerializerSettings settings = new JsonSerializerSettings();
            // Omitted members receive their DefaultValue attribute value, and explicit JSON nulls
            // leave members untouched.
            settings.DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate;
            settings.NullValueHandling = NullValueHandling.Ignore;
            UpdateData(JsonConvert.DeserializeObject<ExposureWatch>(text, settings));
        }

        private void UpdateData(ExposureWatch exposureWatch)
        {
            ExposureWatchEventArgs e = new ExposureWatchEventArgs(exposureWatch);
            // Direct invocation requires a subscribed handler; if OnParsed is null this throws
            // NullReferenceException.
            OnParsed(this, e);
        }

        public class ExposureWatchEventArgs : EventArgs
        {
            public ExposureWatchEventArgs(ExposureWatch exposureWatch)
            {
                ParsedData = exposureWatch;
            }

            public ExposureWatch ParsedData { get; private set; }
        }
    }
}
