/*
 * Response envelope whose aData lists objects, each holding a single ORDER_NO string bound by
 * field name.
 */
using System.Collections.Generic;

namespace TalvoFen.Classes
{
    public class HighlightMarketByOrderNo
    {
        public bool success;
        public List<HighlightMarketByOrderNoData> aData;
        public string msg;
        public string execTime;
        public string dateTime;
    }

    public class HighlightMarketByOrderNoData
    {
        public string ORDER_NO;
    }
}
