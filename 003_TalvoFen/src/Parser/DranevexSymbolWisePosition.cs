/*
 * Deserializes a JSON message into a SymbolWisePosition with default Json.NET settings and raises
 * OnParsed with it wrapped in SymbolWisePositionEventArgs.
 */
using TalvoFen.Classes;
using Newtonsoft.Json;
using System;

namespace TalvoFen.Parser
{
    public class DranevexSymbolWisePosition
    {
        public delegate void SymbolWisePositionEventHandler(object sender, SymbolWisePositionEventArgs e);
        public event SymbolWisePositionEventHandler OnParsed;
        public void ParseMessage(string text)
        {
            // Malformed JSON makes Json.NET throw here, so UpdateData is never reached and no
            // event fires.
            var symbolWisePosition = JsonConvert.DeserializeObject<SymbolWisePosition>(text);
            UpdateData(symbolWisePosition);
        }

        private void UpdateData(SymbolWisePosition symbolWisePosition)
        {
            var args = new SymbolWisePositionEventArgs(symbolWisePosition);
            // Handlers run synchronously before ParseMessage returns. With no subscriber the
            // delegate is null and this Invoke throws a NullReferenceException.
            OnParsed.Invoke(this, args);
        }

        public class SymbolWisePositionEventArgs : EventArgs
        {
            public SymbolWisePositionEventArgs(SymbolWisePosition symbolWisePosition)
            {
                ParsedData = symbolWisePosition;
            }

            public SymbolWisePosition ParsedData { get; private set; }
        }
    }
}
