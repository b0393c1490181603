/*
 * Keeps a component's ordered list of child components in step with the child ids read from its
 * ComponentCache. It creates, removes, reorders and reloads children, and mirrors order changes
 * through BPIFactory.MoveItem. Load is the main entry: after expanding extra-section ids, it fills
 * an empty child list either synchronously (depth bounded by syncCount) or by handing allocation
 * to the thread pool or a worker task, and it reconciles a non-empty list in remove, add and move
 * passes. Worker results come back through the static listObj queue, so only one batch, across all
 * instances, adds children on the main thread at a time. requestedSubCompListToThread and the
 * ticket counter let a batch see that a later Load has superseded it, and LoadAndUpdateAsync is a
 * separate async reconcile that spreads its work out with delays.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using static Tizen.TV.Service.CoBA.Common.FSEventManager;
using Object = Tizen.TV.Service.CoBA.Common.FSEventManager.Object;

/*
 * Tizen.TV.Service.CoBA ComponentControl
 *
 * Control component service
 *
 * @ingroup CoBAService
 */
namespace Tizen.TV.Service.CoBA.Core
{
    public class ComponentControl
    {
        /// <summary>
        /// Ids starting with this prefix are not children themselves; ReplaceSection swaps each one
        /// for the child id list of the section named after the prefix.
        /// </summary>
        private const string PREFIX_EXTRA_SECTIONS = "extrasection&";

        /// <summary>
        /// Component whose children this control manages; every child allocated by this class is
        /// created with it as parent.
        /// </summary>
        protected Component m_component = null;

        /// <summary>
        /// Children in display order. Load and LoadAndUpdateAsync reorder it to match the ids from
        /// m_list, and node order is moved to follow it.
        /// </summary>
        public List<Component> listComponent = new List<Component>();
        /// <summary>
        /// Incremented on every add through OrganizeAddComponents or AddNewComponent;
        /// ThreadAllocForMainThread compares it with the ticket of its own last add to notice that
        /// another add happened while it was yielding.
        /// </summary>
        private uint ticketToAddNewComponent = 0;

        /// <summary>
        /// Source of the wanted child ids via GetItems; null for controls built with the
        /// one-argument constructor, in which case Load returns false and CacheList returns null.
        /// </summary>
        private ComponentCache m_list = null;

        /// <summary>
        /// Node of the parent component, read once at construction; stays null for a component
        /// without a parent.
        /// </summary>
        private object m_parentNode = null;

        // Load2
        private List<string> requestedSubCompListToThread = new List<string>();

        /// <summary>
        /// Last id list read by CacheList; FindChildPosition and SortChild rank children by their
        /// index in it, so CacheList must have run first.
        /// </summary>
        private List<string> cacheList = null;

        /// <summary>
        /// The control of a component that has no child list.
        /// </summary>
        public ComponentControl(Component component) : this(component, null)
        {
        }

        public ComponentControl(Component component, ComponentCache list)
        {
            FSPrivilegeUtil.PrivilegeChecker();
            m_component = component;
            m_list = list;
            if (component.Parent != null)
            {
                m_parentNode = component.Parent.Node;
            }
        }

        public void GenerateItem()
        {
            m_component.AddItem();
        }

        /// <summary>
        /// Only a child that is still listed is detached and asked to drop its own children through
        /// RemoveChildAll; a child unknown to this list is left untouched.
        /// </summary>
        public void RemoveChild(Component child)
        {
            if (listComponent.Contains(child))
            {
                listComponent.Remove(child);
                child.RemoveChildAll();
            }
        }

        /// <summary>
        /// Chooses one of three allocation routes. On the main thread with the pool enabled, the
        /// pool gets the ids. Otherwise, with useThread set, a dedicated thread runs ThreadAlloc.
        /// Without it, ThreadAlloc uses a parallel task when called off the main thread, or runs
        /// fully inline when called on it. Load passes useThread as false, so on the main thread
        /// with the pool disabled, children are built synchronously.
        /// </summary>
        public void RequestCreateSubComponents(string[] ids, bool useThread)
        {
            if (Thread.CurrentThread.ManagedThreadId == BPIFactory.GetInstance().MainThreadID() && Singleton<ComponentThreadPool>.GetInstance().Enable())
            {
                FSLogger.DebugC("CASE1:%s1", m_component.ID);
                Singleton<ComponentThreadPool>.GetInstance().AddComponents(m_component, ids);
            }
            else
            {
                if (useThread)
                {
                    FSLogger.DebugC("CASE2:%s1", m_component.ID);
                    // newThread only names this thread inside ThreadAlloc; since sync is false,
                    // the allocation itself is still handed to a parallel task.
                    Thread th = new Thread((unused) =>
                    {
                        ThreadAlloc(ids, false, true);
                    });
                    th.Start();
                }
                else
                {
                    FSLogger.DebugC("CASE3:%s1", m_component.ID);
                    if (Thread.CurrentThread.ManagedThreadId != BPIFactory.GetInstance().MainThreadID())
                    {
                        ThreadAlloc(ids);
                    }
                    else
                    {
                        ThreadAlloc(ids, true);
                    }
                }
            }
        }

        /// <summary>
        /// Hook run for each child added by OrganizeAddComponents, and by AddNewComponent when
        /// notify is set, before the child's Run is called; the base does nothing.
        /// </summary>
        public virtual void OnAddComponent(Component comp)
        {
        }

        /// <summary>
        /// Iterating a copy keeps the owner's RemoveChild calls out of an enumeration of
        /// listComponent, which they may alter. When the list is already empty, ClearChild is still
        /// called on the owner.
        /// </summary>
        private void RemoveAllChildComponents()
        {
            if (listComponent.Count > 0)
            {
                FSLogger.DebugC("Remove All Component");
                List<Component> removedChildren = new List<Component>();
                foreach (var item in listComponent)
                {
                    removedChildren.Add(item);
                }

                foreach (var item in removedChildren)
                {
                    FSLogger.DebugC("Remove Child:%s1", item.ID);
                    m_component.RemoveChild(item);
                }
                listComponent.Clear();
            }
            else
            {
                FSLogger.DebugC("listComponent is 0. Request to clear child list (%s1)", m_component.ID);
                m_component.ClearChild();
            }
        }

        /// <summary>
        /// Expands each extra-section entry in place and keeps order: for example, ids [a,
        /// extrasection&amp;S, b] with S's cached list [s1, s2] become [a, s1, s2, b]. An entry
        /// whose section cannot be found, or whose section has no cache list, is dropped from the
        /// result.
        /// </summary>
        private void ReplaceSection(ref string[] ids)
        {
            List<string> replacedComponentIds = new List<string>();
            foreach (string id in ids)
            {
                if (id.StartsWith(PREFIX_EXTRA_SECTIONS))
                {
                    string extraId = id.Remove(0, PREFIX_EXTRA_SECTIONS.Length);
                    // find extra section
                    Component extraSection = null;

                    List<Component> cachedComponents = new List<Component>();
                    // The AppListManager lookup fills a fresh list, and only its first match is
                    // used; ComponentManager is asked only when nothing is found.
                    AppListManager.GetInstance().GetComponents(extraId, ref cachedComponents);
                    extraSection = cachedComponents.FirstOrDefault();
                    if (extraSection == null)
                    {
                        // Created with m_component.Parent as parent, so the section is a sibling
                        // of this component rather than one of its children.
                        extraSection = Singleton<ComponentManager>.GetInstance().Instance(
                        extraId,
                        m_component.Parent);
                    if (extraSection == null)
                    {
                        FSLogger.ErrorC("%s1 not found", extraId);
                        continue;
                    }
                    }

                    List<string> extraSectionList = extraSection.CacheList();
                    if (extraSectionList != null)
                    {
                        foreach (var extraSectionId in extraSectionList)
                        {
                            replacedComponentIds.Add(extraSectionId);
                            FSLogger.DebugC("  Extra Section : [%s1] ==>> [%s2]", extraId, extraSectionId);
                        }
                    }
                    else
                    {
                        FSLogger.ErrorC("  [%s1] has No CacheList!", extraId);
                    }
                }
                else
                {
                    replacedComponentIds.Add(id);
                }
            }
            ids = replacedComponentIds.ToArray();
        }

        /// <summary>
        /// First reconcile pass: every child whose ID is absent from ids is removed through the
        /// owner. Candidates are gathered before any removal, so listComponent is not enumerated
        /// while it may change, and they are removed from last to first. An exception is logged and
        /// rethrown, which aborts the Load.
        /// </summary>
        private void OrganizeRemovedComponents(ref string[] ids)
        {

            List<Component> needToRemoveCompIds = new List<Component>();

            foreach (var comp in listComponent)
            {
                var removed = true;
                foreach (string connectedId in ids)
                {
                    if (comp.ID.Equals(connectedId))
                    {
                        removed = false;
                        break;
                    }
                }
                if (removed)
                {
                    needToRemoveCompIds.Add(comp);
                }
            }

            try
            {
                for (var j = needToRemoveCompIds.Count - 1; j >= 0; --j)
                {
                    FSLogger.DebugC("REMOVE:%s1", needToRemoveCompIds[j].ID);
                    m_component.RemoveChild(needToRemoveCompIds[j]);
                }
                needToRemoveCompIds.Clear();
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
                throw e;
            }


            // Debug dump only: a child's ID is logged when its ClassID differs from the previous
            // child's, and its InstanceID when the two share a ClassID.
            Component prevComp = null;
            foreach (var comp in listComponent)
            {
                if (prevComp == null || prevComp?.ClassID != comp.ClassID)
                {
                    FSLogger.DebugC("QQQQQ1:%s1", comp.ID);
                }
                else
                {
                    FSLogger.DebugC("QQQQQ1:%s1", comp.InstanceID);
                }
                prevComp = comp;
            }
        }

        /// <summary>
        /// Second pass: allocates each id not yet in listComponent and inserts it right after the
        /// child holding the previous id, or at the front for the first id. For example, with
        /// children [A, C] and ids [A, B, C], B is inserted at index 1 and run with A as its
        /// predecessor. Returns the added ids so that the move pass does not reload them.
        /// </summary>
        private List<string> OrganizeAddComponents(ref string[] ids)
        {
            List<string> cList = new List<string>();
            for (var i = 0; i < ids.Count(); i++)
            {
                var id = ids[i];
                var idx = listComponent.FindIndex(item => item.ID.Equals(id));
                if (idx < 0)
                {
                    Component comp = Alloc(id, m_component);

                    string prevId = null;
                    int posNew = -1;
                    if (i > 0)
                    {
                        prevId = ids[i - 1];
                        posNew = listComponent.FindIndex(item => item.ID.Equals(prevId));
                        // If the previous id is not found, FindIndex gives -1 and the child goes
                        // to the front, with no predecessor passed to Run.
                        listComponent.Insert(posNew + 1, comp);
                    }
                    else
                    {
                        listComponent.Insert(0, comp);
                    }
                    // Bumping the ticket makes a threaded batch of this control that is part-way
                    // through stop at its next ticket check.
                    ticketToAddNewComponent++;
                    OnAddComponent(comp);
                    Component prevComp = null;
                    if (posNew >= 0)
                    {
                        prevComp = listComponent[posNew];
                    }
                    cList.Add(id);
                    comp.Run(prevComp);
                }
            }
            return cList;
        }

        /// <summary>
        /// Third pass, which needs ids and listComponent to hold the same children. Whenever the
        /// child wanted at slot i sits elsewhere, it makes one move and rechecks i, taking
        /// whichever move is the shorter jump: it brings the wanted child from idx to i, or it
        /// sends the child now at i to its own target preIdx. For example, with ids [B, C, A] and
        /// children [A, B, C], at i=0 B is at 1 and A belongs at 2; since 1 is not greater than 2,
        /// A moves to 2, giving [B, C, A].
        /// </summary>
        private void OrganizeMovedComponents(ref string[] ids, bool reloadAll, List<string> addedList)
        {
            for (var i = 0; i < ids.Count(); i++)
            {
                var id = ids[i];
                var idx = listComponent.FindIndex(item => item.ID.Equals(id));
                // With reloadAll, a child already in place is reloaded, except a child just added
                // by OrganizeAddComponents.
                if (idx == i)
                {
                    if (reloadAll && !addedList.Contains(id))
                    {
                        Component comp = listComponent[idx];
                        comp.ReloadChild();
                    }

                    continue;
                }

                if (idx < 0)
                {
                    var j = 0;
                    foreach (Component com in listComponent)
                    {
                        FSLogger.DebugC("[%d1] %s1 ", j++, com.ID);
                    }
                    FSLogger.Exception(
                        new Exception($"{id} not found in listComponent {ids.Count()} vs {listComponent.Count()}"));
                    continue;
                }

                // Target position in ids of whichever child currently occupies slot i.
                var preIdx = -1;
                for (int prev = 0; prev < ids.Length; prev++)
                {
                    if (ids[prev] == listComponent[i].ID)
                    {
                        preIdx = prev;
                        break;
                    }
                }
                FSLogger.DebugC("i:%d1, idx:%d2, preIdx:%d3 [%s1]", i, idx, preIdx, id);
                Component comp_moved = null;
                // Node of the new preceding sibling, which is handed to MoveItem; it stays null
                // when the moved child lands at index 0.
                object parent_node = null;
                if (Math.Abs(i - idx) > Math.Abs(preIdx - i))
                {
                    comp_moved = listComponent[idx];
                    listComponent.RemoveAt(idx);
                    listComponent.Insert(i, comp_moved);

                    if (i > 0)
                    {
                        parent_node = listComponent[i - 1].Node;
                    }
                }
                else
                {
                    comp_moved = listComponent[i];
                    listComponent.RemoveAt(i);
                    try
                    {
                        listComponent.Insert(preIdx, comp_moved);
                    }
                    catch (Exception e)
                    {
                        FSLogger.DebugC("idx: %d1, preIdx: %d2, i: %d3, count: %d4", idx, preIdx, i, listComponent.Count);
                        FSLogger.Exception(e);
                    }
                    if (preIdx > 0)
                    {
                        parent_node = listComponent[preIdx - 1].Node;
                    }
                }

                // Virtual children are reordered in listComponent only; their nodes are not moved.
                if (!comp_moved.IsVirtual)
                {
                    BPIFactory.GetInstance().MoveItem(comp_moved.Parent.Node, parent_node, comp_moved.Node);
                }
                if (reloadAll && !addedList.Contains(id))
                {
                    comp_moved.ReloadChild();
                }
                // Re-examines the same slot, since a move can leave a different child there; i
                // advances only when the slot matches or the id is not found.
                i--;
            }
        }

        /// <summary>
        /// When the id count and the child count differ, logs both lists. With fewer ids, removes
        /// each child not matched one-for-one by an id, so a second child with a repeated ID is
        /// removed too. With more ids, only an exception is logged and nothing is added.
        /// </summary>
        private void CheckVarification(ref string[] ids)
        {
            if (ids.Length != listComponent.Count)
            {
                foreach (string id in ids)
                {
                    FSLogger.DebugC("  ID1:%s1", id);
                }
                foreach (Component comp in listComponent)
                {
                    FSLogger.DebugC("  ID2:%s1", comp.ID);
                }
                if (ids.Length < listComponent.Count)
                {
                    List<Component> needToRemove = new List<Component>();
                    foreach (Component comp in listComponent)
                    {
                        needToRemove.Add(comp);
                    }
                    foreach (string id in ids)
                    {
                        var idx = needToRemove.FindIndex(item => item.ID == id);
                        if (idx < 0)
                        {
                            continue;
                        }
                        needToRemove.RemoveAt(idx);
                    }
                    foreach (Component comp in needToRemove)
                    {
                        FSLogger.DebugC(" RemoveComponent:%s1", comp.ID);
                        m_component.RemoveChild(comp);
                    }
                }
                else if (ids.Length == listComponent.Count)
                {
                    FSLogger.ErrorC("If you look at this log, please check which component has been removed.");
                }
                else
                {
                    Exception e = new Exception($"Mismatch {ids.Length} vs. {listComponent.Count}");
                    FSLogger.Exception(e);
                }

            }
        }

        // Load2
        public async void LoadAndUpdateAsync()
        {
            // Async reconcile that reloads existing children recursively and updates every kept or
            // new child, pausing 500 ms whenever a stretch of work exceeds the period. Unlike
            // Load, it ignores LoadDepth, the CoBA version and extra-section prefixes. Being async
            // void, it returns to its caller at the first pause, and its completion cannot be
            // awaited.
            using var _ = new CheckTime($"LoadAndUpdateAsync ID:{m_component.ID} Count:{listComponent.Count}");

            string[] ids;
            var delayCount = 0;
            
            // Clearing the request list means a pending threaded batch for this control no longer
            // matches it and is dropped, unless that batch also allocated nothing.
            requestedSubCompListToThread.Clear();
            if (!m_list.GetItems(out ids) || ids == null || ids.Length == 0)
            {
                FSLogger.DebugC("no item");
                RemoveAllChildComponents();
                return;
            }
            FSLogger.DebugC("GetItem:ids:%s1, %d1", (int)(ids.Count()), m_component.ID);

            // 1. Remove item if it doesn't exist in ids
            if (listComponent.Count > 0)
            {
                List<Component> removeComponentList = new List<Component>();
                foreach (var comp in listComponent)
                {
                    Boolean remained = false;
                    foreach (string id in ids)
                    {
                        if (comp.ID.Equals(id))
                        {
                            remained = true;
                            break;
                        }
                    }
                    if (!remained)
                    {
                        FSLogger.DebugC("          remove");
                        removeComponentList.Add(comp);
                    }
                }
                try
                {
                    for (var i = removeComponentList.Count - 1; i >= 0; --i)
                    {
                        FSLogger.DebugC("          remove -> List idx :%d1", i);
                        m_component.RemoveChild(removeComponentList[i]);
                    }
                    removeComponentList.Clear();
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                    throw e;
                }

                // Count after removals: if it is zero, every child below is new and appended in
                // ids order, so the reorder step is skipped.
                int prevcount = listComponent.Count();
                var startTime = FSLogger.CurrentTime();
                foreach (var id in ids)
                {
                    var comp = listComponent.Find(item => item.ID.Equals(id));
                    if (comp == null)
                    {
                        comp = Alloc(id, m_component);
                        if (comp == null)
                        {
                            FSLogger.ErrorC("            > Can not alloc id : %s1", id);
                            continue;
                        }

                        // A new child is appended at the end; its final position is set by the
                        // sort after the loop.
                        if (AddNewComponent(comp, new List<string>(ids), true).Item1)
                        {
                            FSLogger.DebugC("                  new : %s1", id);
                        }
                        else
                        {
                            FSLogger.ErrorC("            > Can not add id : %s1", id);
                            continue;
                        }
                    }
                    else
                    {
                        FSLogger.DebugC("               ReloadChild : %s1", id);
                        // An existing child's own update is started without awaiting, so this loop
                        // goes on while that update may still be pending.
                        comp.m_control?.LoadAndUpdateAsync();
                    }

                    comp.UpdateElements();
                    comp.UpdateItem();

                    var currentTime = FSLogger.CurrentTime();
                    FSLogger.DebugC("[%s1] currentTime: %d1, startTime: %d2 [%s2] ", m_component.ID, currentTime, startTime, id);

                    // The threshold is 100000 FSLogger.CurrentTime units until the first pause and
                    // 50000 after it, so the first pause comes after a longer stretch of work than
                    // the later ones.
                    var allocPeriod = 50000L; // 50ms

                    if (delayCount == 0)
                    {
                        allocPeriod = 100000L;
                    }

                    if (currentTime - startTime >= allocPeriod)
                    {
                        FSLogger.DebugC("Execute await Task.Delay(500) - [%s1|%s2]", m_component.ID, id);
                        delayCount++;
                        await Task.Delay(500); //ms
                        startTime = FSLogger.CurrentTime();
                    }
                }
                if (prevcount > 0)
                {
                    // OrderBy is stable and sorts by position in ids. The loop then passes each
                    // preceding node before the node that follows it, the same (parent, previous,
                    // moved) order that OrganizeMovedComponents uses.
                    listComponent = listComponent.OrderBy(
                        component => Array.FindIndex(ids, id => component.ID.Equals(id))).ToList();
                    for (var i = 0; i < listComponent.Count - 1; i++)
                    {
                        BPIFactory.GetInstance().MoveItem(listComponent[i].Parent.Node, listComponent[i].Node,
                            listComponent[i + 1].Node);
                    }
                }
            }
            else
            {
                // With no existing children, each child is appended in ids order, so no reorder is
                // needed.
                foreach (var id in ids)
                {
                    var comp = Alloc(id, m_component);
                    if (comp == null)
                    {
                        FSLogger.ErrorC("            > Can not alloc id : %s1", id);
                        continue;
                    }

                    if (AddNewComponent(comp, new List<string>(ids), true).Item1)
                    {
                        FSLogger.DebugC("                  new : %s1", id);
                    }
                    else
                    {
                        FSLogger.ErrorC("            > Can not add id : %s1", id);
                        continue;
                    }
                }
            }
        }

        // Load2
        public virtual Boolean Load(int syncCount = 0)
        {
            // This overload always asks the move pass to reload children that were not newly
            // added.
            return Load(true, syncCount);
        }

        // Load2
        internal Boolean Load(Boolean reloadAll, int syncCount = 0)
        {
            // Under CoBA_2, the owner reloads its children itself and none of the list handling
            // below runs.
            if (CoBAVersionManager.CoBAVersion == CoBAVersionManager.Version.CoBA_2)
            {
                m_component.ReloadChild();
                return true;
            }

            if (m_list == null)
                return false;

            //
            // Check LoadDepth. Child components are not loaded when it is 0, unless ForceFullLoad is set.
            //
            if (m_component.LoadDepth == 0 && !m_component.ForceFullLoad)
            {
                FSLogger.DebugC("Load Depth is 0. Do not load child components.");
                return true;
            }

            using var _ = new CheckTime($"#Load# sync:{syncCount}, listComp:{listComponent.Count}, depth:{m_component.LoadDepth}, reload:{reloadAll}, ID:{m_component.ID}");

            // Load2
            requestedSubCompListToThread.Clear();

            string[] ids;

            // A failed read or an empty id list removes every child and reports false.
            if (!m_list.GetItems(out ids)
                || ids == null || ids.Length == 0)
            {
                RemoveAllChildComponents();
                return false;
            }
            FSLogger.DebugC("GetItem:ids:%s1, %d1", (int)(ids.Count()), m_component.ID);

            // Expansion happens before any comparison, so every later step sees the expanded ids.
            ReplaceSection(ref ids);

            // A non-empty list is reconciled by the remove, add and move passes in that order. The
            // move pass looks up each id, and each occupant's target, in the other list, so the
            // passes before it must leave both lists holding the same children.
            if (listComponent.Count == 0)
            {
                // syncCount is the depth still to build synchronously. At zero or below,
                // allocation goes to RequestCreateSubComponents, and the ids are recorded as the
                // latest request so that ThreadAllocForMainThread accepts only this batch.
                // Otherwise, children are created here and run with syncCount - 1; for example,
                // Load(2) runs each child with 1.
                if (syncCount <= 0)
                {
                    requestedSubCompListToThread = ids.ToList();
                    RequestCreateSubComponents(ids, false);
                }
                else
                {
                    foreach (var id in ids)
                    {
                        FSLogger.DebugC("#Load# [Parent]%s1 -> [Comp]%s2 -> [Child]%s3", m_component.Parent != null ? m_component.Parent.ID : "NULL", m_component.ID, id);
                        Component comp = Alloc(id, m_component);
                        if (comp == null)
                        {
                            FSLogger.ErrorC("            > Can not alloc id : %s1", id);
                            continue;
                        }

                        if (AddNewComponent(comp, new List<string>(ids), true, syncCount - 1).Item1)
                        {
                        }
                        else
                        {
                            FSLogger.ErrorC("            > Can not add id : %s1", id);
                        }
                    }
                    // SyncChildList is called once after the whole batch, and it is skipped when
                    // GetExtInstance returns null.
                    BPIFactory.GetExtInstance()?.SyncChildList(m_component.Node);
                }
                return true;
            }


            // level 1
            OrganizeRemovedComponents(ref ids);

            // level 1.5
            List<string> addedList = OrganizeAddComponents(ref ids);

            // level 2
            OrganizeMovedComponents(ref ids, reloadAll, addedList);

            BPIFactory.GetExtInstance()?.SyncChildList(m_component.Node);
           
            return true;
        }

        /// <summary>
        /// Returns the index a child with this id would take in listComponent: the number of
        /// leading children whose cacheList index is lower. For example, cacheList [a, b, c, d]
        /// with children [a, d] and id c gives 1. Returns -1 when cacheList is unset or lacks the
        /// id; a child missing from cacheList has index -1 and counts as preceding.
        /// </summary>
        internal int FindChildPosition(string id)
        {
            if (cacheList == null)
            {
                FSLogger.ErrorC("%s1 doesn't have cacheList", m_component.ID);
                return -1;
            }

            int findPos = cacheList.IndexOf(id);
            if (findPos == -1)
            {
                FSLogger.ErrorC("%s1 not belong to %s1", m_component.ID);
                return -1;
            }
            int index = 0;

            for (int i = 0; i < listComponent.Count; ++i)
            {
                int nextPos = cacheList.IndexOf(listComponent[i].ID);
                if (findPos > nextPos)
                {
                    ++index;
                }
                else
                {
                    break;
                }
            }

            FSLogger.DebugC("Find !!! id: %s1, index: %d1, Find index: %d2", id, findPos, index);
            return index;
        }

        /// <summary>
        /// Sorts the child list of the owner's control by cacheList index; cacheList must be
        /// non-null. An ID absent from it gets -1 and sorts first, and List.Sort may swap children
        /// with equal keys.
        /// </summary>
        internal void SortChild()
        {
            Comparison<Component> sortComparer = delegate(Component a, Component b)
            {
                if (cacheList.IndexOf(a.ID) < cacheList.IndexOf(b.ID))
                {
                    return -1;
                }
                else if (cacheList.IndexOf(a.ID) > cacheList.IndexOf(b.ID))
                {
                    return 1;
                }
                else
                {
                    return 0;
                }
            };
            m_component.m_control.listComponent.Sort(sortComparer);
        }

        /// <summary>
        /// Falls back to a CompDummy built from the template and item parts of the id when
        /// ComponentManager returns nothing, so this base version never returns null. The child's
        /// LoadDepth becomes its parent's minus one, so a parent at 2 gives 1; when the parent's
        /// depth is 0, the child's depth is left as set at creation.
        /// </summary>
        protected virtual Component Alloc(string id, Component parent)
        {
            var comp = Singleton<ComponentManager>.GetInstance().Instance(id, parent);

            if (comp == null)
            {
                FSLogger.InfoC("Create Dummy Component for %s1", id);
                Component.SeperateComponentID(id, out var templateId, out var itemId);
                comp = new CompDummy(m_component, templateId, itemId);
            }

            // Load2
            if (comp.Parent != null)
            {
                if (comp.Parent.LoadDepth > 0 )
                    comp.LoadDepth = comp.Parent.LoadDepth - 1;
            }

            return comp;
        }

        /// <summary>
        /// Refreshes cacheList from m_list and returns a separate copy, so callers can change the
        /// result without touching cacheList. On a null m_list or a failed read, the old cacheList
        /// stays and null is returned.
        /// </summary>
        internal List<string> CacheList()
        {
            if (m_list == null)
            {
                FSLogger.DebugC("m_list is null");
                return null;
            }

            string[] strList;

            if (!m_list.GetItems(out strList))
            {
                FSLogger.DebugC("GetItems return false");
                return null;
            }

            if (strList != null)
            {
                cacheList = new List<string>(strList);
            }

            return strList?.ToList();
        }

        /// <summary>
        /// Allocates the ids in order on whichever thread calls it, skipping any that fail, and
        /// appends the results to list.
        /// </summary>
        private void Alloc(string[] ids, List<Component> list)
        {
            using var _ = new CheckTime("ThreadAlloc Child Component:" + m_component.ID);
            foreach (string id in ids)
            {
                FSLogger.DebugC("Alloc %s1 (%s2 -> %s3 -> %s4)", id, (m_component.Parent != null) ? m_component.Parent.ID: "NULL" , m_component.ID, id);

                Component ch = null;

                ch = Alloc(id, m_component);
                if (ch == null)
                {
                    FSLogger.ErrorC("            > Can not alloc id : %s1", id);
                    continue;
                }

                list.Add(ch);
            }
        }

        /// <summary>
        /// With sync false, allocation runs on an FSParallelThread task that posts the result to
        /// CbThreadAllocForMainThread as an event, at High priority for PriorityLoad components.
        /// With sync true, it allocates and calls the callback directly on the current thread.
        /// Either way, the batch goes through the shared listObj queue.
        /// </summary>
        private async void ThreadAlloc(string[] ids, bool sync = false, bool newThread = false)
        {
            if (newThread)
            {
                FSThread.SetName("ThAlloc." + m_component.ID);
            }
            var list = new List<Component>();
            using var _ = new CheckTime($"ThreadAlloc {m_component.ID}, sync:{sync}");
            if (!sync)
            {
                var taskRet = FSParallelThread.Task(
                    (o) =>
                    {
                        try
                        {
                             Alloc(ids, list);
                            var priority = Priority.Mid;
                            if (m_component.PriorityLoad)
                            {
                                priority = Priority.High;
                            }
                            FSEventManager.Send(CbThreadAllocForMainThread, new Object(this, new object[] { list }), priority);
                        }
                        catch (Exception e)
                        {
                            FSLogger.Exception(e);
                        }

                        return null;
                    },
                    null, waitMs: 5000);
            }
            else
            {
                Alloc(ids, list);
                CbThreadAllocForMainThread(new Object(this, new object[] { list }));
            }
        }

        /// <summary>
        /// FIFO of pending batches shared by all controls; the head is the batch being added, and
        /// each batch stays in the queue until ThreadAllocForMainThread finishes it.
        /// </summary>
        private static List<Object> listObj = new List<Object>();

        /// <summary>
        /// Given a batch, starts it if the queue is empty and otherwise queues it; given null,
        /// starts the batch at the head. ThreadAllocForMainThread can pause on Task.Delay, and this
        /// keeps two batches from adding children at the same time.
        /// </summary>
        private static void CbThreadAllocForMainThread(Object obj)
        {
            if (obj != null)
            {
                if (listObj.Count == 0)
                {
                    listObj.Add(obj);
                    var _this = (ComponentControl)obj.userdata;
                    using var __ = new CheckTime("CbThreadAllocForMainThread:" + _this.m_component.ID);
                    var list = (List<Component>)((object[])obj.param)[0];
                    _this.ThreadAllocForMainThread(list, obj);
                }
                else
                {
                    listObj.Add(obj);
                }
            }
            else
            {
                if (listObj.Count > 0)
                {
                    obj = listObj[0];
                    var _this = (ComponentControl)obj.userdata;
                    using var __ = new CheckTime("CbThreadAllocForMainThread:" + _this.m_component.ID);
                    var list = (List<Component>)((object[])obj.param)[0];
                    _this.ThreadAllocForMainThread(list, obj);
                }
                else
                {
                    FSLogger.DebugC("listObj is empty");
                }
            }
        }
        /// <summary>
        /// Adds a worker batch only when the owner is still valid, the allocated ids equal the
        /// latest request in order, and no children exist yet; otherwise the batch is dropped.
        /// Every path ends by removing the batch from listObj and posting a null callback so that
        /// the next queued batch starts.
        /// </summary>
        private async void ThreadAllocForMainThread(List<Component> list, Object obj)
        {
            FSLogger.DebugC("Start ThreadAllocForMainThread");

            var startTime = FSLogger.CurrentTime();
            var allocPeriod = 100000L; // 100ms

            if (FSSystemProperty.IsTizenLite)
            {
                allocPeriod = 50000L; // 50ms
            }

            if (!m_component.Valid)
            {
                FSLogger.InfoC("%s1 is not valid any more", m_component.ID);
            }
            else
            {
                using var _ = new CheckTime($"ThreadAllocForMainThread {m_component.ID}, cur_cnt:{listComponent.Count}, new_cnt:{list.Count}");

                // Load2
                string[] threadAllocatedList = list.Select(comp => comp.ID).ToArray();
                string[] lastRequestedList = requestedSubCompListToThread.ToArray();

                // Strict ordered match: a later Load or LoadAndUpdateAsync that cleared or
                // replaced requestedSubCompListToThread makes this batch stale.
                if (threadAllocatedList.SequenceEqual(lastRequestedList))
                {
                    // If a synchronous path has already filled the list, the batch is dropped
                    // rather than merged.
                    if (listComponent.Count == 0)
                    {
                        uint ticket = 0;
                        FSLogger.DebugC("list COUNT:%d1", (int)(list.Count));
                        foreach (Component comp in list)
                        {
                            FSLogger.DebugC("listComp: %s1", comp.ID);

                            var (suc, newTicket) = AddNewComponent(comp, new List<string>(threadAllocatedList), true);
                            ticket = newTicket;

                            if (!suc)
                            {
                                FSLogger.ErrorC("Fail to add component (%s1, %s2)", comp.ID, m_component.ID);
                                continue;
                            }
                            else
                            {
                                long currentTime = FSLogger.CurrentTime();
                                FSLogger.DebugC("currentTime: %d1, startTime: %d2, endTime : %d3", currentTime, startTime, startTime + allocPeriod);

                                // After a stretch longer than allocPeriod (which is shorter on
                                // Tizen Lite), yields for 1 ms so that other main-thread work can
                                // run; the checks below then see any changes made meanwhile.
                                if (currentTime - startTime >= allocPeriod)
                                {
                                    FSLogger.DebugC("Execute await Task.Delay(1) - [%s1|%s2]", m_component.ID, comp.ID);
                                    await Task.Delay(1);
                                    startTime = FSLogger.CurrentTime();
                                }

                                // A different counter means a child was added elsewhere, for
                                // example by OrganizeAddComponents during a Load, so the rest of
                                // the batch is abandoned.
                                if (ticket != ticketToAddNewComponent)
                                {
                                    FSLogger.ErrorC("Ticket was chagned by Load(%s1)... [%d1:%d2]", m_component.ID, ticket, ticketToAddNewComponent);
                                    break;
                                }
                                // If the list has been emptied, for example by a Load that found
                                // no ids, the batch stops as well.
                                if (listComponent.Count == 0)
                                {
                                    FSLogger.DebugC("list COUNT:%d1", (int)(listComponent.Count));
                                    break;
                                }
                            }
                        }
                        BPIFactory.GetExtInstance()?.SyncChildList(m_component.Node);
                    }
                    else
                    {
                        FSLogger.DebugC("[%s1] listComponent is not 0", m_component.ID); 
                    }
                }
                else
                {
                    FSLogger.DebugC("[%s1] allocated items list != requested items list", m_component.ID);
                }
            }

            FSLogger.DebugC("End ThreadAllocForMainThread");
            listObj.Remove(obj);
            // Posted rather than called directly, so the next batch begins in a later event
            // instead of inside this one.
            Send<object>(
                (o) =>
                {
                    CbThreadAllocForMainThread(null);
                }, null, Priority.Mid);
        }
        // Load2
        private Tuple<Boolean, uint> AddNewComponent(Component comp, List<string> childList, Boolean notify = false, int syncCount = 0)
        {
            // Appends comp, bumps the ticket, optionally calls OnAddComponent, and runs comp with
            // syncCount; it returns success together with the ticket of this add, which
            // ThreadAllocForMainThread compares later. A duplicate ID is refused through an
            // InvalidOperationException caught below, which logs childList and yields (false, 0).
            // The same catch also takes such an exception from OnAddComponent or Run, in which
            // case comp stays in listComponent.
            try
            {
                if (-1 != listComponent.FindIndex(child => child.ID.Equals(comp.ID)))
                {
                    throw new InvalidOperationException("Already exist in listComponent");
                }
                listComponent.Add(comp);
                var uTicket = ++ticketToAddNewComponent;
                if (notify)
                {
                    OnAddComponent(comp);
                }
                comp.Run(syncCount);
                return new Tuple<bool, uint>(true, uTicket);
            }
            catch (InvalidOperationException e)
            {
                FSLogger.ErrorC("[%s1] getItems list (comp: %s2)", m_component.ID, comp.ID);
                foreach (var child in childList)
                {
                    FSLogger.ErrorC("   %s1", child);
                }
                if (FSSystemProperty.IsDevelopMode)
                {
                    FSLogger.Exception(e);
                }
                else
                {
                    FSLogger.ErrorC("[Exception] %s1", e.Message);
                }
            }

            return new Tuple<bool, uint>(false, 0);
        }

        /// <summary>
        /// Allocates one component through ComponentManager on its own thread, which the
        /// constructor starts. Wait joins that thread, after which comp holds the result or null. A
        /// null parent throws before any thread starts.
        /// </summary>
        private class AllocComponent
        {
            public Component comp;
            private Component parent;
            private string id;
            private Thread th = null;

            public AllocComponent(string id, Component parent)
            {
                this.id = id;
                this.parent = parent;
                if (parent == null)
                {
                    throw new Exception("Component is null");
                }
                FSLogger.DebugC("Before Wait : %s1", id);
                th = new Thread((unused) =>
                {
                    MAlloc();
                });
                th.Start();
            }

            private void MAlloc()
            {
                FSThread.SetName("MAlloc." + id);
                using var _ = new CheckTime("m_Alloc " + id);
                comp = Singleton<ComponentManager>.GetInstance().Instance(id, parent);
                if (comp == null)
                {
                    FSLogger.ErrorC("            > Can not alloc id : %s1", id);
                }
            }

            public void Wait()
            {
                if (parent == null)
                {
                    return;
                }
                th.Join();
                FSLogger.DebugC("After Wait : %s1", comp?.ID);
            }
        }
    }
}
