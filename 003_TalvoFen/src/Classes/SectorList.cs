/*
 * Holds a list of SectorListData code and description pairs with a success flag, a message and
 * timing strings.
 */
using System.Collections.Generic;

namespace TalvoFen.Classes
{
    public class SectorList
    {
        public bool success;
        public List<SectorListData> aData;
        public string msg;
        public string execTime;
        public string dateTime;
    }
}
