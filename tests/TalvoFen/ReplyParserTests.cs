/*
 * Feeds JSON replies to the Dranevex parsers and captures what each one raises through its event.
 * Handlers are attached before parsing, and the asserts read the captured values right after the
 * parse call. The last test chains two parsers: the preferences parser's result is passed to the
 * profile-settings parser.
 */
using System.Collections.Generic;
using System.Drawing;
using TalvoFen.Classes;
using TalvoFen.Parser;
using Xunit;

namespace Tests.TalvoFen
{
    public class ReplyParserTests
    {
        [Fact]
        public void LoginReplyKeepsTheSessionFields()
        {
            var parser = new DranevexLoginInfo();
            LoginInfo got = null;
            parser.OnParsed += (s, e) => got = e.ParsedData;

            // pingSec arrives as a JSON number and is read as an int; aLsnrPorts keeps its order.
            parser.ParseMessage("{\"success\":true,\"aData\":{\"userType\":\"1\",\"scHash\":\"abc\",\"socketServerAddr\":\"127.0.0.1\",\"aLsnrPorts\":[\"9001\",\"9002\"],\"aClients\":[\"C1\"],\"pingSec\":30},\"msg\":\"\"}");

            Assert.True(got.success);
            Assert.Equal(("1", "abc", "127.0.0.1", 30), (got.aData.userType, got.aData.scHash, got.aData.socketServerAddr, got.aData.pingSec));
            Assert.Equal(new[] { "9001", "9002" }, got.aData.aLsnrPorts);
        }

        [Fact]
        public void SymbolListReplyReadsEachRow()
        {
            var parser = new DranevexSymbolsInfo();
            SymbolsInfo got = null;
            parser.OnParsed += (s, e) => got = e.ParsedData;

            parser.ParseMessage("{\"success\":true,\"aData\":[{\"MKT_TYPE\":\"REG\",\"ITEM_SYMBOL\":\"OGDC\",\"ITEM_NAME\":\"Oil\",\"APP_STATUS\":\"1\",\"LOT_SIZE\":500}]}");

            Assert.Equal(("REG", "OGDC", "1", 500), (got.aData[0].MKT_TYPE, got.aData[0].ITEM_SYMBOL, got.aData[0].APP_STATUS, got.aData[0].LOT_SIZE));
        }

        [Fact]
        public void ExchangeStatisticsReplyReadsIndicesAndServerDate()
        {
            var parser = new DranevexExchangeStatistics();
            ExchangeStatisticsAPI got = null;
            parser.ESAPIPostParser += (s, e) => got = e.ParsedData;

            // tot_vol must come out as a long and net_change as a double; the reply's dateTime is
            // kept as text.
            parser.ParseMessageApiData("{\"success\":true,\"aData\":{\"adv\":\"10\",\"tot_vol\":900,\"KSE100\":{\"current_index\":45000.5,\"net_change\":-20}},\"dateTime\":\"18-12-2026 10:00:00 AM\"}");

            Assert.Equal(("10", 900L, 45000.5, -20d), (got.aData.adv, got.aData.tot_vol, got.aData.KSE100.current_index, got.aData.KSE100.net_change));
            Assert.Equal("18-12-2026 10:00:00 AM", got.dateTime);
        }

        [Fact]
        public void MessagesForAnEventWithoutAHandlerAreIgnored()
        {
            var positions = new DranevexTradeItem();
            var got = new List<string>();
            positions.OnParsedClientInventoryPosition += (s, e) => got.Add("inventory");
            var depth = new DranevexMarketByPrice();
            depth.OnWebDataParsed += (s, e) => got.Add("web");

            // Only the FUT message reaches a subscribed handler; the READY message, the null pmkt
            // and the depth message must raise nothing and must not throw.
            positions.ParseMessage("{\"pmkt\":\"FUT\"}");
            positions.ParseMessage("{\"pmkt\":\"READY\"}");
            positions.ParseMessage("{\"pmkt\":null}");
            depth.ParseSocketData("{\"symbol\":\"HBL\"}");

            Assert.Equal(new[] { "inventory" }, got);
        }

        [Fact]
        public void UserPreferencesBecomeProfileSettings()
        {
            var preferences = new DranevexUserPreferences();
            var profile = new DranevexUserProfileSettings();
            UserProfileSettings got = null;
            preferences.OnParsed += (s, e) => profile.ParseData(e.ParsedData.aData);
            profile.OnParsed += (s, e) => got = e.ParsedData;

            // Each PROPERTY_VALUE is JSON text inside JSON, such as {"0":"REG_HBL"} for
            // MBOSymbolList. The unknown property is skipped, and the empty MBPSymbolList value
            // leaves that list null.
            preferences.ParseMessage("{\"success\":true,\"aData\":[" +
                "{\"PROPERTY_NAME\":\"ProfileWatchOneSymbolList\",\"PROPERTY_VALUE\":\"{\\\"0\\\":[\\\"REG_OGDC\\\",\\\"REG_HBL\\\"]}\"}," +
                "{\"PROPERTY_NAME\":\"MBOSymbolList\",\"PROPERTY_VALUE\":\"{\\\"0\\\":\\\"REG_HBL\\\"}\"}," +
                "{\"PROPERTY_NAME\":\"FontMarketWatch\",\"PROPERTY_VALUE\":\"\\\"Tahoma, 9pt, style=Bold\\\"\"}," +
                "{\"PROPERTY_NAME\":\"UserCompleteProfile\",\"PROPERTY_VALUE\":\"G8UA+AE=\"}," +
                "{\"PROPERTY_NAME\":\"NoSuchSetting\",\"PROPERTY_VALUE\":\"1\"}," +
                "{\"PROPERTY_NAME\":\"MBPSymbolList\",\"PROPERTY_VALUE\":\"\"}]}");

            Assert.Equal(new List<string> { "REG_OGDC", "REG_HBL" }, got.ProfileWatchOneSymbolList[0]);
            Assert.Equal("REG_HBL", got.MBOSymbolList[0]);
            // The font text "Tahoma, 9pt, style=Bold" must become a Font of size 9 in bold.
            Assert.Equal((9f, FontStyle.Bold), (got.FontMarketWatch.Size, got.FontMarketWatch.Style));
            // The complete profile is kept exactly as received; decompressing it is left to the
            // settings loader.
            Assert.Equal("G8UA+AE=", got.UserCompleteProfile);
            Assert.Null(got.MBPSymbolList);
            Assert.Null(got.ProfileWatchTwoSymbolList);
        }
    }
}
