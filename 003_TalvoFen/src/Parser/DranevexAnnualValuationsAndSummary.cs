/*
 * Turns JSON into Classes.AnnualValuationsAndSummary and hands it to OnParsed subscribers.
 * ParseMessage deserializes with default Json.NET settings, then UpdateData wraps the object in
 * AnnualValuationsAndSummaryEventArgs and raises the event, so handlers complete before
 * ParseMessage returns.
 */
using Newtonsoft.Json;
using System;

namespace TalvoFen.Parser
{
    public class DranevexAnnualValuationsAndSummary
    {
        #region Public Events
        public event AnnualValuationsAndSummaryEventHandler OnParsed;

        public class AnnualValuationsAndSummaryEventArgs : EventArgs
        {
            public Classes.AnnualValuationsAndSummary ParsedData { get; private set; }

            public AnnualValuationsAndSummaryEventArgs(Classes.AnnualValuationsAndSummary annualValuationsAndSummary)
            {
                ParsedData = annualValuationsAndSummary;
            }
        }

        public delegate void AnnualValuationsAndSummaryEventHandler(object sender, AnnualValuationsAndSummaryEventArgs e);
        #endregion

        #region Public Function
        public void ParseMessage(string text)
        {
            // Malformed text throws here and no event is raised; the input null produces a null
            // object that is still passed on.
            UpdateData(JsonConvert.DeserializeObject<Classes.AnnualValuationsAndSummary>(text));

        }
        #endregion

        #region Private Function
        private void UpdateData(Classes.AnnualValuationsAndSummary annualValuationsAndSummary)
        {
            AnnualValuationsAndSummaryEventArgs e = new AnnualValuationsAndSummaryEventArgs(annualValuationsAndSummary);
            // A handler must be attached first, since OnParsed is invoked without a null check.
            OnParsed(this, e);

        }
        #endregion
    }
}
