namespace MATS.Classes
{
    /// <summary>
    /// A host base URL and a flag saying whether it is secured.
    /// </summary>
    public class ClassHostURL
    {        
        public string base_url { get; set; }
        public bool IsSecured { get; set; }

    }
}
