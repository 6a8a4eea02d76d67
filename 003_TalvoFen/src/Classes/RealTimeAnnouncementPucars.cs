/*
 * Pairs a string tag t with a payload d of type AnnouncementPucarsData.
 */
namespace TalvoFen.Classes
{
    public class RealTimeAnnouncementPucars
    {
        public string t { get; set; }
        public AnnouncementPucarsData d { get; set; }
    }
}
