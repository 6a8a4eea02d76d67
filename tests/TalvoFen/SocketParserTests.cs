/*
 * Exercises the socket-message parser end to end. Each test builds a parser for one feed kind,
 * sometimes with the second constructor argument set to true, subscribes to the event it expects,
 * feeds a JSON frame, and asserts on the captured event data. In each frame, "t" picks the message
 * type and "d" carries the payload. The tests read the captured value right after
 * ParseSocketMessage returns, so they rely on events being raised during that call. One test
 * switches the thread culture and restores it in a finally block.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using TalvoFen.Classes;
using TalvoFen.Exceptions;
using TalvoFen.Parser;
using Xunit;

namespace Tests.TalvoFen
{
    public class SocketParserTests
    {
        [Fact]
        public void MarketFeedFrameFillsEveryField()
        {
            var parser = new DranevexSocketParser("MF");
            // got stays null if the event never fires, so a missing event shows up as a
            // NullReferenceException below rather than as an assertion failure.
            DranevexSocketParser.MarketFeedEventArgs got = null;
            parser.OnParsedMarketFeed += (s, e) => got = e;
            // The d array is positional. Per the assertions here and in the culture test: 0
            // symbol, 1 market, 4 bid volume, 5 bid price, 6 ask price, 7 ask volume, 8 last trade
            // price, 16 net change, 17 total traded volume, 18 trades, 19 open price, 23
            // aggregated seller volume.
            string frame = "{\"t\":\"mf\",\"d\":[\"OGDC\",\"REG\",\"O\",\"\",\"1500\",\"120.5\",\"121\",\"2000\",\"120.75\",\"300\",\"10:15:00\",\"119\",\"U\",\"120.2\",\"122\",\"118.5\",\"1.75\",\"5000000\",\"812\",\"119.5\",\"700\",\"120.1\",\"121.2\",\"900\"]}";

            parser.ParseSocketMessage(frame);

            var mf = got.marketFeedData;
            // ActualFeed is expected to hold the raw frame text unchanged.
            Assert.Equal(frame, got.ActualFeed);
            Assert.Equal(("OGDC", "REG", 1500, 121d, 2000), (mf.symbol_code, mf.market_code, mf.bid_volume, mf.ask_price, mf.ask_volume));
            Assert.Equal((1.75, 5000000L, 812, 119.5, 900L), (mf.net_change, mf.total_traded_volume, mf.total_trades, mf.open_price, mf.AggregatedSellerVolume));
        }

        [Fact]
        public void FeedPricesReadTheSameUnderACommaDecimalCulture()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // Under de-DE the comma is the decimal separator and the dot groups digits, so a
            // culture-dependent parse of "120.5" would not give 120.5.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                MarketFeed mf = null;
                OrderFixResponse fix = null;
                var parser = new DranevexSocketParser("MF", true);
                parser.OnParsedMarketFeed += (s, e) => mf = e.marketFeedData;
                parser.OnParsedOrderMessage += (s, e) => fix = e.ParsedData;

                parser.ParseSocketMessage("{\"t\":\"mf\",\"d\":[\"OGDC\",\"REG\",\"O\",\"\",\"1500\",\"120.5\",\"121\",\"2000\",\"120.75\",\"300\",\"10:15:00\",\"119\",\"U\",\"120.2\",\"122\",\"118.5\",\"1.75\",\"5000000\",\"812\",\"119.5\",\"700\",\"120.1\",\"121.2\",\"900\"]}");
                // Tag=value pairs separated by pipes, with a trailing pipe; tag 44 lands in
                // ORDER_PRICE and tag 99 in ORDER_STOP_PRICE.
                parser.ParseSocketMessage("{\"t\":\"pm\",\"d\":\"11=H2|38=200.00|44=99.5|99=98.25|\"}");

                Assert.Equal((120.5, 120.75, 1.75), (mf.bid_price, mf.last_trade_price, mf.net_change));
                Assert.Equal((99.5, 98.25), (fix.ORDER_PRICE, fix.ORDER_STOP_PRICE));
            }
            finally
            {
                // Restoring the saved culture keeps de-DE from leaking into later tests run on the
                // same thread.
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void BusinessRejectTextEndingInTheSeparatorIsRead()
        {
            // Splitting on the trailing separator leaves an empty last segment; the test only
            // requires a non-null result.
            Assert.NotNull(new NewBusinessRejectMessage { t = "br", d = "45=3|58=Unknown symbol|" }.SetOrderMessage());
        }

        [Fact]
        public void ExchangeStatisticsFrameReadsEverySegmentAndUpperCasesCodes()
        {
            var parser = new DranevexSocketParser("ES");
            ExchangeStatistics es = null;
            parser.OnParsedExchangeStatistics += (s, e) => es = e.ParsedData;

            // Segments are split on $ and fields on ;. The expected adv "210" is the part of
            // "123456789210" after its first nine characters. The lowercase "allshr" segment is
            // expected to fill ALLSHR, and the last field of each segment is its net change.
            parser.ParseSocketMessage("{\"t\":\"es\",\"d\":\"123456789210;150;40;400;KSE100;45000.5;1000;2000;45100;44900;120.5$allshr;30000;500;600;30100;29900;-10$\"}");

            Assert.Equal(("210", "150", "40", "400"), (es.adv, es.dec, es.unc, es.total));
            Assert.Equal((45000.5, 1000L, 120.5), (es.KSE100.current_index, es.KSE100.volume_traded, es.KSE100.net_change));
            Assert.Equal(-10, es.ALLSHR.net_change);
        }

        [Fact]
        public void ChinaExchangeStatisticsFrameComputesNetChangeAndFallsBackToPreviousClose()
        {
            var parser = new DranevexSocketParser("ES", true);
            var got = new List<ExchangeStatistics>();
            parser.OnParsedExchangeStatistics += (s, e) => got.Add(e.ParsedData);

            // The expected net change of 100 is 45100 minus 45000, so the first number is read as
            // the current index and the second as the previous close; the comparison allows 6
            // decimal places.
            parser.ParseSocketMessage("{\"t\":\"es\",\"d\":\"KSE100|45100|45000|45200|44900|1000|2000\"}");
            // Current, high and low are zero here, and all three are expected to come back as the
            // previous close of 15000.
            parser.ParseSocketMessage("{\"t\":\"es\",\"d\":\"KSE30|0|15000|0|0|0|0\"}");

            Assert.Equal(100, got[0].KSE100.net_change, 6);
            Assert.Equal((15000d, 15000d, 15000d), (got[1].KSE30.current_index, got[1].KSE30.high_index, got[1].KSE30.low_index));
        }

        [Fact]
        public void MarketDepthFramesReadBothSides()
        {
            var parser = new DranevexSocketParser("MD");
            MarketByOrder mbo = null;
            MarketByPrice mbp = null;
            parser.OnParsedMarketByOrder += (s, e) => mbo = e.ParsedData;
            parser.OnParsedMarketByPrice += (s, e) => mbp = e.ParsedData;

            // After symbol and market comes a pair of lists, buys then sells. Each entry is price,
            // volume, an empty field and the order number.
            parser.ParseSocketMessage("{\"t\":\"mo\",\"d\":[\"HBL\",\"REG\",[[[\"150.5\",\"100\",\"\",\"A1\"]],[[\"151\",\"200\",\"\",\"B1\"],[\"151.5\",\"50\",\"\",\"B2\"]]]]}");
            // Market-by-price entries put volume second and price third, with an empty first
            // field.
            parser.ParseSocketMessage("{\"t\":\"mp\",\"d\":[\"HBL\",\"REG\",[[[\"\",\"300\",\"150.5\"]],[[\"\",\"400\",\"151\"]]]]}");

            Assert.Equal(("HBL", 150.5, 100, "A1"), (mbo.symbol, mbo.data.aBuy[0].buy, mbo.data.aBuy[0].vol, mbo.data.aBuy[0].orderNo));
            Assert.Equal((2, 151.5, "B2"), (mbo.data.aSell.Count, mbo.data.aSell[1].sell, mbo.data.aSell[1].orderNo));
            Assert.Equal((300, 150.5, 400, 151d), (mbp.data.aBuy[0].vol, mbp.data.aBuy[0].buy, mbp.data.aSell[0].vol, mbp.data.aSell[0].sell));
        }

        [Fact]
        public void OrderMessageIsAnObjectOrFixTextDependingOnTheSystem()
        {
            OrderFixResponse plain = null, fix = null;
            var parser = new DranevexSocketParser("PM");
            parser.OnParsedOrderMessage += (s, e) => plain = e.ParsedData;
            var chinaParser = new DranevexSocketParser("PM", true);
            chinaParser.OnParsedOrderMessage += (s, e) => fix = e.ParsedData;

            parser.ParseSocketMessage("{\"t\":\"pm\",\"d\":{\"HOUSE_ORDER_ID\":\"H1\",\"SECURITY_SYMBOL\":\"OGDC\",\"ORDERED_QTY\":100,\"ORDER_PRICE\":120.5,\"orderStatus\":\"0\"}}");
            // "200.00" is expected to read as the whole quantity 200.
            chinaParser.ParseSocketMessage("{\"t\":\"pm\",\"d\":\"1=C1|11=H2|38=200.00|44=99.5|55=HBL|39=2|\"}");

            Assert.Equal(("H1", "OGDC", 100, 120.5, "0"), (plain.HOUSE_ORDER_ID, plain.SECURITY_SYMBOL, plain.ORDERED_QTY, plain.ORDER_PRICE, plain.orderStatus));
            Assert.Equal(("C1", "H2", 200, 99.5, "HBL", "2"), (fix.CLIENT_CODE, fix.HOUSE_ORDER_ID, fix.ORDERED_QTY, fix.ORDER_PRICE, fix.SECURITY_SYMBOL, fix.orderStatus));
        }

        [Fact]
        public void StatusFramesRaiseTheirOwnEvents()
        {
            var parser = new DranevexSocketParser("ST");
            var got = new List<string>();
            parser.OnParsedFeedServerStatus += (s, e) => got.Add("F:" + e.msg);
            parser.OnParsedMessageServerStatus += (s, e) => got.Add("S:" + e.msg);
            parser.OnParsedTradingSessionStatus += (s, e) => got.Add("M:" + e.msg);

            // Codes hf, hm and ht each raise a different event. The exact three-item list shows
            // that each frame fired only its own event, once, and in order.
            foreach (var t in new[] { "hf", "hm", "ht" })
                parser.ParseSocketMessage("{\"t\":\"" + t + "\",\"d\":\"Online\"}");

            Assert.Equal(new[] { "F:Online", "S:Online", "M:Online" }, got);
        }

        [Fact]
        public void UnknownTypeCodeThrows()
        {
            // The message is expected to end with the unrecognised code after "Value:".
            var ex = Assert.Throws<InvalidSwitchCaseException>(() => new DranevexSocketParser("X").ParseSocketMessage("{\"t\":\"zz\",\"d\":\"\"}"));
            Assert.Equal("Invalid socket message type. Value:zz", ex.Message);
        }
    }
}
