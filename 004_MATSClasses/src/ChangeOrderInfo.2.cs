namespace MATS.Classes
{
    /// <summary>
    /// Input for a change request; every field is sent as text, unchanged.
    /// </summary>
    public class ChangeOrderInfo
    {
        public string ClientCode;
        public string NewPrice;
        public string NewQuantity;
        public string PinCode;
        public string RefOrderId;
    }

}
