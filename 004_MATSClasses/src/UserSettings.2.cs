namespace MATS.Classes
{
    public class UserSettings
    {
        public bool IsLanConnection { get; set; }
        public string LanIpAddress { get; set; }
    }
}
