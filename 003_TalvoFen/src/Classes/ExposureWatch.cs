/*
 * Maps the exposure watch response, whose aData object bundles per-symbol exposure rows,
 * buying-power rows, a numeric summary, account details and an ABuyPowerAd block.
 * ClientBuyingPower is read from JSON keys "1" to "10"; the other classes bind by field name. Any
 * part missing from the JSON stays null for lists and objects, or zero for numbers.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace TalvoFen.Classes
{
    public class ExposureWatch
    {
        public bool success;
        public ExposureWatchData aData;
        public string msg;
        public string execTime;
        public string dateTime;
    }

    public class ExposureWatchData
    {
        /// <summary>
        /// cExp and aBuyPower receive one entry per JSON array element, while cExpSum,
        /// accountDetails and aBuyPowerAd are single objects.
        /// </summary>
        public List<ClientExposure> cExp;
        public List<ClientBuyingPower> aBuyPower;
        public ClientExposureSummary cExpSum;
        public ClientDetails accountDetails;
        public ABuyPowerAd aBuyPowerAd;
    }
    #region Exposure Watch Parameter Classes
    /// <summary>
    /// SYMBOL and MARKET are strings, and INVENTORY_HOLDINGS, OPEN_VOLUME, CUR_NET_QTY,
    /// PENDING_NET_QTY and NET_POSITION are ints. Every other field is a double taken as sent.
    /// </summary>
    public class ClientExposure
    {
        public string SYMBOL;
        public string MARKET;
        public double MARKET_RATE;
        public int INVENTORY_HOLDINGS;
        public double INVENTORY_MARKET_VALUE;
        public double INVENTORY_AVG_PRICE;
        public double INVENTORY_AVG_VALUE;
        public double HAIRCUT;
        public double INVENTORY_HAIRCUT_VALUE;
        public int OPEN_VOLUME;
        public double OPEN_VALUE;
        public double OPEN_AVG_PRICE;
        public int CUR_NET_QTY;
        public double CUR_NET_AMT;
        public double CUR_AVG_RATE;
        public int PENDING_NET_QTY;
        public double PENDING_NET_AMT;
        public double PENDING_AVG_RATE;
        public double REALIZED_GAIN_LOSS;
        public double UNREALIZED_MTM_AMOUNT;
        public int NET_POSITION;
    }
    /// <summary>
    /// PolicyValue and TotalPolicyValue stay strings, and the other amounts are doubles. Remaining
    /// is read as sent, not derived here from Total minus Utilized.
    /// </summary>
    public class ClientBuyingPower
    {
        [JsonProperty("1")]
        public string MarketCode;
        [JsonProperty("2")]
        public string SymbolStatus;
        [JsonProperty("3")]
        public string CalculationBasis;
        [JsonProperty("4")]
        public string PolicyValue;
        [JsonProperty("5")]
        public double Total;
        [JsonProperty("6")]
        public double Utilized;
        [JsonProperty("7")]
        public double Remaining;
        [JsonProperty("8")]
        public string TotalPolicyValue;
        [JsonProperty("9")]
        public double MaximumOrderValue;
        [JsonProperty("10")]
        public double ExposureLimit;
    }
    /// <summary>
    /// All 28 fields are doubles bound by their p_-prefixed names. Totals such as p_net_worth are
    /// taken as sent, not computed from the other fields.
    /// </summary>
    public class ClientExposureSummary
    {
        public double p_led_bal;
        public double p_loan_amt;
        public double p_cash_block;
        public double p_cash_withdrawal;
        public double p_cdc_amt;
        public double p_cdc_amt_hc;
        public double p_held_amt;
        public double p_realized_pl_amt;
        public double p_inventory_sold;
        public double p_unreal_mtm_profit;
        public double p_unreal_mtm_loss;
        public double p_net_worth;
        public double p_open_pos;
        public double p_cash_margin_req;
        public double p_col_margin_req;
        public double p_current_buy;
        public double p_current_sell;
        public double p_pending_buy;
        public double p_pending_sell;
        public double p_acc_per;
        public double p_expense_amount;
        public double p_inventory_realized_pl;
        public double p_inventory_unrealized_pl;
        public double p_em1;
        public double p_em2;
        public double p_em3;
        public double p_em4;
        public double p_em5;
    }
    /// <summary>
    /// Every field is a string, so the CDC, NIC and phone numbers are not parsed as numbers here.
    /// </summary>
    public class ClientDetails
    {
        public string p_client_name;
        public string p_dealer_code;
        public string p_dealer_name;
        public string p_cdc_id;
        public string p_nic_no;
        public string p_Address;
        public string p_mobile_no;
        public string p_land_line_no;
        public string p_email_address;
        public string p_dividend_mandate;
    }

    /// <summary>
    /// Holds six doubles bound by name. No total is recomputed from its utilized or amount parts in
    /// this class.
    /// </summary>
    public class ABuyPowerAd
    {
        public double pCdcAmt;
        public double pColUtil;
        public double pTotCol;
        public double pCashAmt;
        public double pCashUtil;
        public double pTotCash;
    }
    #endregion
}
