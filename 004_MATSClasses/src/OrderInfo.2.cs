using System;

namespace MATS.Classes
{
    /// <summary>
    /// Every field is kept as text; turning it into numbers is left to whoever reads it.
    /// </summary>
    public class OrderInfo
    {
        #region Variables
        public String ClientCode;
        public String Quantity;
        public String Type;
        public String Price;
        public String Side;
        public String SymbolCode;
        public String TimeInForce;
        public String StopPrice;
        public String DisclosedVolume;
        public String MarketCode;
        public String Remarks;
        public String HouseOrderSide;
        public String PinCode;

        #endregion
    }
}
