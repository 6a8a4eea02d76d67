/*
 * Holds one client's list of per-symbol trade rows and totals them on demand into a SymbolTotal,
 * which PartyEntry then sums again one level up.
 */
using System.Collections.Generic;
using System.Linq;

namespace BrowserTest.Models.TransactionDetailModels
{
    public class ClientEntry
    {
        public List<SymbolEntry> SymbolEntries { get; set; }
        /// <summary>
        /// Rebuilt on every read, so edits to SymbolEntries show at once. An empty list gives all
        /// zeros, while a null list makes Sum throw.
        /// </summary>
        public SymbolTotal SymbolTotal
        {
            get
            {
                return new SymbolTotal
                {
                    BuyQtyTotal = SymbolEntries.Sum(x => x.BUY_QTY),
                    SellQtyTotal = SymbolEntries.Sum(x => x.SELL_QTY),
                    BuyAmtTotal = SymbolEntries.Sum(x => x.BUY_AMT),
                    SellAmtTotal = SymbolEntries.Sum(x => x.SELL_AMT),
                    BrokAmtTotal = SymbolEntries.Sum(x => x.COMM_AMT),
                    TaxTotal = SymbolEntries.Sum(x => x.TAX_CHRG),
                    NetAmtTotal = SymbolEntries.Sum(x => x.NET_AMT)
                };
            }
        }
    }
}
