/*
 * Wraps a list of withdrawal rows, plus a clientName and the usual success, message and timing
 * fields. Each row has a serial number, a requested date kept as a string, requested and approved
 * amounts, a pay method, a status and codes.
 */
using System.Collections.Generic;

namespace TalvoFen.Classes
{
    public class PendingCashWithdrawalRequest
    {
        public bool success;
        public List<PendingCashWithdrawalRequestRecord> aData;
        public string msg;
        public string clientName;
        public string execTime;
        public string dateTime;
    }

    public class PendingCashWithdrawalRequestRecord
    {
        public string SERIAL_NO;
        public string REQUESTED_DATE;
        public double AMOUNT_REQUESTED;
        public string DESCRIPTION;
        public string PAY_METHOD;
        public string STATUS;
        public double APPROVED_AMOUNT;
        public string TERMINAL_ID;
        public string CLIENT_CODE;
    }
}
