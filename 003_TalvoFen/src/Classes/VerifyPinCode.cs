/*
 * Holds only a success flag, a message and timing strings, with no data list.
 */
namespace TalvoFen.Classes
{
    public class VerifyPinCode
    {
        public bool success;
        public string msg;
        public string execTime;
        public string dateTime;
    }
}
