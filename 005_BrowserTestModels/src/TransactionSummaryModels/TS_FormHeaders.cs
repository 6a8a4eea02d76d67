/*
 * Header text fields for the summary report, matching FormHeaders field for field: company, date
 * range, settlement type, client, symbol, user, date and time.
 */
namespace BrowserTest.Models.TransactionSummaryModels
{
    public class TS_FormHeaders
    {
        public string CompanyName { get; set; }
        public string FromDate { get; set; }
        public string ToDate { get; set; }
        public string SettlementType { get; set; }
        public string Client { get; set; }

        public string Symbol { get; set; }

        public string User { get; set; }

        public string Date { get; set; }

        public string Time { get; set; }
    }
}
