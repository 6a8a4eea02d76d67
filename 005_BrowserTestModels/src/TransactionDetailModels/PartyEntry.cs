/*
 * Groups one party's identity strings with a list of ClientEntry rows and rolls their SymbolTotal
 * figures into a ClientTotal. It is the middle step between the symbol rows and the grand total.
 */
using System.Collections.Generic;
using System.Linq;

namespace BrowserTest.Models.TransactionDetailModels
{
    public class PartyEntry
    {
        public string PARTY_USER_CODE { get; set; }
        public string PARTY_NAME { get; set; }
        public string CLIENT_CODE { get; set; }
        public List<ClientEntry> ClientEntries { get; set; }

        /// <summary>
        /// Each read walks every client and, through SymbolTotal, every symbol row once per field,
        /// so the cost grows with the number of rows. A null ClientEntries or SymbolEntries list
        /// throws.
        /// </summary>
        public ClientTotal ClientTotal
        {
            get
            {
                return new ClientTotal
                {
                    BuyQtyTotal = ClientEntries.Sum(x => x.SymbolTotal.BuyQtyTotal),
                    SellQtyTotal = ClientEntries.Sum(x => x.SymbolTotal.SellQtyTotal),
                    BuyAmtTotal = ClientEntries.Sum(x => x.SymbolTotal.BuyAmtTotal),
                    SellAmtTotal = ClientEntries.Sum(x => x.SymbolTotal.SellAmtTotal),
                    BrokAmtTotal = ClientEntries.Sum(x => x.SymbolTotal.BrokAmtTotal),
                    TaxTotal = ClientEntries.Sum(x => x.SymbolTotal.TaxTotal),
                    NetAmtTotal = ClientEntries.Sum(x => x.SymbolTotal.NetAmtTotal)
                };
            }
        }

    }
}
