/*
 * Deserializes an order response JSON message into OrderFixResponse and raises the
 * OrderSocketResponse event with it in OrderSocketResponseEventArgs. The serializer settings are
 * created on each ParseMessage call.
 */
using System;
using Newtonsoft.Json;

namespace TalvoFen.Parser
{
    public class DranevexOrderSocketResponse
    {
        public void ParseMessage(string text)
        {
            JsonSerializerSettings jsonSerializerSetting = new JsonSerializerSettings();
            // Missing members take the value of their DefaultValue attribute when one is declared.
            jsonSerializerSetting.DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate;
            // JSON null values are ignored, so those members keep their constructed values.
            jsonSerializerSetting.NullValueHandling = NullValueHandling.Ignore;
            UpdateData(JsonConvert.DeserializeObject<TalvoFen.Classes.OrderFixResponse>(text, jsonSerializerSetting));
        }

        private void UpdateData(TalvoFen.Classes.OrderFixResponse orderResponse)
        {
            OrderSocketResponseEventArgs e = new OrderSocketResponseEventArgs(orderResponse);
            // OrderSocketResponse is invoked directly, so a handler must be subscribed before any
            // message is parsed, or this line throws.
            OrderSocketResponse(this, e);
        }

        public delegate void OrderSocketResponseEventHandler(object sender, OrderSocketResponseEventArgs e);
        public event OrderSocketResponseEventHandler OrderSocketResponse;

        public class OrderSocketResponseEventArgs : EventArgs
        {
            public OrderSocketResponseEventArgs(TalvoFen.Classes.OrderFixResponse orderResponse)
            {
                ParsedData = orderResponse;
            }
            public TalvoFen.Classes.OrderFixResponse ParsedData { get; private set; }
        }
    }
}
