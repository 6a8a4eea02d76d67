/*
 * Plain result holder for one party's summed quantities and amounts, built fresh by
 * PartyEntry.ClientTotal from its clients' SymbolTotal values.
 */
namespace BrowserTest.Models.TransactionDetailModels
{
    public class ClientTotal
    {
        public long BuyQtyTotal { get; set; }
        public long SellQtyTotal { get; set; }
        public double BuyAmtTotal { get; set; }
        public double SellAmtTotal { get; set; }
        public double BrokAmtTotal { get; set; }
        public double TaxTotal { get; set; }
        public double NetAmtTotal { get; set; }
    }
}
