/*
 * Carries a change-order request's client, new price and quantity, PIN and referenced order.
 */
namespace MATS.Classes
{
    public class ChangeOrderInfo
    {
        public string ClientCode;
        public string NewPrice;
        public string NewQuantity;
        public string PinCode;
        public string RefOrderId;
    }
}
