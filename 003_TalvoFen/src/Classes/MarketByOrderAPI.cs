/*
 * Response envelope that reuses MarketByOrder.Records as its aData payload.
 */
namespace TalvoFen.Classes
{
    public class MarketByOrderAPI
    {
        public bool success;
        public MarketByOrder.Records aData;
        public string msg;
        public string execTime;
        public string dateTime;
    }
}
