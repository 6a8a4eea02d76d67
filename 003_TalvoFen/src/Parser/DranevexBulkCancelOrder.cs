/*
 * Parses bulk-cancel JSON into Classes.BulkCancelOrder and publishes it via OnParsed. ParseMessage
 * deserializes with default settings, and UpdateData wraps the result in BulkCancelOrderEventArgs
 * and raises the event synchronously.
 */
using Newtonsoft.Json;
using System;

namespace TalvoFen.Parser
{
    public class DranevexBulkCancelOrder
    {
        #region Public Events
        public event BulkCancelOrderEventHandler OnParsed;

        public class BulkCancelOrderEventArgs : EventArgs
        {
            public Classes.BulkCancelOrder ParsedData { get; private set; }

            public BulkCancelOrderEventArgs(Classes.BulkCancelOrder bulkCancelOrderData)
            {
                ParsedData = bulkCancelOrderData;
            }
        }

        public delegate void BulkCancelOrderEventHandler(object sender, BulkCancelOrderEventArgs e);
        #endregion

        #region Public Function
        public void ParseMessage(string text)
        {
            // Malformed JSON throws before any event is raised; JSON nulls set members to null.
            UpdateData(JsonConvert.DeserializeObject<Classes.BulkCancelOrder>(text));
        }
        #endregion

        #region Private Function
        private void UpdateData(Classes.BulkCancelOrder bulkCancelOrderData)
        {
            BulkCancelOrderEventArgs e = new BulkCancelOrderEventArgs(bulkCancelOrderData);
            // Requires an OnParsed subscriber, since the event is invoked without a null check.
            OnParsed(this, e);

        } 
        #endregion
    }
}
