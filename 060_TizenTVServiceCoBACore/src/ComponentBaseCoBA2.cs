/*
 * Carries out the component item operations through BPIFactory2, which is handed whole components
 * and lists of child IDs instead of GUI nodes. The child control's CacheList supplies the IDs of
 * the children currently registered, and ReloadChild uses it to sync the backend and then recurse
 * into the children it names. For virtual components the child list itself is rebuilt from the
 * cache: missing ones are exited and dropped, new ones are created and run, and the list is
 * reordered to match. Insert, clear and insert-run do nothing here, and a run only refreshes
 * elements.
 */
using System;
using System.Collections.Generic;

using Tizen.Applications;

using Tizen.TV.Service.CoBA.Common;

using Tizen.TV.System.Mbr;
using Tizen.TV.UIFW.UIConfig;
using Tizen.TV.Service.CoBA.BPI;

using System.Linq;
using Tizen.TV.Service.Bnr;
using Tizen.TV.Service.CoBA2.BPI;

namespace Tizen.TV.Service.CoBA.Core

{
    internal class ComponentBaseCoBA2 : ComponentBase
    {
        public ComponentBaseCoBA2(Component comp) : base(comp)
        {
        }

        /// <summary>
        /// Hands the parent, the component, its cached child IDs and force to the backend; the list
        /// is null when the component has no control. Returns false only when the observer's
        /// precondition blocks the add.
        /// </summary>
        internal override bool AddItem(ref object node, bool force = false)
        {
            if (Singleton<ComponentObserver>.GetInstance().CheckPreCondition(CompEventType.AddItem, m_component) == true) {
                return false;
            }

            using (new CheckTime("AddItem ID:" + m_component.ID)) {
 
                /// In AppControl Component, m_control is null because it doesn't have child tag in cml file.
                /// So, it doesn't require to reload its child.
                /// list of current active childs which are actually registered in smarthub.
                List<string> cacheList = m_component.m_control?.CacheList();

                {
                    string currentInfo = "";
                    // In debug mode duplicates are reported and removed, e.g. a cache of [a, b, a]
                    // logs "a, b, a, " and passes [a, b]; otherwise the list goes through
                    // unchanged.
                    if (FSSystemProperty.IsDebugMode && cacheList != null) {
                        var distinct = cacheList.Distinct();
                        if (cacheList.Count != distinct.Count()) {
                            foreach (string id in cacheList) {
                                currentInfo += id + ", ";
                            }
                            FSLogger.Exception(new Exception(m_component.ID + " has duplicated child : " + currentInfo));
                        }

                        BPIFactory2.GetInstance().AddItem(m_component.Parent, m_component, distinct.ToList(), force);
                    } else {
                        BPIFactory2.GetInstance().AddItem(m_component.Parent, m_component, cacheList, force);
                    }
                    string indent = new string(' ', m_component.Depth() * 4);

                    FSLogger.DebugC("AddItem : %s1%s2,      Parent %s3",
                        indent, m_component.ID, m_component.Parent?.Node != null ? "exist" : "null");
                }
            }

            Singleton<ComponentObserver>.GetInstance().SetPostCondition(CompEventType.AddItem, this);
 
            return true;
        }

        /// <summary>
        /// Not supported here: always returns false with a null node.
        /// </summary>
        internal override bool InsertItem(Component prevComponent, out object node)
        {
            node = null;
            return false;
        }

        internal override void ReplaceItem(Component old, Component replace)
        {
            BPIFactory2.GetInstance().UpdateItem(old, replace);
        }

        internal override void RunToAddItem(int syncCount = 0)
        {
            using (new CheckTime($"CompRun:{m_component.ID}, Depth:{m_component.Depth()}, syncCount : {syncCount}"))
            {
                m_component.UpdateElements();
            }
        }

        void InvokeAddItem()
        {
            AddToParent();
            m_component.AddItem();
        }

        internal override void RunToInsertItem(Component prevComponent)
        {
        }


        /// <summary>
        /// Unlike ComponentBaseCoBA1, neither Valid nor the observer precondition is checked here;
        /// only virtual components are skipped.
        /// </summary>
        internal override void UpdateItem()
        {
            if(m_component.IsVirtual)
            {
                return;
            }

            using (new CheckDeadlock("UpdateItem : " + m_component.ID + " - " + m_component.Parent?.ID))
            {
                /// update entry to SmartHub (component-specific behavior)
                BPIFactory2.GetInstance().UpdateItem(m_component, null);

                Singleton<ComponentObserver>.GetInstance().SetPostCondition(CompEventType.UpdateItem, m_component);
            }
        }

        internal override void ReloadChild()
        {
            if (null == m_component.m_control) {
                FSLogger.DebugC("m_control of %s1 is null", m_component.ID);
                return;
            }

            if (m_component.IsVirtual)
            {
                using (new CheckTime("ReloadChildForMobile ID:" + m_component.ID))
                {
                    ReloadVirtualComponent();
                }
                return;
            }

            /// list of current active childs which are actually registered in smarthub.
            List<string> cacheList = m_component.m_control?.CacheList();

            // No child components to recurse into, so only the backend is synced.
            if (0 == m_component.m_control.listComponent.Count)
            {
                BPIFactory2.GetInstance().UpdateChild(m_component, cacheList);
                // it must be leaf component
                return;
            } else {
                m_component.m_control.SortChild();
            }

            // update child first(new component area, deleted component area) and load current child.
            BPIFactory2.GetInstance().UpdateChild(m_component, cacheList);

            // Iterates over a copy so changes to listComponent during the child reloads cannot
            // break the enumeration.
            List<Component> currentList = new List<Component>(m_component.m_control.listComponent);


            // Only children whose ID appears in the cache are reloaded, e.g. children [a, b, c]
            // with cache [c, a] reload a and c; a null cache reloads none.
            foreach (Component component in currentList)
            {
                if (null == cacheList)
                    continue;

                foreach (string id in cacheList)
                {
                    if (component.ID.Equals(id))
                    {
                        component.ReloadChild();
                        break;
                    }
                }
            }

        }

        internal override void ClearChild()
        {
        }

        /// <summary>
        /// Load for virtual component
        /// component count might be changed by user's request.
        /// (ex> Launcher)
        /// this method deal with adding and removing component to the proper position of listComponent
        /// </summary>
        void ReloadVirtualComponent()
        {
            // Example: cache [x, y] with current children [y, z] exits and drops z, creates and
            // runs x, and the final sort gives [x, y].
            List<string> childList = m_component.m_control.CacheList();
            List<string> addList = new List<string>();

            OrganizeRemovedComponents(childList);
            OrganizeAddComponents(childList);

            // OrderBy is stable, so with a null cache every key is null and the order is kept; an
            // ID absent from the cache gets key -1 and sorts first.
            m_component.m_control.listComponent = m_component.m_control.listComponent.
                 OrderBy(component => childList?.FindIndex(id => component.ID.Equals(id))).ToList();
        }

        /// <summary>
        /// Components are collected first and removed afterwards because removing from
        /// listComponent while enumerating it would throw. A null childList marks every component
        /// for removal. Each removed component gets OnExit before leaving the list; any failure is
        /// logged and rethrown.
        /// </summary>
        void OrganizeRemovedComponents(List<string> childList)
        {
            List<Component> removeList = new List<Component>();

            foreach (Component component in m_component.m_control.listComponent)
            {
                bool stillExist = false;
                if (childList != null)
                {
                    foreach (string cid in childList)
                    {
                        if (component.ID.Equals(cid))
                        {
                            stillExist = true;
                            break;
                        }
                    }
                }

                if (false == stillExist)
                {
                    removeList.Add(component);
                }
            }
            try{
                foreach (Component removeItem in removeList)
                {
                    Component removeComponent = m_component.m_control.listComponent.Find(item => item.ID.Equals(removeItem.ID));
                    removeComponent.OnExit();
                    m_component.m_control.listComponent.Remove(removeComponent);
                    removeComponent = null;
                }
                removeList.Clear();
            } catch (Exception ex) {
                FSLogger.Exception(ex);
                throw ex;
            }


            foreach (Component component in m_component.m_control.listComponent)
            {
                FSLogger.DebugC("QQQQQ1 : %s1", component.ID);
            }
        }

        /// <summary>
        /// Walks the cached IDs in order: an ID with no component is instantiated through
        /// ComponentManager, run and appended, or skipped with an error log if allocation fails.
        /// With no await in its body it completes before the caller's reorder.
        /// </summary>
        async void OrganizeAddComponents(List<string> ids)
        {
            if(ids == null) return;

            foreach (string id in ids)
            {
                Component component = m_component.m_control.listComponent.Find(item => item.ID.Equals(id));
                if (null == component)
                {
                    component = Singleton<ComponentManager>.GetInstance().Instance(id, m_component);
                    if (null == component)
                    {
                        FSLogger.ErrorC("Can not alloc id : %s1", id);
                        continue;
                    }

                    FSLogger.DebugC("new : %s1", id);

                    component.Run();
                    m_component.m_control.listComponent.Add(component);
                }
                else
                {
                    // need update since node of the component was removed after hide.
                    component.ReloadChild();
                }
            }
        }

        /// <summary>
        /// Appends this component to its parent's child list; without a parent nothing happens.
        /// </summary>
        void AddToParent()
        {
            m_component.Parent?.m_control.listComponent.Add(m_component);
        }
    }
}
