/*
 * Turns JSON message text into an NDMOutstandingOrder and passes it to subscribers. ParseMessage
 * deserializes the text, and UpdateData wraps the result in event arguments and raises OnParsed on
 * the calling thread. A handler must be attached before ParseMessage is called, because the event
 * is invoked without a null check.
 */
using System;
using Newtonsoft.Json;
using TalvoFen.Classes;

namespace TalvoFen.Parser
{
    public class DranevexNDMOutstandingOrder
    {
        //Events
        public delegate void NDMOutstandingOrderEventHandler(object sender, NDMOutstandingOrderEventArgs e);
        public event NDMOutstandingOrderEventHandler OnParsed;

        #region Methods
        /// <summary>
        /// Handles the Message
        /// </summary>
        /// <param name="text">The message text.</param>
        public void ParseMessage(string text)
        {
            var settings = new JsonSerializerSettings();
            // Members absent from the JSON receive their DefaultValueAttribute value, and explicit
            // JSON nulls leave members at their constructed values.
            settings.DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate;
            settings.NullValueHandling = NullValueHandling.Ignore;
            // Malformed JSON throws here, before UpdateData runs, so no event is raised.
            UpdateData(JsonConvert.DeserializeObject<NDMOutstandingOrder>(text, settings));
        }

        private void UpdateData(NDMOutstandingOrder ndmOutstandingOrder)
        {
            NDMOutstandingOrderEventArgs args = 
                new NDMOutstandingOrderEventArgs(ndmOutstandingOrder);
            this.OnParsed(this, args);
        }
        #endregion

        /// <summary>
        /// Event Argument Class.
        /// </summary>
        public class NDMOutstandingOrderEventArgs : EventArgs
        {
            public NDMOutstandingOrderEventArgs(NDMOutstandingOrder ndmOutstandingOrder)
            {
                this.ParsedData = ndmOutstandingOrder;
            }

            public NDMOutstandingOrder ParsedData { get; private set; }
       }
    }
}
