/*
 * One trade row of the detail report: a scrip with its trade and settlement dates and clearing
 * type, buy and sell quantities as long, and the rate and money amounts as double.
 */
namespace BrowserTest.Models.TransactionDetailModels
{
    public class SymbolEntry
    {
        public string SCRIP { get; set; }
        public string TRADE_DATE { get; set; }
        public string SETTLEMENT_DATE { get; set; }
        public string CLEARING_TYPE { get; set; }
        public long BUY_QTY { get; set; }
        public long SELL_QTY { get; set; }
        public double RATE { get; set; }
        public double BUY_AMT { get; set; }
        public double SELL_AMT { get; set; }
        public double COMM_AMT { get; set; }
        public double TAX_CHRG { get; set; }
        public double NET_AMT { get; set; }
    }
}
