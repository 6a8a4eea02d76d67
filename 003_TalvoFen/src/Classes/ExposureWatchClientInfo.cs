/*
 * Service reply in which aData is a single object rather than a list, so the JSON must carry an
 * object under that key.
 */
namespace TalvoFen.Classes
{
    public class ExposureWatchClientInfo
    {
        public bool success { get; set; }
        public ExposureWatchClientInfoData aData { get; set; }
        public string msg { get; set; }
        public string execTime { get; set; }
        public string dateTime { get; set; }
    }

    public class ExposureWatchClientInfoData
    {
        /// <summary>
        /// Every field is a string, so values are kept as text with no parsing or validation in
        /// this class.
        /// </summary>
        public string p_client_name { get; set; }
        public string p_dealer_code { get; set; }
        public string p_dealer_name { get; set; }
        public string p_cdc_id { get; set; }
        public string p_nic_no { get; set; }
        public string p_Address { get; set; }
        public string p_mobile_no { get; set; }
        public string p_land_line_no { get; set; }
        public string p_email_address { get; set; }
        public string p_dividend_mandate { get; set; }
    }
}
