using Newtonsoft.Json;

namespace MATS.Classes
{
    /// <summary>
    /// The property name matches a base_url JSON key.
    /// </summary>
    public class ClassHostURL
    {
        public string base_url { get; set; }
    }
}
