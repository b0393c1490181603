/*
 * Walks entity trees breadth first to preload their children, one root at a time, while the config
 * enables preloading and memory is not low. RequestPreloadingModel queues the roots not yet
 * completed, and StartPrealoading hands the first one to PreloadingModel. PreloadingModel asks the
 * request manager for a parent's children and waits until entityMap holds as many as the manager
 * reports. It then queues those children and moves on to the next parent that has nodes. When a
 * root's queue runs dry, the root is recorded as completed and the next root starts;
 * UpdateCompletedRoot drops a changed root from that record and arms the timer to replay the
 * request.
 */
using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA2.BPI;
using Tizen.TV.Service.ViewPlugin.Common;
using Entity = Tizen.TV.Service.CoBA.BPI.Entity;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    internal class PreloadingManager
    {
        RequestManager rm = RequestManager.GetInstance();
        /// <summary>
        /// Entities still to visit under the current root; null means no walk is running, and
        /// PreloadingModel then returns at once.
        /// </summary>
        private Queue<Entity> requestedItemsQ = null;
        /// <summary>
        /// Roots waiting their turn; only one root is walked at a time.
        /// </summary>
        private Queue<Entity> rootParentQ = new Queue<Entity>();
        /// <summary>
        /// The caller's list, held by reference, so the timer can replay the request and
        /// UpdateCompletedRoot's swap of a root changes that same list.
        /// </summary>
        private List<Entity> requestedRootParents = null;

        private bool preloading = false;
        /// <summary>
        /// The parent whose children are being loaded; CheckPreloadingStatus compares against it.
        /// </summary>
        private Entity currentLoadingParent = null;
        private Entity currentRoot = null;
        private Timer updateTimer = null;
        /// <summary>
        /// Roots fully walked; RequestPreloadingModel skips them when queueing.
        /// </summary>
        private List<Entity> completedRootList = new List<Entity>();

        /// <summary>
        /// Children already loaded per parent; comparing their count with the manager's tells when
        /// a parent's load has finished.
        /// </summary>
        private IReadOnlyDictionary<Entity, List<Entity>> entityMap = null;

        internal PreloadingManager(IReadOnlyDictionary<Entity, List<Entity>> entityMap)
        {
            this.entityMap = entityMap;

            // Ten seconds; the timer is started only in UpdateCompletedRoot.
            updateTimer = new Timer(10000);
            updateTimer.Tick += UpdateTimerTick;
        }

        private bool UpdateTimerTick(object source, Timer.TickEventArgs e)
        {
            if (preloading)
            {
                FSLogger.InfoC("RequestPreloadingModel");
                RequestPreloadingModel(requestedRootParents, true);
            }

            // Returning false stops the timer after this tick, so each restart gives a single
            // retry.
            return false;
        }

        enum MemoryState
        {
            /// <summary>
            /// Values of the LowMemoryMatrix config; SOFT_WARNING and HARD_WARNING both count as
            /// low memory.
            /// </summary>
            NORMAL = 1,
            SOFT_WARNING = 2,
            HARD_WARNING = 4
        }

        enum FSDMMemory
        {
            LOW = 0,
            FULL = 1
        }

        /// <summary>
        /// firstRequest is true when the walk has just reached currentLoadingParent; requests are
        /// sent only then, so later calls made while the counts differ just wait.
        /// </summary>
        internal void PreloadingModel(bool firstRequest = false)
        {
            if (requestedItemsQ == null || preloading == false) return;

            if (currentLoadingParent != null)
            {
                // Example: the manager reports 5 nodes and entityMap holds 3, so the parent is
                // still loading and the method returns; at 5 and 5, the 5 children are queued.
                int srcCount = rm.GetNodes(currentLoadingParent)?.Count ?? 0;
                if (currentLoadingParent != null && srcCount > 0)
                {
                    entityMap.TryGetValue(currentLoadingParent, out var entityMapChildren);
                    int destCount = (entityMapChildren?.Count) ?? 0;

                    if (srcCount > destCount)
                    {
                        if (firstRequest)
                        {
                            FSLogger.DebugC("Request Child = %s1", currentLoadingParent.ID);
                            //ChildItems
                            rm.RequestChild(currentLoadingParent, RequestType.ReqById, 0, 0, false);

                            //GrandChildItems
                            rm.RequestChild(currentLoadingParent, RequestType.ReqChildCount, 0, 0, false);
                        }
                        return;
                    }
                    else if (srcCount == destCount)
                    {
                        foreach (var element in entityMapChildren)
                        {
                            requestedItemsQ.Enqueue(element);
                        }
                    }
                }

                // Also reached when the map holds more children than the manager reports, or when
                // it reports none; the parent is then passed over without queueing its children.
                currentLoadingParent = null;
            }

            if (currentLoadingParent == null)
            {
                if (requestedItemsQ.Count > 0)
                {
                    // Entities without nodes are dropped here, so no requests are sent for them.
                    while (requestedItemsQ.Count > 0)
                    {
                        Entity element = requestedItemsQ.Dequeue();
                        int count = rm.GetNodes(element)?.Count ?? 0;
                        if (count > 0)
                        {
                            currentLoadingParent = element;
                            break;
                        }
                    }

                    if (currentLoadingParent != null)
                    {
                        // The next step runs from the event queue instead of recursing, and with
                        // firstRequest true it sends the requests for the new parent.
                        FSEventManager.Send((FSEventManager.Object o) =>
                        {
                            PreloadingModel(true);
                        });

                        return;
                    }
                }
            }

            // The queue is empty, so the root is marked complete and the next queued root starts,
            // if there is one.
            StopPreloading();
            UpdateCompletedRoot(currentRoot, null, true);
            StartPrealoading();
        }

        internal bool CheckPreloadingStatus(Entity parent)
        {
            return preloading && parent != null && parent == currentLoadingParent;
        }

        internal void UpdateCompletedRoot(Entity root, Entity replaceRoot, bool completed)
        {
            if (root == null) return;

            FSLogger.DebugC("root = %s1, replaceRoot = %s2, complted = %s3", root?.ID, replaceRoot?.ID, completed ? "TRUE" : "FALSE");
            if (completed)
            {
                if (completedRootList.Contains(root) == false)
                {
                    FSLogger.InfoC("Add. root = %s1, completed = %s2",root.ID, completed ? "TRUE" : "FALSE");
                    completedRootList.Add(root);
                }
            }
            else
            {
                if (completedRootList.Contains(root)) {
                    FSLogger.InfoC("Remove. root = %s1, completed = %s2",root.ID, completed ? "TRUE" : "FALSE");
                    completedRootList.Remove(root);
                }

                // If the changed root is in the active set, the running walk is abandoned and the
                // timer is restarted to retry in ten seconds.
                if (preloading && (requestedRootParents?.Contains(root) ?? false))
                {
                    StopPreloading();
                    // With the queued roots cleared, requestedRootParents is the only record left,
                    // and the timer tick replays it.
                    rootParentQ.Clear();

                    if (replaceRoot != null)
                    {
                        // The replacement takes the old root's place, and the timer below resumes
                        // the walk with it.
                        requestedRootParents.Remove(root);
                        requestedRootParents.Add(replaceRoot);
                    }
                    updateTimer.Stop();
                    updateTimer.Start();
                }
            }
        }

        internal void StopPreloading()
        {
            FSLogger.CheckTimeC("PreloadingModel - END");
            // The preloading flag stays set, so a timer tick can still resume the walk.
            requestedItemsQ?.Clear();
            requestedItemsQ = null;
            currentLoadingParent = null;
        }

        private void StartPrealoading()
        {
            if (rootParentQ.Count > 0)
            {
                if (requestedItemsQ == null)
                {
                    requestedItemsQ = new Queue<Entity>();
                }
                requestedItemsQ.Clear();

                currentLoadingParent = null;

                Entity root = rootParentQ.Dequeue();
                if (root != null)
                {
                    currentRoot = root;
                    requestedItemsQ.Enqueue(root);
                    FSLogger.CheckTimeC("PreloadingModel - %s1 START", root.ID);
                    PreloadingModel(true);
                }
            }
        }

        internal void RequestPreloadingModel(List<Entity> parents, bool start)
        {
            // A direct request cancels any pending retry.
            updateTimer.Stop();
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.LowMemoryMatrix, out int lowMemory);
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.GridItemPreloading, out int usePreloading);

            bool isLowMemory = (lowMemory == (int)MemoryState.HARD_WARNING || lowMemory == (int)MemoryState.SOFT_WARNING);
            bool isUsePreloading = (usePreloading == 1);

            preloading = start;
            // Preloading runs only when the GridItemPreloading value is 1 and memory is not low.
            if (preloading && isUsePreloading && !isLowMemory)
            {
                // With no parents, preloading stays on but nothing is queued.
                if ((parents?.Count ?? 0) <= 0) return;

                requestedRootParents = parents;
                rootParentQ.Clear();

                FSLogger.DebugC("CompletedRootList Count : %d1", completedRootList.Count);
                // A completed list longer than the new parent list is treated as stale and
                // cleared, so every root is walked again.
                if (completedRootList.Count > parents.Count)
                {
                    completedRootList.Clear();
                }

                foreach (var element in parents)
                {
                    if (completedRootList.Contains(element) == false) {
                        rootParentQ.Enqueue(element);
                    }
                }
                StartPrealoading();
            }
            else
            {
                // When preloading is disabled or memory is low, the walk and the root set are
                // dropped; low memory also forgets completed roots, so they are walked again on a
                // later request.
                StopPreloading();

                requestedRootParents = null;
                rootParentQ.Clear();

                if (isLowMemory)
                {
                    completedRootList.Clear();
                }
            }
        }
    }
}
