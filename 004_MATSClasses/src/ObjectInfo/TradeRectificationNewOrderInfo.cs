namespace MATS.Classes.ObjectInfo
{
    /// <summary>
    /// Used for sending new order through socket or web response.
    /// </summary>
    public class TradeRectificationNewOrderInfo
    {
        /// <summary>
        /// Field values are copied into the socket message text without escaping.
        /// </summary>
        public string Price;
        public string Quantity;
        public string Side;
        public string SymbolCode;
        public string ClientCode;
        public string SecondaryExecID;
        public string TradeType;
        public string PinCode;
    }
}
