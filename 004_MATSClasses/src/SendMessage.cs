/*
 * Pairs an event type and a feed type with a text payload.
 */
namespace MATS.Classes
{
    public class SendMessage
    {
        public EventType eventType;
        public FeedType feedType;

        public string Text;
    }
}
