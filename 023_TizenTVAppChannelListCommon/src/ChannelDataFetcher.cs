/*
 * Loads channel item data off the UI thread through one static queue and a single background
 * worker. FetchData marks an item as requested and enqueues it, and that mark keeps repeat
 * requests out unless force is set. The worker blocks on the queue and calls FetchUIRelatedData
 * for each item until its cancellation token fires. ClearRequestQueue drains what is still waiting
 * and clears those marks, so the drained items can be requested again.
 */
using System.Collections.Concurrent;
using System.Threading;

namespace Tizen.TV.App.ChannelList.Common
{
    /// <summary>
    /// Fetches the programme and logo data of channel items on a worker thread, one request a
    /// item until it is forced again
    /// </summary>
    public static class ChannelDataFetcher
    {
        /// <summary>
        /// Unbounded, and shared by all callers; it is not cleared on stop, so items queued while
        /// stopped are taken after the next start.
        /// </summary>
        private static BlockingCollection<(ChannelItemData item, bool force)> requests
            = new BlockingCollection<(ChannelItemData, bool)>();
        private static Thread thread;
        private static CancellationTokenSource cancel;

        public static void StartDataFetcherThread()
        {
            // A second start while a thread is recorded does nothing.
            if (thread != null)
            {
                return;
            }
            cancel = new CancellationTokenSource();
            var token = cancel.Token;
            // As a background thread, it does not keep the process alive at exit.
            thread = new Thread(() => Run(token)) { IsBackground = true, Name = "ChannelDataFetcher" };
            thread.Start();
        }

        public static void StopDataFetcherThread()
        {
            // Cancel wakes the blocked Take with OperationCanceledException. Clearing thread lets
            // a later start create a fresh worker, even while the old one finishes its current
            // item.
            cancel?.Cancel();
            thread = null;
        }

        public static void FetchData(ChannelItemData item, bool force = false)
        {
            // A repeat request is dropped; force sends the item again and tells the fetch to
            // refresh.
            if (item.FetchRequestSent && !force)
            {
                return;
            }
            item.FetchRequestSent = true;
            requests.Add((item, force));
        }

        public static void ClearRequestQueue()
        {
            // TryTake does not block, so the loop ends once the queue is empty. An item that the
            // worker has already taken keeps its mark.
            while (requests.TryTake(out var request))
            {
                request.item.FetchRequestSent = false;
            }
        }

        private static void Run(CancellationToken token)
        {
            try
            {
                while (!token.IsCancellationRequested)
                {
                    // Take blocks until an item arrives, or throws when the token is cancelled.
                    var (item, force) = requests.Take(token);
                    item.FetchUIRelatedData(force);
                }
            }
            catch (global::System.OperationCanceledException)
            {
                Logger.Debug("stopped");
            }
        }
    }
}
