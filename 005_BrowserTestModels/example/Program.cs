/*
 * Loads a statement reply from the first argument, or from transaction-statement.json next to the
 * executable, and takes its aData rows. It builds two views of those rows, each grouped by party
 * user code, name and client code. The detail view then splits each party by scrip, and the
 * summary view splits it by scrip and item name. It prints each party's per-scrip and client
 * totals from the detail view, then the detail grand total and the summary's net quantity and net
 * amount. All totals are read from properties of the model objects.
 */
using BrowserTest.Models.TransactionDetailModels;
using BrowserTest.Models.TransactionSummaryModels;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Linq;
using TalvoFen.Classes;

namespace StatementExample
{
    /// <summary>
    /// Reads a transaction-statement reply and prints its detail and summary totals.
    /// Usage: StatementExample.exe [statement.json]
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            // BaseDirectory is the folder of the executable, not the current directory, so the
            // default file must sit next to the program.
            string file = args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "transaction-statement.json");
            // If the reply has no aData, rows is null and the GroupBy calls below throw.
            var rows = JsonConvert.DeserializeObject<TransactionStatement>(File.ReadAllText(file)).aData;

            // The anonymous-type key compares all three fields by value. Two rows with the same
            // party code and name but client codes C1 and C2 therefore become two party entries.
            var detail = new TransactionDetail
            {
                PartyEntries = rows.GroupBy(r => new { r.PARTY_USER_CODE, r.PARTY_NAME, r.CLIENT_CODE }).Select(p => new PartyEntry
                {
                    PARTY_USER_CODE = p.Key.PARTY_USER_CODE, PARTY_NAME = p.Key.PARTY_NAME, CLIENT_CODE = p.Key.CLIENT_CODE,
                    ClientEntries = p.GroupBy(r => r.SCRIP).Select(s => new ClientEntry
                    {
                        SymbolEntries = s.Select(r => new SymbolEntry
                        {
                            SCRIP = r.SCRIP, TRADE_DATE = r.TRADE_DATE, SETTLEMENT_DATE = r.SETTLEMENT_DATE, CLEARING_TYPE = r.CLEARING_TYPE,
                            BUY_QTY = r.BUY_QTY, SELL_QTY = r.SELL_QTY, RATE = r.RATE, BUY_AMT = r.BUY_AMT, SELL_AMT = r.SELL_AMT,
                            COMM_AMT = r.COMM_AMT, TAX_CHRG = r.TAX_CHRG, NET_AMT = r.NET_AMT
                        }).ToList()
                    }).ToList()
                }).ToList()
            };

            // Grouping by scrip and item name means one scrip that appears under two item names
            // gives two client entries here, but only one in the detail view.
            var summary = new TransactionSummary
            {
                PartyEntries = rows.GroupBy(r => new { r.PARTY_USER_CODE, r.PARTY_NAME, r.CLIENT_CODE }).Select(p => new TS_PartyEntry
                {
                    PARTY_USER_CODE = p.Key.PARTY_USER_CODE, PARTY_NAME = p.Key.PARTY_NAME, CLIENT_CODE = p.Key.CLIENT_CODE,
                    ClientEntries = p.GroupBy(r => new { r.SCRIP, r.ITEM_NAME }).Select(s => new TS_ClientEntry
                    {
                        SymbolEntries = s.Select(r => new TS_SymbolEntry
                        {
                            SCRIP = r.SCRIP, ITEM_NAME = r.ITEM_NAME, BUY_QTY = r.BUY_QTY, SELL_QTY = r.SELL_QTY, BUY_AMT = r.BUY_AMT,
                            SELL_AMT = r.SELL_AMT, COMM_AMT = r.COMM_AMT, TAX_CHRG = r.TAX_CHRG, NET_AMT = r.NET_AMT
                        }).ToList()
                    }).ToList()
                }).ToList()
            };

            foreach (var party in detail.PartyEntries)
            {
                Console.WriteLine("Party {0} {1}, client {2}", party.PARTY_USER_CODE, party.PARTY_NAME, party.CLIENT_CODE);
                // Index 0 always exists, because every group made by GroupBy holds at least one
                // row. Each client entry holds exactly one scrip, so its first row names it.
                foreach (var symbol in party.ClientEntries)
                    Console.WriteLine("  {0,-8} buy {1} sell {2} net {3:0.00}", symbol.SymbolEntries[0].SCRIP, symbol.SymbolTotal.BuyQtyTotal, symbol.SymbolTotal.SellQtyTotal, symbol.SymbolTotal.NetAmtTotal);
                Console.WriteLine("  client total: buy {0} sell {1} net {2:0.00}", party.ClientTotal.BuyQtyTotal, party.ClientTotal.SellQtyTotal, party.ClientTotal.NetAmtTotal);
            }
            Console.WriteLine("Grand total: buy {0} sell {1} brokerage {2:0.00} tax {3:0.00} net {4:0.00}", detail.GrandTotal.BuyQtyTotal, detail.GrandTotal.SellQtyTotal, detail.GrandTotal.BrokAmtTotal, detail.GrandTotal.TaxTotal, detail.GrandTotal.NetAmtTotal);
            // Only the summary's grand total is printed. Its per-party entries are built but not
            // shown.
            Console.WriteLine("Summary: net quantity {0}, net amount {1:0.00}", summary.GrandTotal.NetQtyTotal, summary.GrandTotal.NetAmtTotal);
        }
    }
}
