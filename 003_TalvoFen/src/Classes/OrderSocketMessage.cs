/*
 * Like NewOrderSocketMessage, but d is typed as an already structured OrderFixResponse rather than
 * a string.
 */
namespace TalvoFen.Classes
{
    public class OrderSocketMessage
    {
        public string t { get; set; }
        public OrderFixResponse d { get; set; }
    }
}
