namespace MATS.Classes
{
    /// <summary>
    /// Plain field holder with no validation.
    /// </summary>
    public class RSSFeedData
    {
        public string SourceLink;
        public string SourceName;
        public bool IsSytemGenerated;
    }
}
