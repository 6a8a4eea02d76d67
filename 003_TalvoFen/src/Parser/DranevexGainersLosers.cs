/*
 * Deserializes a JSON gainers/losers message into GainersLosers and publishes it via OnParsed in
 * GainersLosersEventArgs; handlers run on the caller's thread before ParseMessage returns.
 */
using TalvoFen.Classes;
using Newtonsoft.Json;
using System;
namespace TalvoFen.Parser
{

    public class DranevexGainersLosers
    {
        public delegate void GainersLosersEventHandler(object sender, GainersLosersEventArgs e);

        public event GainersLosersEventHandler OnParsed;

        public void ParseMessage(string text)
        {
            JsonSerializerSettings settings = new JsonSerializerSettings();
            // A fresh settings object is built on each call: missing members take DefaultValue
            // attribute values, and JSON nulls do not overwrite initialized ones.
            settings.DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate;
            settings.NullValueHandling = NullValueHandling.Ignore;
            UpdateData(JsonConvert.DeserializeObject<GainersLosers>(text, settings));
        }

        private void UpdateData(GainersLosers gainersLosers)
        {
            GainersLosersEventArgs e = new GainersLosersEventArgs(gainersLosers);
            // Needs a subscriber; a null OnParsed throws here.
            OnParsed(this, e);
        }

        public class GainersLosersEventArgs : EventArgs
        {
            public GainersLosersEventArgs(GainersLosers gainersLosers)
            {
                ParsedData = gainersLosers;
            }

            public GainersLosers ParsedData { get; private set; }
        }
    }
}
