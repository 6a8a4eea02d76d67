/*
 * Deserializes a JSON message into a TraderCodes object with default settings and publishes it
 * through OnParsed in TraderCodeEventArgs.
 */
using TalvoFen.Classes;
using Newtonsoft.Json;
using System;

namespace TalvoFen.Parser
{
    public class DranevexTraderCode
    {
        public delegate void TraderCodeEventHandler(object sender, TraderCodeEventArgs e);
        public event TraderCodeEventHandler OnParsed;
        public void ParseMessage(string text)
        {
            var traderCodes = JsonConvert.DeserializeObject<TraderCodes>(text);
            UpdateData(traderCodes);
        }

        private void UpdateData(TraderCodes traderCodes)
        {
            var args = new TraderCodeEventArgs(traderCodes);
            // Handlers run synchronously here. With no subscriber the event delegate is null and
            // Invoke throws, so attach a handler before calling ParseMessage.
            OnParsed.Invoke(this, args);
        }

        public class TraderCodeEventArgs : EventArgs
        {
            public TraderCodeEventArgs(TraderCodes traderCodes)
            {
                ParsedData = traderCodes;
            }

            public TraderCodes ParsedData { get; private set; }
        }
    }
}
