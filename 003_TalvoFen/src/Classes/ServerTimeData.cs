/*
 * Holds a date-time string alongside an int named time, and neither is parsed here.
 */
namespace TalvoFen.Classes
{


    public class ServerTimeData
    {
        public string dateTime { get; set; }
        public int time { get; set; }
    }
}
