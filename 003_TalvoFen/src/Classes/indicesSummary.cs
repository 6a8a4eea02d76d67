/*
 * Maps an indices summary response using auto-properties. indicesSummaryData holds the adv, dec,
 * unc and total strings and one object per index, and each index has its own class with identical
 * string fields. Unlike ExchangeStatisticsAPI, every index value here, including volumes, stays a
 * string. Only seven indices are mapped, and Newtonsoft's default settings ignore JSON properties
 * that have no matching member.
 */
namespace TalvoFen.Classes
{
    public class indicesSummary
    {
        public bool success { get; set; }
        public indicesSummaryData aData { get; set; }
        /// <summary>
        /// This envelope has a single time string in place of msg, execTime and dateTime.
        /// </summary>
        public string time { get; set; }
    }

    public class indicesSummaryData
    {
        public string adv { get; set; }
        public string dec { get; set; }
        public string unc { get; set; }
        public string total { get; set; }
        public KSE100 KSE100 { get; set; }
        public ALLSHR ALLSHR { get; set; }
        public KSE30 KSE30 { get; set; }
        public KMI30 KMI30 { get; set; }
        public BKTi BKTi { get; set; }
        public OGTi OGTi { get; set; }
        public KMIALLSHR KMIALLSHR { get; set; }
    }

    /// <summary>
    /// The seven index classes differ only in name, so a value of one cannot be assigned to
    /// another; shared handling has to copy field by field.
    /// </summary>
    public class KSE100
    {
        /// <summary>
        /// Every value, current_index included, is a string, so callers must parse it before
        /// comparing, summing or formatting it as a number.
        /// </summary>
        public string current_index { get; set; }
        public string volume_traded { get; set; }
        public string value_traded { get; set; }
        public string high_index { get; set; }
        public string low_index { get; set; }
        public string net_change { get; set; }
    }

    public class ALLSHR
    {
        public string current_index { get; set; }
        public string volume_traded { get; set; }
        public string value_traded { get; set; }
        public string high_index { get; set; }
        public string low_index { get; set; }
        public string net_change { get; set; }
    }

    public class KSE30
    {
        public string current_index { get; set; }
        public string volume_traded { get; set; }
        public string value_traded { get; set; }
        public string high_index { get; set; }
        public string low_index { get; set; }
        public string net_change { get; set; }
    }

    public class KMI30
    {
        public string current_index { get; set; }
        public string volume_traded { get; set; }
        public string value_traded { get; set; }
        public string high_index { get; set; }
        public string low_index { get; set; }
        public string net_change { get; set; }
    }

    public class BKTi
    {
        public string current_index { get; set; }
        public string volume_traded { get; set; }
        public string value_traded { get; set; }
        public string high_index { get; set; }
        public string low_index { get; set; }
        public string net_change { get; set; }
    }

    public class OGTi
    {
        public string current_index { get; set; }
        public string volume_traded { get; set; }
        public string value_traded { get; set; }
        public string high_index { get; set; }
        public string low_index { get; set; }
        public string net_change { get; set; }
    }

    /// <summary>
    /// As with the other index classes, a KMIALLSHR missing from the JSON leaves its property null.
    /// </summary>
    public class KMIALLSHR
    {
        public string current_index { get; set; }
        public string volume_traded { get; set; }
        public string value_traded { get; set; }
        public string high_index { get; set; }
        public string low_index { get; set; }
        public string net_change { get; set; }
    }
}
