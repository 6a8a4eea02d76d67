/*
 * Turns consolidated-summary JSON into Classes.ConsolidatedSummary and hands it to OnParsed
 * subscribers. ParseMessage builds fresh lenient settings and deserializes, and UpdateData wraps
 * the object in ConsolidatedSummaryDataEventArgs and calls the handlers synchronously, inside
 * ParseMessage.
 */
using Newtonsoft.Json;
using System;

namespace TalvoFen.Parser
{
    public class DranevexConsolidatedSummary
    {
        #region Public Events
        public event ConsolidatedSummaryEventHandler OnParsed;

        public class ConsolidatedSummaryDataEventArgs : EventArgs
        {
            public Classes.ConsolidatedSummary ParsedData { get; private set; }

            public ConsolidatedSummaryDataEventArgs(Classes.ConsolidatedSummary consolidatedSummary)
            {
                ParsedData = consolidatedSummary;
            }
        }

        public delegate void ConsolidatedSummaryEventHandler(object sender, ConsolidatedSummaryDataEventArgs e);
        #endregion

        public void ParseMessage(string text)
        {
            JsonSerializerSettings serializerSettings = new JsonSerializerSettings();
            // Members missing from the JSON receive their DefaultValue attribute value while
            // reading.
            serializerSettings.DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate;
            // Null-valued JSON properties are skipped, leaving the member's initialized value in
            // place.
            serializerSettings.NullValueHandling = NullValueHandling.Ignore;

            // Invalid JSON throws here, and no event is raised for it.
            UpdateData(JsonConvert.DeserializeObject<Classes.ConsolidatedSummary>(text, serializerSettings));
        }


        #region Private Function
        private void UpdateData(Classes.ConsolidatedSummary consolidatedSummary)
        {
            ConsolidatedSummaryDataEventArgs e = new ConsolidatedSummaryDataEventArgs(consolidatedSummary);
            // Throws NullReferenceException if no handler is attached to OnParsed.
            OnParsed(this, e);
        }
        #endregion
    }
}
