/*
 * A plain holder of four public string fields, with no behaviour.
 */
namespace TalvoFen.Classes
{
    public class CapLockRecord
    {
        public string type;
        public string mktType;
        public string symbol;
        public string text;
    }
}
