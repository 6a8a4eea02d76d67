/*
 * Root of the detail report: a list of PartyEntry objects whose ClientTotal values are summed
 * field by field into a GrandTotal. This completes the symbol, client, party and grand-total
 * chain.
 */
using System.Collections.Generic;
using System.Linq;

namespace BrowserTest.Models.TransactionDetailModels
{
    public class TransactionDetail
    {
        public List<PartyEntry> PartyEntries { get; set; }
        /// <summary>
        /// Computed on each read with no caching. For example, two parties with ClientTotal buy
        /// quantities of 100 and 50 give a BuyQtyTotal of 150.
        /// </summary>
        public GrandTotal GrandTotal
        {
            get
            {
                return new GrandTotal
                {
                    BuyQtyTotal = PartyEntries.Sum(x => x.ClientTotal.BuyQtyTotal),
                    SellQtyTotal = PartyEntries.Sum(x => x.ClientTotal.SellQtyTotal),
                    BuyAmtTotal = PartyEntries.Sum(x => x.ClientTotal.BuyAmtTotal),
                    SellAmtTotal = PartyEntries.Sum(x => x.ClientTotal.SellAmtTotal),
                    BrokAmtTotal = PartyEntries.Sum(x => x.ClientTotal.BrokAmtTotal),
                    TaxTotal = PartyEntries.Sum(x => x.ClientTotal.TaxTotal),
                    NetAmtTotal = PartyEntries.Sum(x => x.ClientTotal.NetAmtTotal)
                };
            }
        }
    }
}
