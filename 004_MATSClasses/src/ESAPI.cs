/*
 * Models a response made of a success flag and an aData object that holds an aExSt object, which
 * has no members. Seven nested classes, one per index name, carry the same string properties:
 * market code, current, high and low index values, net change, and volume and value traded.
 */
using MATS.Classes;

namespace MATS.Classes
{
    public class ESAPI
    {
        /// <summary>
        /// Every figure is kept as a string, so callers must parse it before doing arithmetic. Any
        /// property that is never set stays null.
        /// </summary>
        public class ALLSHR
        {
            public string market_code { get; set; }
            public string current_index { get; set; }
            public string volume_traded { get; set; }
            public string value_traded { get; set; }
            public string high_index { get; set; }
            public string low_index { get; set; }
            public string net_change { get; set; }
        }

        /// <summary>
        /// Same seven string properties as ALLSHR.
        /// </summary>
        public class BKTi
        {
            public string market_code { get; set; }
            public string current_index { get; set; }
            public string volume_traded { get; set; }
            public string value_traded { get; set; }
            public string high_index { get; set; }
            public string low_index { get; set; }
            public string net_change { get; set; }
        }

        /// <summary>
        /// Same seven string properties as ALLSHR.
        /// </summary>
        public class KMI30
        {
            public string market_code { get; set; }
            public string current_index { get; set; }
            public string volume_traded { get; set; }
            public string value_traded { get; set; }
            public string high_index { get; set; }
            public string low_index { get; set; }
            public string net_change { get; set; }
        }

        /// <summary>
        /// Same seven string properties as ALLSHR.
        /// </summary>
        public class KMIALLSHR
        {
            public string market_code { get; set; }
            public string current_index { get; set; }
            public string volume_traded { get; set; }
            public string value_traded { get; set; }
            public string high_index { get; set; }
            public string low_index { get; set; }
            public string net_change { get; set; }
        }

        /// <summary>
        /// Same seven string properties as ALLSHR.
        /// </summary>
        public class KSE100
        {
            public string market_code { get; set; }
            public string current_index { get; set; }
            public string volume_traded { get; set; }
            public string value_traded { get; set; }
            public string high_index { get; set; }
            public string low_index { get; set; }
            public string net_change { get; set; }
        }

        /// <summary>
        /// Same seven string properties as ALLSHR.
        /// </summary>
        public class KSE30
        {
            public string market_code { get; set; }
            public string current_index { get; set; }
            public string volume_traded { get; set; }
            public string value_traded { get; set; }
            public string high_index { get; set; }
            public string low_index { get; set; }
            public string net_change { get; set; }
        }

        /// <summary>
        /// Same seven string properties as ALLSHR.
        /// </summary>
        public class OGTi
        {
            public string market_code { get; set; }
            public string current_index { get; set; }
            public string volume_traded { get; set; }
            public string value_traded { get; set; }
            public string high_index { get; set; }
            public string low_index { get; set; }
            public string net_change { get; set; }
        }

        public class AExSt
        {
        }

        public class AData
        {
            public AExSt aExSt { get; set; }
        }

        /// <summary>
        /// False unless it is set.
        /// </summary>
        public bool success { get; set; }
        /// <summary>
        /// Null unless it is set, so callers must check it before reading aExSt.
        /// </summary>
        public AData aData { get; set; }
    }
}
