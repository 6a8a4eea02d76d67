/*
 * Holds a success flag, a message, an ordKey string, a list of strings named ex, and two timing
 * strings.
 */
using System.Collections.Generic;

namespace TalvoFen.Classes
{
    public class OrderMsg
    {
        public bool success { get; set; }
        public string msg { get; set; }
        public string ordKey { get; set; }
        public List<string> ex { get; set; }
        public string execTime { get; set; }
        public string dateTime { get; set; }
    }
}
