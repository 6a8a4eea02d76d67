/*
 * Deserializes a JSON message into OrderMsg with default Json.NET settings and raises OnParsed
 * with the object in OrderMsgEventArgs, synchronously within ParseMessage.
 */
using System;
using Newtonsoft.Json;

namespace TalvoFen.Parser
{
    public class DranevexOrderMessage
    {
        public void ParseMessage(string text)
        {
            // Malformed JSON throws here before any handler runs.
            UpdateData(JsonConvert.DeserializeObject<TalvoFen.Classes.OrderMsg>(text));
        }

        private void UpdateData(TalvoFen.Classes.OrderMsg orderMsg)
        {
            OrderMsgEventArgs e = new OrderMsgEventArgs(orderMsg);
            // OnParsed is raised without a null check, so a subscriber is required.
            OnParsed(this, e);
        }

        public delegate void OrderMsgEventHandler(object sender, OrderMsgEventArgs e);
        public event OrderMsgEventHandler OnParsed;

        public class OrderMsgEventArgs : EventArgs
        {
            public OrderMsgEventArgs(TalvoFen.Classes.OrderMsg orderMsg)
            {
                ParsedData = orderMsg;
            }
            public TalvoFen.Classes.OrderMsg ParsedData { get; private set; }
        }
    }
}
