/*
 * Response envelope that reuses MarketByPrice.Records, the same type DetailedQuoteRecord holds, as
 * its aData payload.
 */
namespace TalvoFen.Classes
{
    public class MarketByPriceAPI
    {
        public bool success;
        public MarketByPrice.Records aData;
        public string msg;
        public string execTime;
        public string dateTime;
    }
}
