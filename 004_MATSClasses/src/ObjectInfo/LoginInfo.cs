namespace MATS.Classes.ObjectInfo
{
    /// <summary>
    /// Credentials plus device identifiers sent together at login.
    /// </summary>
    public class LoginInfo
    {
        public string APISecretKey;
        public string ApplicationPlatform;
        public string MACAddress;
        public string Password;
        public string SerialNumber;
        public string UserName;
    }
}
