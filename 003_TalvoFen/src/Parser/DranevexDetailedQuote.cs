/*
 * Deserializes a JSON detailed-quote message into DetailedQuote and passes it, wrapped in
 * DetailedQuoteEventArgs, to OnParsed subscribers synchronously, so handlers finish before
 * ParseMessage returns.
 */
using TalvoFen.Classes;
using Newtonsoft.Json;
using System;
namespace TalvoFen.Parser
{
    public class DranevexDetailedQuote
    {
        public delegate void DetailedQuoteEventHandler(object sender, DetailedQuoteEventArgs e);

        public event DetailedQuoteEventHandler OnParsed;

        public void ParseMessage(string text)
        {
            JsonSerializerSettings settings = new JsonSerializerSettings();
            // Missing members get their DefaultValue attribute value, and JSON nulls are skipped
            // instead of overwriting initialized values.
            settings.DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate;
            settings.NullValueHandling = NullValueHandling.Ignore;
            UpdateData(JsonConvert.DeserializeObject<DetailedQuote>(text, settings));
        }

        private void UpdateData(DetailedQuote detailedQuote)
        {
            DetailedQuoteEventArgs e = new DetailedQuoteEventArgs(detailedQuote);
            // A handler must be attached before ParseMessage runs; with none, OnParsed is null and
            // this call throws NullReferenceException.
            OnParsed(this, e);
        }

        public class DetailedQuoteEventArgs : EventArgs
        {
            public DetailedQuote ParsedData { get; private set; }

            public DetailedQuoteEventArgs(DetailedQuote detailedQuote)
            {
                ParsedData = detailedQuote;
            }
        }
    }
}
