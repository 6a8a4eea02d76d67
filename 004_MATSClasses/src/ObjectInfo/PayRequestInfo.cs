namespace MATS.Classes.ObjectInfo
{
    /// <summary>
    /// Amount is kept as text; remarks and branch travel with the withdrawal request.
    /// </summary>
    public class PayRequestInfo
    {
        public string AmountWithDraw;
        public string BranchName;
        public string ClientCode;
        public string MethodName;
        public string PinCode;
        public string Remarks;
    }
}
