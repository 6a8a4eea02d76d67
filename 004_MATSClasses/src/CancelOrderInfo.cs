namespace MATS.Classes
{
    /// <summary>
    /// Input to CancelOrderMessage.SendOrder. Every field is sent as text, unchanged.
    /// </summary>
    public class CancelOrderInfo
    {
        public string OrderId;
        public string RefOrderId;
        public string Side;
        public string SymbolCode;
        public string MarketCode;
        public string ClientCode;
        public string PinCode;
    }
}
