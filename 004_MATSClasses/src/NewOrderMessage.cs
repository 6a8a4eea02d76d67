/*
 * Turns an OrderInfo into a new-order request and sends it by the route
 * AppControlBox.ApplicationOrderMode picks: either a field list on an order socket, or a
 * form-encoded POST through a WebApiData client. Every send first replaces orderHashKey with a
 * fresh key and puts that key in the payload as ordHash. Only API replies come back through this
 * class. WebApiData raises OnReceivedData, the text goes to DranevexOrderMessage.ParseMessage, and
 * its OnParsed event either shows the server's failure text or passes the reply's key to the order
 * socket. Both handlers are attached in the constructor.
 */
using TalvoFen.Parser;
using System;

namespace MATS.Classes
{
    public class NewOrderMessage
    {
        /// <summary>
        /// Parser for API reply text. Its OnParsed event is what finishes the API path, in
        /// OrderMessage_ParsedOrderMsg.
        /// </summary>
        private DranevexOrderMessage orderMessage = null;
        /// <summary>
        /// Web client bound to the new-order URL. Every API send goes through it, and its
        /// OnReceivedData reply arrives in OrderDataAPI_OnReceivedData.
        /// </summary>
        private WebApiData orderDataAPI = null;
        /// <summary>
        /// Holds only the key of the latest send. A reply confirms the key it carries itself
        /// (ordKey).
        /// </summary>
        private string orderHashKey = string.Empty;

        public NewOrderMessage()
        {
            orderDataAPI = new WebApiData(AppControlBox.URLNewOrder);
            // Removing the handler before adding it keeps each handler attached at most once. On a
            // new object the removal does nothing.
            orderDataAPI.OnReceivedData -= OrderDataAPI_OnReceivedData;
            orderDataAPI.OnReceivedData += OrderDataAPI_OnReceivedData;

            orderMessage = new DranevexOrderMessage();
            orderMessage.OnParsed -= OrderMessage_ParsedOrderMsg;
            orderMessage.OnParsed += OrderMessage_ParsedOrderMsg;
        }

        /// <summary>
        /// Sends one ordinary order. The key is computed before branching because SendOrderOnSocket
        /// reads it from the field, and the API form also carries it in ordHash.
        /// </summary>
        public void SendOrder(OrderInfo orderInfo)
        {
            orderHashKey = AppControlBox.ComputeOrderHashKey();

            if (AppControlBox.ApplicationOrderMode == OrderMode.SOCKET)
            {
                SendOrderOnSocket(orderInfo);
            }
            else if (AppControlBox.ApplicationOrderMode == OrderMode.API)
            {
                // The first three items are the URL, the method and "0". The rest are form fields
                // in order: the first is written bare and every later one carries its own leading
                // '&'. User values pass through FormValue, so a remark "A&B" is sent as "A%26B"
                // and can't start a new field. Fields such as 65 and 126 are sent with no value.
                orderDataAPI.GetWebResponse(new string[]
                    {
                        AppControlBox.URLNewOrder,
                        "POST",
                        "0",
                        "1=" + FormValue(orderInfo.ClientCode),
                        "&38=" + FormValue(orderInfo.Quantity),
                        "&40=" + FormValue(orderInfo.Type),
                        "&44=" + FormValue(orderInfo.Price),
                        "&54=" + FormValue(orderInfo.Side),
                        "&55=" + FormValue(orderInfo.SymbolCode),
                        "&59=" + FormValue(orderInfo.TimeInForce),
                        "&65=",
                        "&99=" + FormValue(orderInfo.StopPrice),
                        "&111=" + FormValue(orderInfo.DisclosedVolume),
                        "&126=",
                        "&143=" + FormValue(orderInfo.MarketCode),
                        "&167=",
                        "&200=",
                        "&201=",
                        "&202=",
                        "&206=",
                        "&7200=",
                        "&hOrderSide=" + FormValue(orderInfo.HouseOrderSide),
                        "&pin=" + FormValue(orderInfo.PinCode),
                        "&remarks=" + FormValue(orderInfo.Remarks),
                        "&ordHash=" + orderHashKey,
                        "&utc=" + ((int)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds).ToString()
                    }, 1, orderHashKey);
            }
            else
            {
                // With neither mode set, nothing is sent, but orderHashKey has already been
                // replaced by the new key.
                AppControlBox.WindowMessageWindow.AddActivityMessage("Order Mode is undefined.", AppConstants.RMMessageB, AppConstants.RMMessageF, true, true);
            }
        }

        /// <summary>
        /// Takes the same fields as SendOrder. On a socket it goes through OrderSLOSocketConnection
        /// with the action "pushSLO"; its API request matches SendOrder's in URL and in every
        /// field.
        /// </summary>
        public void SendSLOOrder(OrderInfo orderInfo)
        {
            orderHashKey = AppControlBox.ComputeOrderHashKey();

            if (AppControlBox.ApplicationOrderMode == OrderMode.SOCKET)
            {
                // Builds quoted "name":"value" pairs with no enclosing braces and no comma after
                // the last pair, utc. Each value goes through JsonValue first.
                System.Text.StringBuilder sendMessage = new System.Text.StringBuilder();

                sendMessage.Append("\"1\":\"" + JsonValue(orderInfo.ClientCode) + "\",");
                sendMessage.Append("\"38\":\"" + JsonValue(orderInfo.Quantity) + "\",");
                sendMessage.Append("\"40\":\"" + JsonValue(orderInfo.Type) + "\",");
                sendMessage.Append("\"44\":\"" + JsonValue(orderInfo.Price) + "\",");
                sendMessage.Append("\"54\":\"" + JsonValue(orderInfo.Side) + "\",");
                sendMessage.Append("\"55\":\"" + JsonValue(orderInfo.SymbolCode) + "\",");
                sendMessage.Append("\"59\":\"" + JsonValue(orderInfo.TimeInForce) + "\",");
                sendMessage.Append("\"65\":\"\",");
                sendMessage.Append("\"99\":\"" + JsonValue(orderInfo.StopPrice) + "\",");
                sendMessage.Append("\"111\":\"" + JsonValue(orderInfo.DisclosedVolume) + "\",");
                sendMessage.Append("\"126\":\"\",");
                sendMessage.Append("\"143\":\"" + JsonValue(orderInfo.MarketCode) + "\",");
                sendMessage.Append("\"167\":\"\",");
                sendMessage.Append("\"200\":\"\",");
                sendMessage.Append("\"201\":\"\",");
                sendMessage.Append("\"202\":\"\",");
                sendMessage.Append("\"206\":\"\",");
                sendMessage.Append("\"7200\":\"\",");
                sendMessage.Append("\"hOrderSide\":\"" + JsonValue(orderInfo.HouseOrderSide) + "\",");
                sendMessage.Append("\"pin\":\"" + JsonValue(orderInfo.PinCode) + "\",");
                sendMessage.Append("\"remarks\":\"" + JsonValue(orderInfo.Remarks) + "\",");
                sendMessage.Append("\"ordHash\":\"" + orderHashKey + "\",");
                // utc is whole seconds since the Unix epoch. The int cast drops the fraction, so
                // 12.9 seconds would be sent as "12".
                sendMessage.Append("\"utc\":\"" + ((int)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds).ToString() + "\"");

                AppControlBox.OrderSLOSocketConnection.SendOrderOnSocket(orderHashKey, "pushSLO", sendMessage.ToString());
            }
            else if (AppControlBox.ApplicationOrderMode == OrderMode.API)
            {
                orderDataAPI.GetWebResponse(new string[]
                    {
                        AppControlBox.URLNewOrder,
                        "POST",
                        "0",
                        "1=" + FormValue(orderInfo.ClientCode),
                        "&38=" + FormValue(orderInfo.Quantity),
                        "&40=" + FormValue(orderInfo.Type),
                        "&44=" + FormValue(orderInfo.Price),
                        "&54=" + FormValue(orderInfo.Side),
                        "&55=" + FormValue(orderInfo.SymbolCode),
                        "&59=" + FormValue(orderInfo.TimeInForce),
                        "&65=",
                        "&99=" + FormValue(orderInfo.StopPrice),
                        "&111=" + FormValue(orderInfo.DisclosedVolume),
                        "&126=",
                        "&143=" + FormValue(orderInfo.MarketCode),
                        "&167=",
                        "&200=",
                        "&201=",
                        "&202=",
                        "&206=",
                        "&7200=",
                        "&hOrderSide=" + FormValue(orderInfo.HouseOrderSide),
                        "&pin=" + FormValue(orderInfo.PinCode),
                        "&remarks=" + FormValue(orderInfo.Remarks),
                        "&ordHash=" + orderHashKey,
                        "&utc=" + ((int)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds).ToString()
                    }, 1, orderHashKey);
            }
            else
            {
                AppControlBox.WindowMessageWindow.AddActivityMessage("Order Mode is undefined.", AppConstants.RMMessageB, AppConstants.RMMessageF, true, true);
            }
        }

        /// <summary>
        /// Builds the same pair list as SendSLOOrder's socket branch and sends it on
        /// OrderSocketConnection with the action "pushOrder". It relies on the caller having
        /// already set orderHashKey.
        /// </summary>
        private void SendOrderOnSocket(OrderInfo orderInfo)
        {
            System.Text.StringBuilder sendMessage = new System.Text.StringBuilder();

            sendMessage.Append("\"1\":\"" + JsonValue(orderInfo.ClientCode) + "\",");
            sendMessage.Append("\"38\":\"" + JsonValue(orderInfo.Quantity) + "\",");
            sendMessage.Append("\"40\":\"" + JsonValue(orderInfo.Type) + "\",");
            sendMessage.Append("\"44\":\"" + JsonValue(orderInfo.Price) + "\",");
            sendMessage.Append("\"54\":\"" + JsonValue(orderInfo.Side) + "\",");
            sendMessage.Append("\"55\":\"" + JsonValue(orderInfo.SymbolCode) + "\",");
            sendMessage.Append("\"59\":\"" + JsonValue(orderInfo.TimeInForce) + "\",");
            sendMessage.Append("\"65\":\"\",");
            sendMessage.Append("\"99\":\"" + JsonValue(orderInfo.StopPrice) + "\",");
            sendMessage.Append("\"111\":\"" + JsonValue(orderInfo.DisclosedVolume) + "\",");
            sendMessage.Append("\"126\":\"\",");
            sendMessage.Append("\"143\":\"" + JsonValue(orderInfo.MarketCode) + "\",");
            sendMessage.Append("\"167\":\"\",");
            sendMessage.Append("\"200\":\"\",");
            sendMessage.Append("\"201\":\"\",");
            sendMessage.Append("\"202\":\"\",");
            sendMessage.Append("\"206\":\"\",");
            sendMessage.Append("\"7200\":\"\",");
            sendMessage.Append("\"hOrderSide\":\"" + JsonValue(orderInfo.HouseOrderSide) + "\",");
            sendMessage.Append("\"pin\":\"" + JsonValue(orderInfo.PinCode) + "\",");
            sendMessage.Append("\"remarks\":\"" + JsonValue(orderInfo.Remarks) + "\",");
            sendMessage.Append("\"ordHash\":\"" + orderHashKey + "\",");
            sendMessage.Append("\"utc\":\"" + ((int)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds).ToString() + "\"");

            AppControlBox.OrderSocketConnection.SendOrderOnSocket(orderHashKey, "pushOrder", sendMessage.ToString());
        }

        private static string JsonValue(string value)
        {
            if (string.IsNullOrEmpty(value))
                return value;

            System.Text.StringBuilder escaped = new System.Text.StringBuilder(value.Length);
            foreach (char c in value)
            {
                if (c == '"' || c == '\\')
                    escaped.Append('\\').Append(c);
                else if (c < ' ')
                    escaped.Append("\\u").Append(((int)c).ToString("x4"));
                else
                    escaped.Append(c);
            }
            return escaped.ToString();
        }

        /// <summary>
        /// Percent-encodes a value with Uri.EscapeDataString, so a space becomes %20 and '='
        /// becomes %3D. Null or empty input is returned as is, which leaves that form field empty.
        /// </summary>
        private static string FormValue(string value)
        {
            return string.IsNullOrEmpty(value) ? value : Uri.EscapeDataString(value);
        }

        #region Received Order Data

        /// <summary>
        /// A completed reply is parsed, and parsing raises OnParsed. An incomplete reply and a
        /// parse failure each show a failure message, told apart only by two dots versus one. A
        /// parse failure is also logged as E1-001 together with the raw reply.
        /// </summary>
        private void OrderDataAPI_OnReceivedData(object sender, WebApiData.ReceiveMessageEventArgs e)
        {
            try
            {
                if (e.Completed)
                {
                    orderMessage.ParseMessage(e.Data);
                }
                else
                {
                    AppControlBox.WindowMessageWindow.AddActivityMessage("Failed to execute order [System Error..]", AppConstants.RMMessageB, AppConstants.RMMessageF, true, true);
                }
            }
            catch (Exception ex)
            {
                AppControlBox.WindowMessageWindow.AddActivityMessage("Failed to execute order [System Error.]", AppConstants.RMMessageB, AppConstants.RMMessageF, true, true);
                AppControlBox.LogError("E1-001", ex.ToString() + Environment.NewLine + "ReceivedText:" + e.Data);
            }
        }

        /// <summary>
        /// A failed reply shows the server's message. A successful one sends the reply's own key
        /// on the order socket, and that includes stop-loss orders sent through the API.
        /// </summary>
        private void OrderMessage_ParsedOrderMsg(object sender, DranevexOrderMessage.OrderMsgEventArgs e)
        {
            try
            {
                if (!e.ParsedData.success)
                {
                    AppControlBox.WindowMessageWindow.AddActivityMessage(e.ParsedData.msg, AppConstants.RMMessageB, AppConstants.RMMessageF, true, true);
                    return;
                }

                AppControlBox.OrderSocketConnection.SendOrderKeyValue(e.ParsedData.ordKey);
            }
            catch (Exception er)
            {
                // Errors from showing the message or from sending the key are logged as E1-002 and
                // go no further.
                AppControlBox.WindowMessageWindow.AddActivityMessage("Failed to send New Order [System Error]", AppConstants.RMMessageB, AppConstants.RMMessageF, true, true);
                AppControlBox.LogError("E1-002", er.ToString());
            }
        }

        #endregion
    }
}
