namespace MATS.Classes
{
    /// <summary>
    /// Plain field holder with no validation.
    /// </summary>
    public class SendMessage
    {
        public FeedType feedType;
        public string Text;
        public EventType eventType;
    }
}
