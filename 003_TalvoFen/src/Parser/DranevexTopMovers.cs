/*
 * Deserializes a JSON message into a TopMovers object with lenient settings and raises OnParsed
 * with it wrapped in TopMoversEventArgs. Subscribers must be attached before ParseMessage is
 * called, because Invoke runs without a null check.
 */
using TalvoFen.Classes;
using Newtonsoft.Json;
using System;

namespace TalvoFen.Parser
{
    public class DranevexTopMovers
    {
        public delegate void TopMoversEventHandler(object sender, TopMoversEventArgs e);

        public event TopMoversEventHandler OnParsed;

        public class TopMoversEventArgs : EventArgs
        {
            public TopMoversEventArgs(TopMovers topMovers)
            {
                ParsedData = topMovers;
            }

            public TopMovers ParsedData { get; private set; }
        }

        public void ParseMessage(string text)
        {
            // Keys missing from the JSON receive their DefaultValue attribute values, and JSON
            // nulls are skipped rather than assigned.
            var settings = new JsonSerializerSettings()
            {
                DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate,
                NullValueHandling = NullValueHandling.Ignore
            };
            var topMovers = JsonConvert.DeserializeObject<TopMovers>(text, settings);
            UpdateData(topMovers);
        }

        private void UpdateData(TopMovers topMovers)
        {
            var args = new TopMoversEventArgs(topMovers);
            OnParsed.Invoke(this, args);
        }
    }
}
