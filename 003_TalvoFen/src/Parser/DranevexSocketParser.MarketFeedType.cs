/*
 * Builds the same 24-position MarketFeed as RaiseMarketFeedFromMemory but publishes it through
 * OnParsedMarketFeedType. The feed is wrapped in MarketFeedTypeFromMemoryEventArgs, and it is
 * built only when that event has a subscriber.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Collections.Generic;
using System.Net.WebSockets;
using System.IO.Compression;
using TalvoFen.Classes;

namespace TalvoFen.Parser
{
    public partial class DranevexSocketParser
    {
        private void RaiseMarketFeedType(List<dynamic> receivedData)
        {
            // With no subscriber, nothing is indexed or converted, so a short or malformed record
            // only throws while someone is listening.
            if (OnParsedMarketFeedType != null)
            {
                // The position-to-field mapping is identical to the one in
                // RaiseMarketFeedFromMemory. If the record layout changes, both must change
                // together, or the two events will report different values for the same data.
                MarketFeed marketFeedType = new MarketFeed()
                {
                    symbol_code = receivedData[0],
                    market_code = receivedData[1],
                    symbol_state = receivedData[2],
                    symbol_flag = receivedData[3],
                    bid_volume = GetIntValue(receivedData[4]),
                    bid_price = GetDoubleValue(receivedData[5]),
                    ask_price = GetDoubleValue(receivedData[6]),
                    ask_volume = GetIntValue(receivedData[7]),
                    last_trade_price = GetDoubleValue(receivedData[8]),
                    last_trade_volume = GetIntValue(receivedData[9]),
                    last_trade_time = receivedData[10],
                    last_day_close_price = GetDoubleValue(receivedData[11]),
                    symbol_direction = receivedData[12],
                    average_price = GetDoubleValue(receivedData[13]),
                    high_price = GetDoubleValue(receivedData[14]),
                    low_price = GetDoubleValue(receivedData[15]),
                    net_change = GetDoubleValue(receivedData[16]),
                    total_traded_volume = GetLongValue(receivedData[17]),
                    total_trades = GetIntValue(receivedData[18]),
                    open_price = GetDoubleValue(receivedData[19]),
                    AggregatedBuyerVolume = GetLongValue(receivedData[20]),
                    AggregatedBuyerPrice = GetDoubleValue(receivedData[21]),
                    AggregatedSellerPrice = GetDoubleValue(receivedData[22]),
                    AggregatedSellerVolume = GetLongValue(receivedData[23])

                };
                MarketFeedTypeFromMemoryEventArgs e = new MarketFeedTypeFromMemoryEventArgs(marketFeedType);
                // Subscribers run synchronously before this method returns. An exception thrown in
                // a handler propagates back to the caller of RaiseMarketFeedType.
                OnParsedMarketFeedType(this, e);
            }
        }
    }
}
