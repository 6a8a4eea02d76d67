/*
 * Runs each posted callback at once on the calling thread, without queuing it.
 */
using System.Threading;

namespace MATS.Classes
{
    internal class MockSynchronizationContext : SynchronizationContext
    {
        public override void Post(SendOrPostCallback d, object state)
        {
            d(state);
        }
    }
}
