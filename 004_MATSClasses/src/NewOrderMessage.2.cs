using System;
using System.Net;
using System.Text;
using TalvoFen.Parser;

namespace MATS.Classes
{
    /// <summary>
    /// Builds and sends one new order per SendOrder call; the hash key of the last send is held in
    /// a field and reused when the API reply is parsed.
    /// </summary>
    public class NewOrderMessage
    {
        DranevexOrderMessage orderMessage = null;
        WebApiData orderDataAPI = null;
        string orderHashKey = string.Empty;

        public NewOrderMessage()
        {
            orderDataAPI = new WebApiData(AppControlBox.URLNewOrder);
            // Removing before adding keeps the handler attached exactly once, so one reply never
            // raises two parses.
            orderDataAPI.OnReceivedData -= new WebApiData.ReceiveMessageEventHandler(OrderDataAPI_OnReceivedData);
            orderDataAPI.OnReceivedData += new WebApiData.ReceiveMessageEventHandler(OrderDataAPI_OnReceivedData);

            orderMessage = new DranevexOrderMessage();
            // Same remove-then-add pattern, so each parsed reply raises the handler only once.
            orderMessage.OnParsed -= new DranevexOrderMessage.OrderMsgEventHandler(OrderMessage_ParsedOrderMsg);
            orderMessage.OnParsed += new DranevexOrderMessage.OrderMsgEventHandler(OrderMessage_ParsedOrderMsg);
        }

        public void SendOrder(OrderInfo orderInfo)
        {
            // A fresh key is computed on every send and overwrites the previous one, so a reply
            // that arrives after a newer send is matched to the newer key.
            orderHashKey = AppControlBox.ComputeOrderHashKey();

            // The mode is read on each call, so a change to ApplicationOrderMode takes effect from
            // the next order.
            if (AppControlBox.ApplicationOrderMode == OrderMode.SOCKET)
            {
                SendOrderOnSocket(orderInfo);
            }
            else if (AppControlBox.ApplicationOrderMode == OrderMode.API)
            {
                // The first three entries are the URL, the method and "0"; the remaining pieces
                // form the form body, each after the first prefixed with "&". Numeric tags mirror
                // the socket JSON, and empty tags are still sent with no value.
                orderDataAPI.GetWebResponse(new string[] {      AppControlBox.URLNewOrder, "POST", "0",
                                                                   "1=" + orderInfo.ClientCode, 
                                                                   "&38=" + orderInfo.Quantity,
                                                                   "&40=" + orderInfo.Type,
                                                                   "&44=" + orderInfo.Price,
                                                                   "&54=" + orderInfo.Side, 
                                                                   "&55=" + orderInfo.SymbolCode,
                                                                   "&59=" + orderInfo.TimeInForce,
                                                                   "&65=",
                                                                   "&99=" + orderInfo.StopPrice,
                                                                   "&111=" + orderInfo.DisclosedVolume,
                                                                   "&126=", 
                                                                   "&143=" + orderInfo.MarketCode,
                                                                   "&167=", 
                                                                   "&200=", 
                                                                   "&201=", 
                                                                   "&202=", 
                                                                   "&206=", 
                                                                   "&7200=", 
                                                                   "&hOrderSide=" + orderInfo.HouseOrderSide, 
                                                                   "&pin=" + orderInfo.PinCode,
                                                                   "&remarks=" + orderInfo.Remarks, 
                                                                   "&ordHash=" + orderHashKey,
                                                                   "&utc=" + ((int)((DateTime.UtcNow) - (new DateTime(1970, 1, 1))).TotalSeconds).ToString() }, 1,orderHashKey);
            }
            else
            {
                // Neither transport is used here, so nothing is sent and no reply will arrive.
                AppControlBox.WindowMessageWindow.AddActivityMessage("Order Mode is undefined.",
                                                                     AppConstants.RMMessageB,
                                                                     AppConstants.RMMessageF,
                                                                     true,
                                                                     true);
            }
        }

        /// <summary>
        /// The JSON body is built by hand with no braces and no escaping, so a quote or backslash
        /// in a field such as Remarks or PinCode would change the body.
        /// </summary>
        private void SendOrderOnSocket(OrderInfo orderInfo)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("\"1\":\"" + orderInfo.ClientCode + "\",");
            sb.Append("\"38\":\"" + orderInfo.Quantity + "\",");
            sb.Append("\"40\":\"" + orderInfo.Type + "\",");
            sb.Append("\"44\":\"" + orderInfo.Price + "\",");
            sb.Append("\"54\":\"" + orderInfo.Side + "\",");
            sb.Append("\"55\":\"" + orderInfo.SymbolCode + "\",");
            sb.Append("\"59\":\"" + orderInfo.TimeInForce + "\",");
            sb.Append("\"65\":\"\",");
            sb.Append("\"99\":\"" + orderInfo.StopPrice + "\",");
            sb.Append("\"111\":\"" + orderInfo.DisclosedVolume + "\",");
            sb.Append("\"126\":\"\",");
            sb.Append("\"143\":\"" + orderInfo.MarketCode + "\",");
            sb.Append("\"167\":\"\",");
            sb.Append("\"200\":\"\",");
            sb.Append("\"201\":\"\",");
            sb.Append("\"202\":\"\",");
            sb.Append("\"206\":\"\",");
            sb.Append("\"7200\":\"\",");
            sb.Append("\"hOrderSide\":\"" + orderInfo.HouseOrderSide + "\",");
            sb.Append("\"pin\":\"" + orderInfo.PinCode + "\",");
            sb.Append("\"remarks\":\"" + orderInfo.Remarks + "\",");
            sb.Append("\"ordHash\":\"" + orderHashKey + "\",");
            // Seconds since the Unix epoch, cast to int; for example 1,700,000,000 fits, and an
            // int overflows only after 2038.
            sb.Append("\"utc\":\"" + ((int)((DateTime.UtcNow) - (new DateTime(1970, 1, 1))).TotalSeconds).ToString() + "\"");

            AppControlBox.OrderSocketConnection.SendOrderOnSocket(orderHashKey, "pushOrder", sb.ToString());
        }

        // ---------------------- Response Windows HttpWebRequest (API)----------------------
        private void OrderDataAPI_OnReceivedData(object sender, WebApiData.ReceiveMessageEventArgs e)
        {
            // Any exception while parsing is shown to the user and logged together with the raw
            // reply text.
            try
            {
                // Completed false means the request itself failed, so there is no body to parse.
                if (e.Completed)
                {
                    orderMessage.ParseMessage(e.Data);
                }
                else
                {
                    AppControlBox.WindowMessageWindow.AddActivityMessage("Failed to execute order [System Error..]",
                                                                         AppConstants.RMMessageB,
                                                                         AppConstants.RMMessageF,
                                                                         true,
                                                                         true);
                }
            }
            catch (Exception ex)
            {
                AppControlBox.WindowMessageWindow.AddActivityMessage("Failed to execute order [System Error.]",
                                                                     AppConstants.RMMessageB,
                                                                     AppConstants.RMMessageF,
                                                                     true,
                                                                     true);
                AppControlBox.LogError("E1-001", ex.ToString() + System.Environment.NewLine + "ReceivedText:" + e.Data);
            }
        }

        private void OrderMessage_ParsedOrderMsg(object sender, DranevexOrderMessage.OrderMsgEventArgs e)
        {
            try
            {
                // On failure the server's own msg text is shown; on success the order key is sent
                // over the order socket.
                if (!e.ParsedData.success)
                {
                    AppControlBox.WindowMessageWindow.AddActivityMessage(e.ParsedData.msg,
                                                                    AppConstants.RMMessageB,
                                                                    AppConstants.RMMessageF,
                                                                    true,
                                                                     true);
                }
                else
                {
                    // Uses the field value, which is the key of the most recent SendOrder, not
                    // necessarily the order this reply belongs to.
                    AppControlBox.OrderSocketConnection.SendOrderKeyValue(orderHashKey);
                }
            }
            catch (Exception ex)
            {
                AppControlBox.WindowMessageWindow.AddActivityMessage("Failed to send New Order [System Error]",
                                                              AppConstants.RMMessageB,
                                                              AppConstants.RMMessageF,
                                                              true,
                                                              true);
                AppControlBox.LogError("E1-002", ex.ToString());
            }
        }
    }
}
