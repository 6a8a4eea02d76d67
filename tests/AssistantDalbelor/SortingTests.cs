/*
 * Runs the sorting program's entry point inside a new temporary folder that is made the current
 * directory, so the program reads the copied tld.txt and writes tldSortedData.txt there by
 * relative path. The constructor creates that folder and switches to it. Run copies one sample in,
 * calls the entry point and deserializes the JSON output. Dispose switches back and deletes the
 * folder.
 */
using Newtonsoft.Json;
using System;
using System.IO;
using System.Linq;
using TalvoFen.Classes;
using Xunit;

namespace Tests.AssistantDalbelor
{
    /// <summary>Runs the sorting program's Main in a folder holding a copy of a shipped sample.</summary>
    public class SortingTests : IDisposable
    {
        /// <summary>
        /// Climbs four levels up from the test binary's folder to reach the shipped samples.
        /// </summary>
        static readonly string Samples = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../001_AssistantDalbelor/samples"));
        readonly string folder = Path.Combine(Path.GetTempPath(), "tld-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Field initializers run before the constructor body, so this keeps the directory from
        /// before the switch.
        /// </summary>
        readonly string previous = Environment.CurrentDirectory;

        public SortingTests()
        {
            Directory.CreateDirectory(folder);
            // The current directory is shared by the whole process, so the relative paths in Run
            // and in the program both resolve here.
            Environment.CurrentDirectory = folder;
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = previous;
            Directory.Delete(folder, true);
        }

        T Run<T>(string sample, params string[] args)
        {
            File.Copy(Path.Combine(Samples, sample, "tld.txt"), "tld.txt", true);
            // Main is static, which is why the target is null; the arguments are wrapped in an
            // object array so they reach Main as its single string[] parameter.
            typeof(global::AssistantDalbelor.GetEnumTypeDesc).Assembly.EntryPoint.Invoke(null, new object[] { args });
            return JsonConvert.DeserializeObject<T>(File.ReadAllText("tldSortedData.txt"));
        }

        [Fact]
        public void OutstandingOrdersAreSortedBySymbol()
        {
            var sorted = Run<OutStandingOrder>("outstanding", "1", "0", "0", "O");
            Assert.Equal(new[] { "HBL", "HBL", "OGDC" }, sorted.aData.Select(x => x.SECURITY_SYMBOL));
            Assert.Equal(300, sorted.aData.Single(x => x.HOUSE_ORDER_ID == "H3").ORDERED_QTY);
        }

        [Fact]
        public void TradeLogIsSortedByClientDescending()
        {
            var sorted = Run<TradeLog>("tradelog", "2", "1", "0", "T");
            Assert.Equal(new[] { "C300", "C200", "C100" }, sorted.aData.Select(x => x.ClientCode));
            Assert.Equal(120.5, sorted.aData.Single(x => x.SymbolCode == "OGDC").OrderPrice);
        }

        [Fact]
        public void TraderCodeSortsByTerminal()
        {
            Assert.Equal(new[] { "T01", "T02", "T03" }, Run<OutStandingOrder>("outstanding", "0", "0", "0", "O").aData.Select(x => x.HOUSE_TERMINAL_NO));
        }

        [Fact]
        public void KitsAndTradeCastModesOrderEqualSymbolsByMarketAndWriteNothingForTraderCode()
        {
            Assert.Equal(new[] { "FUT", "REG", "REG" }, Run<OutStandingOrder>("outstanding", "1", "0", "1", "O").aData.Select(x => x.MARKET_TYPE));
            Assert.Equal(new[] { "REG", "REG", "FUT" }, Run<OutStandingOrder>("outstanding", "1", "1", "2", "O").aData.Take(3).Select(x => x.MARKET_TYPE));

            File.WriteAllText("tldSortedData.txt", "stale");
            // The stale output has to vanish for this exception to occur. It is raised when the
            // output is read, because an exception from inside Main would come back wrapped by
            // reflection and fail the exact-type match.
            Assert.Throws<FileNotFoundException>(() => Run<object>("outstanding", "0", "0", "1", "O"));
        }
    }
}
