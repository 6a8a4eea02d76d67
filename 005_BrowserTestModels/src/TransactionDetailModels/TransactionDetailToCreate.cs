/*
 * Flat input record for one detail row with every field held as a string, numbers included. The
 * party and client fields, which PartyEntry keeps apart from SymbolEntry, sit on the same row
 * here, and nothing here converts the text into the typed models.
 */
namespace BrowserTest.Models.TransactionDetailModels
{
    public class TransactionDetailToCreate
    {
        public string PARTY_USER_CODE { get; set; }
        public string SCRIP { get; set; }
        public string TRADE_DATE { get; set; }
        public string CLEARING_TYPE { get; set; }
        public string SETTLEMENT_DATE { get; set; }
        public string PARTY_NAME { get; set; }
        public string CLIENT_CODE { get; set; }
        public string BUY_QTY { get; set; }
        public string SELL_QTY { get; set; }
        public string RATE { get; set; }
        public string BUY_AMT { get; set; }
        public string SELL_AMT { get; set; }
        public string COMM_AMT { get; set; }
        public string TAX_CHRG { get; set; }
        public string NET_AMT { get; set; }
    }
}
