/*
 * Holds a success flag, a message, two timing strings and a list of records, each pairing a market
 * code and a symbol code with two doubles, UVAL and LVAL.
 */
using System.Collections.Generic;

namespace TalvoFen.Classes
{
    public class CapLockLoginData
    {
        public bool success;
        public List<CapLockLoginDataRecord> aData;
        public string msg;
        public string execTime;
        public string dateTime;
    }

    public class CapLockLoginDataRecord
    {
        public string MARKET_CODE;
        public string SYMBOL_CODE;
        public double UVAL;
        public double LVAL;
    }
}
