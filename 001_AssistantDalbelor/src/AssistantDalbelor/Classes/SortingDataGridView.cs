using System;
using System.Collections.Generic;
using TalvoFen.Classes;

namespace AssistantDalbelor.Classes
{
    /// <summary>
    /// Sorts trade-log rows by trader (terminal), symbol or client code, ascending for
    /// SortingMode "0" and descending for "1", and writes them to tldSortedData.txt in the shape
    /// of tld.txt.
    /// </summary>
    public class SortingDataGridView
    {
        private readonly List<TradeLogRecord> rows;

        public SortingDataGridView(List<TradeLogRecord> rows)
        {
            this.rows = rows ?? new List<TradeLogRecord>();
        }

        public void SetTraderCodeWise() { Write(x => x.HouseTerminalNo); }
        public void SetSymbolCodeWise() { Write(x => x.SymbolCode); }
        public void SetClientCodeWise() { Write(x => x.ClientCode); }

        private void Write(Func<TradeLogRecord, string> code)
        {
            OLSortingDataGridView.WriteSorted(rows, code, null, sorted => new TradeLog { success = true, aData = sorted });
        }
    }
}
