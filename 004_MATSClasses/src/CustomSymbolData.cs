/*
 * Per-symbol details stored in AppControlBox.SymbolNameList under each symbol code.
 */
namespace MATS.Classes
{
    public class CustomSymbolData
    {
        public bool ValidSymbol;
        public string MarketCode;
        public string SymbolName;
        public string CotStatus;
    }
}
