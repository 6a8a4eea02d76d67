/*
 * Result envelope with a success flag, a msg and timing strings, and no data payload.
 */
using Newtonsoft.Json;

namespace TalvoFen.Classes
{
    public class ForgotPassword
    {
        public bool success;
        public string msg;
        public string execTime;
        public string dateTime;
    }
}
