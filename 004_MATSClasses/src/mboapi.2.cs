using TalvoFen.Classes;

namespace MATS.Classes
{
    /// <summary>
    /// Only the success flag is bound here; any other field in the reply is dropped on
    /// deserialization.
    /// </summary>
    public class mboapi
    {
        public bool success { get; set; }
    }
}
