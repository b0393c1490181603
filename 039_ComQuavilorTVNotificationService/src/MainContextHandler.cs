using System.Threading;

namespace Com.Quavilor.TV.NotificationServiceApp
{
    /// <summary>
    /// Keeps the main loop's synchronization context, so work from timer threads can be posted back to it.
    /// </summary>
    class MainContextHandler
    {
        public static MainContextHandler Instance { get; } = new MainContextHandler();

        SynchronizationContext mainContext;

        /// <summary>Keeps the calling thread's context; called on the main loop's thread.</summary>
        public void SetMainContext()
        {
            mainContext = SynchronizationContext.Current;
        }

        /// <summary>The main loop's context; null before SetMainContext.</summary>
        public SynchronizationContext GetMainContext()
        {
            return mainContext;
        }
    }
}
