/*
 * Maps one quote feed record by field name, keeping prices as doubles, counts and volumes as ints
 * or longs, and codes and times as strings.
 */
using Newtonsoft.Json;
using System;

namespace TalvoFen.Classes
{
    public class MarketFeed
    {
        #region Market Feed Values
        public double ask_price;        
        /// <summary>
        /// Only ask_volume goes through Converters.IntegerJsonConverter, so its JSON value is read
        /// by that converter rather than by Newtonsoft's default int handling.
        /// </summary>
        [JsonConverter(typeof(Converters.IntegerJsonConverter))]
        public int ask_volume;
        public double average_price;
        public double bid_price;
        public int bid_volume;
        public double high_price;
        public double last_day_close_price;
        public double last_trade_price;
        public string last_trade_time;
        public int last_trade_volume;
        public double low_price;
        public string market_code;
        public double net_change;
        public double open_price;
        public string symbol_code;
        public string symbol_direction;
        public string symbol_flag;
        public string symbol_state;
        /// <summary>
        /// total_traded_volume is a long, while bid, ask and last-trade volumes are ints.
        /// </summary>
        public long total_traded_volume;
        public int total_trades;
        public double uval;
        public double lval;
        public int EXPIRY_DAYS;
        public string FeedType;
        public double FF_BASED_SHARES;
        public double ORD_SHARES;
        public double WEIGHTAGE_PERCENT;

        /// <summary>
        /// Int64 is the same type as long, so the aggregated volumes share total_traded_volume's
        /// range.
        /// </summary>
        public Int64 AggregatedBuyerVolume;
        public double AggregatedBuyerPrice;
        public Int64 AggregatedSellerVolume;
        public double AggregatedSellerPrice;
        #endregion
    }
}
