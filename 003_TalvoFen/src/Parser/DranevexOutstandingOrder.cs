/*
 * Deserializes a JSON message into OutStandingOrder and raises OnParsed with the object in
 * OutstandingOrderEventArgs. ParseMessage builds new settings on each call, and handlers run
 * before it returns.
 */
using System;
using Newtonsoft.Json;

namespace TalvoFen.Parser
{
    public class DranevexOutstandingOrder
    {
        public void ParseMessage(string text)
        {
            JsonSerializerSettings jsonSerializerSetting = new JsonSerializerSettings();
            // IgnoreAndPopulate makes absent members take their DefaultValue attribute values.
            jsonSerializerSetting.DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate;
            // A null in the JSON does not overwrite a member, which keeps its constructed value.
            jsonSerializerSetting.NullValueHandling = NullValueHandling.Ignore;
            UpdateData(JsonConvert.DeserializeObject<TalvoFen.Classes.OutStandingOrder>(text, jsonSerializerSetting));
        }

        private void UpdateData(TalvoFen.Classes.OutStandingOrder outStandingOrder)
        {
            OutstandingOrderEventArgs e = new OutstandingOrderEventArgs(outStandingOrder);
            // Throws when no handler is attached to OnParsed.
            OnParsed(this, e);
        }

        public delegate void OutstandingOrderEventHandler(object sender, OutstandingOrderEventArgs e);
        public event OutstandingOrderEventHandler OnParsed;

        public class OutstandingOrderEventArgs : EventArgs
        {
            public OutstandingOrderEventArgs(TalvoFen.Classes.OutStandingOrder outStandingOrder)
            {
                ParsedData = outStandingOrder;
            }
            public TalvoFen.Classes.OutStandingOrder ParsedData { get; private set; }
        }
    }
}
