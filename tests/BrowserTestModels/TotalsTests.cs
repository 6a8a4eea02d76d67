/*
 * Builds nested party, client and symbol entries by hand and checks that the computed totals add
 * up level by level. It also checks the summary model's net quantity and average rate.
 */
using BrowserTest.Models.TransactionDetailModels;
using BrowserTest.Models.TransactionSummaryModels;
using System.Collections.Generic;
using Xunit;

namespace Tests.BrowserTestModels
{
    public class TotalsTests
    {
        [Fact]
        public void DetailTotalsAddUpFromSymbolsToGrandTotal()
        {
            var detail = new TransactionDetail
            {
                PartyEntries = new List<PartyEntry>
                {
                    new PartyEntry { ClientEntries = new List<ClientEntry>
                    {
                        new ClientEntry { SymbolEntries = new List<SymbolEntry> { new SymbolEntry { BUY_QTY = 100, BUY_AMT = 1000, COMM_AMT = 2, NET_AMT = -1002 }, new SymbolEntry { SELL_QTY = 40, SELL_AMT = 480, TAX_CHRG = 1, NET_AMT = 479 } } },
                        new ClientEntry { SymbolEntries = new List<SymbolEntry> { new SymbolEntry { BUY_QTY = 10, BUY_AMT = 50, NET_AMT = -50 } } }
                    } },
                    new PartyEntry { ClientEntries = new List<ClientEntry> { new ClientEntry { SymbolEntries = new List<SymbolEntry> { new SymbolEntry { SELL_QTY = 5, NET_AMT = 25 } } } } }
                }
            };

            // The first party's client total is buy 100 + 10 = 110, sell 40, and net −1002 + 479 −
            // 50 = −573.
            Assert.Equal((110L, 40L, -573d), (detail.PartyEntries[0].ClientTotal.BuyQtyTotal, detail.PartyEntries[0].ClientTotal.SellQtyTotal, detail.PartyEntries[0].ClientTotal.NetAmtTotal));
            var grand = detail.GrandTotal;
            // The second party adds sell 5 and net 25: sell 45, net −573 + 25 = −548, buy amount
            // 1000 + 50 = 1050. COMM_AMT 2 comes back as BrokAmtTotal and TAX_CHRG 1 as TaxTotal.
            Assert.Equal((110L, 45L, 1050d, 480d, 2d, 1d, -548d), (grand.BuyQtyTotal, grand.SellQtyTotal, grand.BuyAmtTotal, grand.SellAmtTotal, grand.BrokAmtTotal, grand.TaxTotal, grand.NetAmtTotal));
        }

        [Fact]
        public void SummaryNetsQuantityAndAveragesRate()
        {
            var symbol = new TS_SymbolEntry { BUY_QTY = 100, SELL_QTY = 60, NET_AMT = 800 };
            var flat = new TS_SymbolEntry { BUY_QTY = 10, SELL_QTY = 10, NET_AMT = 5 };
            var summary = new TransactionSummary
            {
                PartyEntries = new List<TS_PartyEntry> { new TS_PartyEntry { ClientEntries = new List<TS_ClientEntry> { new TS_ClientEntry { SymbolEntries = new List<TS_SymbolEntry> { symbol, flat } } } } }
            };

            // NET_QTY is 100 − 60 = 40, and AVG_Rate is 800 / 40 = 20. The flat entry nets to zero
            // quantity and gets a rate of 0 rather than a division by zero.
            Assert.Equal((40L, 20d, 0d), (symbol.NET_QTY, symbol.AVG_Rate, flat.AVG_Rate));
            // The grand total adds the flat entry's 0 quantity and 5 amount: 40 and 800 + 5 = 805.
            Assert.Equal((40L, 805d), (summary.GrandTotal.NetQtyTotal, summary.GrandTotal.NetAmtTotal));
        }
    }
}
