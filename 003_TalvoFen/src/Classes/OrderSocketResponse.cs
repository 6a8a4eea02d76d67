/*
 * Pairs a string tag t with a payload d of type OrderSocketResponseData.
 */
namespace TalvoFen.Classes
{
    public class OrderSocketResponse
    {
        public string t { get; set; }
        public OrderSocketResponseData d { get; set; }
    }
}
