using System.Drawing;

namespace MATS.Classes
{
    /// <summary>
    /// Shared colours for the market watch and market-by-order grids; buy rows use blue tones, sell
    /// rows red tones.
    /// </summary>
    public static class ZenvetroTheme
    {
        #region Color Scheme Palette
        /// <summary>
        /// Buy and sell price cells in market by order share one foreground colour and differ only
        /// in background.
        /// </summary>
        public static readonly Color MarketByOrderPriceBuySideBG = Color.FromArgb(219, 237, 242);
        public static readonly Color MarketByOrderPriceSellSideBG = Color.FromArgb(242, 224, 223);
        public static readonly Color MarketByOrderPriceBuySellSideFG = Color.FromArgb(72, 67, 117);
        public static readonly Color MarketByOrderPriceSummaryBG = Color.FromArgb(236, 239, 241);

        public static readonly Color ColumnHeadersBackColor = Color.FromArgb(3, 3, 53);
        public static readonly Color ColumnHeadersForeColor = Color.White;
        public static readonly Color RowsDarkColor = Color.FromArgb(211, 211, 211);
        public static readonly Color RowsLightColor = Color.FromArgb(233, 244, 248);

        public static readonly Color MarketWatchBuyDarkColor = Color.FromArgb(192, 223, 233);
        public static readonly Color MarketWatchBuyLightColor = Color.FromArgb(231, 231, 231);
        public static readonly Color MarketWatchSellDarkColor = Color.FromArgb(226, 182, 177);
        public static readonly Color MarketWatchSellLightColor = Color.FromArgb(245, 232, 231);
        /// <summary>
        /// Fill colours for a rising or falling value.
        /// </summary>
        public static readonly Color UpValueColor = Color.FromArgb(151, 255, 203);
        public static readonly Color DownValueColor = Color.FromArgb(255, 155, 155);
        #endregion
    }
}
