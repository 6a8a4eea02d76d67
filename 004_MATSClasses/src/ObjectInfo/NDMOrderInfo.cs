namespace MATS.Classes.ObjectInfo
{
    /// <summary>
    /// Use for transfering orders from one client to another
    /// </summary>
    public class NDMOrderInfo
    {
        /// <summary>
        /// All fields are strings, so values are sent as entered, without numeric checks.
        /// </summary>
        public string Price;
        public string Quantity;
        public string Side;
        public string SymbolCode;
        public string SettlementDate;
        public string TradeDate;
        public string ClientCode;
        public string ContraCode;
        public string TransType;
        public string RefId;
        public string ReportType;
        public string PinCode;
    }
}
