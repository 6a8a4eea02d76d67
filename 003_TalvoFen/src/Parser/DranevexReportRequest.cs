/*
 * Deserializes JSON message text into a ReportRequest and publishes it through OnParsed. Handlers
 * receive the object only through the ParsedData property of the event arguments.
 */
using System;
using Newtonsoft.Json;
using TalvoFen.Classes;

namespace TalvoFen.Parser
{
    public class DranevexReportRequest
    {
        //Events
        public delegate void ReportRequestEventHandler(object sender, ReportRequestEventArgs e);
        public event ReportRequestEventHandler OnParsed;

        #region Methods
        /// <summary>
        /// Handles the Message
        /// </summary>
        /// <param name="text">The message text.</param>
        public void ParseMessage(string text)
        {
            var settings = new JsonSerializerSettings();
            settings.DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate;
            // These are the same settings the other parsers use: missing members are filled from
            // DefaultValueAttribute and JSON nulls are skipped.
            settings.NullValueHandling = NullValueHandling.Ignore;
            UpdateData(JsonConvert.DeserializeObject<ReportRequest>(text, settings));
        }

        private void UpdateData(ReportRequest reportRequest)
        {
            ReportRequestEventArgs args = 
                new ReportRequestEventArgs(reportRequest);
            // This is invoked without a null check, so calling ParseMessage with no handler
            // attached throws NullReferenceException.
            this.OnParsed(this, args);
        }
        #endregion

        /// <summary>
        /// Event Argument Class.
        /// </summary>
        public class ReportRequestEventArgs : EventArgs
        {
            public ReportRequestEventArgs(ReportRequest reportRequest)
            {
                this.ParsedData = reportRequest;
            }

            /// <summary>
            /// Only the constructor sets this, so handlers cannot replace the delivered object.
            /// </summary>
            public ReportRequest ParsedData { get; private set; }
       }
    }
}
