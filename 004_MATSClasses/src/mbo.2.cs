using TalvoFen.Classes;

namespace MATS.Classes
{
    /// <summary>
    /// Market feed reply where success arrives as a string and the rows come as an array of
    /// MarketFeed.
    /// </summary>
    public class mbo
    {
        public string success;
        public MarketFeed[] aData;
    }
}
