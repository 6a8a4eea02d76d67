/*
 * Parses announcement JSON into Classes.AnnouncementPucars and raises OnParsed with it.
 * ParseMessage deserializes, and UpdateData packages the object as AnnouncementPucarsEventArgs and
 * invokes the handlers before returning.
 */
using Newtonsoft.Json;
using System;

namespace TalvoFen.Parser
{
    public class DranevexAnnouncementPucars
    {
        #region Public Events
        public event AnnouncementPucarsEventHandler OnParsed;

        public class AnnouncementPucarsEventArgs : EventArgs
        {
            public Classes.AnnouncementPucars ParsedData { get; private set; }

            public AnnouncementPucarsEventArgs(Classes.AnnouncementPucars announcementPucars)
            {
                ParsedData = announcementPucars;
            }
        }

        public delegate void AnnouncementPucarsEventHandler(object sender, AnnouncementPucarsEventArgs e);
        #endregion

        #region Public Function
        public void ParseMessage(string text)
        {
            // Default settings apply here: JSON nulls overwrite members with null, and the literal
            // text null yields a null ParsedData.
            UpdateData(JsonConvert.DeserializeObject<Classes.AnnouncementPucars>(text));

        }
        #endregion

        #region Private Function
        private void UpdateData(Classes.AnnouncementPucars announcementPucars)
        {
            AnnouncementPucarsEventArgs e = new AnnouncementPucarsEventArgs(announcementPucars);
            // Requires a subscriber; with none attached OnParsed is null and this throws.
            OnParsed(this, e);

        }
        #endregion
    }
}
