/*
 * Deserializes a JSON message into PayRequest with default Json.NET settings and raises OnParsed
 * with it in PayRequestEventArgs, synchronously within ParseMessage.
 */
using System;
using Newtonsoft.Json;

namespace TalvoFen.Parser
{
    public class DranevexPayRequest
    {
        public void ParseMessage(string text)
        {
            // Invalid JSON throws from DeserializeObject, so the event is never raised for it.
            UpdateData(JsonConvert.DeserializeObject<TalvoFen.Classes.PayRequest>(text));
        }

        private void UpdateData(TalvoFen.Classes.PayRequest payRequest)
        {
            PayRequestEventArgs e = new PayRequestEventArgs(payRequest);
            // OnParsed is invoked directly, so it needs a subscriber before ParseMessage is
            // called.
            OnParsed(this, e);
        }

        public delegate void PayRequestEventHandler(object sender, PayRequestEventArgs e);
        public event PayRequestEventHandler OnParsed;

        public class PayRequestEventArgs : EventArgs
        {
            public PayRequestEventArgs(TalvoFen.Classes.PayRequest payRequest)
            {
                ParsedData = payRequest;
            }
            public TalvoFen.Classes.PayRequest ParsedData { get; private set; }
        }
    }
}
