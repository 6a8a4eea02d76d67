/*
 * Holds a list of single-field rows, each carrying one USR_ID string, with success, message and
 * timing fields.
 */
using System.Collections.Generic;

namespace TalvoFen.Classes
{
    public class TraderCodes
    {
        public bool success;
        public List<TraderCodesData> aData;
        public string msg;
        public string execTime;
        public string dateTime;
    }
    public class TraderCodesData
    {
        public string USR_ID;
    }
}
