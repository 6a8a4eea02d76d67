/*
 * Holds one index snapshot: the current, high and low readings, each with its change and percent
 * change, plus volume and value traded. CurrentChange is the only numeric field and may be null;
 * every other field is text.
 */
using System.Windows;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;

namespace MATS.Classes
{
    public class CustomPSXIndices2
    {
        public string CurrentIndex;
        public double? CurrentChange;
        public string CurrentPercentChange;
        public string HighIndex;
        public string HighChange;
        public string HighPercentChange;
        public string LowIndex;
        public string LowChange;
        public string LowPercentChange;
        public string VolumeTraded;
        public string ValueTraded;
    }
}
