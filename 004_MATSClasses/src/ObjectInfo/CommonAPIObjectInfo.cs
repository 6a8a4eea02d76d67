/*
 * Field-only holders that group the string values each kind of request carries, plus a holder of
 * UI handles for a caller. None has methods. Every field is public and stays null until set, so
 * the code that fills one decides which values a request gets.
 */
using MATS.Properties;
using System.Threading;
using System.Windows.Forms;

namespace MATS.Classes.ObjectInfo
{
    public class PayRequestInfo
    {
        public string AmountWithDraw;
        public string BranchName;
        public string ClientCode;
        public string MethodName;
        public string PinCode;
        public string Remarks;
    }

    public class AvailableCashInfo
    {
        public string ClientCode;
        public string Method;
        public string PinCode;
    }

    public class ClientExposureDetailInfo
    {
        public string ClientCode;
        public string MarketCode;
        public string RequestType;
        public string SymbolCode;
    }

    public class TransactionStatementInfo
    {
        public string ClientCode;
        public string FromDate;
        public string NatureCode;
        public string SymbolCode;
        public string ToDate;
    }

    public class ChangePinCodeInfo
    {
        public string NewPinCode;
        public string OldPinCode;
        public string Password;
    }

    public class ChangePasswordInfo
    {
        public string OldPassword;
        public string NewPassword;
    }

    /// <summary>
    /// Price, quantity and dates are all held as text, so any numeric or date check or formatting
    /// lies with the code that fills or reads these fields.
    /// </summary>
    public class NDMOrderInfo
    {
        public string Price;
        public string Quantity;
        public string Side;
        public string SymbolCode;
        public string SettlementDate;
        public string TradeDate;
        public string ClientCode;
        public string ContraCode;
        public string TransType;
        public string RefId;
        public string ReportType;
        public string PinCode;
    }

    /// <summary>
    /// Every member starts as null, so a caller fills only the parts it needs. CallerParser is any
    /// reply parser with a ParseMessage(string) method.
    /// </summary>
    public class CommonAPICallerObjectInfo
    {
        public Panel CallerPanel = null;
        /// <summary>
        /// A SynchronizationContext posts work to the thread it was captured on, such as the thread
        /// that owns the controls held here.
        /// </summary>
        public SynchronizationContext CallerSyncContext = null;
        public System.Windows.Forms.ToolStripStatusLabel CallerStatusLabel = null;
        public Control CallerFocusControl = null;
        /// <summary>
        /// Being dynamic, calls on it bind at run time, so a parser that lacks the called method
        /// fails only then, with a RuntimeBinderException, not at compile time.
        /// </summary>
        public dynamic CallerParser = null;
    }
}
