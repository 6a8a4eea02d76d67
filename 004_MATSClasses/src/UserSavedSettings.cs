using System.Collections.Generic;
using System.Drawing;
using TalvoFen.Settings;

namespace MATS.Classes
{
    /// <summary>
    /// The user's settings as saved in the profile (JSON): ColorSettings holds row, selected row,
    /// up and down colours; FontWindowSettings holds the PSX indices, market watch, message and
    /// market depth fonts, then two defaults.
    /// </summary>
    public class UserSavedSettings
    {
        public Dictionary<object, object> CustomPreferences;
        public List<Color> ColorSettings;
        public List<Font> FontWindowSettings;
        public Dictionary<string, string> DataGridViewColumnSettings;
        public Dictionary<string, FormProperties> FormWindowSettings;
        public Dictionary<string, char> ListRSSSources;
        public Dictionary<int, string> SymbolListMarketByOrder;
        public Dictionary<int, string> SymbolListMarketByPrice;
        public Dictionary<int, List<string>> SymLstP1;
        public Dictionary<int, List<string>> SymLstP2;
        public Dictionary<int, List<string>> SymLstP3;
    }
}
