/*
 * Holds a success flag, a message, timing strings and aData as a single string rather than a list.
 */
namespace TalvoFen.Classes
{
    public class PayRequest
    {
        public bool success;
        public string aData;
        public string msg;
        public string execTime;
        public string dateTime;
    }
}
