/*
 * Turns each JSON text frame from a socket into a typed record and raises the matching .NET event.
 * ParseSocketMessage first reads only the type code t. It then deserializes the same text again
 * into the shape that code uses and hands the payload to a Raise method. Codes that share a shape
 * are deserialized once and switched on t a second time. Each Raise method returns early when
 * nothing subscribes; otherwise it splits or reads the payload into a record and invokes the event
 * with this parser as sender. The constructor's settings object and the system flag are shared by
 * every call and pick the wire format for exchange statistics and order messages.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

using TalvoFen.Exceptions;

namespace TalvoFen.Parser
{
    public partial class DranevexSocketParser
    {
      
        /// <summary>
        /// Shared by most deserializations in ParseSocketMessage. The constructor configures it so
        /// that members absent from the JSON get their DefaultValue attribute value and JSON nulls
        /// leave members untouched instead of overwriting them.
        /// </summary>
        JsonSerializerSettings jsonSerializerSettings = null;
        /// <summary>
        /// Public and reassignable, so the value at the time of each heartbeat, not the one passed
        /// at construction, goes into that heartbeat's event args.
        /// </summary>
        public string socketName = null;

        /// <summary>
        /// Chooses between two wire formats for "es" and for "pm"/"tr" messages; it is set once in
        /// the constructor and only read afterwards.
        /// </summary>
        bool isChinaBasedSystem = false;

        /// <summary>
        /// The flag defaults to false, so a caller that passes only a name gets the delimited-text
        /// exchange statistics path and the OrderSocketMessage order shape.
        /// </summary>
        public DranevexSocketParser(string pSocketName,bool isChinaSystem = false)
        {
            socketName = pSocketName;
            isChinaBasedSystem = isChinaSystem;
            jsonSerializerSettings = new JsonSerializerSettings();
            // IgnoreAndPopulate fills members missing from the JSON with their DefaultValue
            // attribute values during deserialization; the "wc" case builds its own settings with
            // Include instead.
            jsonSerializerSettings.DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate;
            jsonSerializerSettings.NullValueHandling = NullValueHandling.Ignore;
        }

        #region events
        /// <summary>
        /// Each event fires at most once per parsed message, with this parser as sender, and only
        /// if a handler is attached; the Raise methods check for null first, so an unsubscribed
        /// event costs no payload parsing.
        /// </summary>
        public event CapLockAlertEventHandler OnParsedCapLockAlert;
        public event ExchangeStatisticsEventHandler OnParsedExchangeStatistics;
        public event FeedServerStatusEventHandler OnParsedFeedServerStatus;
        public event ForcedLogoutEventHandler OnParsedForcedLogout;
        public event HeartBeatEventHandler OnParsedHeartBeat;
        public event IndicativeNetAssetsEventHandler OnParsedIndicativeNetAssets;
        public event MarketByOrderEventHandler OnParsedMarketByOrder;
        public event MarketByPriceEventHandler OnParsedMarketByPrice;
        public event MarketFeedEventHandler OnParsedMarketFeed;
        public event MarketFeedTypeEventHandler OnParsedMarketFeedType;
        public event MarketFeedFromMemoryEventHandler OnParsedMarketFeedMemory;
        public event MessageServerStatusEventHandler OnParsedMessageServerStatus;
        public event OrderFailureEventHandler OnParsedOrderFailure;
        public event OrderMessageEventHandler OnParsedOrderMessage;
        public event TotalMarketVolumeEventHandler OnParsedTotalMarketVolume;
        public event TradingSessionStatusEventHandler OnParsedTradingSessionStatus;
        public event UpdateClientListEventHandler OnParsedUpdateClientList;
        public event UpdateRequestTokenEventHandler OnParsedUpdateRequestToken;
        public event OrderSocketResponseEventHandler OnParsedOrderSocketResponse;
        public event OrderRejectEventHandler OnParsedOrderReject;
        public event ServerTimeEventHandler OnParsedServerTime;


        /// <summary>
        /// Unlike the OnParsed events, this one is raised through a public method, so code outside
        /// this class can fire it with its own record.
        /// </summary>
        public event BusinessRejectMessageEventHandler OnBusinessRejectMessage;
        public event OrderLatencyEventHandler OnParsedOrderLatency;

        public event SymbolClosePriceEventHandler OnParsedSymbolClosePrice;

        public event WatchCompletedEventHandler OnParsedWatchCompleted;
        public event RealTimeAnnouncementPucarsEventHandler OnParsedPUCARS;
        public event BroadcastMessageHandlerEventHandler OnParsedBroadcastMessageHandler;

        #endregion


        #region parsers

        /// <summary>
        /// Frames are parsed twice: once into SocketMessageType just to read t, then again into the
        /// shape for that code. Invalid JSON makes JsonConvert throw, an unknown t throws
        /// InvalidSwitchCaseException, and "ig" is accepted but dropped. Handlers run synchronously
        /// inside this call, so their exceptions surface to the caller here as well.
        /// </summary>
        public void ParseSocketMessage(string text)
        {
            // Only t is used from this first pass; Newtonsoft ignores JSON members the target type
            // lacks, so the rest of the frame is simply skipped here.
            SocketMessageType socketMessageType = JsonConvert.DeserializeObject<SocketMessageType>(text, this.jsonSerializerSettings);
            switch (socketMessageType.t)
            {
                // bp hands the whole deserialized object to its Raise method, while most other
                // cases pass only the d member.
                case "bp":
                    TalvoFen.Classes.RealTimeAnnouncementPucars pucars = JsonConvert.DeserializeObject<TalvoFen.Classes.RealTimeAnnouncementPucars>(text, jsonSerializerSettings);
                    RaisePucarsData(pucars);
                    break;
                case "bh":
                    TalvoFen.Classes.BroadcastMessageHandler handler = JsonConvert.DeserializeObject<TalvoFen.Classes.BroadcastMessageHandler>(text, jsonSerializerSettings);
                    RaiseBroadcastMessage(handler.d);
                    break;
                // Both branches deserialize the same SocketStringParser shape; the flag only
                // decides whether d goes to RaiseExchangeStatisticsEvent or to RaiseESEvent, which
                // expects the semicolon and dollar delimited layout.
                case "es":
                    if (isChinaBasedSystem)
                    {
                        TalvoFen.Classes.SocketStringParser esNew = JsonConvert.DeserializeObject<TalvoFen.Classes.SocketStringParser>(text, jsonSerializerSettings);
                        RaiseExchangeStatisticsEvent(esNew.d);
                    }
                    else
                    {
                        TalvoFen.Classes.SocketStringParser sstES = JsonConvert.DeserializeObject<TalvoFen.Classes.SocketStringParser>(text, jsonSerializerSettings);
                        RaiseESEvent(sstES.d);
                    }
                    break;
                // These seven codes share the array-shaped SocketArrayParser, so the text is
                // deserialized once and then routed on sp.t; because sp comes from the same text,
                // sp.t equals the outer t and one inner case always matches.
                case "in":
                case "mf":
                case "mo":
                case "mp":
                case "tv":
                case "fm":
                case "mm":
                    TalvoFen.Classes.SocketArrayParser sp = JsonConvert.DeserializeObject<TalvoFen.Classes.SocketArrayParser>(text, jsonSerializerSettings);
                    switch (sp.t)
                    {
                        case "in":
                            RaiseIndicativeNetAssetsEvent(sp.d);
                            break;
                        case "mf":
                            // Market feed is the only code in this group whose handler also
                            // receives the raw frame text next to the parsed array.
                            RaiseMarketFeedEvent(sp.d,text);
                            break;
                        case "fm":
                            RaiseMarketFeedFromMemory(sp.d);
                            break;
                         case "mo":
                            RaiseMarketByOrderEvent(sp.d);
                            break;
                        case "mp":
                            RaiseMarketByPriceEvent(sp.d);
                            break;
                         case "tv":
                            RaiseTotalMarketVolume(sp.d);
                            break;
                         case "mm":
                            RaiseMarketFeedType(sp.d);
                            break;
                    }
                    break;                   
                 // Order messages come in two shapes. The flagged system converts
                 // NewOrderSocketMessage through SetOrderMessage before raising, while the other
                 // raises OrderSocketMessage.d directly; both reach the same OnParsedOrderMessage
                 // path.
                 case "pm":
                case "tr":                    
                    if (isChinaBasedSystem)
                    {
                        TalvoFen.Classes.NewOrderSocketMessage orderNew = JsonConvert.DeserializeObject<TalvoFen.Classes.NewOrderSocketMessage>(text, jsonSerializerSettings);
                        RaiseOrderMessageEvent(orderNew.SetOrderMessage());
                    }
                    else
                    {
                        TalvoFen.Classes.OrderSocketMessage order = JsonConvert.DeserializeObject<TalvoFen.Classes.OrderSocketMessage>(text, jsonSerializerSettings);
                        RaiseOrderMessageEvent(order.d);
                    }

                    break;
                case "br":
                    TalvoFen.Classes.BusinessRejectMessage brMsg = JsonConvert.DeserializeObject<TalvoFen.Classes.BusinessRejectMessage>(text, jsonSerializerSettings);
                    RaiseBusinessRejectMessage(brMsg.d);
                    break;
                // or and mr each have their own response type and event, but like br they pass
                // only d onward.
                case "or":
                    TalvoFen.Classes.OrderSocketResponse orderSocket = JsonConvert.DeserializeObject<TalvoFen.Classes.OrderSocketResponse>(text, jsonSerializerSettings);
                    RaiseOrderSocketResponseEvent(orderSocket.d);
                    break;
                case "mr":
                    TalvoFen.Classes.OrderRejectResponse orderReject = JsonConvert.DeserializeObject<TalvoFen.Classes.OrderRejectResponse>(text, jsonSerializerSettings);
                    RaiseOrderRejectEvent(orderReject.d);
                    break;
                case "st":
                    // st passes the whole ServerTime object rather than a d member.
                    TalvoFen.Classes.ServerTime serverTime = JsonConvert.DeserializeObject<TalvoFen.Classes.ServerTime>(text, this.jsonSerializerSettings);
                    RaiseServerTimeEvent(serverTime);
                    break;
                // Every code here carries a single string payload in d, so one SocketStringParser
                // deserialization serves them all and the inner switch picks the Raise method.
                case "ca":
                case "ds":
                case "hb":
                case "hf":
                case "hm":
                case "ht":
                case "of":
                case "uc":
                case "ur":
                case "oa":
                case "od":
                case "cp":
                    TalvoFen.Classes.SocketStringParser sst = JsonConvert.DeserializeObject<TalvoFen.Classes.SocketStringParser>(text, jsonSerializerSettings);

                    switch (sst.t)
                    {
                        case "ca":
                            RaiseCapLockAlertEvent(sst.d);
                            break;
                        case "ds":
                            RaiseForcedLogoutEvent(sst.d);
                            break;
                        case "hb":
                            // Heartbeat ignores d: handlers always receive the literal "HB"
                            // together with socketName.
                            RaiseHeartBeatEvent("HB");
                            break;
                        case "hf":
                            RaiseFeedServerStatusEvent(sst.d);
                            break;
                        case "hm":
                            RaiseMessageServerStatusEvent(sst.d);
                            break;
                        case "ht":
                            RaiseTradingSessionStatusEvent(sst.d);
                            break;
                        case "of":
                            RaiseOrderFailureEvent(sst.d);
                            break;
                        case "uc":
                            // uc passes nothing to its Raise method; the deserialized payload is
                            // discarded.
                            RaiseUpdateClientListEvent();
                            break;
                        case "ur":
                            RaiseUpdateRequestTokenEvent(sst.d);
                            break;
                        // oa and od share one handler that receives only d, so which of the two
                        // codes arrived is not passed along.
                        case "oa":
                        case "od":
                            OrderLatencyEvent(sst.d);
                            break;
                        case "cp":
                            SymbolClosePrice(sst.d);
                            break;
                    }
                    break;
                // Recognised and dropped, so this code never reaches the default throw.
                case "ig":
                    break;

                case "wc":
                    // A new settings object with DefaultValueHandling.Include is built on every wc
                    // message, so members missing from the frame keep their constructor values
                    // instead of taking DefaultValue attribute values.
                    JsonSerializerSettings wcJsonSerializerSettings = new JsonSerializerSettings();
                    wcJsonSerializerSettings.DefaultValueHandling = DefaultValueHandling.Include;
                    wcJsonSerializerSettings.NullValueHandling = NullValueHandling.Ignore;

                    TalvoFen.Classes.SocketStringParser2 sq = JsonConvert.DeserializeObject<TalvoFen.Classes.SocketStringParser2>(text, wcJsonSerializerSettings);
                    RaiseWatchCompletedEvent(sq.wt, sq.d);
                    break;

                // fma and mma use the same SocketStringParser2 shape and event as wc, but with the
                // shared settings, so DefaultValue attributes do apply to them.
                case "fma":
                case "mma":
                    TalvoFen.Classes.SocketStringParser2 sriNew = JsonConvert.DeserializeObject<TalvoFen.Classes.SocketStringParser2>(text, jsonSerializerSettings);
                    RaiseWatchCompletedEvent(sriNew.wt, sriNew.d);
                    break;

                default:
                    // The message ends with the unknown code; for example, t = "xx" gives "Invalid
                    // socket message type. Value:xx".
                    throw new InvalidSwitchCaseException("Invalid socket message type. Value:" + socketMessageType.t);
            }
        }

        public void RaiseBusinessRejectMessage(TalvoFen.Classes.BusinessRejectMessageRecord receivedData)
        {
                    if (OnBusinessRejectMessage == null)
                        return;

                    BusinessRejectMessageEventArgs e = new
                                BusinessRejectMessageEventArgs(receivedData);
                    OnBusinessRejectMessage(this, e);
        }

        #region cap lock alert methods

        /// <summary>
        /// The payload is pipe-delimited as type|mktType|symbol|text, for example "A|REG|XYZ|msg".
        /// Fewer than four fields throws IndexOutOfRangeException, and extra fields are ignored.
        /// Because splitting happens after the subscriber check, a malformed payload throws only
        /// when someone listens.
        /// </summary>
        void RaiseCapLockAlertEvent(string receivedData)
        {
            if (OnParsedCapLockAlert == null)
                return;

            string[] arrayData = receivedData.Split('|');

            TalvoFen.Classes.CapLockRecord record = new Classes.CapLockRecord();

            record.type = arrayData[0];
            record.mktType = arrayData[1];
            record.symbol = arrayData[2];
            record.text = arrayData[3];

            CapLockAlertEventArgs e = new
                        CapLockAlertEventArgs(record);
            OnParsedCapLockAlert(this, e);
        }
        #endregion

        #region exchange statistics
        /// <summary>
        /// Non-flagged exchange statistics: after a fixed nine-character prefix is dropped, the
        /// text is a list of $-terminated segments of ;-separated fields. The first segment holds
        /// adv;dec;unc;total followed by one index's seven fields, and every later segment holds
        /// only those seven fields. Input shorter than nine characters makes Substring throw.
        /// </summary>
        void RaiseESEvent(string receivedData)
        {
            if (OnParsedExchangeStatistics == null)
                return;

            receivedData = receivedData.Substring(9);
            string[] myArray2 = receivedData.Split('$');
            TalvoFen.Classes.ExchangeStatistics es = new TalvoFen.Classes.ExchangeStatistics();

            // The loop stops one short of the array length, so the piece after the final $ is
            // skipped; "1;2;3;4;KSE100;…$ALLSHR;…$" splits into three pieces and only the first
            // two are read. A segment with fewer fields than its branch reads throws
            // IndexOutOfRangeException.
            for (int index = 0; index < myArray2.Length - 1; index++)
            {
                string[] myArray = myArray2[index].Split(';');
                if (index == 0)
                {
                    es.adv = myArray[0];
                    es.dec = myArray[1];
                    es.unc = myArray[2];
                    es.total = myArray[3];

                    // Offsets 4 to 10 of the first segment line up with offsets 0 to 6 of later
                    // segments, so SetESData always sees the same order: code, current, volume,
                    // value, high, low, net change.
                    SetESData(es, myArray[4], myArray[5], myArray[6], myArray[7], myArray[8], myArray[9], myArray[10]);
                }
                else
                {
                    SetESData(es, myArray[0], myArray[1], myArray[2], myArray[3], myArray[4], myArray[5], myArray[6]);
                }
            }

            ExchangeStatisticsEventArgs e = new ExchangeStatisticsEventArgs(es);
            OnParsedExchangeStatistics(this, e);
        }

        /// <summary>
        /// Matches the index code case-insensitively through ToUpper, so "BKTi" and "bkti" both
        /// land in BKTi. A code not listed leaves the object unchanged without any error, and a
        /// repeated code overwrites the earlier record.
        /// </summary>
        private void SetESData(TalvoFen.Classes.ExchangeStatistics exchangeStatistics, string indexCode, string currentIndex, string volumeTraded, string valueTraded, string highIndex, string lowIndex, string netChange)
        {
            switch (indexCode.ToUpper())
            {
                case "ACI":
                    exchangeStatistics.ACI = SetExchangeStatisticsRecord(currentIndex, volumeTraded, valueTraded, highIndex, lowIndex, netChange);
                    break;
                case "ALLSHR":
                    exchangeStatistics.ALLSHR = SetExchangeStatisticsRecord(currentIndex, volumeTraded, valueTraded, highIndex, lowIndex, netChange);
                    break;
                case "BKTI":
                    exchangeStatistics.BKTi = SetExchangeStatisticsRecord(currentIndex, volumeTraded, valueTraded, highIndex, lowIndex, netChange);
                    break;
                case "JSMFI":
                    exchangeStatistics.JSMFI = SetExchangeStatisticsRecord(currentIndex, volumeTraded, valueTraded, highIndex, lowIndex, netChange);
                    break;
                case "KMI30":
                    exchangeStatistics.KMI30 = SetExchangeStatisticsRecord(currentIndex, volumeTraded, valueTraded, highIndex, lowIndex, netChange);
                    break;
                case "KMIALLSHR":
                    exchangeStatistics.KMIALLSHR = SetExchangeStatisticsRecord(currentIndex, volumeTraded, valueTraded, highIndex, lowIndex, netChange);
                    break;
                case "KSE100":
                    exchangeStatistics.KSE100 = SetExchangeStatisticsRecord(currentIndex, volumeTraded, valueTraded, highIndex, lowIndex, netChange);
                    break;
                case "KSE30":
                    exchangeStatistics.KSE30 = SetExchangeStatisticsRecord(currentIndex, volumeTraded, valueTraded, highIndex, lowIndex, netChange);
                    break;
                case "MZNPI":
                    exchangeStatistics.MZNPI = SetExchangeStatisticsRecord(currentIndex, volumeTraded, valueTraded, highIndex, lowIndex, netChange);
                    break;
                case "NBPPGI":
                    exchangeStatistics.NBPPGI = SetExchangeStatisticsRecord(currentIndex, volumeTraded, valueTraded, highIndex, lowIndex, netChange);
                    break;
                case "NITPGI":
                    exchangeStatistics.NITPGI = SetExchangeStatisticsRecord(currentIndex, volumeTraded, valueTraded, highIndex, lowIndex, netChange);
                    break;
                case "OGTI":
                    exchangeStatistics.OGTi = SetExchangeStatisticsRecord(currentIndex, volumeTraded, valueTraded, highIndex, lowIndex, netChange);
                    break;
                case "PSXDIV20":
                    exchangeStatistics.PSXDIV20 = SetExchangeStatisticsRecord(currentIndex, volumeTraded, valueTraded, highIndex, lowIndex, netChange);
                    break;
                case "UPP9":
                    exchangeStatistics.UPP9 = SetExchangeStatisticsRecord(currentIndex, volumeTraded, valueTraded, highIndex, lowIndex, netChange);
                    break;
            }
        }

        /// <summary>
        /// Volume is parsed as long and the other five values as double. Net change is taken from
        /// the wire here, unlike the pipe-delimited overload, which computes it.
        /// </summary>
        private TalvoFen.Classes.ExchangeStatistics.ExchangeStatsRecord SetExchangeStatisticsRecord(string currentIndex, string volumeTraded, string valueTraded, string highIndex, string lowIndex, string netChange)
        {
            TalvoFen.Classes.ExchangeStatistics.ExchangeStatsRecord record = new Classes.ExchangeStatistics.ExchangeStatsRecord();

            record.current_index = GetDoubleValue(currentIndex);
            record.volume_traded = GetLongValue(volumeTraded);
            record.value_traded = GetDoubleValue(valueTraded);
            record.high_index = GetDoubleValue(highIndex);
            record.low_index = GetDoubleValue(lowIndex);
            record.net_change = GetDoubleValue(netChange);

            return record;
        }
        #region Exchange Statistics -China Based System-
        /// <summary>
        /// Flagged exchange statistics arrive as a JSON array: positions 0 to 3 go to adv, dec, unc
        /// and total, and positions 4 to 14 are inner arrays in a fixed index order, KSE100 first
        /// and MZNPI last. A shorter list throws ArgumentOutOfRangeException, and PSXDIV20 and
        /// JSMFI have no slot, so they stay unset.
        /// </summary>
        private void RaiseExchangeStatisticsEvent(List<dynamic> receivedData)
        {
            if (OnParsedExchangeStatistics == null)
                return;

            TalvoFen.Classes.ExchangeStatistics exchangeStatistics = new Classes.ExchangeStatistics();

            // The elements are dynamic, so conversion to each member's type is resolved at run
            // time rather than checked at compile time.
            exchangeStatistics.adv = receivedData[0];
            exchangeStatistics.dec = receivedData[1];
            exchangeStatistics.unc = receivedData[2];
            exchangeStatistics.total = receivedData[3];

            exchangeStatistics.KSE100 = SetExchangeStatisticsRecord(receivedData[4] as Newtonsoft.Json.Linq.JArray);
            exchangeStatistics.ALLSHR = SetExchangeStatisticsRecord(receivedData[5] as Newtonsoft.Json.Linq.JArray);
            exchangeStatistics.KSE30 = SetExchangeStatisticsRecord(receivedData[6] as Newtonsoft.Json.Linq.JArray);
            exchangeStatistics.KMI30 = SetExchangeStatisticsRecord(receivedData[7] as Newtonsoft.Json.Linq.JArray);
            exchangeStatistics.KMIALLSHR = SetExchangeStatisticsRecord(receivedData[8] as Newtonsoft.Json.Linq.JArray);
            exchangeStatistics.BKTi = SetExchangeStatisticsRecord(receivedData[9] as Newtonsoft.Json.Linq.JArray);
            exchangeStatistics.OGTi = SetExchangeStatisticsRecord(receivedData[10] as Newtonsoft.Json.Linq.JArray);
            exchangeStatistics.UPP9 = SetExchangeStatisticsRecord(receivedData[11] as Newtonsoft.Json.Linq.JArray);
            exchangeStatistics.NITPGI = SetExchangeStatisticsRecord(receivedData[12] as Newtonsoft.Json.Linq.JArray);
            exchangeStatistics.NBPPGI = SetExchangeStatisticsRecord(receivedData[13] as Newtonsoft.Json.Linq.JArray);
            exchangeStatistics.MZNPI = SetExchangeStatisticsRecord(receivedData[14] as Newtonsoft.Json.Linq.JArray);

            ExchangeStatisticsEventArgs e = new ExchangeStatisticsEventArgs(exchangeStatistics);
            OnParsedExchangeStatistics(this, e);
        }


        /// <summary>
        /// Each inner array is read by position: current, volume, value, high, low, net change.
        /// Every value is turned back into a string and run through the same GetDoubleValue and
        /// GetLongValue helpers as the text path, so both formats share one conversion. A JSON null
        /// or a non-scalar element at any of the six positions makes the chained access throw.
        /// </summary>
        private TalvoFen.Classes.ExchangeStatistics.ExchangeStatsRecord SetExchangeStatisticsRecord(Newtonsoft.Json.Linq.JArray temp)
        {
            TalvoFen.Classes.ExchangeStatistics.ExchangeStatsRecord record = new Classes.ExchangeStatistics.ExchangeStatsRecord();


            record.current_index = GetDoubleValue((temp[0] as Newtonsoft.Json.Linq.JValue).Value.ToString());
            record.volume_traded = GetLongValue((temp[1] as Newtonsoft.Json.Linq.JValue).Value.ToString());
            record.value_traded = GetDoubleValue((temp[2] as Newtonsoft.Json.Linq.JValue).Value.ToString());
            record.high_index = GetDoubleValue((temp[3] as Newtonsoft.Json.Linq.JValue).Value.ToString());
            record.low_index = GetDoubleValue((temp[4] as Newtonsoft.Json.Linq.JValue).Value.ToString());
            record.net_change = GetDoubleValue((temp[5] as Newtonsoft.Json.Linq.JValue).Value.ToString());

            return record;
        }
        #endregion

        #region exchange statistics by index
        /// <summary>
        /// Single-index update: the pipe-delimited payload starts with the index code, compared
        /// case-sensitively here (BKTi and OGTi in mixed case). Only that one record is filled in a
        /// fresh ExchangeStatistics, and every other member keeps its default. An unmatched code
        /// still raises the event with no index record set.
        /// </summary>
        private void RaiseExchangeStatisticsEvent(string receivedData)
        {
            if (OnParsedExchangeStatistics == null)
                return;

            string[] arrayData = receivedData.Split('|');

            TalvoFen.Classes.ExchangeStatistics eSS = new TalvoFen.Classes.ExchangeStatistics();

            switch (arrayData[0])
            {
                case "ALLSHR":
                    eSS.ALLSHR = SetExchangeStatisticsRecord(arrayData);

                    break;
                case "BKTi":
                    eSS.BKTi = SetExchangeStatisticsRecord(arrayData);
                    break;
                case "KMI30":
                    eSS.KMI30 = SetExchangeStatisticsRecord(arrayData);
                    break;
                case "KMIALLSHR":
                    eSS.KMIALLSHR = SetExchangeStatisticsRecord(arrayData);
                    break;
                case "KSE100":
                    eSS.KSE100 = SetExchangeStatisticsRecord(arrayData);
                    break;
                case "KSE30":
                    eSS.KSE30 = SetExchangeStatisticsRecord(arrayData);
                    break;
                case "MZNPI":
                    eSS.MZNPI = SetExchangeStatisticsRecord(arrayData);
                    break;
                case "NBPPGI":
                    eSS.NBPPGI = SetExchangeStatisticsRecord(arrayData);
                    break;
                case "NITPGI":
                    eSS.NITPGI = SetExchangeStatisticsRecord(arrayData);
                    break;
                case "OGTi":
                    eSS.OGTi = SetExchangeStatisticsRecord(arrayData);
                    break;
                case "UPP9":
                    eSS.UPP9 = SetExchangeStatisticsRecord(arrayData);
                    break;
            }

            ExchangeStatisticsEventArgs e = new ExchangeStatisticsEventArgs(eSS);
            OnParsedExchangeStatistics(this, e);
        }
        /// <summary>
        /// Expects at least seven pipe fields: code, current, field 2, high, low, volume, value.
        /// Volume and value sit at positions 5 and 6, unlike the semicolon layout, which puts them
        /// at 2 and 3 relative to the code.
        /// </summary>
        private TalvoFen.Classes.ExchangeStatistics.ExchangeStatsRecord SetExchangeStatisticsRecord(string[] receivedData)
        {
            TalvoFen.Classes.ExchangeStatistics.ExchangeStatsRecord record = new Classes.ExchangeStatistics.ExchangeStatsRecord();


            record.current_index = GetDoubleValue(receivedData[1]);
            record.volume_traded = GetLongValue(receivedData[5]);
            record.high_index = GetDoubleValue(receivedData[3]);
            record.low_index = GetDoubleValue(receivedData[4]);
            // A current value of zero is replaced by field 2, and high and low are set to that
            // same value, so the record shows a flat reading instead of zeros.
            if (record.current_index == 0.0)
            {
                record.current_index = GetDoubleValue(receivedData[2]);
                record.high_index = record.current_index;
                record.low_index = record.current_index;
            }

            // Net change is derived, not read. With current 105 and field 2 at 100 it is 5; after
            // the zero fallback, current equals field 2, so it is 0.
            record.net_change = record.current_index - GetDoubleValue(receivedData[2]);

            // Value traded is read after the fallback and is not affected by it.
            record.value_traded = GetDoubleValue(receivedData[6]);

            return record;
        }
        #endregion

        #endregion

        #region feed server status methods

        /// <summary>
        /// The status text in d is passed to handlers as-is, without splitting or conversion.
        /// </summary>
        void RaiseFeedServerStatusEvent(string msg)
        {
            if (OnParsedFeedServerStatus == null)
                return;

            FeedServerStatusEventArgs e = new
                FeedServerStatusEventArgs(msg);
            OnParsedFeedServerStatus(this, e);
        }

        #endregion

        #region force logout methods

        /// <summary>
        /// The d string reaches the handler unchanged; this parser takes no action of its own on a
        /// forced logout.
        /// </summary>
        void RaiseForcedLogoutEvent(string msg)
        {
            if (OnParsedForcedLogout == null)
                return;

            ForcedLogoutEventArgs e = new
                ForcedLogoutEventArgs(msg);
            OnParsedForcedLogout(this, e);
        }

        #endregion

        #region heart beat message methods

        /// <summary>
        /// ParseSocketMessage always passes "HB" as t. The args also carry socketName, so a handler
        /// attached to several parsers receives which socket the heartbeat came from.
        /// </summary>
        void RaiseHeartBeatEvent(string t)
        {
            if (OnParsedHeartBeat == null)
                return;

            HeartBeatEventArgs e = new
                HeartBeatEventArgs(socketName, t);
            OnParsedHeartBeat(this, e);
        }

        #endregion

        #endregion
    }
}
