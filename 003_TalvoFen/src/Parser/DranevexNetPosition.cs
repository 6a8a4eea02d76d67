/*
 * Deserializes a JSON message into NetPosition and raises OnParsed with the object in
 * NetPositionEventArgs. ParseMessage creates its serializer settings on every call and forwards
 * the result without checks.
 */
using System;
using Newtonsoft.Json;

namespace TalvoFen.Parser
{
    public class DranevexNetPosition
    {
        public void ParseMessage(string text)
        {
            JsonSerializerSettings jsonSerializerSetting = new JsonSerializerSettings();
            // IgnoreAndPopulate fills members missing from the JSON with their DefaultValue
            // attribute values.
            jsonSerializerSetting.DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate;
            // JSON nulls leave members at their constructed values instead of setting them to
            // null.
            jsonSerializerSetting.NullValueHandling = NullValueHandling.Ignore;
            UpdateData(JsonConvert.DeserializeObject<TalvoFen.Classes.NetPosition>(text, jsonSerializerSetting));
        }

        private void UpdateData(TalvoFen.Classes.NetPosition netPosition)
        {
            NetPositionEventArgs e = new NetPositionEventArgs(netPosition);
            // OnParsed needs a handler attached before ParseMessage runs, or this line throws.
            OnParsed(this, e);
        }

        public delegate void NetPositionEventHandler(object sender, NetPositionEventArgs e);
        public event NetPositionEventHandler OnParsed;

        public class NetPositionEventArgs : EventArgs
        {
            public NetPositionEventArgs(TalvoFen.Classes.NetPosition netPosition)
            {
                ParsedData = netPosition;
            }
            public TalvoFen.Classes.NetPosition ParsedData { get; private set; }
        }
    }
}
