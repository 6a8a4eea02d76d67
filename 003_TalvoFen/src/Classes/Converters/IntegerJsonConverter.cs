using Newtonsoft.Json;
using System;
using System.Globalization;

namespace TalvoFen.Classes.Converters
{
    /// <summary>
    /// Reads a volume that the feed sends as a number, a decimal or a string; blank gives 0.
    /// </summary>
    public class IntegerJsonConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(int);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.Value == null || string.IsNullOrWhiteSpace(reader.Value.ToString()))
                return 0;

            return (int)Convert.ToDecimal(reader.Value, CultureInfo.InvariantCulture);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            writer.WriteValue((int)value);
        }
    }
}
