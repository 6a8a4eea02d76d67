/*
 * Holds four plain strings, orderStatus, status, msg and time, with no parsing or checks.
 */
namespace TalvoFen.Classes
{
    public class OrderCustomResponse
    {
        public string orderStatus;
        public string status;
        public string msg;
        public string time;
    }
}
