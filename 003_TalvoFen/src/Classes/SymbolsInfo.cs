/*
 * Wraps a list of symbol rows plus success, message and timing fields. Each row has a market type,
 * a symbol, a name, a sector code and sector name, status strings, an index list string and an int
 * LOT_SIZE.
 */
using System.Collections.Generic;

namespace TalvoFen.Classes
{

    public class SymbolsInfo
    {
        public bool success;
        public List<SymbolsInfoData> aData;
        public string msg;
        public string execTime;
        public string dateTime;
    }

    public class SymbolsInfoData
    {
        public string MKT_TYPE;
        public string ITEM_SYMBOL;
        public string ITEM_NAME;
        public string SECTOR_CODE;
        public string SECTOR_NAME;
        public string RISK_TYPE;
        public string APP_STATUS;
        public string COT_STATUS;
        public string INDEX_LIST;
        /// <summary>
        /// ACTIVE is a string, not a bool, so it holds whatever text arrives and must be compared
        /// as text.
        /// </summary>
        public string ACTIVE;
        public string SHARIA_COMP_STATUS;
        public int LOT_SIZE;

    }
}
