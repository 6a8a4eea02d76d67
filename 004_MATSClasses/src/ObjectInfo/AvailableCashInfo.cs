namespace MATS.Classes.ObjectInfo
{
    /// <summary>
    /// Use for ordering availabe cash of a client from NSS
    /// </summary>
    public class AvailableCashInfo
    {
        /// <summary>
        /// Client, PIN and method name sent together when requesting available cash.
        /// </summary>
        public string ClientCode;
        public string PinCode;
        public string Method; 
    }
}
