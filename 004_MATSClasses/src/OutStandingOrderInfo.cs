/*
 * Holds client, house side, terminal, market and symbol codes as public string fields.
 */
namespace MATS.Classes
{
    public class OutStandingOrderInfo
    {
        public string ClientCode;
        public string HouseOrderSide;
        public string HouseTerminalNo;
        public string MarketCode;
        public string SymbolCode;
    }
}
