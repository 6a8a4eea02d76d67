/*
 * Holds a success flag, an ordHash string and a message.
 */
namespace TalvoFen.Classes
{
    public class OrderSocketResponseData
    {
        public bool success { get; set; }
        public string ordHash { get; set; }

        public string msg { get; set; }
    }
}
