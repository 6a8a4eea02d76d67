/*
 * Builds the summary report as a tree of parties holding clients holding symbol rows, and rolls
 * totals up the same way as the detail models, adding a net quantity at each level. TS_ClientEntry
 * sums its rows into a TS_SymbolTotal, TS_PartyEntry sums those into a TS_ClientTotal, and
 * TransactionSummary sums those into a TS_GrandTotal. Every total is rebuilt on each read, so the
 * lists must be non-null before any total is read.
 */
using System.Collections.Generic;
using System.Linq;

namespace BrowserTest.Models.TransactionSummaryModels
{
    public class TransactionSummary
    {
        public List<TS_PartyEntry> PartyEntries { get; set; }
        /// <summary>
        /// Each level sums net quantities, so the grand net equals grand buy minus grand sell; for
        /// example, 300 bought and 120 sold give 180.
        /// </summary>
        public TS_GrandTotal GrandTotal
        {
            get
            {
                return new TS_GrandTotal
                {
                    BuyQtyTotal = PartyEntries.Sum(x => x.ClientTotal.BuyQtyTotal),
                    SellQtyTotal = PartyEntries.Sum(x => x.ClientTotal.SellQtyTotal),
                    BuyAmtTotal = PartyEntries.Sum(x => x.ClientTotal.BuyAmtTotal),
                    NetQtyTotal = PartyEntries.Sum(x => x.ClientTotal.NetQtyTotal),
                    SellAmtTotal = PartyEntries.Sum(x => x.ClientTotal.SellAmtTotal),
                    BrokAmtTotal = PartyEntries.Sum(x => x.ClientTotal.BrokAmtTotal),
                    TaxTotal = PartyEntries.Sum(x => x.ClientTotal.TaxTotal),
                    NetAmtTotal = PartyEntries.Sum(x => x.ClientTotal.NetAmtTotal)
                };
            }
        }
    }

    public class TS_PartyEntry
    {
        public string PARTY_USER_CODE { get; set; }
        public string PARTY_NAME { get; set; }
        public string CLIENT_CODE { get; set; }
        public List<TS_ClientEntry> ClientEntries { get; set; }

        /// <summary>
        /// Reads SymbolTotal once per client for each of the eight fields, so every symbol row is
        /// walked eight times per access. An empty ClientEntries list yields all zeros.
        /// </summary>
        public TS_ClientTotal ClientTotal
        {
            get
            {
                return new TS_ClientTotal
                {
                    BuyQtyTotal = ClientEntries.Sum(x => x.SymbolTotal.BuyQtyTotal),
                    SellQtyTotal = ClientEntries.Sum(x => x.SymbolTotal.SellQtyTotal),
                    BuyAmtTotal = ClientEntries.Sum(x => x.SymbolTotal.BuyAmtTotal),
                    NetQtyTotal = ClientEntries.Sum(x => x.SymbolTotal.NetQtyTotal),
                    SellAmtTotal = ClientEntries.Sum(x => x.SymbolTotal.SellAmtTotal),
                    BrokAmtTotal = ClientEntries.Sum(x => x.SymbolTotal.BrokAmtTotal),
                    TaxTotal = ClientEntries.Sum(x => x.SymbolTotal.TaxTotal),
                    NetAmtTotal = ClientEntries.Sum(x => x.SymbolTotal.NetAmtTotal)
                };
            }
        }
    }
    /// <summary>
    /// One client's symbol rows; unlike TS_PartyEntry, it has no identity fields of its own.
    /// </summary>
    public class TS_ClientEntry
    {
        public List<TS_SymbolEntry> SymbolEntries { get; set; }
        /// <summary>
        /// NetQtyTotal sums each row's derived NET_QTY, so it matches BuyQtyTotal minus
        /// SellQtyTotal. The long sums are checked and throw OverflowException instead of wrapping.
        /// </summary>
        public TS_SymbolTotal SymbolTotal
        {
            get
            {
                return new TS_SymbolTotal
                {
                    BuyQtyTotal = SymbolEntries.Sum(x => x.BUY_QTY),
                    SellQtyTotal = SymbolEntries.Sum(x => x.SELL_QTY),
                    NetQtyTotal = SymbolEntries.Sum(x => x.NET_QTY),
                    SellAmtTotal = SymbolEntries.Sum(x => x.SELL_AMT),
                    BuyAmtTotal = SymbolEntries.Sum(x => x.BUY_AMT),
                    BrokAmtTotal = SymbolEntries.Sum(x => x.COMM_AMT),
                    TaxTotal = SymbolEntries.Sum(x => x.TAX_CHRG),
                    NetAmtTotal = SymbolEntries.Sum(x => x.NET_AMT)
                };
            }
        }
    }

    /// <summary>
    /// One summary row per scrip. NET_QTY and AVG_Rate are read-only and derived, so only the buy
    /// and sell quantities and the amounts are set from outside.
    /// </summary>
    public class TS_SymbolEntry
    {
        public string SCRIP { get; set; }
        public string ITEM_NAME { get; set; }
        public long BUY_QTY { get; set; }
        public long SELL_QTY { get; set; }
        /// <summary>
        /// Signed: a row that sold more than it bought gives a negative net; for example, buy 40
        /// and sell 100 give -60.
        /// </summary>
        public long NET_QTY { get { return BUY_QTY - SELL_QTY; } }
        public double BUY_AMT { get; set; }
        public double SELL_AMT { get; set; }
        public double COMM_AMT { get; set; }
        public double TAX_CHRG { get; set; }
        public double NET_AMT { get; set; }

        /// <summary>
        /// Returns 0 when the net quantity is zero, since double division by zero would give
        /// infinity or NaN. With NET_AMT 5000 and NET_QTY 50 it is 100, and a negative net quantity
        /// flips the sign. It is not summed into any total.
        /// </summary>
        public double AVG_Rate { get { return NET_QTY == 0 ? 0 : NET_AMT / NET_QTY; } }

    }

    /// <summary>
    /// Result holder for one party's summed figures, built fresh by TS_PartyEntry.ClientTotal.
    /// </summary>
    public class TS_ClientTotal
    {
        public long BuyQtyTotal { get; set; }
        public long SellQtyTotal { get; set; }
        public long NetQtyTotal { get; set; }
        public double BuyAmtTotal { get; set; }
        public double SellAmtTotal { get; set; }
        public double BrokAmtTotal { get; set; }
        public double TaxTotal { get; set; }
        public double NetAmtTotal { get; set; }
    }
    /// <summary>
    /// Result holder for one client's summed symbol rows, built by TS_ClientEntry.SymbolTotal.
    /// </summary>
    public class TS_SymbolTotal
    {
        public long BuyQtyTotal { get; set; }
        public long SellQtyTotal { get; set; }
        public long NetQtyTotal { get; set; }
        public double BuyAmtTotal { get; set; }
        public double SellAmtTotal { get; set; }
        public double BrokAmtTotal { get; set; }
        public double TaxTotal { get; set; }
        public double NetAmtTotal { get; set; }
    }
    /// <summary>
    /// Result holder for the figures across all parties, built by TransactionSummary.GrandTotal.
    /// </summary>
    public class TS_GrandTotal
    {
        public long BuyQtyTotal { get; set; }
        public long SellQtyTotal { get; set; }
        public long NetQtyTotal { get; set; }
        public double BuyAmtTotal { get; set; }
        public double SellAmtTotal { get; set; }
        public double BrokAmtTotal { get; set; }
        public double TaxTotal { get; set; }
        public double NetAmtTotal { get; set; }
    }

}
