/*
 * MarketFeedAPI wraps a List of MarketFeed in the usual envelope. MarketFeedMultiDataAPI instead
 * uses an array and a string success field.
 */
using System.Collections.Generic;

namespace TalvoFen.Classes
{
    public class MarketFeedAPI
    {
        public bool success;
        public List<MarketFeed> aData;
        public string msg;
        public string execTime;
        public string dateTime;
    }

    public class MarketFeedMultiDataAPI
    {
        public string success;
        public MarketFeed[] aData;
    }
}
