/*
 * Keeps a list of pending cancellations behind one lock. AddCancel records a request, and
 * CheckCancel removes the first entry whose id and parent both match, telling the caller whether
 * that work was cancelled. Sync checks return false before the list is read.
 */
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA2.BPI;
using Tizen.TV.Service.CoBA.Common;
namespace Tizen.TV.Service.CoBA2.Core
{
    class CancelManager
    {
        /// <summary>
        /// Appends under the lock and keeps duplicates, so two adds with the same id and parent
        /// need two matching checks to clear.
        /// </summary>
        public void AddCancel(Request req)
        {
            lock (cancelLock)
            {
                FSLogger.DebugC("Add cancel item [%s1, count: %d1]", cancelList.Count, 9999999L, 9999999L, 9999999L, 9999999L, req.id);
                cancelList.Add(req);
            }
        }

        public bool CheckCancel(string id, Component parent, bool sync)
        {
            // Sync calls skip the lock and the search, so any entry recorded for them stays in the
            // list.
            if (sync == true)
            {
                FSLogger.DebugC("Return CheckCancel: %s1 - %s2 is sync", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, id, parent?.ID);
                return false;
            }

            FSLogger.DebugC("CheckCancel: %s1 - %s2", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, id, parent?.ID);

            lock (cancelLock)
            {
                foreach (Request req in cancelList)
                {
                    // The same id under a different parent does not match.
                    if ((req.id == id) && (req.parent == parent))
                    {
                        // Returning right after the removal ends the enumeration, so the changed
                        // list is never iterated further.
                        cancelList.Remove(req);
                        FSLogger.DebugC("2. cancel item [%s1, count: %d1]", cancelList.Count, 9999999L, 9999999L, 9999999L, 9999999L, id);
                        return true;
                    }
                }
            }

            return false;
        }

        private object cancelLock = new object();
        private List<Request> cancelList = new List<Request>();
    }
}
