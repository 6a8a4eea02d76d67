namespace MATS.Classes
{
    /// <summary>
    /// Plain field holder with no validation.
    /// </summary>
    public class OutStandingOrderInfo
    {
        public string MarketCode;
        public string ClientCode;
        public string SymbolCode;
        public string HouseTerminalNo;
        public string HouseOrderSide;
    }
}
