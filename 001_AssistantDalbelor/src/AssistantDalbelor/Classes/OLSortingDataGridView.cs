using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TalvoFen.Classes;

namespace AssistantDalbelor.Classes
{
    /// <summary>
    /// Sorts outstanding orders by trader (terminal), symbol or client code, ascending for
    /// SortingMode "0" and descending for "1", and writes them to tldSortedData.txt in the shape
    /// of tld.txt. In KITS and TradeCast mode a symbol or client trades in several markets, so
    /// rows with the same code are ordered by their market type as well.
    /// </summary>
    public class OLSortingDataGridView
    {
        private readonly List<OutStandingOrderData> rows;

        public OLSortingDataGridView(List<OutStandingOrderData> rows)
        {
            this.rows = rows ?? new List<OutStandingOrderData>();
        }

        public void SetTraderCodeWise() { Write(x => x.HOUSE_TERMINAL_NO, null); }
        public void SetSymbolCodeWise() { Write(x => x.SECURITY_SYMBOL, null); }
        public void SetClientCodeWise() { Write(x => x.CLIENT_CODE, null); }
        public void SetSymbolCodeWiseTradeCastOrKITS() { Write(x => x.SECURITY_SYMBOL, x => x.MARKET_TYPE); }
        public void SetClientCodeWiseTradeCastOrKITS() { Write(x => x.CLIENT_CODE, x => x.MARKET_TYPE); }

        private void Write(Func<OutStandingOrderData, string> code, Func<OutStandingOrderData, string> market)
        {
            WriteSorted(rows, code, market, sorted => new OutStandingOrder { success = true, aData = sorted });
        }

        /// <summary>
        /// Sorts the rows by code (then by market, when given) in the SortingMode's order and writes
        /// the reply that holds them to tldSortedData.txt.
        /// </summary>
        internal static void WriteSorted<T>(List<T> rows, Func<T, string> code, Func<T, string> market, Func<List<T>, object> reply)
        {
            bool descending = AppControlBox.SortingMode == "1";
            var sorted = descending ? rows.OrderByDescending(code, StringComparer.Ordinal) : rows.OrderBy(code, StringComparer.Ordinal);
            if (market != null)
                sorted = descending ? sorted.ThenByDescending(market, StringComparer.Ordinal) : sorted.ThenBy(market, StringComparer.Ordinal);

            File.WriteAllText("tldSortedData.txt", JsonConvert.SerializeObject(reply(sorted.ToList())));
        }
    }
}
