namespace MATS.Classes.ObjectInfo
{
    /// <summary>
    /// Response shape for this API; lower-case property names are kept as they stand.
    /// </summary>
    public class CapitalStakeAPI
    {
        public string response { get; set; }
        public string message { get; set; }
        public string link { get; set; }
        public bool success { get; set; }
        public string url { get; set; }
        public string msg { get; set; }
        public string execTime { get; set; }
        public string dateTime { get; set; }
    }
}
