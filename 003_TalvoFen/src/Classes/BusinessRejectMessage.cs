/*
 * Pairs a string t with a record whose only field is a message string.
 */
namespace TalvoFen.Classes
{
    public class BusinessRejectMessage
    {
        public string t;
        public BusinessRejectMessageRecord d;
    }

    public class BusinessRejectMessageRecord
    {
        public string msg;
    }
}
