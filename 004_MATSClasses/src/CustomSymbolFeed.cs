/*
 * Pairs a market code with a symbol code as one record.
 */
using System.Windows;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;

namespace MATS.Classes
{
    public class CustomSymbolFeed
    {
        public string MarketCode;
        public string SymbolCode;
    }
}
