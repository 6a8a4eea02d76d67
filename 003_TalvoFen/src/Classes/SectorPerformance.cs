/*
 * Wraps a list of rows, each with a sector name, an item name and two long volumes, TOT_VOL and
 * MAX_VOL.
 */
using System.Collections.Generic;

namespace TalvoFen.Classes
{
    public class SectorPerformance
    {
        public bool success;
        public List<SectorPerformanceData> aData;
        public string msg;
        public string execTime;
        public string dateTime;
    }

    public class SectorPerformanceData
    {
        public string SECTOR_NAME;
        /// <summary>
        /// long rather than int, so volumes above 2,147,483,647 still fit.
        /// </summary>
        public long TOT_VOL;
        public string ITEM_NAME;
        public long MAX_VOL;
    }
}
