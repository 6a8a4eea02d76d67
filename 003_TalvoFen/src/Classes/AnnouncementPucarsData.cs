/*
 * An empty public class that declares no fields, properties or methods.
 */
namespace TalvoFen.Classes
{
    public class AnnouncementPucarsData
    {
    }
}
