namespace MATS.Classes.ObjectInfo
{
    /// <summary>
    /// Password is sent alongside both PIN values for a PIN change.
    /// </summary>
    public class ChangePinCodeInfo
    {
        public string OldPinCode;
        public string NewPinCode;
        public string Password;
    }
}
