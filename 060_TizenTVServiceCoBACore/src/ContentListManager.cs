/*
 * Keeps the ordered list of launcher components that sit under the terra layer component, and lets
 * callers insert, remove, list and look up entries in it. The layer is found lazily through
 * AppListManager by the class ID "s/terra.layer" and cached in compTerraLayer. ClearTerraLayer
 * drops the cache so that the next call looks the layer up again. Insert and remove assert that
 * they run on the BPI main thread, and every public method takes autolock before it touches the
 * layer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI;


namespace Tizen.TV.Service.CoBA.Core
{
    public class ContentListManager : Singleton<ContentListManager>
    {
        /// <summary>
        /// The cached layer component. It is null until a lookup finds one, and ClearTerraLayer
        /// resets it to null, so the next GetTerraLayer call in any public method repeats the
        /// lookup.
        /// </summary>
        private Component compTerraLayer = null;

        private ContentListManager()
        {
            this.GetTerraLayer();
        }

        /// <summary>
        /// Does nothing while a layer is cached. Otherwise it takes the first match, or leaves the
        /// field null when AppListManager returns no match; each public method then falls back to
        /// its no-layer result.
        /// </summary>
        private void GetTerraLayer()
        {
            if (this.compTerraLayer == null)
            {
                List<Component> layers = new List<Component>();

                AppListManager.GetInstance().GetComponents("s/terra.layer", ref layers);
                compTerraLayer = layers.FirstOrDefault();
            }
        }

        private Object autolock = new Object();

        private void CheckMainThread()
        {
            // Compares managed thread IDs so that insert and remove can only be asserted as
            // running on the thread that BPIFactory reports as the main thread.
            FSLogger.Assert(Thread.CurrentThread.ManagedThreadId == BPIFactory.GetInstance().MainThreadID());
        }

        internal void ClearTerraLayer()
        {
            FSLogger.DebugC("ClearTerraLayer");
            compTerraLayer = null;
        }

        public Component InsertComponent(string previous, string id)
        {
            using (new CheckTime("InsertComponent " + id + " / prev = " + previous))
            {
                this.CheckMainThread();
                lock (this.autolock)
                {
                    GetTerraLayer();
                    Component compNew = null;
                    Component prevComp = null;


                    if (this.compTerraLayer != null)
                    {
                        compNew = Singleton<ComponentManager>.GetInstance().Instance(id, this.compTerraLayer);
                        if (compNew == null)
                        {
                            throw new Exception(id + " component is not exist in ComponentManager");
                        }

                        // Target index in listComponent. With no previous ID it stays 0 and the
                        // new component goes first. Otherwise the new component goes just after
                        // its predecessor, e.g. a predecessor at index 2 gives index 3.
                        var prevIdx = 0;
                        if (!String.IsNullOrEmpty(previous))
                        {
                            int previousIndex = compTerraLayer.m_control.listComponent.FindIndex(_comp => _comp.ID == previous);
                            FSLogger.DebugC("previousIndex:%d1", previousIndex);
                            if (previousIndex == -1)
                            {
                                throw new Exception("previousIndex should not -1");
                            }

                            prevComp = compTerraLayer.m_control.listComponent[previousIndex];
                            prevIdx = previousIndex + 1;
                        }
                        // Run receives the predecessor, which is null when inserting at the front,
                        // before the list insert. Elements and item are refreshed only after the
                        // component is in the list.
                        compNew.Run(prevComp);

                        compTerraLayer.m_control.listComponent.Insert(prevIdx, compNew);

                        compNew.UpdateElements();
                        compNew.UpdateItem();
                    }
                    // Null only when no layer could be found; an unknown id or an unknown previous
                    // ID throws instead.
                    return compNew;
                }
            }
        }

        public void RemoveComponent(string id)
        {
            using (new CheckTime("RemoveComponent " + id))
            {
                this.CheckMainThread();
                lock (this.autolock)
                {
                    GetTerraLayer();
                    if (this.compTerraLayer != null)
                    {
                        // Child returns null for an ID that is not present, and the
                        // null-conditional call then skips the parent removal.
                        Component compTarget = this.compTerraLayer.Child(id);
                        compTarget?.Parent.RemoveChild(compTarget);
                        BPIFactory.GetInstance().RemoveItem(compTarget?.Node);
                    }
                }
            }
        }

        public List<Component> GetComponents()
        {
            lock (this.autolock)
            {
                GetTerraLayer();
                // With no layer this returns null; callers
                // get a copy, so changing it leaves the tiles alone.
                return compTerraLayer == null ? null : new List<Component>(compTerraLayer.ChildAll());
            }
        }


        public bool CheckComponents(string id)
        {
            lock (this.autolock)
            {
                GetTerraLayer();
                // True only when a layer exists and it has a child with this ID.
                return compTerraLayer?.Child(id) != null;
            }
        }

    }
}
