/*
 * Response envelope carrying a pmkt string and a list of ClientOpenPositionReadyData rows, all
 * bound to JSON by field name.
 */
using System.Collections.Generic;

namespace TalvoFen.Classes
{
    public class ClientOpenPositionReady
    {
        public bool success;
        public List<ClientOpenPositionReadyData> aData;
        public string pmkt;
        public string msg;
        public string execTime;
        public string dateTime;
    }

    /// <summary>
    /// MARKET and INITIAL_DATE are strings, and QUANTITY and DAYS are ints. Every other field is a
    /// double taken as sent, so none of the amounts are recomputed from the rates here.
    /// </summary>
    public class ClientOpenPositionReadyData
    {
        public string MARKET;
        public string INITIAL_DATE;
        public double OPEN_RATE;
        public int QUANTITY;
        public double PREMIUM_PER;
        public double PREMIUM_RATE;
        public int DAYS;
        public double MARKUP_AMOUNT;
        public double INVESTMENT_AMT;
        public double MTM_AMOUNT;
        public double RELEASE_AMOUNT;
        public double AVG_RATE;
        public double INITIAL_RATE;
        public double FPR_FCIER;
    }
}
