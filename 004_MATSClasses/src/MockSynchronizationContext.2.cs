namespace MATS.Classes
{
    /// <summary>
    /// Runs every posted callback at once on the calling thread instead of queuing it, so work
    /// posted from a background thread does not reach the UI thread.
    /// </summary>
    class MockSynchronizationContext : System.Threading.SynchronizationContext
    {
        public override void Post(System.Threading.SendOrPostCallback d, object state)
        {
            d(state);
        }
    }
}
