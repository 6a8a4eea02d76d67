namespace MATS.Classes
{
    /// <summary>
    /// Plain field holder with no validation.
    /// </summary>
    public class RegisterAppInfo
    {
        public string MACAddress;
        public string SerialNo;
        public string AppPlatform;
    }
}
