/*
 * Groups a success flag, trade-log rows, header strings, a message and two time strings into one
 * reply object.
 */
using System.Collections.Generic;

namespace TalvoFen.Classes
{
    public class ActivityLog
    {
        public bool success;
        public List<TradeLogRecord> aData;
        public List<string> aHeader;
        public string msg;
        public string execTime;
        public string dateTime;
    }
}
