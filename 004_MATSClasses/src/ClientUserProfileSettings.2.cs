using System.Collections.Generic;
using System.Windows.Forms;

namespace MATS.Classes
{
    using TalvoFen.Settings;

    /// <summary>
    /// Per-user display state. The dictionaries and fonts start as null until they are assigned.
    /// </summary>
    public class ClientUserProfileSettings
    {
        public Dictionary<object, object> CustomPreferences;
        public Dictionary<string, FormProperties> OpenedForms;
        /// <summary>
        /// Maps each feed source to a single-character value.
        /// </summary>
        public Dictionary<string, char> RSSFeedSources;
        public Dictionary<string, string> DataGridViewColumnSettings;
        public System.Drawing.Font FontMarketWatch;
        public System.Drawing.Font FontPSXIndices;
        public System.Drawing.Font FontWindowMarketDepth;
        public System.Drawing.Font FontWindowMessage;
    }
}
