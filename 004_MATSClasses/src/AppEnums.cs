/*
 * Enumerations the client uses to select order transport, log tags, application theme, list
 * operations, event kinds and feed kinds.
 */
namespace MATS.Classes
{
    public enum OrderMode { SOCKET, API }

    public enum LogType { FeedOut, Connectivity, ExchangeStatistics, Messages }

    public enum ApplicationTheme { KATS, KITS, MATS }

    public enum OperationMode { Add, Remove }

    public enum EventType { Message, Feed }

    public enum FeedType { MarketFeed, MarketByOrder, MarketByPrice }
}
