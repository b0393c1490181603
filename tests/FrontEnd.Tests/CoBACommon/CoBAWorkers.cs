using Tizen.TV.Service.CoBA.Common;

namespace FrontEnd.Tests.CoBACommon
{
    /// <summary>
    /// Starts 059's worker threads once for the test process, as a CoBA host does before it loads components: a task
    /// queued while no worker runs waits in the queue ahead of every later one.
    /// </summary>
    internal static class CoBAWorkers
    {
        private static readonly object sync = new object();
        private static bool started;

        internal static void Start()
        {
            lock (sync)
            {
                if (!started)
                {
                    FSParallelThread.Initialize(2);
                    started = true;
                }
            }
        }
    }
}
