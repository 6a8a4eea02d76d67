/*
 * Holds three strings: MAC address, serial number and app platform.
 */
namespace MATS.Classes
{
    public class RegisterAppInfo
    {
        public string MACAddress;
        public string SerialNo;
        public string AppPlatform;
    }
}
