/*
 * Property-only data classes with no logic. No attribute renames a property, so any
 * Newtonsoft.Json mapping of them goes by property name.
 */
using Newtonsoft.Json;

namespace MATS.Classes.ObjectInfo
{
    public class MettisGlobalAPI
    {
        public string Satus { get; set; }
        public string Message { get; set; }
        public string URL { get; set; }
        public string Token { get; set; }
    }

    /// <summary>
    /// Each property is separate, including pairs like message/msg and link/url. Unset strings stay
    /// null and success stays false.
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
