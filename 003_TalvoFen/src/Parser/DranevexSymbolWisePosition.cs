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
            var cancelPayRequest = JsonConvert.DeserializeObject<SymbolWisePosition>(text);
            UpdateData(cancelPayRequest);
        }

        private void UpdateData(SymbolWisePosition cancelPayRequest)
        {
            var args = new SymbolWisePositionEventArgs(cancelPayRequest);
            OnParsed.Invoke(this, args);
        }

        public class SymbolWisePositionEventArgs : EventArgs
        {
            public SymbolWisePositionEventArgs(SymbolWisePosition cancelPayRequest)
            {
                ParsedData = cancelPayRequest;
            }

            public SymbolWisePosition ParsedData { get; private set; }
        }
    }
}
