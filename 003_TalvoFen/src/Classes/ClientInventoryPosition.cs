/*
 * Response envelope with an extra pmkt string and a list of rows binding to JSON by field name.
 * TRADE_DATE stays an unparsed string, CDC_QTY is an int, and the rate and amount are doubles.
 */
using System.Collections.Generic;

namespace TalvoFen.Classes
{
    public class ClientInventoryPosition
    {
        public bool success;
        public List<ClientInventoryPositionData> aData;
        public string msg;
        public string pmkt;
        public string execTime;
        public string dateTime;
    }
    
    public class ClientInventoryPositionData
    {
        public string TRADE_DATE;
        public int CDC_QTY;
        public double CDC_RATE;
        public double CDC_AMT;
    }
}
