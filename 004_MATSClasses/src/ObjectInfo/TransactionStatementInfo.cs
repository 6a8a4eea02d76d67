namespace MATS.Classes.ObjectInfo
{
    /// <summary>
    /// Use for fetching transaction statement of a client from server
    /// </summary>
    public class TransactionStatementInfo
    {
        /// <summary>
        /// Date fields are strings, so their format is whatever the caller supplies.
        /// </summary>
        public string ClientCode;
        public string FromDate;
        public string NatureCode;
        public string SymbolCode;
        public string ToDate;
    }
}
