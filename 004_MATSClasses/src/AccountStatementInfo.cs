/*
 * Public fields for a ledger type, day count, client code and date range.
 */
namespace MATS.Classes
{
    public class AccountStatementInfo
    {
        public char? LedgerType;
        public int? NoOfDays;
        public string ClientCode;
        public string FromDate;
        public string ToDate;
    }
}
