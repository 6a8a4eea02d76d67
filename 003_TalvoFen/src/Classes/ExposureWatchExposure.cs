/*
 * Service reply holding one exposure record in aData plus a separate aHeader list of strings. The
 * record combines a flat set of double figures with a nested rc table of string rows.
 */
using System.Collections.Generic;

namespace TalvoFen.Classes
{
    public class ExposureWatchExposure
    {
        public bool success { get; set; }
        /// <summary>
        /// This is a single object, not a list, so a JSON array under this key would not bind.
        /// </summary>
        public ExposureWatchExposureData aData { get; set; }
        public List<string> aHeader { get; set; }
        public string msg { get; set; }
        public string execTime { get; set; }
        public string dateTime { get; set; }
    }

    public class ExposureWatchExposureData
    {
        /// <summary>
        /// These doubles stay at 0 when their key is absent from the JSON, so a missing figure and
        /// a real zero look the same.
        /// </summary>
        public double p_led_bal { get; set; }
        public double p_inventory_sold { get; set; }
        public double p_realized_pl_amt { get; set; }
        public double p_mtm_PL { get; set; }
        public double p_cdc_amt { get; set; }
        public double p_held_amt { get; set; }
        public double p_expense_amt { get; set; }
        public double p_net_worth { get; set; }
        public double p_loan_amt { get; set; }
        public double p_fpr_amt { get; set; }
        public double p_markup_amt { get; set; }
        public double p_cdc_amt_hc { get; set; }
        public double p_acc_per { get; set; }
        public double p_acc_per_lev { get; set; }
        public double p_acc_per_fut { get; set; }
        public double p_open_pos { get; set; }
        public double p_cash_margin_req { get; set; }
        public double p_cash_block { get; set; }
        public double p_cash_withdrawal { get; set; }
        public double p_extra_1 { get; set; }
        public double p_extra_2 { get; set; }
        public double p_extra_3 { get; set; }
        /// <summary>
        /// rc is a nested list in which each inner list is a row of strings, independent of the
        /// double fields above.
        /// </summary>
        public List<List<string>> rc { get; set; }
    }
}
