/*
 * Pairs a tag t with d as a single string, unlike SocketArrayParser's list.
 */
namespace TalvoFen.Classes
{
    public class SocketStringParser
    {
        public string d { get; set; }
        public string t { get; set; }

    }
}
