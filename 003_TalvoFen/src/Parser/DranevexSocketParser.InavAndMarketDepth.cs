/*
 * Turns position-indexed rows for indicative net asset values and for depth by order and by price
 * into records, then raises their events. Each helper does this only when a handler is attached.
 * It reads fixed positions and sends numeric text through the shared GetIntValue and
 * GetDoubleValue. Unparsable numbers therefore become 0, while missing positions or wrong nested
 * types throw.
 */
using TalvoFen.Classes;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace TalvoFen.Parser
{
    public partial class DranevexSocketParser
    {
        #region Indicative Net Assets
        /// <summary>
        /// Expects five entries: symbol, volume, rate, value and time, with the first and last
        /// stored as received. The elements are dynamic, so the helper calls bind at run time and
        /// need string elements. Example: ["ABC", "1000", "2.5", "10.25", "10:30"] gives Volume
        /// 1000, Rate 2.5 and InavValue 10.25.
        /// </summary>
        private void RaiseIndicativeNetAssetsEvent(List<dynamic> receivedData)
        {
            if (OnParsedIndicativeNetAssets != null)
            {
                var data = new IndicativeNetAssetsRecord();
                data.SymbolCode = receivedData[0];
                data.Volume = GetIntValue(receivedData[1]);
                data.Rate = GetDoubleValue(receivedData[2]);
                data.InavValue = GetDoubleValue(receivedData[3]);
                data.InavTime = receivedData[4];
                IndicativeNetAssetsEventArgs e = new IndicativeNetAssetsEventArgs(data);
                OnParsedIndicativeNetAssets(this, e);
            }
        }
        #endregion

        #region Market By Order
        /// <summary>
        /// Position 2 must be a JSON array holding two arrays, buy entries first and sell entries
        /// second. Each entry is [price, volume, flag, order number]. If either array is missing or
        /// not an array, the as-casts give null and the loop throws. Example: buy entry ["101.5",
        /// "200", "N", "7"] gives buy 101.5, vol 200, flag "N" and orderNo "7".
        /// </summary>
        private void RaiseMarketByOrderEvent(List<dynamic> receivedData)
        {
            if(OnParsedMarketByOrder != null)
            {
                var marketByOrder = new MarketByOrder();
                var data = new MarketByOrder.Records();
                data.aBuy = new List<MarketByOrder.BuyRecord>();
                data.aSell = new List<MarketByOrder.SellRecord>();

                marketByOrder.symbol = receivedData[0];
                marketByOrder.type = receivedData[1];

                var arr = receivedData[2] as JArray;
                foreach (var buy in arr[0] as JArray)
                {
                    var obj = new MarketByOrder.BuyRecord();
                    // Each cell's raw value goes through ToString, so number and string tokens
                    // both reach the parsers as text. A cell that is not a JValue, or that holds a
                    // JSON null, throws here.
                    obj.buy = GetDoubleValue(((buy[0] as JValue).Value).ToString());
                    obj.vol = GetIntValue(((buy[1] as JValue).Value).ToString());
                    obj.flag = ((buy[2] as JValue).Value).ToString();
                    obj.orderNo = ((buy[3] as JValue).Value).ToString();
                    data.aBuy.Add(obj);
                }

                foreach (var sell in arr[1] as JArray)
                {
                    var obj = new MarketByOrder.SellRecord();
                    obj.sell = GetDoubleValue(((sell[0] as JValue).Value).ToString());
                    obj.vol = GetIntValue(((sell[1] as JValue).Value).ToString());
                    obj.flag = ((sell[2] as JValue).Value).ToString();
                    obj.orderNo = ((sell[3] as JValue).Value).ToString();
                    data.aSell.Add(obj);
                }

                marketByOrder.data = data;
                MarketByOrderEventArgs e = new MarketByOrderEventArgs(marketByOrder);
                OnParsedMarketByOrder(this, e);
            }
        }
        #endregion

        #region Market By Price
        /// <summary>
        /// Depth by price uses three positions in a different order from depth by order, [flag,
        /// volume, price], with no order number.
        /// </summary>
        private void RaiseMarketByPriceEvent(List<dynamic> receivedData)
        {
            if (OnParsedMarketByPrice != null)
            {
                var marketByPrice = new MarketByPrice();
                var data = new MarketByPrice.Records();
                data.aBuy = new List<MarketByPrice.BuyRecord>();
                data.aSell = new List<MarketByPrice.SellRecord>();

                marketByPrice.symbol = receivedData[0];
                marketByPrice.type = receivedData[1];

                var arr = receivedData[2] as JArray;
                foreach (var buy in arr[0] as JArray)
                {
                    var obj = new MarketByPrice.BuyRecord();
                    obj.flag = ((buy[0] as JValue).Value).ToString();
                    obj.vol = GetIntValue(((buy[1] as JValue).Value).ToString());
                    obj.buy = GetDoubleValue(((buy[2] as JValue).Value).ToString());
                    data.aBuy.Add(obj);
                }

                foreach (var sell in arr[1] as JArray)
                {
                    var obj = new MarketByPrice.SellRecord();
                    obj.flag = ((sell[0] as JValue).Value).ToString();
                    obj.vol = GetIntValue(((sell[1] as JValue).Value).ToString());
                    obj.sell = GetDoubleValue(((sell[2] as JValue).Value).ToString());
                    data.aSell.Add(obj);
                }

                marketByPrice.data = data;
                MarketByPriceEventArgs e = new MarketByPriceEventArgs(marketByPrice);
                OnParsedMarketByPrice(this, e);
            }
        }
        #endregion
    }
}
