/*
 * Holds aData as a plain list of strings, with a success flag, a message and timing strings.
 */
using System.Collections.Generic;

namespace TalvoFen.Classes
{
    public class TopSymbols
    {
        public bool success;
        public List<string> aData;
        public string msg;
        public string execTime;
        public string dateTime;
    }
}
