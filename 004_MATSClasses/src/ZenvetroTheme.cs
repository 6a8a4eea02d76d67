/*
 * Fixed colors are built once when the class is first used. Each FromArgb call takes red, green
 * and blue values and gives a fully opaque color.
 */
using System.Drawing;

namespace MATS.Classes
{
    /// <summary>
    /// A static class that contains a collection of colors used in the application.
    /// </summary>
    public static class ZenvetroTheme
    {
        /// <summary>
        /// Buy and sell sides get different backgrounds but share one foreground color.
        /// </summary>
        public static readonly Color MarketByOrderPriceBuySideBG = Color.FromArgb(219, 237, 242);
        public static readonly Color MarketByOrderPriceSellSideBG = Color.FromArgb(242, 224, 223);
        public static readonly Color MarketByOrderPriceBuySellSideFG = Color.FromArgb(72, 67, 117);
        public static readonly Color MarketByOrderPriceSummaryBG = Color.FromArgb(236, 239, 241);

        public static readonly Color ColumnHeadersBackColor = Color.FromArgb(3, 3, 53);
        public static readonly Color ColumnHeadersForeColor = Color.White;

        /// <summary>
        /// Rows have a dark and a light shade, and the MarketWatch buy and sell colors also come in
        /// dark and light pairs.
        /// </summary>
        public static readonly Color RowsDarkColor = Color.FromArgb(211, 211, 211);
        public static readonly Color RowsLightColor = Color.FromArgb(233, 244, 248);
        
        public static readonly Color MarketWatchBuyDarkColor = Color.FromArgb(192, 223, 233);
        public static readonly Color MarketWatchBuyLightColor = Color.FromArgb(231, 231, 231);
        public static readonly Color MarketWatchSellDarkColor = Color.FromArgb(226, 182, 177);
        public static readonly Color MarketWatchSellLightColor = Color.FromArgb(245, 232, 231);

        /// <summary>
        /// These are static readonly rather than const because a Color can't be a compile-time
        /// constant.
        /// </summary>
        public static readonly Color UpValueColor = Color.FromArgb(151, 255, 203);
        public static readonly Color DownValueColor = Color.FromArgb(255, 155, 155);
    }
}
