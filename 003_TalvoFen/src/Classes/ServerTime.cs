/*
 * Pairs a string tag t with a ServerTimeData payload d.
 */
namespace TalvoFen.Classes
{
    public class ServerTime
    {
        public string t { get; set; }
        public ServerTimeData d { get; set; }
    }
}
