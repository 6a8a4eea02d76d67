/*
 * Six public string fields, from client code to trader code, each null until set.
 */
namespace MATS.Classes
{
    public class ActivityInfo
    {
        public string ClientCode;
        public string HouseOrderSide;
        public string HouseTerminalNo;
        public string MarketCode;
        public string SymbolCode;
        public string TraderCode;
    }
}
