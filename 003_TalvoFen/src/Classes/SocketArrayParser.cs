/*
 * Pairs a tag t with d as a list of untyped objects, which callers must cast.
 */
using System.Collections.Generic;

namespace TalvoFen.Classes
{
    public class SocketArrayParser
    {
        public List<object> d { get; set; }
        public string t { get; set; }
    }
}
