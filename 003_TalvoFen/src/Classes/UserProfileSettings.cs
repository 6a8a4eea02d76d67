/*
 * Gathers a user's layout state: grid column settings, per-form window properties, and three
 * symbol watch lists keyed by int. It also holds MBP and MBO symbol maps, four fonts, RSS sources
 * and a profile string.
 */
using TalvoFen.Settings;
using System.Collections.Generic;
using System.Drawing;

namespace TalvoFen.Classes
{
    public class UserProfileSettings
    {
        public Dictionary<object, object> CustomPreferences;

        // DataGridView Column Widths and Orders
        public Dictionary<string, string> DataGridViewColumnSettings = new Dictionary<string, string>();
        /// <summary>
        /// Unlike DataGridViewColumnSettings above, this and the other dictionaries start null, so
        /// each must be created before adding entries.
        /// </summary>
        public Dictionary<string, FormProperties> FormWindowSettings;
        public Dictionary<int, List<string>> ProfileWatchOneSymbolList;
        public Dictionary<int, List<string>> ProfileWatchTwoSymbolList;
        public Dictionary<int, List<string>> ProfileWatchThreeSymbolList;
        public Dictionary<int, string> MBPSymbolList;
        public Dictionary<int, string> MBOSymbolList;
        public Font FontMarketWatch;
        public Font FontWindowMessage;
        public Font FontWindowMarketDepth;
        public Font FontPSXIndices;
        public Dictionary<string, char> RssFeedSources;
        public string UserCompleteProfile;
    }

}
