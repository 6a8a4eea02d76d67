/*
 * Holds a list of rows, each with a Details label and a single string column, Q1, both as public
 * fields.
 */
using System.Collections.Generic;

namespace TalvoFen.Classes
{
    public class QuarterlyValuationsAndSummary
    {
        public List<QuarterlyValuationsAndSummaryRecord> records;

       
    }

    public class QuarterlyValuationsAndSummaryRecord
    {
        public string Details;
        public string Q1;
    }
}
