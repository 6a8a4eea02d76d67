/*
 * Holds whether a LAN connection is used, and its IP address, as settable properties.
 */
namespace MATS.Classes
{
    public class UserSettings
    {
        public bool IsLanConnection { get; set; }

        public string LanIpAddress { get; set; }
    }
}
