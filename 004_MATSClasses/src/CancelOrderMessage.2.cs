using System;
using System.Linq;
using System.Text;
using TalvoFen.Parser;
using TalvoFen.Sockets;

namespace MATS.Classes
{
    /// <summary>
    /// Sends one cancel request per call through either the socket or the web endpoint, chosen by
    /// AppControlBox.ApplicationOrderMode, and reports the result in the activity log.
    /// </summary>
    public class CancelOrderMessage
    {
        private DranevexOrderMessage cancelOrderMessage = null;
        private WebApiData canelOrderDataAPI = null;
        /// <summary>
        /// Holds the key of the most recent send only, so a second SendOrder before the first reply
        /// arrives makes the first reply's success path use the newer key.
        /// </summary>
        private string orderHashKey = string.Empty;

        public CancelOrderMessage()
        {
            canelOrderDataAPI = new WebApiData();
            // Removing the handler before adding it keeps it attached once, even if this line is
            // run again on the same instance.
            canelOrderDataAPI.OnReceivedData -= new TalvoFen.Sockets.WebApiData.ReceiveMessageEventHandler(OrderDataAPI_OnReceivedData);
            canelOrderDataAPI.OnReceivedData += new TalvoFen.Sockets.WebApiData.ReceiveMessageEventHandler(OrderDataAPI_OnReceivedData);

            cancelOrderMessage = new DranevexOrderMessage();
            cancelOrderMessage.OnParsed -= new DranevexOrderMessage.OrderMsgEventHandler(OrderMessage_ParsedOrderMsg);
            cancelOrderMessage.OnParsed += new DranevexOrderMessage.OrderMsgEventHandler(OrderMessage_ParsedOrderMsg);

        }

        public void SendOrder(CancelOrderInfo cancelOrderInfo)
        {
            // A fresh key is computed before branching, so the socket and web paths both sign with
            // the key that the success handler later passes to SendOrderKeyValue.
            orderHashKey = AppControlBox.ComputeOrderHashKey();
            if (AppControlBox.ApplicationOrderMode == OrderMode.SOCKET)
                SendOrderOnSocket(cancelOrderInfo);
            else if (AppControlBox.ApplicationOrderMode == OrderMode.API)
            {
                // China-based systems also send the client code as field 448; the other branch
                // sends the same fields without it.
                if (AppControlBox.IsChinaBasedSystem)
                {
                    // The body is a form-encoded string split across array items, so each item
                    // after the first starts with "&". The utc value is whole seconds since
                    // 1970-01-01 UTC, e.g. 1,700,000,000 for a late-2023 time; the Int32 cast
                    // overflows after early 2038.
                    canelOrderDataAPI.GetWebResponse(new string[] { AppControlBox.URLCancelOrder, "POST", "0",
                                                "37=" + cancelOrderInfo.OrderId,
                                                "&41=" + cancelOrderInfo.RefOrderId,
                                                "&54=" + cancelOrderInfo.Side,
                                                "&55=" + cancelOrderInfo.SymbolCode,
                                                "&143=" + cancelOrderInfo.MarketCode,
                                                "&448=" + cancelOrderInfo.ClientCode,
                                                "&pin=" + cancelOrderInfo.PinCode,
                                                "&ordHash=" + orderHashKey,
                                                "&utc=" + ((Int32)(DateTime.UtcNow - new DateTime(1970, 1, 1))
                                                .TotalSeconds).ToString() }, 1, orderHashKey);
                }
                else
                {
                    canelOrderDataAPI.GetWebResponse(new string[] { AppControlBox.URLCancelOrder, "POST", "0",
                                                 "37=" + cancelOrderInfo.OrderId,
                                                 "&41=" + cancelOrderInfo.RefOrderId,
                                                 "&54=" + cancelOrderInfo.Side,
                                                 "&55=" + cancelOrderInfo.SymbolCode,
                                                 "&143=" + cancelOrderInfo.MarketCode,
                                                 "&pin=" + cancelOrderInfo.PinCode,
                                                 "&ordHash=" + orderHashKey,
                                                 "&utc=" + ((Int32)(DateTime.UtcNow - new DateTime(1970, 1, 1))
                                                 .TotalSeconds).ToString() }, 1, orderHashKey);
                }
            }
            else
                AppControlBox.WindowMessageWindow.AddActivityMessage("Order Mode is undefined.", AppConstants.RMMessageB, AppConstants.RMMessageF, true, true);
        }

        private void SendOrderOnSocket(CancelOrderInfo cancelOrderInfo)
        {
            StringBuilder cancelOrderJSON = new StringBuilder();
            // The fragment has no outer braces, and values are concatenated without escaping, so a
            // quote in any field changes the JSON.
            cancelOrderJSON.Append("\"37\":\"" + cancelOrderInfo.OrderId + "\",");
            cancelOrderJSON.Append("\"41\":\"" + cancelOrderInfo.RefOrderId + "\",");
            cancelOrderJSON.Append("\"54\":\"" + cancelOrderInfo.Side + "\",");
            cancelOrderJSON.Append("\"55\":\"" + cancelOrderInfo.SymbolCode + "\",");
            cancelOrderJSON.Append("\"143\":\"" + cancelOrderInfo.MarketCode + "\",");
            if (AppControlBox.IsChinaBasedSystem)
            {
                cancelOrderJSON.Append("\"448\":\"" + cancelOrderInfo.ClientCode + "\",");
            }

            cancelOrderJSON.Append("\"pin\":\"" + cancelOrderInfo.PinCode + "\",");
            cancelOrderJSON.Append("\"ordHash\":\"" + orderHashKey + "\",");
            // The last field has no trailing comma, so any field added after it must add the comma
            // itself.
            cancelOrderJSON.Append("\"utc\":\"" + ((Int32)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds).ToString() + "\"");
            AppControlBox.OrderSocketConnection.SendOrderOnSocket(orderHashKey, "cancelOrder", cancelOrderJSON.ToString());
        }

        //  Event handlers:

        private void OrderDataAPI_OnReceivedData(object sender, TalvoFen.Sockets.WebApiData.ReceiveMessageEventArgs e)
        {
            try
            {
                // Only a completed response is parsed; an incomplete one is logged as a failure
                // and not retried.
                if (e.Completed)
                {
                    cancelOrderMessage.ParseMessage(e.Data);
                }
                else
                    AppControlBox.WindowMessageWindow.AddActivityMessage("Failed to execute Cancel Order [System Error..]", AppConstants.RMMessageB, AppConstants.RMMessageF, true, true);
            }
            catch (Exception ex)
            {
                // The extra dot in the text tells this exception case apart from the
                // incomplete-response message above.
                AppControlBox.WindowMessageWindow.AddActivityMessage("Failed to execute Cancel Order [System Error.]", AppConstants.RMMessageB, AppConstants.RMMessageF, true, true);
                AppControlBox.LogError("E1-001", ex.ToString() + Environment.NewLine + "ReceivedText:" + e.Data);
            }
        }

        /// <summary>
        /// A failed parse result shows the server's own message; only a success sends the order key
        /// on to the order socket connection.
        /// </summary>
        private void OrderMessage_ParsedOrderMsg(object sender, DranevexOrderMessage.OrderMsgEventArgs e)
        {
            try
            {
                if (!e.ParsedData.success)
                {
                    AppControlBox.WindowMessageWindow.AddActivityMessage(e.ParsedData.msg, AppConstants.RMMessageB, AppConstants.RMMessageF, true, true);
                }
                else
                    AppControlBox.OrderSocketConnection.SendOrderKeyValue(orderHashKey);
            }
            catch (Exception ex)
            {
                AppControlBox.WindowMessageWindow.AddActivityMessage("Failed to send Cancel Order [System Error]", AppConstants.RMMessageB, AppConstants.RMMessageF, true, true);
                AppControlBox.LogError("E1-002", ex.ToString());
            }
        }
    }

}
