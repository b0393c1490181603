// Stand-in for the OS synchronization context (Tizen.Applications.TizenSynchronizationContext): posts to the main loop.
using System.Threading;

namespace Tizen.Applications
{
    public class TizenSynchronizationContext : SynchronizationContext
    {
        /// <summary>Makes the main loop the current thread's synchronization context.</summary>
        public static void Initialize()
        {
            SetSynchronizationContext(new TizenSynchronizationContext());
        }

        public override void Post(SendOrPostCallback d, object state)
        {
            MainLoop.Post(() => d(state));
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            if (Thread.CurrentThread == MainLoop.LoopThread || MainLoop.LoopThread == null)
            {
                d(state);
                return;
            }
            using (var done = new ManualResetEventSlim())
            {
                MainLoop.Post(() =>
                {
                    try
                    {
                        d(state);
                    }
                    finally
                    {
                        done.Set();
                    }
                });
                done.Wait();
            }
        }

        public override SynchronizationContext CreateCopy()
        {
            return this;
        }
    }
}
