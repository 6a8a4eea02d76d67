/*
 * Declares handler signatures for the socket parser, one delegate per message kind, each following
 * the standard (object sender, args) event shape. Being nested in the partial class, they are
 * named from outside as DranevexSocketParser.HeartBeatEventHandler and so on, and any method with
 * matching parameters can be attached with +=. The args types are named unqualified, so they
 * resolve within this class or the TalvoFen.Parser namespace.
 */
namespace TalvoFen.Parser
{
    public partial class DranevexSocketParser
    {
        public delegate void BroadcastMessageHandlerEventHandler(object sender, BroadcastMessageHandlerEventArgs e);

        public delegate void BusinessRejectMessageEventHandler(object sender, BusinessRejectMessageEventArgs e);

        public delegate void CapLockAlertEventHandler(object sender, CapLockAlertEventArgs e);

        public delegate void FeedServerStatusEventHandler(object sender, FeedServerStatusEventArgs e);

        public delegate void ForcedLogoutEventHandler(object sender, ForcedLogoutEventArgs e);

        /// <summary>
        /// Like every delegate here, the signature returns void, so a multicast invocation reports
        /// nothing back to the sender.
        /// </summary>
        public delegate void HeartBeatEventHandler(object sender, HeartBeatEventArgs e);

        public delegate void MarketByOrderEventHandler(object sender, MarketByOrderEventArgs e);

        public delegate void MarketByPriceEventHandler(object sender, MarketByPriceEventArgs e);

        public delegate void MarketFeedEventHandler(object sender, MarketFeedEventArgs e);

        /// <summary>
        /// Carries MarketFeedFromMemoryEventArgs, a different type from MarketFeedEventArgs, so
        /// handlers for the two cannot be swapped.
        /// </summary>
        public delegate void MarketFeedFromMemoryEventHandler(object sender, MarketFeedFromMemoryEventArgs e);

        /// <summary>
        /// Its second parameter is MarketFeedTypeFromMemoryEventArgs, so handlers attached through
        /// it must take that type.
        /// </summary>
        public delegate void MarketFeedTypeEventHandler(object sender, MarketFeedTypeFromMemoryEventArgs e);

        public delegate void MessageServerStatusEventHandler(object sender, MessageServerStatusEventArgs e);

        public delegate void OrderFailureEventHandler(object sender, OrderFailureEventArgs e);

        public delegate void OrderLatencyEventHandler(object sender, OrderLatencyEventArgs e);

        public delegate void OrderMessageEventHandler(object sender, OrderMessageEventArgs e);

        public delegate void OrderRejectEventHandler(object sender, OrderRejectEventArgs e);

        public delegate void OrderSocketResponseEventHandler(object sender, OrderSocketResponseEventArgs e);

        public delegate void ServerTimeEventHandler(object sender, ServerTimeEventArgs e);

        public delegate void TradingSessionStatusEventHandler(object sender, TradingSessionStatusEventArgs e);

        public delegate void UpdateClientListEventHandler(object sender, UpdateClientListEventArgs e);

        public delegate void UpdateRequestTokenEventHandler(object sender, UpdateRequestTokenEventArgs e);

        public delegate void WatchCompletedEventHandler(object sender, WatchCompletedEventArgs e);

        public delegate void TotalMarketVolumeEventHandler(object sender, TotalMarketVolumeEventArgs e);

        public delegate void SymbolClosePriceEventHandler(object sender, SymbolClosePriceEventArgs e);

        public delegate void IndicativeNetAssetsEventHandler(object sender, IndicativeNetAssetsEventArgs e);

        public delegate void ExchangeStatisticsEventHandler(object sender, ExchangeStatisticsEventArgs e);

        public delegate void RealTimeAnnouncementPucarsEventHandler(object sender, RealTimeAnnouncementPucarsEventArgs e);
    }
}
