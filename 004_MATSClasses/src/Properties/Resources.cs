// Placeholder art: the client's icons and toolbar images are not in the source, so every
// resource named by the code is the same blank 16x16 picture (blank.ico, blank.png).
using System.Drawing;
using System.Reflection;

namespace MATS.Properties
{
    internal static class Resources
    {
        /// <summary>
        /// Builds a new Icon from the embedded resource stream on every read, so each caller gets
        /// its own instance and disposing one does not affect the others.
        /// </summary>
        private static Icon BlankIcon
        {
            get { return new Icon(Assembly.GetExecutingAssembly().GetManifestResourceStream("MATS.Properties.blank.ico")); }
        }

        /// <summary>
        /// Image.FromStream reads from the stream it is given, and that stream is not disposed
        /// here, so the returned Image keeps using it after this getter returns.
        /// </summary>
        private static Image BlankImage
        {
            get { return Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("MATS.Properties.blank.png")); }
        }

        /// <summary>
        /// All nine icon properties return the same embedded icon, so changing blank.ico changes
        /// every one of them at once.
        /// </summary>
        internal static Icon TRADELINKS { get { return BlankIcon; } }
        internal static Icon Icon084KATS { get { return BlankIcon; } }
        internal static Icon Icon084 { get { return BlankIcon; } }
        internal static Icon Zenredex { get { return BlankIcon; } }
        internal static Icon Icon006 { get { return BlankIcon; } }
        internal static Icon Icon150 { get { return BlankIcon; } }
        internal static Icon Icon410 { get { return BlankIcon; } }
        internal static Icon Icon526 { get { return BlankIcon; } }
        internal static Icon Icon091 { get { return BlankIcon; } }

        /// <summary>
        /// The five image properties likewise share one embedded picture, and each read decodes a
        /// fresh Image.
        /// </summary>
        internal static Image ZENRAVIKFavicon { get { return BlankImage; } }
        internal static Image faviconZenredex { get { return BlankImage; } }
        internal static Image FaviconTeltalor { get { return BlankImage; } }
        internal static Image FaviconLORMEZO { get { return BlankImage; } }
        internal static Image faviconIMS { get { return BlankImage; } }
    }
}
