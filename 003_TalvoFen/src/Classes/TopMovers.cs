/*
 * Wraps a list of rows, each giving a scrip name, a price, a change, a percentage change, a long
 * volume and an int trade count.
 */
using System.Collections.Generic;

namespace TalvoFen.Classes
{
    public class TopMovers
    {
        public bool success;
        public List<TopMoversData> aData;
        public string msg;
        public string execTime;
        public string dateTime;
    }

    public class TopMoversData
    {
        public string Scrip;
        public double Price;
        public double Change;
        public double PerChange;
        public long Volume;
        public int Trades;
    }
}
