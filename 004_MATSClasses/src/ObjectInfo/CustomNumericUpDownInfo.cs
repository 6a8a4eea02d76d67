using System.Windows.Forms;

namespace MATS.Classes.ObjectInfo
{
    /// <summary>
    /// Holds the price band and symbol state for a numeric input control.
    /// </summary>
    public class CustomNumericUpDownInfo
    {
        public double LowerLockPrice;
        public double UpperCapPrice;
        public object StatusText;
        public TextBox SymbolCode;
        public bool IsSymbolValid;
    }
}
