/*
 * Response envelope with a top-level msg, plus a nested aData object that carries its own msg
 * string.
 */
namespace TalvoFen.Classes
{
    public class ForgotPinCode
    {
        public bool success;
        public string msg;
        public ForgotPinCodeData aData;
        public string execTime;
        public string dateTime;
    }

    public class ForgotPinCodeData
    {
        public string msg;
    }
}
