/*
 * Holds a user's saved profile: free-form preferences, properties of opened forms, RSS feed
 * sources, grid column settings and fonts for four windows. Every field starts null.
 */
using TalvoFen.Settings;
using System.Collections.Generic;
using System.Drawing;

namespace MATS.Classes
{
    public class ClientUserProfileSettings
    {

        public Dictionary<object, object> CustomPreferences = null;

        public Dictionary<string, FormProperties> OpenedForms = null;

        public Dictionary<string, char> RSSFeedSources = null;

        public Dictionary<string, string> DataGridViewColumnSettings = null;

        public Font FontMarketWatch = null;
        public Font FontPSXIndices = null;
        public Font FontWindowMarketDepth = null;
        public Font FontWindowMessage = null;
    }
}
