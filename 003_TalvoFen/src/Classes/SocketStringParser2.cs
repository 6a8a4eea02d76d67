/*
 * Holds tags t and wt with d as a list of string rows. d starts as an empty list, so reading it
 * before assignment gives no rows rather than null.
 */
using System.Collections.Generic;

namespace TalvoFen.Classes
{
    public class SocketStringParser2
    {
        public List<List<string>> d { get; set; } = new List<List<string>>();
        public string t { get; set; }
        public string wt { get; set; }
    }
}
