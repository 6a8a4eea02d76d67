/*
 * Defines the argument type for each parser event and the private helpers that raise many of them.
 * Every raising helper checks that its On... event has a handler and builds the arguments only
 * then. It calls the handlers inline with the parser as sender, so a handler's exception leaves
 * through the helper. The watch path turns rows of strings into MarketFeed records by position
 * through GetIntValue, GetDoubleValue and GetLongValue. The feed, net-asset and depth parsers use
 * the same helpers, which turn unparsable text into 0. Most argument types expose data through
 * private setters, while the order-response, PUCARS and broadcast types use public fields.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TalvoFen.Classes;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace TalvoFen.Parser
{
    public partial class DranevexSocketParser
    {
        #region Parser

        #region Events

        #region Business Reject Message
        /// <summary>
        /// Class to Define Business Reject Message Event
        /// </summary>
        public class BusinessRejectMessageEventArgs : EventArgs
        {
            public BusinessRejectMessageEventArgs(BusinessRejectMessageRecord businessRejectMessage)
            {
                this.ParsedData = businessRejectMessage;
            }

            /// <summary>
            /// The setter is private, so handlers cannot swap the record. The object is shared by
            /// reference, though, so field changes made by one handler are visible to the next.
            /// </summary>
            public BusinessRejectMessageRecord ParsedData { get; private set; }
        }
        #endregion

        #region Caps Lock Alert
        /// <summary>
        /// Class to Define Caps Lock Alert Event
        /// </summary>
        public class CapLockAlertEventArgs : EventArgs
        {
            /// <summary>
            /// Stores the given reference as is; a null argument is accepted and reaches handlers
            /// as null.
            /// </summary>
            public CapLockAlertEventArgs(CapLockRecord pCapLockRecord)
            {
                this.ParsedData = pCapLockRecord;
            }

            public CapLockRecord ParsedData { get; private set; }
        }
        #endregion

        #region Feed Server Status
        /// <summary>
        /// Class to Define Feed Server Status Event
        /// </summary>
        public class FeedServerStatusEventArgs : EventArgs
        {
            /// <summary>
            /// Carries only the message text, with null stored unchanged.
            /// </summary>
            public FeedServerStatusEventArgs(string pMsg)
            {
                msg = pMsg;
            }
            public string msg { get; private set; }
        }

        /// <summary>
        /// Raises OnParsedMessageServerStatus with MessageServerStatusEventArgs. With no handler
        /// attached it returns without allocating anything. Because handlers run inline, an
        /// exception thrown in one propagates to whoever called this helper.
        /// </summary>
        private void RaiseMessageServerStatusEvent(string msg)
        {
            if (OnParsedMessageServerStatus != null)
            {
                MessageServerStatusEventArgs e = new MessageServerStatusEventArgs(msg);
                OnParsedMessageServerStatus(this, e);
            }
        }
        #endregion

        #region Forced LogOut
        /// <summary>
        /// Class to Define ForcedLogout Event
        /// </summary>
        public class ForcedLogoutEventArgs : EventArgs
        {
            /// <summary>
            /// Same shape as the other message-only argument types: one string that handlers can
            /// read but not reassign.
            /// </summary>
            public ForcedLogoutEventArgs(string pMsg)
            {
                msg = pMsg;
            }
            public string msg { get; private set; }
        }
        #endregion

        #region Exchange Statistics
        /// <summary>
        /// Class to Define Exchange Statistics Event
        /// </summary>
        public class ExchangeStatisticsEventArgs : EventArgs
        {
            /// <summary>
            /// Wraps the ExchangeStatistics instance by reference, without copying it.
            /// </summary>
            public ExchangeStatisticsEventArgs(ExchangeStatistics pExchangeStatistics)
            {
                this.ParsedData = pExchangeStatistics;
            }

            public ExchangeStatistics ParsedData { get; private set; }
        }
        #endregion

        #region HeartBeat
        /// <summary>
        /// Class to Define HeartBeat Event
        /// </summary>
        public class HeartBeatEventArgs : EventArgs
        {
            /// <summary>
            /// Keeps the socket name next to the value passed as t, letting one handler tell apart
            /// heartbeats from different sockets.
            /// </summary>
            public HeartBeatEventArgs(string psocketName, string t)
            {
                SocketName = psocketName;
                ParsedData = t;
            }

            public string ParsedData
            {
                get;
                private set;
            }

            public string SocketName { get; private set; }
        }
        #endregion

        #region IndicativeNetAssetsRecord
        /// <summary>
        /// Class to Define IndicativeNetAssetsRecord Event
        /// </summary>
        public class IndicativeNetAssetsEventArgs : EventArgs
        {
            /// <summary>
            /// Exposes its record through the lowercase property data, unlike the ParsedData name
            /// used by most other argument types.
            /// </summary>
            public IndicativeNetAssetsEventArgs(IndicativeNetAssetsRecord pIndicativeNetAssetsRecord)
            {
                this.data = pIndicativeNetAssetsRecord;
            }

            public IndicativeNetAssetsRecord data { get; private set; }
        }
        #endregion

        #region MarketByOrder
        /// <summary>
        /// Class to Define MarketByOrder Event
        /// </summary>
        public class MarketByOrderEventArgs : EventArgs
        {
            /// <summary>
            /// Wraps the MarketByOrder that RaiseMarketByOrderEvent builds; the record is passed by
            /// reference.
            /// </summary>
            public MarketByOrderEventArgs(MarketByOrder pMarketByOrder)
            {
                this.ParsedData = pMarketByOrder;
            }

            public MarketByOrder ParsedData { get; private set; }
        }
        #endregion

        #region MarketByPrice
        /// <summary>
        /// Class to Define MarketByPrice Event
        /// </summary>
        public class MarketByPriceEventArgs : EventArgs
        {
            public MarketByPriceEventArgs(MarketByPrice pMarketByPrice)
            {
                this.ParsedData = pMarketByPrice;
            }

            public MarketByPrice ParsedData { get; private set; }
        }
        #endregion

        #region MarketFeed
        /// <summary>
        /// Class to Define MarketFeed Event
        /// </summary>
        public class MarketFeedEventArgs : EventArgs
        {
            /// <summary>
            /// Holds both the parsed MarketFeed and the string the caller passed with it;
            /// RaiseMarketFeedEvent supplies its actualData argument here.
            /// </summary>
            public MarketFeedEventArgs(MarketFeed pMarketFeed, string pActualData)
            {
                this.marketFeedData = pMarketFeed;
                this.ActualFeed = pActualData;
            }

            public MarketFeed marketFeedData { get; private set; }
            public string ActualFeed { get; private set; }
        }

        /// <summary>
        /// Class to Define MarketFeedTypeFromMemory Event
        /// </summary>
        public class MarketFeedTypeFromMemoryEventArgs : EventArgs
        {
            /// <summary>
            /// Holds only the record, with no accompanying text. It has the same shape as
            /// MarketFeedFromMemoryEventArgs but is a separate type.
            /// </summary>
            public MarketFeedTypeFromMemoryEventArgs(MarketFeed pMarketFeed)
            {
                this.marketFeedData = pMarketFeed;
            }

            public MarketFeed marketFeedData { get; private set; }
        }

        /// <summary>
        /// Class to Define MarketFeedFromMemory Event
        /// </summary>
        public class MarketFeedFromMemoryEventArgs : EventArgs
        {
            public MarketFeedFromMemoryEventArgs(MarketFeed pMarketFeed)
            {
                this.marketFeedData = pMarketFeed;
            }

            public MarketFeed marketFeedData { get; private set; }
        }

        #endregion

        #region MessageServer Status
        /// <summary>
        /// Class to Define MessageServer Status Event
        /// </summary>
        public class MessageServerStatusEventArgs : EventArgs
        {
            /// <summary>
            /// Argument type used by RaiseMessageServerStatusEvent above.
            /// </summary>
            public MessageServerStatusEventArgs(string pMsg)
            {
                msg = pMsg;
            }
            public string msg { get; private set; }
        }
        #endregion

        #region Order Failure
        /// <summary>
        /// Class to Define Order Failure Event
        /// </summary>
        public class OrderFailureEventArgs : EventArgs
        {
            public OrderFailureEventArgs(string pMsg)
            {
                msg = pMsg;
            }
            public string msg { get; private set; }
        }

        /// <summary>
        /// Wraps the failure text and raises OnParsedOrderFailure only when a handler is attached.
        /// </summary>
        private void RaiseOrderFailureEvent(string msg)
        {
            if (OnParsedOrderFailure != null)
            {
                OrderFailureEventArgs e = new OrderFailureEventArgs(msg);
                OnParsedOrderFailure(this, e);
            }
        }
        #endregion

        #region Order Response
        /// <summary>
        /// Class to Define OrderMessage Event
        /// </summary>
        public class OrderMessageEventArgs : EventArgs
        {
            /// <summary>
            /// Event Arguments for ParsedData
            /// </summary>
            public OrderFixResponse ParsedData;

            /// <summary>
            /// ParsedData is a public field, so a handler may reassign it. Every handler of one
            /// event receives the same args object, so later handlers see that change.
            /// </summary>
            public OrderMessageEventArgs(OrderFixResponse pData)
            {
                this.ParsedData = pData;
            }
        }

        /// <summary>
        /// Passes the OrderFixResponse through unchanged, with no validation or copying.
        /// </summary>
        private void RaiseOrderMessageEvent(OrderFixResponse pData)
        {
            if (OnParsedOrderMessage != null)
            {
                OrderMessageEventArgs e = new OrderMessageEventArgs(pData);
                OnParsedOrderMessage(this, e);
            }
        }
        #endregion

        #region Order Reject Response
        /// <summary>
        /// Class to Define OrderReject Event
        /// </summary>
        public class OrderRejectEventArgs : EventArgs
        {
            /// <summary>
            /// Event Arguments for ParsedData
            /// </summary>
            public OrderRejectResponseData ParsedData;

            /// <summary>
            /// As with OrderMessageEventArgs, ParsedData is a writable public field shared by all
            /// handlers of one raise.
            /// </summary>
            public OrderRejectEventArgs(OrderRejectResponseData pData)
            {
                this.ParsedData = pData;
            }
        }

        private void RaiseOrderRejectEvent(OrderRejectResponseData pData)
        {
            if (OnParsedOrderReject != null)
            {
                OrderRejectEventArgs e = new OrderRejectEventArgs(pData);
                OnParsedOrderReject(this, e);
            }
        }
        #endregion

        #region Order Socket Response
        /// <summary>
        /// Class to Define OrderSocketResponse Event
        /// </summary>
        public class OrderSocketResponseEventArgs : EventArgs
        {
            /// <summary>
            /// Event Arguments for ParsedData
            /// </summary>
            public OrderSocketResponseData ParsedData;

            public OrderSocketResponseEventArgs(OrderSocketResponseData pData)
            {
                this.ParsedData = pData;
            }
        }

        private void RaiseOrderSocketResponseEvent(OrderSocketResponseData pData)
        {
            if (OnParsedOrderSocketResponse != null)
            {
                OrderSocketResponseEventArgs e = new OrderSocketResponseEventArgs(pData);
                OnParsedOrderSocketResponse(this, e);
            }
        }
        #endregion

        #region TotalMarketVolume
        /// <summary>
        /// Class to Define TotalMarketVolume Event
        /// </summary>
        public class TotalMarketVolumeEventArgs : EventArgs
        {
            /// <summary>
            /// Accepts exactly two shapes. One element holds only the volume; four elements add
            /// advance, decline and unchanged. Any other count, including zero, leaves
            /// TotalMarketVolume at 0 and the three strings null. Example: ["1500", "12", "8", "3"]
            /// gives 1500, "12", "8" and "3".
            /// </summary>
            public TotalMarketVolumeEventArgs(List<dynamic> receivedData)
            {
                // long.Parse throws on text that is not a whole number, such as "1500.5" or "",
                // and the exception leaves the constructor. Unlike GetLongValue, it has no
                // fallback to 0.
                if (receivedData.Count == 1)
                {
                    //Response from server when no date received
                    this.TotalMarketVolume = long.Parse(receivedData[0]);
                }
                else if (receivedData.Count == 4)
                {
                    //Response from server when date received
                    this.TotalMarketVolume = long.Parse(receivedData[0]); //total market volume
                    // These assignments from dynamic bind at run time. An element that is not a
                    // string at that point makes the binder throw instead of converting it.
                    this.Advance = receivedData[1];
                    this.Decline = receivedData[2];
                    this.Unchanged = receivedData[3];
                }
            }

            public long TotalMarketVolume { get; private set; }
            public string Advance { get; private set; }
            public string Decline { get; private set; }
            public string Unchanged { get; private set; }
        }


        /// <summary>
        /// The args, and with them the parse of the volume, are built only when a handler is
        /// attached, so a malformed volume throws only while someone is listening.
        /// </summary>
        private void RaiseTotalMarketVolume(List<dynamic> receivedData)
        {
            if (OnParsedTotalMarketVolume != null)
            {
                TotalMarketVolumeEventArgs e = new TotalMarketVolumeEventArgs(receivedData);
                OnParsedTotalMarketVolume(this, e);
            }
        }
        #endregion

        #region Trading Session Status
        /// <summary>
        /// Class to Define TradingSessionStatus Event
        /// </summary>
        public class TradingSessionStatusEventArgs : EventArgs
        {
            public TradingSessionStatusEventArgs(string pMsg)
            {
                msg = pMsg;
            }
            public string msg { get; private set; }
        }

        private void RaiseTradingSessionStatusEvent(string msg)
        {
            if (OnParsedTradingSessionStatus != null)
            {
                TradingSessionStatusEventArgs e = new TradingSessionStatusEventArgs(msg);
                OnParsedTradingSessionStatus(this, e);
            }
        }
        #endregion

        #region Update ClientList
        /// <summary>
        /// Class to Define UpdateClientList Event
        /// </summary>
        public class UpdateClientListEventArgs : EventArgs
        {
            /// <summary>
            /// Carries no data; the event itself is the whole signal.
            /// </summary>
            public UpdateClientListEventArgs() { }
        }

        private void RaiseUpdateClientListEvent()
        {
            if (OnParsedUpdateClientList != null)
            {
                UpdateClientListEventArgs e = new UpdateClientListEventArgs();
                OnParsedUpdateClientList(this, e);
            }
        }

        #endregion

        #region Update Request Token
        /// <summary>
        /// Class to Define Update Request Token Event
        /// </summary>
        public class UpdateRequestTokenEventArgs : EventArgs
        {
            public UpdateRequestTokenEventArgs(string pMsg)
            {
                msg = pMsg;
            }
            public string msg { get; private set; }
        }

        private void RaiseUpdateRequestTokenEvent(string msg)
        {
            if (OnParsedUpdateRequestToken != null)
            {
                UpdateRequestTokenEventArgs e = new UpdateRequestTokenEventArgs(msg);
                OnParsedUpdateRequestToken(this, e);
            }
        }
        #endregion

        #region Order Latency Data
        /// <summary>
        /// Class to Define Order Latency Event
        /// </summary>
        public class OrderLatencyEventArgs : EventArgs
        {
            public OrderLatencyEventArgs(string pMsg)
            {
                msg = pMsg;
            }
            public string msg { get; private set; }
        }

        /// <summary>
        /// Follows the same check-then-invoke pattern as the Raise helpers, raising
        /// OnParsedOrderLatency with the message text.
        /// </summary>
        private void OrderLatencyEvent(string msg)
        {
            if (OnParsedOrderLatency != null)
            {
                OrderLatencyEventArgs e = new OrderLatencyEventArgs(msg);
                OnParsedOrderLatency(this, e);
            }
        }
        #endregion

        #region Server Time
        /// <summary>
        /// Class to Define Server Time Event
        /// </summary>
        public class ServerTimeEventArgs : EventArgs
        {
            public ServerTimeEventArgs(ServerTime pMsg)
            {
                ParsedData = pMsg;
            }
            public ServerTime ParsedData { get; private set; }
        }

        private void RaiseServerTimeEvent(ServerTime msg)
        {
            if (OnParsedServerTime != null)
            {
                ServerTimeEventArgs e = new ServerTimeEventArgs(msg);
                OnParsedServerTime(this, e);
            }
        }
        #endregion

        #region Symbol Close Price
        /// <summary>
        /// Class to Define Symbol Close Price Event
        /// </summary>
        public class SymbolClosePriceEventArgs : EventArgs
        {
            /// <summary>
            /// Keeps the text unparsed; nothing here turns it into a price.
            /// </summary>
            public SymbolClosePriceEventArgs(string text)
            {
                ParsedData = text;
            }

            public string ParsedData
            {
                get;
                private set;
            }
        }

        /// <summary>
        /// Raises OnParsedSymbolClosePrice with the text exactly as given.
        /// </summary>
        private void SymbolClosePrice(string msg)
        {
            if (OnParsedSymbolClosePrice != null)
            {
                SymbolClosePriceEventArgs e = new SymbolClosePriceEventArgs(msg);
                OnParsedSymbolClosePrice(this, e);
            }
        }
        #endregion

        #region Watch
        /// <summary>
        /// Class to Define WatchCompleted Event
        /// </summary>
        public class WatchCompletedEventArgs : EventArgs
        {
            /// <summary>
            /// Carries the text message together with rows that RaiseWatchCompletedEvent has
            /// already converted to MarketFeed records.
            /// </summary>
            public WatchCompletedEventArgs(string text, List<MarketFeed> feedArray)
            {
                ParsedData = text;
                MarketFeedArray = feedArray;
            }

            public string ParsedData
            {
                get;
                private set;
            }

            public List<MarketFeed> MarketFeedArray
            {
                get;
                private set;
            }
        }

        /// <summary>
        /// Converts every row to a MarketFeed before raising OnParsedWatchCompleted, and only when
        /// a handler is attached. Each row is read by position and needs at least 20 entries. A
        /// shorter row throws ArgumentOutOfRangeException and no event is raised. An empty
        /// feedArray raises the event with an empty list.
        /// </summary>
        private void RaiseWatchCompletedEvent(string msg, List<List<string>> feedArray)
        {
            if (OnParsedWatchCompleted != null)
            {
                List<MarketFeed> marketFeedArray = new List<MarketFeed>();

                foreach (List<string> feed in feedArray)
                {
                    // Only positions 0 to 19 are filled. The aggregated buyer and seller fields,
                    // which RaiseMarketFeedEvent reads from positions 20 to 23, keep whatever a
                    // new MarketFeed gives them.
                    MarketFeed mf = new MarketFeed();
                    // Text fields are copied as is. Numeric ones go through the Get*Value helpers,
                    // so "" or "abc" becomes 0 rather than failing the whole row.
                    mf.symbol_code = feed[0];
                    mf.market_code = feed[1];
                    mf.symbol_state = feed[2];
                    mf.symbol_flag = feed[3];
                    mf.bid_volume = GetIntValue(feed[4]);
                    mf.bid_price = GetDoubleValue(feed[5]);
                    mf.ask_price = GetDoubleValue(feed[6]);
                    mf.ask_volume = GetIntValue(feed[7]);
                    mf.last_trade_price = GetDoubleValue(feed[8]);
                    mf.last_trade_volume = GetIntValue(feed[9]);
                    mf.last_trade_time = feed[10];
                    mf.last_day_close_price = GetDoubleValue(feed[11]);
                    mf.symbol_direction = feed[12];
                    mf.average_price = GetDoubleValue(feed[13]);
                    mf.high_price = GetDoubleValue(feed[14]);
                    mf.low_price = GetDoubleValue(feed[15]);
                    mf.net_change = GetDoubleValue(feed[16]);
                    // Parsed as long, so totals above the int range, such as "3000000000", are
                    // kept.
                    mf.total_traded_volume = GetLongValue(feed[17]);
                    mf.total_trades = GetIntValue(feed[18]);
                    mf.open_price = GetDoubleValue(feed[19]);
                    marketFeedArray.Add(mf);
                }

                // The event fires once for the whole batch, after every row has been converted,
                // not once per row.
                WatchCompletedEventArgs e = new WatchCompletedEventArgs(msg, marketFeedArray);
                OnParsedWatchCompleted(this, e);
            }
        }

        /// <summary>
        /// Parses through double, so decimal text is accepted and truncated toward zero: "12.9"
        /// gives 12 and "-3.7" gives -3. Null, empty or non-numeric text makes double.Parse throw,
        /// which becomes 0, so a bad value cannot be told apart from a real zero.
        /// </summary>
        private int GetIntValue(string value)
        {
            try
            {
                // The invariant culture makes "." the decimal point whatever the machine's
                // regional settings. The default number style also accepts group separators, so
                // "1,200" parses as 1200.
                return (int)(double.Parse(value, CultureInfo.InvariantCulture));
            }
            catch (Exception ex)
            {
                // Any exception, not only FormatException, ends here as 0.
                return 0;
            }
        }

        /// <summary>
        /// Returns the parsed value unchanged, or 0 for null, empty or unparsable text; "1,234.5"
        /// gives 1234.5.
        /// </summary>
        private double GetDoubleValue(string value)
        {
            try
            {
                return double.Parse(value, CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                return 0;
            }
        }

        /// <summary>
        /// Like GetIntValue but casts to long, so "3000000000" gives 3000000000, a value outside
        /// the int range.
        /// </summary>
        private long GetLongValue(string value)
        {
            try
            {
                return (long)(double.Parse(value, CultureInfo.InvariantCulture));
            }
            catch (Exception ex)
            {
                return 0;
            }
        }

        #endregion

        #region RealTimeAnnouncementPucars
        /// <summary>
        /// Class to Define PUCARS Event
        /// </summary>
        public class RealTimeAnnouncementPucarsEventArgs : EventArgs
        {
            /// <summary>
            /// A public field, writable by any handler and shared among the handlers of one raise.
            /// </summary>
            public RealTimeAnnouncementPucars PucarsData;

            public RealTimeAnnouncementPucarsEventArgs(RealTimeAnnouncementPucars data)
            {
                PucarsData = data;
            }
        }

        private void RaisePucarsData(RealTimeAnnouncementPucars data)
        {
            if (OnParsedPUCARS != null)
            {
                RealTimeAnnouncementPucarsEventArgs e = new RealTimeAnnouncementPucarsEventArgs(data);
                OnParsedPUCARS(this, e);
            }
        }
        #endregion

        #region BroadcastMessage
        /// <summary>
        /// Class to Define BroadcastMessage Event
        /// </summary>
        public class BroadcastMessageHandlerEventArgs : EventArgs
        {
            /// <summary>
            /// BroadcastMessageData declares no members, so handlers get no readable values from
            /// this payload beyond its presence.
            /// </summary>
            public BroadcastMessageData MessageData;

            public BroadcastMessageHandlerEventArgs(BroadcastMessageData data)
            {
                MessageData = data;
            }
        }

        private void RaiseBroadcastMessage(BroadcastMessageData data)
        {
            if (OnParsedBroadcastMessageHandler != null)
            {
                BroadcastMessageHandlerEventArgs e = new BroadcastMessageHandlerEventArgs(data);
                OnParsedBroadcastMessageHandler(this, e);
            }
        }
        #endregion
        #endregion

        #region Json 

        /// <summary>
        /// A private nested type whose only member is a settable string property t.
        /// </summary>
        private class SocketMessageType
        {
            public string t { get; set; }
        }
        #endregion

        #endregion Parser


    }
}
