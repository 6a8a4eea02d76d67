/*
 * Parses auto-cancel-order JSON into Classes.AutoCancelOrders and publishes it via OnParsed.
 * UpdateData wraps the object in AutoCancelOrdersEventArgs and invokes the subscribers on the
 * caller's thread before ParseMessage completes.
 */
using Newtonsoft.Json;
using System;

namespace TalvoFen.Parser
{
    public class DranevexAutoCancelOrders
    {
        #region Public Events
        public event AutoCancelOrdersEventHandler OnParsed;

        public class AutoCancelOrdersEventArgs : EventArgs
        {
            public Classes.AutoCancelOrders ParsedData { get; private set; }

            public AutoCancelOrdersEventArgs(Classes.AutoCancelOrders autoCancelOrders)
            {
                ParsedData = autoCancelOrders;
            }
        }

        public delegate void AutoCancelOrdersEventHandler(object sender, AutoCancelOrdersEventArgs e);
        #endregion

        #region Public Function
        public void ParseMessage(string text)
        {
            // Default settings: a JSON null sets a member to null, and invalid JSON throws before
            // UpdateData runs.
            UpdateData(JsonConvert.DeserializeObject<Classes.AutoCancelOrders>(text));
        }
        #endregion

        #region Private Function
        private void UpdateData(Classes.AutoCancelOrders autoCancelOrders)
        {
            AutoCancelOrdersEventArgs e = new AutoCancelOrdersEventArgs(autoCancelOrders);
            // Throws NullReferenceException when OnParsed has no subscribers.
            OnParsed(this, e);
        }
        #endregion
    }
}
