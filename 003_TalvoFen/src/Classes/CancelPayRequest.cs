/*
 * Reply shape for a cancel-pay call: a success flag, an untyped aData list, a message and two
 * timing strings.
 */
using System.Collections.Generic;

namespace TalvoFen.Classes
{
    public class CancelPayRequest
    {
        public bool success;
        public List<object> aData;
        public string msg;
        public string execTime;
        public string dateTime;
    }
}
