/*
 * Holds a list of rows, each a Details label followed by ten string columns, Q1 to Q10.
 */
using System.Collections.Generic;

namespace TalvoFen.Classes
{
    public class QuarterlyStatements
    {
        public List<QuarterlyStatementsRecord> records { get; set; }
    }

    public class QuarterlyStatementsRecord
    {
        public string Details { get; set; }
        /// <summary>
        /// All ten columns are strings, so values are kept as given, and any numeric parsing must
        /// happen where they are used.
        /// </summary>
        public string Q1 { get; set; }
        public string Q2 { get; set; }
        public string Q3 { get; set; }
        public string Q4 { get; set; }
        public string Q5 { get; set; }
        public string Q6 { get; set; }
        public string Q7 { get; set; }
        public string Q8 { get; set; }
        public string Q9 { get; set; }
        public string Q10 { get; set; }
    }
}
