/*
 * Holds fixed string keys as static readonly fields so other code can use them by name instead of
 * repeating the literals; it has no logic.
 */
namespace MATS.Classes
{
    public static class HeadersInfo
    {
        public static readonly string RState = "rstate";
        public static readonly string SessionToken = "trdlnks";
        public static readonly string RequestToken = "rtk";
        public static readonly string USASAS = "ss";
        public static readonly string USDEE = "d";
        public static readonly string USEEWAI = "ey";
        public static readonly string USSEAEE = "ce";
    }
}
