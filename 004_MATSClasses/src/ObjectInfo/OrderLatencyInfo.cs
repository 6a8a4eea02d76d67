using System;
using System.Timers;

namespace MATS.Classes.ObjectInfo
{
    /// <summary>
    /// Use for calculating latency of an order
    /// </summary>
    public class OrderLatencyInfo
    {
        private Timer orderLatencyTimer = null;
        private int counter = 0;
        public string OrderType;
        public string OrderParameters;

        /// <summary>
        /// Resets the counter and builds a new timer, so calling again restarts the sequence.
        /// </summary>
        public void StartTimer()
        {
            counter = 0;
            orderLatencyTimer = new Timer();
            // Fires every 1.5 seconds until stopped.
            orderLatencyTimer.Interval = 1500;
            orderLatencyTimer.AutoReset = true;
            orderLatencyTimer.Elapsed += (s, a) =>
            {
                try
                {
                    // Counter values 0 to 5 send, so six messages go out about 9 seconds apart,
                    // then the next tick shuts the timer down.
                    if (counter < 6) AppControlBox.OrderSocketConnection.SendOrderOnSocket(string.Empty, OrderType, OrderParameters);
                    else
                    {
                        orderLatencyTimer.Enabled = false;
                        orderLatencyTimer.Dispose();
                    }
                    counter++;
                }
                catch (Exception ex)
                {
                    // Errors are logged and not rethrown, so the timer keeps running.
                    AppControlBox.LogError("OrderLatencyInfo-StartTimer", Convert.ToString(ex));
                }
            };
            orderLatencyTimer.Enabled = true;
        }

        /// <summary>
        /// Requires StartTimer to have run first; the timer is null before then.
        /// </summary>
        public void StopTimer()
        {
            orderLatencyTimer.Enabled = false;
            orderLatencyTimer.Dispose();
        }
    }
}
