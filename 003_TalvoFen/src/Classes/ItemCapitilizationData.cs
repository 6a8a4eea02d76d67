/*
 * Response envelope with basedShares and ordShares doubles, plus rows that pair an INDEX_NAME
 * string with its WEIGHTAGE_PERCENT double.
 */
using System.Collections.Generic;

namespace TalvoFen.Classes
{
    public class ItemCapitilizationData
    {
        public bool success;
        public List<ItemCapitilizationDataRecord> aData;
        public double basedShares;
        public double ordShares;
        public string msg;
        public string execTime;
        public string dateTime;
    }

    public class ItemCapitilizationDataRecord
    {
        public string INDEX_NAME;
        public double WEIGHTAGE_PERCENT;
    }
}
