/*
 * Sends an NDM order only when the application order mode is SOCKET. SendOrder first makes a fresh
 * hash key and stores it in a field. SendOrderOnSocket then writes the order's fields as quoted
 * key:value pairs and passes that text, the same key and the "pushNdmOrder" action to the order
 * socket connection. API mode and any other mode only post an activity message and send nothing.
 */
using MATS;
using MATS.Classes.ObjectInfo;
using TalvoFen.Classes;
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Newtonsoft.Json;
using MATS.Classes;

namespace MATS.Classes
{
    public class NDMNewOrderMessage
    {
        private string orderHashKey = string.Empty;

        public NDMNewOrderMessage()
        {
        }

        public void SendOrder(NDMOrderInfo orderInfo)
        {
            // A new key is made on each call, even when the order is then refused. It is kept in
            // the field so the body's ordHash and the socket call use the same value.
            orderHashKey = AppControlBox.ComputeOrderHashKey();

            if (AppControlBox.ApplicationOrderMode == OrderMode.SOCKET)
            {
                SendOrderOnSocket(orderInfo);
            }
            else if (AppControlBox.ApplicationOrderMode == OrderMode.API)
            {
                AppControlBox.WindowMessageWindow.AddActivityMessage(
                    "NDM Order not allowed via API.",
                    AppConstants.RMMessageB, AppConstants.RMMessageF, true, true);
            }
            else
            {
                AppControlBox.WindowMessageWindow.AddActivityMessage(
                    "Order Mode is undefined.",
                    AppConstants.RMMessageB, AppConstants.RMMessageF, true, true);
            }
        }

        private void SendOrderOnSocket(NDMOrderInfo orderInfo)
        {
            StringBuilder sbRequest = new StringBuilder();
            sbRequest.Append("\"price\":" + JsonValue(orderInfo.Price) + ",");
            sbRequest.Append("\"vol\":" + JsonValue(orderInfo.Quantity) + ",");
            sbRequest.Append("\"ordSide\":" + JsonValue(orderInfo.Side) + ",");
            sbRequest.Append("\"symbol\":" + JsonValue(orderInfo.SymbolCode) + ",");
            sbRequest.Append("\"stlDate\":" + JsonValue(orderInfo.SettlementDate) + ",");
            sbRequest.Append("\"tradeDate\":" + JsonValue(orderInfo.TradeDate) + ",");
            sbRequest.Append("\"clientCode\":" + JsonValue(orderInfo.ClientCode) + ",");
            sbRequest.Append("\"contraCode\":" + JsonValue(orderInfo.ContraCode) + ",");
            sbRequest.Append("\"transType\":" + JsonValue(orderInfo.TransType) + ",");
            sbRequest.Append("\"refId\":" + JsonValue(orderInfo.RefId) + ",");
            sbRequest.Append("\"repType\":" + JsonValue(orderInfo.ReportType) + ",");
            sbRequest.Append("\"pin\":" + JsonValue(orderInfo.PinCode) + ",");
            sbRequest.Append("\"ordHash\":" + JsonValue(orderHashKey) + ",");
            // Whole seconds since the Unix epoch, cut down by the int cast and sent as a quoted
            // string; 90.9 seconds past the epoch gives "90".
            sbRequest.Append("\"utc\":\"" + ((int)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds).ToString() + "\"");

            AppControlBox.OrderSocketConnection.SendOrderOnSocket(orderHashKey, "pushNdmOrder", sbRequest.ToString());
        }

        private static string JsonValue(object value)
        {
            // Each value becomes text first and is then quoted and escaped, so numbers arrive
            // quoted too: a price of 12.5 is sent as "12.5", quotes included.
            return JsonConvert.ToString(Convert.ToString(value));
        }
    }
}
