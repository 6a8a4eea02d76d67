/*
 * Pairs a string t with a BroadcastMessageData, which declares no members.
 */
namespace TalvoFen.Classes
{
    public class BroadcastMessageHandler
    {
        public string t;
        public BroadcastMessageData d;
    }

    public class BroadcastMessageData
    {
    }
}
