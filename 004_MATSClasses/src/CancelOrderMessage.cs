/*
 * Sends a cancel-order request by one of two paths, chosen by AppControlBox.ApplicationOrderMode.
 * In socket mode the fields go as a quoted "key":"value" list to a socket connection. In API mode
 * they go as a POST form body through WebApiData. Each send first replaces orderHashKey with a
 * fresh key, and that same key goes both in the body and to the transport. API replies reach
 * OrderDataAPI_OnReceivedData, which hands them to the DranevexOrderMessage parser; its OnParsed
 * event reaches OrderMessage_ParsedOrderMsg, which shows the failure text or forwards the reply's
 * ordKey. SendSLOOrder matches SendOrder except that its socket path uses
 * OrderSLOSocketConnection.
 */
using System;
using System.Text;

namespace MATS.Classes
{
	public class CancelOrderMessage
	{
        /// <summary>
        /// Parser for API reply text; its OnParsed event is the only route from a reply to
        /// OrderMessage_ParsedOrderMsg.
        /// </summary>
        private TalvoFen.Parser.DranevexOrderMessage cancelOrderMessage = null;
        /// <summary>
        /// Web client for API mode; its replies arrive through OnReceivedData instead of as a
        /// return value.
        /// </summary>
        private WebApiData cancelOrderDataAPI = null;
        /// <summary>
        /// The key of the latest send; a reply confirms the key it carries itself (ordKey).
        /// </summary>
        private string orderHashKey = string.Empty;

		public CancelOrderMessage()
		{
			cancelOrderDataAPI = new WebApiData();
            // Detaching before attaching keeps the handler from being registered twice; on this
            // freshly created object the removal does nothing.
            cancelOrderDataAPI.OnReceivedData -= new WebApiData.ReceiveMessageEventHandler(OrderDataAPI_OnReceivedData);
            cancelOrderDataAPI.OnReceivedData += new WebApiData.ReceiveMessageEventHandler(OrderDataAPI_OnReceivedData);

            cancelOrderMessage = new TalvoFen.Parser.DranevexOrderMessage();
            // Same remove-then-add pattern, so each parsed reply is handled once per instance.
            cancelOrderMessage.OnParsed -= new TalvoFen.Parser.DranevexOrderMessage.OrderMsgEventHandler(OrderMessage_ParsedOrderMsg);
            cancelOrderMessage.OnParsed += new TalvoFen.Parser.DranevexOrderMessage.OrderMsgEventHandler(OrderMessage_ParsedOrderMsg);
        }

        public void SendOrder(CancelOrderInfo cancelOrderInfo)
        {
            // The key is replaced before the mode is checked, so even an undefined mode overwrites
            // the previous key.
            orderHashKey = AppControlBox.ComputeOrderHashKey();

            if (AppControlBox.ApplicationOrderMode == OrderMode.SOCKET)
            {
                SendOrderOnSocket(cancelOrderInfo);
            }
            else if (AppControlBox.ApplicationOrderMode == OrderMode.API)
            {
                // On China-based systems the body also carries field 448 with the client code;
                // otherwise the two bodies are the same.
                if (AppControlBox.IsChinaBasedSystem)
                {
                    // The array is the URL, the method "POST", "0", and then the form fragments.
                    // The first fragment has no leading '&', so joined they form "37=...&41=...".
                    // The utc value is whole seconds since 1970-01-01 UTC, truncated by the int
                    // cast; 90.9 seconds after that instant gives "90".
                    cancelOrderDataAPI.GetWebResponse(
                        new string[] { AppControlBox.URLCancelOrder, "POST", "0"
                                        , "37=" + cancelOrderInfo.OrderId
                                        , "&41=" + cancelOrderInfo.RefOrderId
                                        , "&54=" + cancelOrderInfo.Side
                                        , "&55=" + cancelOrderInfo.SymbolCode
                                        , "&143=" + cancelOrderInfo.MarketCode
                                        , "&448=" + cancelOrderInfo.ClientCode
                                        , "&pin=" + cancelOrderInfo.PinCode
                                        , "&ordHash=" + orderHashKey
                                        , "&utc=" + ((int)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds).ToString()
                                      }
                                    , 1
                                    , orderHashKey
                                    );
                }
                else
                {
                    cancelOrderDataAPI.GetWebResponse(
                        new string[] { AppControlBox.URLCancelOrder, "POST", "0"
                                        , "37=" + cancelOrderInfo.OrderId
                                        , "&41=" + cancelOrderInfo.RefOrderId
                                        , "&54=" + cancelOrderInfo.Side
                                        , "&55=" + cancelOrderInfo.SymbolCode
                                        , "&143=" + cancelOrderInfo.MarketCode
                                        , "&pin=" + cancelOrderInfo.PinCode
                                        , "&ordHash=" + orderHashKey
                                        , "&utc=" + ((int)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds).ToString()
                                      }
                                    , 1
                                    , orderHashKey
                                    );
                }
            }
            else
            {
                // For a mode that is neither SOCKET nor API, nothing is sent and only this message
                // is shown.
                AppControlBox.WindowMessageWindow.AddActivityMessage("Order Mode is undefined."
                                    , AppConstants.RMMessageB
                                    , AppConstants.RMMessageF
                                    , true, true);
            }

        }

        public void SendSLOOrder(CancelOrderInfo cancelOrderInfo)
        {
            orderHashKey = AppControlBox.ComputeOrderHashKey();

            // In socket mode no reply comes back through cancelOrderDataAPI, so
            // OrderMessage_ParsedOrderMsg runs only for API-mode sends.
            if (AppControlBox.ApplicationOrderMode == OrderMode.SOCKET)
            {
                // Each field is written as "key":"value" followed by a comma. No enclosing braces
                // are added here. An OrderId of "123" gives "37":"123",.
                StringBuilder sbStock = new StringBuilder();
                sbStock.Append("\"37\":\"" + cancelOrderInfo.OrderId + "\",");
                sbStock.Append("\"41\":\"" + cancelOrderInfo.RefOrderId + "\",");
                sbStock.Append("\"54\":\"" + cancelOrderInfo.Side + "\",");
                sbStock.Append("\"55\":\"" + cancelOrderInfo.SymbolCode + "\",");
                sbStock.Append("\"143\":\"" + cancelOrderInfo.MarketCode + "\",");

                // Field 448 is inserted between 143 and pin only on China-based systems, which
                // keeps the remaining field order fixed.
                if (AppControlBox.IsChinaBasedSystem)
                {
                    sbStock.Append("\"448\":\"" + cancelOrderInfo.ClientCode + "\",");
                }

                sbStock.Append("\"pin\":\"" + cancelOrderInfo.PinCode + "\",");
                sbStock.Append("\"ordHash\":\"" + orderHashKey + "\",");
                // The last field has no trailing comma, so the string ends with "utc":"<seconds>".
                sbStock.Append("\"utc\":\"" + ((int)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds).ToString() + "\"");

                // This is the one line that sets the SLO path apart: the same body and command
                // name go to OrderSLOSocketConnection instead of OrderSocketConnection.
                AppControlBox.OrderSLOSocketConnection.SendOrderOnSocket(orderHashKey, "cancelOrder", sbStock.ToString());
            }
            else if (AppControlBox.ApplicationOrderMode == OrderMode.API)
            {
                if (AppControlBox.IsChinaBasedSystem)
                {
                    cancelOrderDataAPI.GetWebResponse(
                        new string[] { AppControlBox.URLCancelOrder, "POST", "0"
                                        , "37=" + cancelOrderInfo.OrderId
                                        , "&41=" + cancelOrderInfo.RefOrderId
                                        , "&54=" + cancelOrderInfo.Side
                                        , "&55=" + cancelOrderInfo.SymbolCode
                                        , "&143=" + cancelOrderInfo.MarketCode
                                        , "&448=" + cancelOrderInfo.ClientCode
                                        , "&pin=" + cancelOrderInfo.PinCode
                                        , "&ordHash=" + orderHashKey
                                        , "&utc=" + ((int)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds).ToString()
                                      }
                                    , 1
                                    , orderHashKey
                                    );
                }
                else
                {
                    cancelOrderDataAPI.GetWebResponse(
                        new string[] { AppControlBox.URLCancelOrder, "POST", "0"
                                        , "37=" + cancelOrderInfo.OrderId
                                        , "&41=" + cancelOrderInfo.RefOrderId
                                        , "&54=" + cancelOrderInfo.Side
                                        , "&55=" + cancelOrderInfo.SymbolCode
                                        , "&143=" + cancelOrderInfo.MarketCode
                                        , "&pin=" + cancelOrderInfo.PinCode
                                        , "&ordHash=" + orderHashKey
                                        , "&utc=" + ((int)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds).ToString()
                                      }
                                    , 1
                                    , orderHashKey
                                    );
                }
            }
            else
            {
                AppControlBox.WindowMessageWindow.AddActivityMessage("Order Mode is undefined."
                                    , AppConstants.RMMessageB
                                    , AppConstants.RMMessageF
                                    , true, true);
            }
        }

        #region PROCEDURES

        /// <summary>
        /// Relies on orderHashKey having already been set by SendOrder. The body is identical to
        /// the socket body in SendSLOOrder.
        /// </summary>
        private void SendOrderOnSocket(CancelOrderInfo cancelOrderInfo)
        {
            StringBuilder sbStock = new StringBuilder();
            sbStock.Append("\"37\":\"" + cancelOrderInfo.OrderId + "\",");
            sbStock.Append("\"41\":\"" + cancelOrderInfo.RefOrderId + "\",");
            sbStock.Append("\"54\":\"" + cancelOrderInfo.Side + "\",");
            sbStock.Append("\"55\":\"" + cancelOrderInfo.SymbolCode + "\",");
            sbStock.Append("\"143\":\"" + cancelOrderInfo.MarketCode + "\",");
           
                if (AppControlBox.IsChinaBasedSystem)
                {
                    sbStock.Append("\"448\":\"" + cancelOrderInfo.ClientCode + "\",");
                }
           
            sbStock.Append("\"pin\":\"" + cancelOrderInfo.PinCode + "\",");
            sbStock.Append("\"ordHash\":\"" + orderHashKey + "\",");
            sbStock.Append("\"utc\":\"" + ((int)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds).ToString() + "\"");

            // The key is passed separately from the body as well as inside it, under the command
            // name "cancelOrder".
            AppControlBox.OrderSocketConnection.SendOrderOnSocket(orderHashKey, "cancelOrder", sbStock.ToString());
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// An incomplete reply only shows a message. An exception while parsing shows a message and
        /// logs E1-001 together with the received text.
        /// </summary>
        private void OrderDataAPI_OnReceivedData(object sender, WebApiData.ReceiveMessageEventArgs e)
        {
            try
            {
                if (e.Completed)
                {
                    cancelOrderMessage.ParseMessage(e.Data);
                }
                else
                {
                    // The two dots here, against one dot in the catch below, tell an incomplete
                    // reply apart from a parsing exception in the visible message.
                    AppControlBox.WindowMessageWindow.AddActivityMessage("Failed to execute Cancel Order [System Error..]"
                                    , AppConstants.RMMessageB
                                    , AppConstants.RMMessageF
                                    , true, true);
                }
            }
            catch (Exception ex)
            {
                AppControlBox.WindowMessageWindow.AddActivityMessage("Failed to execute Cancel Order [System Error.]"
                                    , AppConstants.RMMessageB
                                    , AppConstants.RMMessageF
                                    , true, true);

                AppControlBox.LogError("E1-001", ex.ToString() + Environment.NewLine + "ReceivedText:" + e.Data);
            }
        }

        /// <summary>
        /// A reply with success false shows the reply's own msg text to the user. Any exception in
        /// either branch is reported as E1-002.
        /// </summary>
        private void OrderMessage_ParsedOrderMsg(object sender, TalvoFen.Parser.DranevexOrderMessage.OrderMsgEventArgs e)
        {
            try
            {
                if (!e.ParsedData.success)
                {
                    AppControlBox.WindowMessageWindow.AddActivityMessage(e.ParsedData.msg
                                        , AppConstants.RMMessageB
                                        , AppConstants.RMMessageF
                                        , true, true);
                }
                else
                {
                    // On success the reply's own key goes through OrderSocketConnection, whichever
                    // path or connection sent the request.
                    AppControlBox.OrderSocketConnection.SendOrderKeyValue(e.ParsedData.ordKey);
                }
            }
            catch (Exception ex)
            {
                AppControlBox.WindowMessageWindow.AddActivityMessage("Failed to send Cancel Order [System Error]"
                                    , AppConstants.RMMessageB
                                    , AppConstants.RMMessageF
                                    , true, true);

                AppControlBox.LogError("E1-002", ex.ToString());
            }
        }

        #endregion
    }
}
