/*
 * Table-shaped service reply: aData holds rows as lists of strings, and aHeader is a separate list
 * of header strings alongside the status and timing fields.
 */
using System.Collections.Generic;

namespace TalvoFen.Classes
{
    public class ConsolidatedSummary
    {
        public bool success { get; set; }
        public List<List<string>> aData { get; set; }
        public List<string> aHeader { get; set; }
        public string msg { get; set; }
       public string execTime { get;  set; }
       public string dateTime { get;  set; } 
    }
}
