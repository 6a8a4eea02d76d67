/*
 * Wraps index statistics in the success/aData/msg envelope. RecData holds the same members as
 * ExchangeStatistics, plus the tot_vol and pre_vol longs.
 */
namespace TalvoFen.Classes
{
    public class ExchangeStatisticsAPI
    {
        public bool success;
        public RecData aData;
        public string msg;
        public string execTime;
        public string dateTime;

        /// <summary>
        /// Index members bind by name. An index absent from the JSON leaves its field null, so
        /// readers must check for null before reading its values.
        /// </summary>
        public class RecData
        {
            public string adv;
            public string dec;
            public string unc;
            public string total;
            public long tot_vol;
            public long pre_vol;
            public ExchangeStatsRecord ACI;
            public ExchangeStatsRecord ALLSHR;
            public ExchangeStatsRecord BKTi;
            public ExchangeStatsRecord JSMFI;
            public ExchangeStatsRecord KMI30;
            public ExchangeStatsRecord KMIALLSHR;
            public ExchangeStatsRecord KSE100;
            public ExchangeStatsRecord KSE30;
            public ExchangeStatsRecord MZNPI;
            public ExchangeStatsRecord NBPPGI;
            public ExchangeStatsRecord NITPGI;
            public ExchangeStatsRecord OGTi;
            public ExchangeStatsRecord PSXDIV20;
            public ExchangeStatsRecord UPP9;
            public ExchangeStatsRecord JSGBKTI;
        }

        /// <summary>
        /// Matches ExchangeStatistics.ExchangeStatsRecord field for field but is a separate nested
        /// type. Records from one class must therefore be copied, not assigned, into the other.
        /// </summary>
        public class ExchangeStatsRecord
        {
            public double current_index;
            public long volume_traded;
            public double value_traded;
            public double high_index;
            public double low_index;
            public double net_change;
        }
    }
}
