/*
 * Plain holder pairing an ExpandoObject, whose members are set at runtime, with a string.
 */
using System.Dynamic;

namespace TalvoFen.Classes
{
    public class ConsolidatedFeedParser
    {
        public ExpandoObject d { get; set; }
        public string t { get; set; }
    }
}
