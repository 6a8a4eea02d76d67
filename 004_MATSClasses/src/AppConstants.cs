using System.Drawing;

namespace MATS.Classes
{
    public static class AppConstants
    {
        // Message window colours (back, fore) used by every AddActivityMessage call.
        public static readonly Color RMMessageB = Color.White;
        public static readonly Color RMMessageF = Color.Black;

        public static readonly Color RedValueColor = Color.Red;
        public static readonly Color GreenValueColor = Color.Green;
        public static readonly Color BlueValueColor = Color.Blue;

        // Grid colours the user may change; UserSettingsLoader restores them from the saved profile.
        public static Color RowColor = Color.FromArgb(211, 211, 211);
        public static Color RowSelectedColor = Color.SteelBlue;
        public static Color UpValueColor = Color.Green;
        public static Color DownValueColor = Color.Red;

        public static readonly Font DefaultHeaderFont = new Font("Tahoma", 9F, FontStyle.Bold);
        public static readonly Font DefaultFont = new Font("Tahoma", 9F, FontStyle.Regular);
    }
}
