namespace TalvoFen.Classes
{
    public enum MessageType
    {
        // Common Response Classes
        MarketFeed,
    }
}
