/*
 * Holds login, client-code and price-limit data, sends trade rectification orders, and resends an
 * order on a timer. SendOrder takes a fresh hash key from AppControlBox. In socket mode it writes
 * the order's fields as quoted key/value pairs and hands them, keyed by that hash, to the order
 * socket connection. Other modes only log a message. OrderLatencyInfo needs OrderType and
 * OrderParameters set before StartTimer, which then sends them every 1.5 seconds until six sends,
 * then stops itself.
 */
using MATS.Properties;
using System;
using System.Windows.Forms;
using System.Threading;
using System.Timers;
using System.Text;

namespace MATS.Classes.ObjectInfo
{
    public class LoginInfo
    {
        public string APISecretKey;
        public string ApplicationPlatform;
        public string MACAddress;
        public string Password;
        public string SerialNumber;
        public string UserName;
    }

    public class ClientCodeInfo
    {
        public TextBox CallerTextBox;
        public char WithAll;
    }

    public class CustomNumericUpDownInfo
    {
        public double LowerLockPrice;
        public double UpperCapPrice;
        public Object StatusText;
        public TextBox SymbolCode;
        public bool IsSymbolValid;
    }

    public class TradeRectificationNewOrderInfo
    {
        public string Price;
        public string Quantity;
        public string Side;
        public string SymbolCode;
        public string ClientCode;
        public string SecondaryExecID;
        public string TradeType;
        public string PinCode;
    }

    public class TradeRectificationNewOrderMessage
    {
        /// <summary>
        /// Replaced on every SendOrder call and read by SendOrderOnSocket instead of being passed
        /// in, so the socket path always uses the key SendOrder just computed.
        /// </summary>
        private string orderHashKey = string.Empty;

        public TradeRectificationNewOrderMessage() { }

        public void SendOrder(TradeRectificationNewOrderInfo orderInfo)
        {
            // Computed before the mode is checked, so the key changes even when the order is not
            // sent.
            this.orderHashKey = AppControlBox.ComputeOrderHashKey();

            // Only SOCKET mode sends anything. API mode and any other value just post a message to
            // the activity window.
            if (AppControlBox.ApplicationOrderMode == OrderMode.SOCKET) {
                this.SendOrderOnSocket(orderInfo);
            } else if (AppControlBox.ApplicationOrderMode == OrderMode.API) {
                AppControlBox.WindowMessageWindow.AddActivityMessage("TRM Order not allowed via API.", AppConstants.RMMessageB, AppConstants.RMMessageF, true, true);
            } else {
                AppControlBox.WindowMessageWindow.AddActivityMessage("Order Mode is undefined.", AppConstants.RMMessageB, AppConstants.RMMessageF, true, true);
            }
        }

        private void SendOrderOnSocket(TradeRectificationNewOrderInfo orderInfo)
        {
            // Builds comma-separated "key":"value" pairs with no outer braces. Every value, even
            // price and volume, is a quoted string, and a null field is written as an empty
            // string.
            StringBuilder orderMessage = new StringBuilder();

            orderMessage.Append("\"price\":\"" + orderInfo.Price + "\",");
            orderMessage.Append("\"vol\":\"" + orderInfo.Quantity + "\",");
            orderMessage.Append("\"ordSide\":\"" + orderInfo.Side + "\",");
            orderMessage.Append("\"symbol\":\"" + orderInfo.SymbolCode + "\",");
            orderMessage.Append("\"clientCode\":\"" + orderInfo.ClientCode + "\",");
            orderMessage.Append("\"secExcId\":\"" + orderInfo.SecondaryExecID + "\",");
            orderMessage.Append("\"tradeType\":\"" + orderInfo.TradeType + "\",");
            orderMessage.Append("\"pin\":\"" + orderInfo.PinCode + "\",");
            orderMessage.Append("\"ordHash\":\"" + orderHashKey + "\",");
            // Whole seconds since the Unix epoch, cut down to an int. For example, 90.7 seconds
            // past 1970-01-01 UTC gives "90".
            orderMessage.Append("\"utc\":\"" + ((int)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds).ToString() + "\"");
            
            // Passes the hash key and the command name "pushTrmOrder" along with the body.
            AppControlBox.OrderSocketConnection.SendOrderOnSocket(orderHashKey, "pushTrmOrder", orderMessage.ToString());
        }
    }

    public class OrderLatencyInfo
    {
        /// <summary>
        /// Counts timer ticks since StartTimer and decides when resending stops.
        /// </summary>
        int counter;
        public string OrderType;
        public string OrderParameters;
        /// <summary>
        /// Null until StartTimer runs, so StopTimer must not be called before StartTimer.
        /// </summary>
        System.Timers.Timer orderLatencyTimer = null;

        public void StartTimer()
        {
            this.counter = 0;
            this.orderLatencyTimer = new System.Timers.Timer();
            // Fires every 1500 ms and repeats. The handler runs on a thread-pool thread, not the
            // UI thread.
            this.orderLatencyTimer.Interval = 1500;
            this.orderLatencyTimer.AutoReset = true;
            this.orderLatencyTimer.Elapsed += (s, a) => {
                try {
                    // Trace: ticks one to six see counter 0 to 5 and send, and tick seven sees 6,
                    // then disables and disposes the timer. That makes six sends over about nine
                    // seconds.
                    if (this.counter >= 6) {
                        this.orderLatencyTimer.Enabled = false;
                        this.orderLatencyTimer.Dispose();
                    }
                    else {
                        // Parameters that contain "pushOrder" go to the main order socket, and
                        // anything else goes to the SLO connection. Both are sent with an empty
                        // hash key.
                        if (this.OrderParameters.Contains("pushOrder")) {
                            AppControlBox.OrderSocketConnection.SendOrderOnSocket(string.Empty, this.OrderType, this.OrderParameters);
                        }
                        else {
                            AppControlBox.OrderSLOSocketConnection.SendOrderOnSocket(string.Empty, this.OrderType, this.OrderParameters);
                        }
                    }
                    this.counter++;
                } catch (Exception ex) {
                    // A failing tick is logged under this tag and the timer keeps running.
                    AppControlBox.LogError("OrderLatencyInfo-StartTimer", ex.ToString());
                }
            };
            this.orderLatencyTimer.Enabled = true;
        }

        /// <summary>
        /// Disposing a timer that the handler already disposed is allowed, because Dispose may be
        /// called more than once.
        /// </summary>
        public void StopTimer()
        {
            this.orderLatencyTimer.Enabled = false;
            this.orderLatencyTimer.Dispose();
        }
    }

    public class CapLock
    {
        public double uval;
        public double lval;
    }

}
