using System;
using System.Linq;
using System.Text;
using TalvoFen.Parser;
using TalvoFen.Sockets;

namespace MATS.Classes
{
    /// <summary>
    /// Sends one change request per call through the socket or the web endpoint, chosen by
    /// AppControlBox.ApplicationOrderMode.
    /// </summary>
    public class ChangeOrderMessage
    {
        private WebApiData changeOrderAPI = null;
        private DranevexOrderMessage changeOrderMessage = null;
        /// <summary>
        /// Holds only the latest key, so overlapping sends share one value in the success handler.
        /// </summary>
        private string orderHashKey = string.Empty;

        public ChangeOrderMessage()
        {
            // A failure while setting up here is only logged, which leaves the fields null and
            // makes later SendOrder calls throw.
            try
            {
                changeOrderAPI = new WebApiData();
                // Unlike CancelOrderMessage, the handlers are added without removing them first;
                // this is enough while the constructor runs once.
                changeOrderAPI.OnReceivedData += new TalvoFen.Sockets.WebApiData.ReceiveMessageEventHandler(ChangeOrderAPI_OnReceivedData);

                changeOrderMessage = new DranevexOrderMessage();
                changeOrderMessage.OnParsed += new DranevexOrderMessage.OrderMsgEventHandler(ChangeOrderMessage_ParsedOrderMsg);
            }
            catch (Exception ex)
            {
                AppControlBox.LogError("ChangeOrderMessage", ex.ToString());
            }

        }

        public void SendOrder(ChangeOrderInfo changeOrderInfo)
        {
            // The key is computed before branching so both paths sign with the value later passed
            // to SendOrderKeyValue.
            orderHashKey = AppControlBox.ComputeOrderHashKey();
            if (AppControlBox.ApplicationOrderMode == OrderMode.SOCKET)
                SendOrderOnSocket(changeOrderInfo);
            else if (AppControlBox.ApplicationOrderMode == OrderMode.API)
            {
                // There is no China-based variant here; the account is always sent, as ClientCode.
                // The utc value is whole Unix seconds, and the Int32 cast overflows after early
                // 2038.
                changeOrderAPI.GetWebResponse(new string[]{ AppControlBox.URLChangeOrder, "POST", "0",
                                                "account=" + changeOrderInfo.ClientCode,
                                                "&orderId=" + changeOrderInfo.RefOrderId,
                                                "&newPrice=" + changeOrderInfo.NewPrice,
                                                "&newVol=" + changeOrderInfo.NewQuantity,
                                                "&pin=" + changeOrderInfo.PinCode,
                                                "&ordHash=" + orderHashKey,
                                                "&utc=" + ((Int32)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds).ToString() }, 1, orderHashKey);

            }
            else
                AppControlBox.WindowMessageWindow.AddActivityMessage("Order Mode is undefined.", AppConstants.RMMessageB, AppConstants.RMMessageF, true, true);

        }

        private void SendOrderOnSocket(ChangeOrderInfo changeOrderInfo)
        {
            StringBuilder changeOrderJSON = new StringBuilder();
            // Values are inserted without escaping, and the fragment has no outer braces.
            changeOrderJSON.Append("\"account\":\"" + changeOrderInfo.ClientCode + "\",");
            changeOrderJSON.Append("\"orderId\":\"" + changeOrderInfo.RefOrderId + "\",");
            changeOrderJSON.Append("\"newPrice\":\"" + changeOrderInfo.NewPrice + "\",");
            changeOrderJSON.Append("\"newVol\":\"" + changeOrderInfo.NewQuantity + "\",");
            changeOrderJSON.Append("\"pin\":\"" + changeOrderInfo.PinCode + "\",");
            changeOrderJSON.Append("\"ordHash\":\"" + orderHashKey + "\",");
            // The last field has no trailing comma.
            changeOrderJSON.Append("\"utc\":\"" + ((Int32)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds).ToString() + "\"");
            AppControlBox.OrderSocketConnection.SendOrderOnSocket(orderHashKey, "changeOrder", changeOrderJSON.ToString());
        }

        //  Event handlers:

        private void ChangeOrderAPI_OnReceivedData(object sender, TalvoFen.Sockets.WebApiData.ReceiveMessageEventArgs e)
        {
            try
            {
                if (e.Completed)
                {
                    changeOrderMessage.ParseMessage(e.Data);
                }
                else
                    AppControlBox.WindowMessageWindow.AddActivityMessage("FAILED TO CHANGE ORDER - SYSTEM ERROR", AppConstants.RMMessageB, AppConstants.RMMessageF, true, true);
            }
            catch (Exception ex)
            {
                // The bracketed [E] tells this exception case apart from the incomplete-response
                // text above.
                AppControlBox.WindowMessageWindow.AddActivityMessage("FAILED TO CHANGE ORDER - SYSTEM [E]RROR", AppConstants.RMMessageB, AppConstants.RMMessageF, true, true);
                AppControlBox.LogError("E1-001", ex.ToString() + Environment.NewLine + "ReceivedText:" + e.Data);
            }
        }

        /// <summary>
        /// Only a successful result sends the order key on; a failure shows the server's message.
        /// </summary>
        private void ChangeOrderMessage_ParsedOrderMsg(object sender, DranevexOrderMessage.OrderMsgEventArgs e)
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
                AppControlBox.WindowMessageWindow.AddActivityMessage("FAILED TO SEND CHANGE ORDER - SYSTEM ERROR", AppConstants.RMMessageB, AppConstants.RMMessageF, true, true);
                AppControlBox.LogError("E1-002", ex.ToString());
            }
        }
    }

}
