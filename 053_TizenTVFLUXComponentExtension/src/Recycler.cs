/*
 * Keeps spare list components in first-in, first-out queues keyed by a type string, so they can be
 * taken out again instead of being built anew. Push and Pop work on a queue with no limit.
 * LocalPush and LocalPop wrap them with a counter capped by LocalRecyclerCacheSize, and that
 * counter is shared across all type keys. The shared Global Instance is emptied by ClearAll, which
 * disposes what it holds. ItemView and GroupTitle recyclers are emptied by LocalBridgeClear, which
 * hands each component to the bridge's destroy method for its kind.
 */
using System;
using System.Collections.Generic;
using FluxExLog = Tizen.TV.FLUX.Component.Extension.FluxExLogger;

namespace Tizen.TV.FLUX.Component.Extension
{
    /*
     *  사용된 컴포넌트를 동일한 ID 그대로 회수되도록 쿠키에 저장하는 대신 단순 큐에 저장.
     * 큐에 들어온 컴포넌트들의 사용은 Bridge::ComposeNListItem() 처럼 더이상 불가.
     * 이 말은 반드시 macro( GET_COMP_FROM_RECYCLER )/LocalPop/Pop 로 꺼내서만 사용해야 한다는 것.
     */
    public class Recycler
    {
        /// <summary>
        /// Selects which bridge destroy method LocalBridgeClear calls: GroupTitle uses the group
        /// title method, and the other kinds use the item method.
        /// </summary>
        internal enum RecyclerType
        {
            Global,
            ItemView,
            GroupTitle
        }
        public static Recycler Instance { get; } = new Recycler(RecyclerType.Global);

        private readonly RecyclerType recyclerType = RecyclerType.Global;
        // recycler의 type 별 queue를 저장하는 저장소
        private readonly Dictionary<string, Queue<ComponentBase>> queueList = null;

        // local items 활용시 queue에 보관할 수 있는 아이템의 최대 cache size
        internal int LocalRecyclerCacheSize { get; set; } = 5;
        /// <summary>
        /// Number of components stored through LocalPush and not yet taken out by LocalPop, counted
        /// across every type key.
        /// </summary>
        private int cacheSize = 0;

        internal Recycler(RecyclerType type)
        {
            queueList = new Dictionary<string, Queue<ComponentBase>>();
            recyclerType = type;
        }

        /// <summary>
        /// Disposes every queued component of every type and drops all the queues; after this,
        /// Count returns 0 for any type.
        /// </summary>
        public void ClearAll()
        {
            foreach (var item in queueList)
            {
                Queue<ComponentBase> queue = item.Value;

                if (queue == null)
                {
                    continue;
                }

                while (queue.Count != 0)
                {
                    ComponentBase comp = queue.Dequeue();
                    FluxExLog.DebugP("Destroy Component by Global [%s1]", s1: comp.Name);
                    comp.Dispose();
                }

                queue.Clear();
            }

            queueList.Clear();
        }
        internal void LocalBridgeClear(NListBridge bridge)
        {
            if (bridge == null)
            {
                return;
            }

            Action<ComponentBase> OnDestroyCallback = null;

            if (recyclerType == RecyclerType.GroupTitle)
            {
                OnDestroyCallback = bridge.OnDestroyGroupTitleComponent;
            }
            else
            {
                OnDestroyCallback = bridge.OnDestroyItemComponent;
            }

            FluxExLog.DebugP("Type:%s1, count:%d1 ", queueList.Count, s1: FluxExLog.EnumToString(this.recyclerType));
            foreach (var item in queueList)
            {
                Queue<ComponentBase> queue = item.Value;

                if (queue == null)
                {
                    continue;
                }

                while (queue.Count != 0)
                {
                    ComponentBase comp = queue.Dequeue();

                    if (comp == null)
                    {
                        continue;
                    }
                    
                    FluxExLog.DebugP("LocalBridgeClear: %d1", comp.ID);
                    OnDestroyCallback(comp);

                    // If the bridge's destroy method left the component with a body, this is
                    // logged as an error and the component is disposed here, so nothing from the
                    // queue is left over after the clear.
                    if (comp.HasBody())
                    {
                        FluxExLog.ErrorP("%d was not destroyed in the overridden method of Bridge", comp.ID);
                        comp.Dispose();
                    }
                }

                queue.Clear();
            }

            queueList.Clear();
        }

        /// <summary>
        /// With the default cap of 5, five LocalPush calls across any types fill the cache. A sixth
        /// call returns false and does not store comp, so the caller still owns it; one LocalPop
        /// frees a slot. The queue for the type is created even when the push is refused.
        /// </summary>
        internal bool LocalPush(string type, ComponentBase comp)
        {

            if (!queueList.TryGetValue(type, out Queue<ComponentBase> queue))
            {
                queue = new Queue<ComponentBase>();
                queueList[type] = queue;
            }

            if (cacheSize < LocalRecyclerCacheSize)
            {
                cacheSize++;
                this.Push(type, comp);
                return true;
            }

            FluxExLog.ErrorP("cache is full ( %d1 / %d2)", this.cacheSize, LocalRecyclerCacheSize);
            return false;
        }

        /// <summary>
        /// Lowers the shared counter only when a component was actually taken from the queue.
        /// </summary>
        internal bool LocalPop(string type, ref ComponentBase comp)
        {
            bool stats = this.Pop(type, ref comp);

            if (stats)
            {
                this.cacheSize--;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Creates the queue for a new type key on first use; this method has no size limit.
        /// </summary>
        internal void Push(string type, ComponentBase comp)
        {

            if (!queueList.TryGetValue(type, out Queue<ComponentBase> queue))
            {
                queue = new Queue<ComponentBase>();
                queueList[type] = queue;
            }

            queue.Enqueue(comp);

        }

        internal bool Pop(string type, ref ComponentBase comp)
        {
            // comp is set to null first, so every call that returns false leaves it null.
            comp = null;

            if (!queueList.TryGetValue(type, out Queue<ComponentBase> queue))
            {
                return false;
            }

            if (queue.Count > 0)
            {
                comp = queue.Dequeue();
                return true;
            }

            return false;
        }

        internal int Count(string type)
        {
            if (!queueList.TryGetValue(type, out Queue<ComponentBase> queue))
            {
                return 0;
            }

            return queue.Count;
        }
    }
}
