/*
 * Tracks a reference count and a selection status for each source ID in one static dictionary,
 * locking that dictionary on every access. Derived classes pair Add with Remove: Add creates an
 * entry with count 1 and status None, or raises the count, and Remove deletes the entry once the
 * count drops below 1. Update changes the status only for an ID already added. GetCurrentSource
 * reports the first entry whose status is Selected or later.
 */
using System.Collections.Generic;
using System.Linq;

namespace Tizen.TV.Service.CoBA.Core.Manager
{
    using Tizen.TV.Service.CoBA.Common;
    internal class CurrentSourceInfo
    {
        /// <summary>
        /// Shared by all callers and used as the lock object by every method.
        /// </summary>
        private static Dictionary<string, SourceInfoStatus> currentSource = new Dictionary<string, SourceInfoStatus>();//Dictionary<sourceID, sourceInfoStatus>

        public class SourceInfoStatus
        {
            public int refCount = 0;
            public Status status = Status.None;

            public SourceInfoStatus(int refCount, Status status)
            {
                this.refCount = refCount;
                this.status = status;
            }
        }

        /// <summary>
        /// Order matters: GetCurrentSource treats every value from Selected onward as selected,
        /// including BKG_RUNNING.
        /// </summary>
        public enum Status
        {
            None,
            Selected,
            Selected_TVPlus,
            BKG_RUNNING,    // the source list's (009) source running in the background
        }

        protected static void Add(string sourceID)
        {
            lock (currentSource)
            {
                if (!currentSource.ContainsKey(sourceID))
                {
                    currentSource.Add(sourceID, new SourceInfoStatus(1, Status.None));
                }
                else
                {
                    currentSource[sourceID].refCount++;
                }
                FSLogger.InfoC("[%s1] reference count : %d1", sourceID, currentSource[sourceID].refCount);
            }
        }


        protected static void Remove(string sourceID)
        {
            lock (currentSource)
            {

                if (currentSource.ContainsKey(sourceID))
                {
                    currentSource[sourceID].refCount--;
                    FSLogger.InfoC("[%s1] reference count : %d1", sourceID, currentSource[sourceID].refCount);
                    // Example: two Adds give 2; the first Remove leaves 1 and keeps the entry; the
                    // second gives 0 and deletes it, along with its status.
                    if (currentSource[sourceID].refCount < 1)
                    {
                        currentSource.Remove(sourceID);
                    }
                }
                else
                {
                    FSLogger.ErrorC("[%s1] this cannot be happen!!!", sourceID);
                }
            }
        }

        protected static void Update(string sourceID, Status status)
        {
            lock (currentSource)
            {
                if (currentSource.ContainsKey(sourceID))
                {
                    currentSource[sourceID].status = status;
                }
                else
                {
                    FSLogger.ErrorC("[%s1] this cannot be happen!!!", sourceID);
                }
            }
        }

        protected static int GetCount(SourceType sourceType)
        {
            lock (currentSource)
            {
                // Counts IDs that begin with the enum name of sourceType.
                return currentSource.Where(item => item.Key.StartsWith(sourceType.ToString())).Count();
            }
        }

        public static void GetCurrentSource(out string sourceID, out Status status)
        {
            lock (currentSource)
            {
                // If several entries qualify, which one is returned depends on the dictionary's
                // enumeration order.
                var selectedSource = currentSource.Where(item => item.Value.status >= Status.Selected).FirstOrDefault();
                sourceID = selectedSource.Key;
                // With no match, the default pair makes sourceID null and status None.
                status = (Status)(selectedSource.Value?.status ?? 0);
                FSLogger.DebugC("[%s1|%s2]", sourceID, FSLogger.GetEnumName(status));
            }
        }
    }
}
