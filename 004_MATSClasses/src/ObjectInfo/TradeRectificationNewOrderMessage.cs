using System;
using System.Text;

namespace MATS.Classes.ObjectInfo
{
    /// <summary>
    /// Use for sending trade rectification new order to the OE
    /// </summary>
    public class TradeRectificationNewOrderMessage
    {
        /// <summary>
        /// Set afresh for each SendOrder call and reused in both the payload and the send call.
        /// </summary>
        private string orderHashKey = string.Empty;

        public TradeRectificationNewOrderMessage()
        {
            
        }

        #region SEND ORDER
        /// <summary>
        /// This function computes the order hash key and sends the order according to the application's order mode
        /// </summary>
        /// <param name="orderInfo"></param>
        public void SendOrder(TradeRectificationNewOrderInfo orderInfo)
        {
            // The hash key is computed before the mode check, so one is made even when nothing is
            // sent.
            orderHashKey = AppControlBox.ComputeOrderHashKey();
            // Only socket mode sends; API mode and any other mode only post a message to the
            // activity window.
            if (AppControlBox.ApplicationOrderMode == OrderMode.SOCKET) SendOrderOnSocket(orderInfo);
            else if (AppControlBox.ApplicationOrderMode == OrderMode.API) AppControlBox.WindowMessageWindow.AddActivityMessage("TRM Order not allowed via API.", AppConstants.RMMessageB, AppConstants.RMMessageF, true, true);
            else AppControlBox.WindowMessageWindow.AddActivityMessage("Order Mode is undefined.", AppConstants.RMMessageB, AppConstants.RMMessageF, true, true);
        }
        #endregion

        #region SEND ORDER ON SOCKET
        /// <summary>
        /// This function will send the trade rectification order on socket
        /// </summary>
        private void SendOrderOnSocket(TradeRectificationNewOrderInfo orderInfo)
        {
            // Builds the JSON object body without its outer braces; quotes inside field values are
            // not escaped.
            System.Text.StringBuilder data = new System.Text.StringBuilder();
            data.Append("\"price\":\"" + orderInfo.Price + "\",");
            data.Append("\"vol\":\"" + orderInfo.Quantity + "\",");
            data.Append("\"ordSide\":\"" + orderInfo.Side + "\",");
            data.Append("\"symbol\":\"" + orderInfo.SymbolCode + "\",");
            data.Append("\"clientCode\":\"" + orderInfo.ClientCode + "\",");
            data.Append("\"secExcId\":\"" + orderInfo.SecondaryExecID + "\",");
            data.Append("\"tradeType\":\"" + orderInfo.TradeType + "\",");
            data.Append("\"pin\":\"" + orderInfo.PinCode + "\",");
            data.Append("\"ordHash\":\"" + orderHashKey + "\",");
            // Whole seconds since 1970 UTC, cast to int; for example, 1,700,000,000 seconds goes
            // out as "1700000000".
            data.Append("\"utc\":\"" + Convert.ToString((int)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds) + "\"");
            // Sends under the pushTrmOrder message type with the same hash key that went into the
            // payload.
            AppControlBox.OrderSocketConnection.SendOrderOnSocket(orderHashKey, "pushTrmOrder", data.ToString());
        }
        #endregion
    }
}
