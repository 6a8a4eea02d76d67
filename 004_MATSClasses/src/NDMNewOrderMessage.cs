using System;
using System.Text;

namespace MATS.Classes
{
    public class NDMNewOrderMessage
    {
        private string orderHashKey = string.Empty;

        public NDMNewOrderMessage()
        {
        }

        public void SendOrder(ObjectInfo.NDMOrderInfo orderInfo)
        {
            // A fresh hash is made on every call; SendOrderOnSocket uses it both as the send key
            // and as the ordHash field.
            orderHashKey = AppControlBox.ComputeOrderHashKey();
            if (AppControlBox.ApplicationOrderMode == OrderMode.SOCKET)
            {
                SendOrderOnSocket(orderInfo);
            }
            else if (AppControlBox.ApplicationOrderMode == OrderMode.API)
            {
                // API mode never sends NDM orders; the user is only shown a message.
                AppControlBox.WindowMessageWindow.AddActivityMessage("NDM Order not allowed via API.", AppConstants.RMMessageB, AppConstants.RMMessageF, true, true);
            }
            else
            {
                AppControlBox.WindowMessageWindow.AddActivityMessage("Order Mode is undefined.", AppConstants.RMMessageB, AppConstants.RMMessageF, true, true);
            }
        }

        private void SendOrderOnSocket(ObjectInfo.NDMOrderInfo orderInfo)
        {
            // Members are written without outer braces, and every value, numbers included, is
            // quoted as a string.
            StringBuilder message = new StringBuilder();
            message.Append("\"price\":\"" + orderInfo.Price + "\",");
            message.Append("\"vol\":\"" + orderInfo.Quantity + "\",");
            message.Append("\"ordSide\":\"" + orderInfo.Side + "\",");
            message.Append("\"symbol\":\"" + orderInfo.SymbolCode + "\",");
            message.Append("\"stlDate\":\"" + orderInfo.SettlementDate + "\",");
            message.Append("\"tradeDate\":\"" + orderInfo.TradeDate + "\",");
            message.Append("\"clientCode\":\"" + orderInfo.ClientCode + "\",");
            message.Append("\"contraCode\":\"" + orderInfo.ContraCode + "\",");
            message.Append("\"transType\":\"" + orderInfo.TransType + "\",");
            message.Append("\"refId\":\"" + orderInfo.RefId + "\",");
            message.Append("\"repType\":\"" + orderInfo.ReportType + "\",");
            message.Append("\"pin\":\"" + orderInfo.PinCode + "\",");
            message.Append("\"ordHash\":\"" + this.orderHashKey + "\",");
            // Whole seconds since the Unix epoch, truncated to int: 90.7 s past the epoch gives
            // "90". It is the last member, so it has no trailing comma.
            message.Append("\"utc\":\"" + ((int)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds).ToString() + "\"");
            AppControlBox.OrderSocketConnection.SendOrderOnSocket(this.orderHashKey, "pushNdmOrder", message.ToString());
        }
    }
}
