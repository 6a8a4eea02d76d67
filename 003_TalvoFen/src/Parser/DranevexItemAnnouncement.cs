/*
 * Turns a JSON message into an ItemAnnouncement and raises OnParsed with it in
 * ItemAnnouncementEventArgs. The settings object is rebuilt on each call, so separate calls share
 * no serializer state.
 */
using System;
using Newtonsoft.Json;

namespace TalvoFen.Parser
{
    public class DranevexItemAnnouncement
    {
        public void ParseMessage(string text)
        {
            JsonSerializerSettings jsonSerializerSetting = new JsonSerializerSettings();
            // Missing members that carry a DefaultValue attribute are filled with that value
            // during deserialization.
            jsonSerializerSetting.DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate;
            // Explicit JSON nulls leave the target member at its constructed value instead of
            // overwriting it with null.
            jsonSerializerSetting.NullValueHandling = NullValueHandling.Ignore;
            UpdateData(JsonConvert.DeserializeObject<TalvoFen.Classes.ItemAnnouncement>(text, jsonSerializerSetting));
        }

        private void UpdateData(TalvoFen.Classes.ItemAnnouncement itemAnnouncement)
        {
            ItemAnnouncementEventArgs e = new ItemAnnouncementEventArgs(itemAnnouncement);
            // Raised without a null check, so subscribe before calling ParseMessage.
            OnParsed(this, e);
        }

        public delegate void ItemAnnouncementEventHandler(object sender, ItemAnnouncementEventArgs e);
        public event ItemAnnouncementEventHandler OnParsed;

        public class ItemAnnouncementEventArgs : EventArgs
        {
            public ItemAnnouncementEventArgs(TalvoFen.Classes.ItemAnnouncement itemAnnouncement)
            {
                ParsedData = itemAnnouncement;
            }
            public TalvoFen.Classes.ItemAnnouncement ParsedData { get; private set; }
        }
    }
}
