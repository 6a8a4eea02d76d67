/*
 * Sends a change-order request for an existing order, either over OrderSocketConnection or as a
 * POST through WebApiData, depending on AppControlBox.ApplicationOrderMode. Every send generates a
 * new orderHashKey, which goes both in the body and to the transport. API replies go from
 * ChangeOrderAPI_OnReceivedData into the DranevexOrderMessage parser. Its OnParsed event reaches
 * ChangeOrderMessage_ParsedOrderMsg, which shows the failure text or forwards the reply's ordKey.
 * Socket sends produce no reply through this class.
 */
using System;
using System.Text;

namespace MATS.Classes
{
    public class ChangeOrderMessage
    {
        private TalvoFen.Parser.DranevexOrderMessage changeOrderMessage = null;
        private WebApiData changeOrderAPI = null;
        private string orderHashKey = string.Empty;

        /// <summary>
        /// Handlers are added without being removed first; a failure during setup is only logged,
        /// which can leave changeOrderAPI or changeOrderMessage null for later calls.
        /// </summary>
        public ChangeOrderMessage()
        {
            try
            {
                changeOrderAPI = new WebApiData();
                changeOrderAPI.OnReceivedData += new WebApiData.ReceiveMessageEventHandler(ChangeOrderAPI_OnReceivedData);

                changeOrderMessage = new TalvoFen.Parser.DranevexOrderMessage();
                changeOrderMessage.OnParsed += new TalvoFen.Parser.DranevexOrderMessage.OrderMsgEventHandler(ChangeOrderMessage_ParsedOrderMsg);
            }
            catch (Exception ex)
            {
                AppControlBox.LogError("ChangeOrderMessage", ex.ToString());
            }
        }

        public void SendOrder(ChangeOrderInfo changeOrderInfo)
        {
            // A new key for each request; the confirmation after a successful reply carries the
            // key that the reply names.
            orderHashKey = AppControlBox.ComputeOrderHashKey();

            // Unlike cancellation, there is no China-based variant: both paths send the same
            // fields.
            if (AppControlBox.ApplicationOrderMode == OrderMode.SOCKET)
            {
                SendOrderOnSocket(changeOrderInfo);
            }
            else if (AppControlBox.ApplicationOrderMode == OrderMode.API)
            {
                // The first three items are the URL, "POST" and "0". The fragments after them join
                // into a form body starting "account=...&orderId=...". The utc value is whole
                // seconds since 1970-01-01 UTC, truncated toward zero.
                changeOrderAPI.GetWebResponse(
                        new string[] { AppControlBox.URLChangeOrder, "POST", "0"
                                        , "account=" + changeOrderInfo.ClientCode
                                        , "&orderId=" + changeOrderInfo.RefOrderId
                                        , "&newPrice=" + changeOrderInfo.NewPrice
                                        , "&newVol=" + changeOrderInfo.NewQuantity
                                        , "&pin=" + changeOrderInfo.PinCode
                                        , "&ordHash=" + orderHashKey
                                        , "&utc=" + ((int)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds).ToString()
                                      }
                                    , 1
                                    , orderHashKey
                    );
            }
            else
            {
                // Any mode other than SOCKET or API sends nothing and leaves only this message.
                AppControlBox.WindowMessageWindow.AddActivityMessage("Order Mode is undefined."
                                    , AppConstants.RMMessageB
                                    , AppConstants.RMMessageF
                                    , true, true);
            }
        }

        #region PROCEDURES

        /// <summary>
        /// Uses the orderHashKey that SendOrder just set. Each field is written as "key":"value",;
        /// the last field, utc, has no trailing comma and there are no braces.
        /// </summary>
        private void SendOrderOnSocket(ChangeOrderInfo changeOrderInfo)
        {
            StringBuilder sbStock = new StringBuilder();
            sbStock.Append("\"account\":\"" + changeOrderInfo.ClientCode + "\",");
            sbStock.Append("\"orderId\":\"" + changeOrderInfo.RefOrderId + "\",");
            sbStock.Append("\"newPrice\":\"" + changeOrderInfo.NewPrice + "\",");
            sbStock.Append("\"newVol\":\"" + changeOrderInfo.NewQuantity + "\",");
            sbStock.Append("\"pin\":\"" + changeOrderInfo.PinCode + "\",");
            sbStock.Append("\"ordHash\":\"" + orderHashKey + "\",");
            sbStock.Append("\"utc\":\"" + ((int)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds).ToString() + "\"");

            // Sent under the command name "changeOrder", with the key passed both as an argument
            // and inside the body.
            AppControlBox.OrderSocketConnection.SendOrderOnSocket(orderHashKey, "changeOrder", sbStock.ToString());
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// An incomplete reply shows "SYSTEM ERROR". A parsing exception shows "SYSTEM [E]RROR" and
        /// logs E1-001 with the received text, so the brackets mark which branch failed.
        /// </summary>
        private void ChangeOrderAPI_OnReceivedData(object sender, WebApiData.ReceiveMessageEventArgs e)
        {
            try
            {
                if (e.Completed)
                {
                    changeOrderMessage.ParseMessage(e.Data);
                }
                else
                {
                    AppControlBox.WindowMessageWindow.AddActivityMessage("FAILED TO CHANGE ORDER - SYSTEM ERROR"
                                    , AppConstants.RMMessageB
                                    , AppConstants.RMMessageF
                                    , true, true);
                }
            }
            catch (Exception ex)
            {
                AppControlBox.WindowMessageWindow.AddActivityMessage("FAILED TO CHANGE ORDER - SYSTEM [E]RROR"
                                    , AppConstants.RMMessageB
                                    , AppConstants.RMMessageF
                                    , true, true);

                AppControlBox.LogError("E1-001", ex.ToString() + Environment.NewLine + "ReceivedText:" + e.Data);
            }
        }

        /// <summary>
        /// A reply with success false shows the reply's msg. Exceptions in either branch show a
        /// message and log E1-002.
        /// </summary>
        private void ChangeOrderMessage_ParsedOrderMsg(object sender, TalvoFen.Parser.DranevexOrderMessage.OrderMsgEventArgs e)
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
                    // On success the reply's key is always sent through OrderSocketConnection, even
                    // when the request went through the API.
                    AppControlBox.OrderSocketConnection.SendOrderKeyValue(e.ParsedData.ordKey);
                }
            }
            catch (Exception ex)
            {
                AppControlBox.WindowMessageWindow.AddActivityMessage("FAILED TO SEND CHANGE ORDER - SYSTEM ERROR"
                                    , AppConstants.RMMessageB
                                    , AppConstants.RMMessageF
                                    , true, true);

                AppControlBox.LogError("E1-002", ex.ToString());
            }
        }

        #endregion
    }
}
