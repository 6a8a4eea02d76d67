/*
 * Turns a raw order message string into an OrderFixResponse. SetOrderMessage splits d on '|' into
 * tag=value pieces and passes each one to SetFieldValues. SetFieldValues switches on the tag
 * number and stores the value, or parses it, into the matching response field. Tags 448 and 452
 * cooperate through the clientCode field: 448 stores a code, and a later 452 decides whether it
 * becomes the client or the trader code, so their order in the string matters.
 */
using System;
using System.Globalization;

namespace TalvoFen.Classes
{
    public class NewOrderSocketMessage
    {
        /// <summary>
        /// Holds tag 448's value until a following tag 452 assigns it. The field is never reset, so
        /// a 452 with no earlier 448 gets an empty string on first use, or the code left from a
        /// previous message on the same instance.
        /// </summary>
        string clientCode = string.Empty;
        public string t { get; set; }
        public string d { get; set; }
        public OrderFixResponse SetOrderMessage()
        {
            string[] fields = d.Split('|');
            OrderFixResponse orderFixResponse = new OrderFixResponse();
            string[] tagAndValue;
            // The last split piece is skipped. For "55=ABC|38=100|" the pieces are "55=ABC",
            // "38=100" and "", so only the first two are parsed; a message without a trailing '|'
            // loses its final pair.
            for (int i = 0; i < fields.Length - 1; i++)
            {
                // A piece without '=' makes the [1] read throw IndexOutOfRangeException, and for
                // "58=a=b" only "a" is passed on. Any exception aborts the whole message, so no
                // partly filled response is returned.
                tagAndValue = fields[i].Split('=');
                SetFieldValues(orderFixResponse, tagAndValue[0], tagAndValue[1]);
            }
            return orderFixResponse;
        }
        private void SetFieldValues(OrderFixResponse orderFixResponse, string tagNo, string tagValue)
        {
            // Unknown tags fall through to default and are ignored. Tags sharing a case (11/571,
            // 37/1003, and 102/103/373/751) write the same field, so the last one in the message
            // wins.
            switch (tagNo)
            {
                case "1":
                    orderFixResponse.CLIENT_CODE = tagValue;
                    break;
                case "11":
                case "571":
                    orderFixResponse.HOUSE_ORDER_ID = tagValue;
                    break;
                case "14":
                    // Stripping ".00" turns "100.00" into "100" and then 100. Any other fraction,
                    // such as "100.5", makes int.Parse throw FormatException.
                    orderFixResponse.OrderCumQty = int.Parse(tagValue.Replace(".00", ""));
                    break;
                case "17":
                    orderFixResponse.ticketNo = tagValue;
                    break;
                case "31":
                    // InvariantCulture keeps '.' as the decimal separator, so "12.5" parses as
                    // 12.5 whatever the machine's regional settings.
                    orderFixResponse.ORDER_LAST_PRICE = double.Parse(tagValue, CultureInfo.InvariantCulture);
                    break;
                case "32":
                    orderFixResponse.FILLED_QTY = int.Parse(tagValue.Replace(".00", ""));
                    break;
                case "37":
                case "1003":
                    orderFixResponse.EXCH_ORDER_ID = tagValue;
                    break;
                case "38":
                    orderFixResponse.ORDERED_QTY = int.Parse(tagValue.Replace(".00", ""));
                    break;
                case "39":
                    orderFixResponse.orderStatus = tagValue;
                    orderFixResponse.type = tagValue;
                    break;
                case "40":
                    orderFixResponse.ORDER_TYPE = tagValue;
                    break;
                case "41":
                    orderFixResponse.origHOrderId = tagValue;
                    break;
                case "44":
                    orderFixResponse.ORDER_PRICE = double.Parse(tagValue, CultureInfo.InvariantCulture);
                    break;
                case "54":
                    orderFixResponse.ORDER_SIDE = tagValue;
                    break;
                case "55":
                    orderFixResponse.SECURITY_SYMBOL = tagValue;
                    break;
                case "58":
                    orderFixResponse.msg = tagValue;
                    break;
                case "60":
                    orderFixResponse.ORDER_TIME = tagValue;
                    break;
                case "64":
                    // The value must be exactly eight digits in yyyyMMdd order, or ParseExact
                    // throws FormatException.
                    orderFixResponse.SettlementDate = DateTime.ParseExact(tagValue, "yyyyMMdd", CultureInfo.InvariantCulture);
                    break;
                case "75":
                    orderFixResponse.TradeDate = DateTime.ParseExact(tagValue, "yyyyMMdd", CultureInfo.InvariantCulture);
                    break;
                case "99":
                    orderFixResponse.ORDER_STOP_PRICE = double.Parse(tagValue, CultureInfo.InvariantCulture);
                    break;
                case "102":
                case "103":
                case "373":
                case "751":
                    orderFixResponse.ErrorCode = tagValue;
                    break;
                case "150":
                    orderFixResponse.EXEC_TYPE = tagValue;
                    break;
                case "151":
                    orderFixResponse.REMAINING_QTY = int.Parse(tagValue.Replace(".00", ""));
                    break;
                case "372":
                    orderFixResponse.RefMsgType = tagValue;
                    break;
                case "434":
                    // This overrides an EXEC_TYPE set by an earlier tag 150, and a later 150
                    // overrides it again. Values other than "1" and "2" leave EXEC_TYPE as it was.
                    if (tagValue.Equals("1")) // CANCEL REJECT
                    {
                        orderFixResponse.EXEC_TYPE = "CANORDREJ";
                    }
                    else if (tagValue.Equals("2")) // MODIFY REJECT
                    {
                        orderFixResponse.EXEC_TYPE = "CHGORDREJ";
                    }
                    break;
                case "448":
                    clientCode = tagValue;
                    break;
                case "452":
                    // Values other than "5" and "17" change neither field, and a tag 1 appearing
                    // afterwards replaces CLIENT_CODE again.
                    if (tagValue.Equals("5")) //Trading Client
                    {
                        orderFixResponse.CLIENT_CODE = clientCode;
                    }
                    else if (tagValue.Equals("17")) //Trader
                    {
                        orderFixResponse.TraderCode = clientCode;
                    }
                    break;
                case "1138":
                    orderFixResponse.DISCLOSED_VOLUME = int.Parse(tagValue.Replace(".00", ""));
                    break;
                case "1180":
                    orderFixResponse.MARKET_TYPE = tagValue;
                    break;
                case "9010":
                    orderFixResponse.HOUSE_TERMINAL_NO = tagValue;
                    break;
                case "487":
                    orderFixResponse.TrdRptTransType = tagValue;
                    break;
                case "856":
                    orderFixResponse.TrdRptType = tagValue;
                    break;
                case "939":
                    orderFixResponse.TrdRptStatus = tagValue;
                    break;
                case "8912":
                    orderFixResponse.TrdAckStatus = tagValue;
                    break;
                case "572":
                    orderFixResponse.TrdRptRefId = tagValue;
                    break;                
                default:
                    break;
            }
        }
    }
}
