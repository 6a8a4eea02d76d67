/*
 * Holds a feed source's link and name, plus the IsSytemGenerated flag.
 */
namespace MATS.Classes
{
    public class RSSFeedData
    {
        public bool IsSytemGenerated;
        public string SourceLink;
        public string SourceName;
    }
}
