/*
 * Pairs a success flag held as text with an array of MarketFeed entries.
 */
using TalvoFen.Classes;

namespace MATS.Classes
{
    public class mbo
    {
        public string success;
        public MarketFeed[] aData;
    }
}
