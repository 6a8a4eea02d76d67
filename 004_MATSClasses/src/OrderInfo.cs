/*
 * Carries one order's fields as strings. NewOrderMessage escapes each field before sending, and a
 * null field goes out as an empty value.
 */
namespace MATS.Classes
{
    public class OrderInfo
    {
        public string ClientCode;
        public string Quantity;
        public string Type;
        public string Price;
        public string Side;
        public string SymbolCode;
        public string TimeInForce;
        public string StopPrice;
        public string DisclosedVolume;
        public string MarketCode;
        public string Remarks;
        public string HouseOrderSide;
        public string PinCode;
    }
}
