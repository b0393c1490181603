/*
 * Keeps the in-memory tree of CompCSFS entities behind the page and schedules the creation of
 * their view models through the page model. Entities are built from presentation data records,
 * indexed per DB path by UID and linked parent to children in entityChildrenMap, which the page
 * model also reads through the GetChildren delegate set in the constructor.
 * CreateChildrenViewModel either builds a whole subtree of view models at once or, for the CNMedia
 * first screen, creates the first rows right away and puts the rest into HIGH, MID and LOW queues.
 * StartVMLoading drains those queues in time-boxed slices on a 10 ms timer, and it is triggered by
 * a focus change or a one-shot delay timer. UpdateEntityChildren reconciles a parent's children
 * with the database order, then either notifies the parent's tile or asks the page model to
 * rebuild its child view models.
 */
#define PROFILE_USE
using System;
using System.Collections.Generic;
using System.Linq;
using Tizen.TV.FLUX;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.BusinessData;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CNMedia;
using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.TV.Service.ViewPlugin.Page;
using Tizen.NUI;

namespace Tizen.TV.Service.ViewPlugin.Data
{
    public class EntityManager : Singleton<EntityManager>
    {

        /// <summary>
        /// Set by AddEntity when the root component is added with no parent; SetRoot and
        /// GetCategoryTile start from it.
        /// </summary>
        public CompCSFS RootEntity { get; set; } = null;

        /// <summary>
        /// Queue levels for deferred view-model work; CreateViewModel drains HIGH, then MID, then
        /// LOW, and CreateChildrenViewModel keeps the HIGH queue while emptying the other two.
        /// </summary>
        private enum VMPrioirty
        {
            LOW,
            MID,
            HIGH,
        };

        /// <summary>
        /// In the non-AOT walk at depths 3 and 4, children with index 0 to 5 are queued MID and
        /// index 6 onwards LOW.
        /// </summary>
        private static readonly int SYNC_TILE_RANGE = 6;

        /// <summary>
        /// Replaces DataDef.DEFAULT_SYNC_RANGE at depth 1, so with no configured range the first
        /// four top-level children are created synchronously; it is also the base value of
        /// categorySyncRange.
        /// </summary>
        private static readonly int DEFAULT_SYNC_ROW_RANGE = 4;

        /// <summary>
        /// Same split as SYNC_TILE_RANGE, applied by the AOT walk at depth 4 only.
        /// </summary>
        private static readonly int SYNC_TILE_RANGE_AOT = 6;

        /// <summary>
        /// DB path to UID to entity. A path's inner dictionary must exist, through CreateEntityMap,
        /// before UpdateUIDEntityMap records anything for it; OnExitComponent removes entries
        /// again.
        /// </summary>
        private Dictionary<string, Dictionary<int, CompCSFS>> uidEntityMap = new Dictionary<string, Dictionary<int, CompCSFS>>();

        /// <summary>
        /// Parent to ordered children. The root is a key but never a child, and an entity with no
        /// children may have no key at all. GetChildren(CompCSFS) hands out these same list
        /// objects.
        /// </summary>
        private Dictionary<CompCSFS, List<CompCSFS>> entityChildrenMap = new Dictionary<CompCSFS, List<CompCSFS>>();

        /// <summary>
        /// Category entities by ID, filled through UpdateCategoryEntityMap and read by
        /// GetCategoryEntity; it is kept apart from the tree maps.
        /// </summary>
        private Dictionary<string, CompCSFS> categoryEntityDic = new Dictionary<string, CompCSFS>();

        /// <summary>
        /// Entities whose view model was created synchronously during the current walk; cleared
        /// when a walk starts and when the queues run empty, and consulted by UpdateEntityChildren
        /// for its parent.
        /// </summary>
        private List<CompCSFS> syncAddEntityList = new List<CompCSFS>();

        /// <summary>
        /// Turns true once queued loading has started or a synchronous build ran; while true,
        /// PageLoadingCompleted does nothing.
        /// </summary>
        private bool pageLoadingCompleted = false;

        /// <summary>
        /// Records that the first focus change after a CNMedia build was seen; the next one starts
        /// loading at once.
        /// </summary>
        private bool defaultViewFocusGained = false;

        /// <summary>
        /// One-shot delay that starts queued loading if no second focus change did it first.
        /// </summary>
        private Tizen.NUI.Timer loadingVMTimer = null;
        /// <summary>
        /// Runs CreateViewModel every tick while queued work remains.
        /// </summary>
        private Tizen.NUI.Timer createVMTimer = null;

        private PageModelManager pageModel = null;
        /// <summary>
        /// UID to presentation record, the source CreateAllEntity walks. Dictionary.Add throws on a
        /// repeated UID, so ClearPresentationDataBase must run between loads.
        /// </summary>
        private Dictionary<int, PresentationDataBase> presentationDataBaseDic = new Dictionary<int, PresentationDataBase>();

        /// <summary>
        /// Queues are created lazily per level by AddViewModelDic or CreateUnLoadedViewModelList.
        /// </summary>
        private Dictionary<VMPrioirty, Queue<AddValue>> addViewModelDic = new Dictionary<VMPrioirty, Queue<AddValue>>();
        /// <summary>
        /// Parents whose child view models were requested; UpdateEntityChildren skips view-model
        /// work for paths with no entry here.
        /// </summary>
        private List<CompCSFS> alreadyCreateViewModelList = new List<CompCSFS>();

        /// <summary>
        /// Depth-1 sync range last computed by GetSyncRange; CreateChildrenViewModel multiplies it
        /// by 100 to get the loading delay in ms.
        /// </summary>
        private int categorySyncRange = DEFAULT_SYNC_ROW_RANGE;
        /// <summary>
        /// One queued request: create the view model of CurrentEntity under ParentEntity.
        /// </summary>
        public class AddValue
        {
            public CompCSFS ParentEntity { get; set; }

            public CompCSFS CurrentEntity { get; set; }

            /// <summary>
            /// AddViewModelDic always stores false here, and the queue drains pass false to
            /// AddViewModel themselves.
            /// </summary>
            public bool TryNotify { get; set; } = false;

            public AddValue(CompCSFS parent, CompCSFS curr, bool tryNotify)
            {
                ParentEntity = parent;
                CurrentEntity = curr;
                TryNotify = tryNotify;
            }
        }

        public EntityManager()
        {
            // Focus changes drive the deferred loading sequence; see PageLoadingCompleted.
            CurrentState.FocusChanged += PageLoadingCompleted;

            pageModel = Singleton<PageModelManager>.GetInstance();
            // Lets the page model read children straight from entityChildrenMap.
            pageModel.GetEntityChildren = GetChildren;
        }

        ~EntityManager()
        {
            // Undoes both links made in the constructor.
            CurrentState.FocusChanged -= PageLoadingCompleted;

            pageModel.GetEntityChildren = null;
        }

        /// <summary>
        /// Returns true when the map changed: a new ID was added or an ID now points to a different
        /// entity. Blank ID, null entity, or the same reference already stored return false.
        /// </summary>
        public bool UpdateCategoryEntityMap(string ID, CompCSFS entity)
        {
            if (string.IsNullOrWhiteSpace(ID))
            {
                FSLogger.Exception(new Exception("ID is null"));
                return false;
            }

            if (entity == null)
            {
                FSLogger.Exception(new Exception("Entity is null"));
                return false;
            }

            // Example: ID "c1" mapped to e1; passing e1 again returns false, passing e2 replaces
            // it and returns true.
            if (categoryEntityDic.ContainsKey(ID))
            {
                if (entity == categoryEntityDic[ID])
                {
                    return false;
                }
                else
                {
                    categoryEntityDic[ID] = entity;
                    return true;
                }
            }

            categoryEntityDic.Add(ID, entity);

            return true;
        }

        /// <summary>
        /// Searches only the root's direct children by ID, not categoryEntityDic, and returns the
        /// page model tile of the first match, or null.
        /// </summary>
        public Tile GetCategoryTile(string ID)
        {
            if (RootEntity != null)
            {
                if (entityChildrenMap.ContainsKey(RootEntity))
                {
                    List<CompCSFS> categoryList = entityChildrenMap[RootEntity];
                    foreach (CompCSFS category in categoryList)
                    {
                        if (category.ID == ID)
                        {
                            return GetTile(category);
                        }
                    }
                }
            }
            return null;
        }

        public CompCSFS GetCategoryEntity(string ID)
        {
            if (!string.IsNullOrWhiteSpace(ID) && categoryEntityDic.ContainsKey(ID))
            {
                return categoryEntityDic[ID];
            }
            return null;
        }

        /// <summary>
        /// Null when either the path or the UID is not registered.
        /// </summary>
        public CompCSFS GetEntity(string path, int UID)
        {
            if (uidEntityMap.ContainsKey(path))
            {
                if (uidEntityMap[path].ContainsKey(UID))
                {
                    return uidEntityMap[path].GetOrDefault(UID, null);
                }
            }

            return null;
        }

        /// <summary>
        /// Entities without a tile are skipped, so nothing is sent for children whose view model is
        /// still queued.
        /// </summary>
        public void TryNotifyDataChanged(CompCSFS entity)
        {
            Tile tile = GetTile(entity);
            if (tile != null)
            {
                pageModel.TryNotifyDataChanged(tile);
            }
        }

        /// <summary>
        /// GetTile returns null for a null RootEntity, so the event is sent only when the root and
        /// its tile exist.
        /// </summary>
        public void SetRoot()
        {
            Tile firstScreenTile = (Tile)GetTile(RootEntity);

            if (RootEntity != null && firstScreenTile != null)
            {
                FSLogger.InfoC("SetRoot");
                DataEventHandler.GetInstance().SendDataEvent(DataEvent.SetRoot, firstScreenTile);
            }
        }

        /// <summary>
        /// Drains only the HIGH queue right away, without the timer, the time limit or the key
        /// check. Each parent is notified when the run moves past it, and the last parent of the
        /// run when the queue is drained.
        /// </summary>
        public void SyncHighPriorityViewModel()
        {
            CompCSFS preParent = null;

            while (true)
            {
                if (!UnLoadedViewModelList(VMPrioirty.HIGH))
                {
                    break;
                }

                AddValue addValue;

                if (!GetAddValue(VMPrioirty.HIGH, out addValue))
                {
                    break;
                }

                if (addValue == null)
                {
                    break;
                }

                // Items are added without per-item notification; notifications are batched per
                // parent. Example: queue (A,x),(A,y),(B,z) adds x, y, z and notifies A when z is
                // reached, then B after the loop.
                AddViewModel(addValue.ParentEntity, addValue.CurrentEntity, false);

                if (preParent != null)
                {
                    if (addValue.ParentEntity != preParent)
                    {
                        TryNotifyDataChanged(preParent);
                    }
                }

                FSLogger.DebugC("%s1", 9999999, 9999999, 9999999, 9999999, 9999999, addValue?.CurrentEntity?.ID);

                preParent = addValue.ParentEntity;
            }

            if (preParent != null)
            {
                TryNotifyDataChanged(preParent);
            }
        }

        /// <summary>
        /// Returns the live list, so a caller that edits it edits the map. The key must not be
        /// null, since Dictionary.ContainsKey throws on a null key.
        /// </summary>
        public List<CompCSFS> GetChildren(CompCSFS entity)
        {
            if (entityChildrenMap.ContainsKey(entity))
            {
                return entityChildrenMap[entity];
            }

            return null;
        }
        /// <summary>
        /// Removes every child of parentEntity, with their subtrees, view models and UID entries,
        /// but keeps parentEntity's own key with an empty list.
        /// </summary>
        public void RemoveChildrenMap(string path, CompCSFS parentEntity)
        {
            List<CompCSFS> children = GetChildren(parentEntity);
            if (children?.Count > 0)
            {
                List<CompCSFS> copy = new List<CompCSFS>();
                // RemoveItem removes each child from the live list, so iterating that list
                // directly would fail; the copy is iterated instead.
                copy = children.ToList<CompCSFS>();
                for (int i = 0; i < copy.Count; i++)
                {
                    RemoveItem(path, parentEntity, copy[i], false);
                }
                children.Clear();
                copy.Clear();

                // UpdateEntityMap only replaces lists of keys that still exist, so this re-stores
                // the same emptied list under the parent.
                UpdateEntityMap(parentEntity, children);
            }
        }

        /// <summary>
        /// Matches the parent by its ID, using the first key in dictionary order, and returns a
        /// copy that the caller may change freely.
        /// </summary>
        public List<CompCSFS> GetChildren(string parentID)
        {
            List<CompCSFS> children = entityChildrenMap.FirstOrDefault(x => x.Key.ID == parentID).Value;
            return new List<CompCSFS>(children);
        }

        /// <summary>
        /// Must run for a path before entities under it can be recorded by UID.
        /// </summary>
        public void CreateEntityMap(string path)
        {
            if (!uidEntityMap.ContainsKey(path))
            {
                uidEntityMap[path] = new Dictionary<int, CompCSFS>();
            }
        }
        /// <summary>
        /// Unknown paths are ignored. An existing UID is overwritten; for a new UID, the entity is
        /// first removed from any other UID it held, so it moves rather than appearing twice.
        /// </summary>
        public void UpdateUIDEntityMap(string path, int UID, CompCSFS entity)
        {
            if (uidEntityMap.ContainsKey(path))
            {
                FSLogger.InfoC("[%s1], [%d1], [%s2]", UID, 9999999, 9999999, 9999999, 9999999, path, entity?.ClassID);

                if (uidEntityMap[path].ContainsKey(UID))
                {
                    uidEntityMap[path][UID] = entity;
                }
                else
                {
                    // Example: {5: e} then UpdateUIDEntityMap(path, 7, e) leaves {7: e}.
                    if (uidEntityMap[path].ContainsValue(entity))
                    {
                        int key = uidEntityMap[path].FirstOrDefault(X => X.Value == entity).Key;
                        uidEntityMap[path].Remove(key);
                    }

                    uidEntityMap[path].Add(UID, entity);
                }
            }
        }
        public void ClearPresentationDataBase()
        {
            presentationDataBaseDic.Clear();
        }

        /// <summary>
        /// Null records are skipped; a repeated UID makes Dictionary.Add throw.
        /// </summary>
        public void AddPresentationDataBase(int UID, PresentationDataBase childData)
        {
            if (childData != null)
            {
                presentationDataBaseDic.Add(UID, childData);
            }
        }
        /// <summary>
        /// Builds the entity subtree under parentEntity depth first from presentationDataBaseDic,
        /// starting at the record parentUID. Only entities are created (syncVM false), no view
        /// models. Unknown parent UIDs and empty child lists stop the recursion.
        /// </summary>
        public void CreateAllEntity(ControlDBHandler handler, CompCSFS parentEntity, int parentUID)
        {
            if (presentationDataBaseDic.ContainsKey(parentUID))
            {
                string childList = presentationDataBaseDic[parentUID].childEntityList;
                // The child list is UIDs joined by '_'. A null list returns here; an empty string
                // splits into one empty token, which then fails to parse and is logged.
                string[] CSFSChildList = childList?.Split('_');

                if (!(CSFSChildList?.Length > 0))
                {
                    return;
                }

                List<CompCSFS> currentChildList = new List<CompCSFS>();
                Dictionary<CompCSFS, int> childTable = new Dictionary<CompCSFS, int>();

                // Child lists of record UID 1 are always logged at error level.
                if (parentUID == 1)
                {
                    FSLogger.ErrorC("[UID:%d1][%s1] - ChildList[%s2]", parentUID, 9999999, 9999999, 9999999, 9999999, parentEntity?.ID, childList);
                }

                foreach (var childUID in CSFSChildList)
                {
                    int uid = 0;
                    // Example: "12_15_x" yields UIDs 12 and 15; "x" is logged and skipped while
                    // the others still load.
                    if (!Int32.TryParse(childUID, global::System.Globalization.NumberStyles.Any, global::System.Globalization.CultureInfo.InvariantCulture, out uid))
                    {
                        FSLogger.ErrorC("[CreateAllEntity Exception] int.TryParse Error:ParentUID(%d1)-childUID(%s1)-childList(%s2)", parentUID, 9999999, 9999999, 9999999, 9999999, childUID, childList);
                        continue;
                    }

                    if (presentationDataBaseDic.ContainsKey(uid))
                    {
                        PresentationDataBase childData = presentationDataBaseDic[uid];
                        if (childData == null)
                        {
                            FSLogger.ErrorC("[CreateAllEntity Exception] No Child Data:ParentUID(%d1)-UID(%d2)-childList(%s1)", parentUID, uid, 9999999, 9999999, 9999999, childList);
                            continue;
                        }

                        // CreateEntity reuses an entity already known for this UID or component
                        // ID, so repeated loads update instead of duplicating.
                        CompCSFS newEntity = CreateEntity(CCDB.PATH, parentEntity, childData, false); 
                        if (newEntity == null)
                        {
                            FSLogger.ErrorC("[CreateAllEntity Exception] Can't Create Entity:ParentUID(%d1)-UID(%d2)-childList(%s1)", parentUID, uid, 9999999, 9999999, 9999999, childList);
                            continue;
                        }

                        currentChildList.Add(newEntity);
                        // Keeps each new entity's UID for the recursion below.
                        childTable.Add(newEntity, uid);
                    }
                    else
                    {
                        FSLogger.ErrorC("[CreateAllEntity Exception] No Child Data: ParentUID(%d1)-UID(%d2)-childList(%s1)", parentUID, uid, 9999999, 9999999, 9999999, childList);
                    }
                }

                // Replaces the parent's list with this load's order. If no child was added at all,
                // the parent has no key and nothing is stored.
                UpdateEntityMap(parentEntity, currentChildList);

                if (currentChildList.Count > 0)
                {
                    for (int i = 0; i < currentChildList.Count; i++)
                    {
                        // Each child recurses with its own record, so the whole subtree is built
                        // before the next sibling.
                        CreateAllEntity(handler, currentChildList[i], childTable[currentChildList[i]]);
                    }
                }

                childTable.Clear();
            }
        }

        /// <summary>
        /// Linear scan over all child lists; the first parent whose list contains the entity wins.
        /// </summary>
        private CompCSFS GetParent(CompCSFS entity)
        {
            foreach (KeyValuePair<CompCSFS, List<CompCSFS>> item in entityChildrenMap)
            {
                if (item.Value.Contains(entity))
                {
                    return item.Key;
                }
            }

            return null;
        }

        /// <summary>
        /// Here the parent is matched by ClassID, not ID, taking the first key in dictionary order.
        /// </summary>
        public CompCSFS GetEntity(string path, string ID, string parentID)
        {
            if (string.IsNullOrWhiteSpace(ID))
            {
                FSLogger.Exception(new Exception("ID is null"));
                return null;
            }

            List<CompCSFS> children = entityChildrenMap.FirstOrDefault(x => x.Key.ClassID == parentID).Value;

            if (children?.Count > 0)
            {
                for (int i = 0; i < children?.Count; i++)
                {
                    if ((children[i].ID == ID))
                    {
                        // Only the first child with this ID is checked; if it is not registered
                        // under path, null is returned without looking further.
                        if (path != null && uidEntityMap.ContainsKey(path) && uidEntityMap[path].ContainsValue(children[i]))
                        {
                            return children[i];
                        }

                        return null;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Same search as the overload above, but under an exact parent key; CreateEntity uses it
        /// when the UID lookup fails.
        /// </summary>
        public CompCSFS GetEntity(string path, string ID, CompCSFS parentEntity)
        {
            if (string.IsNullOrWhiteSpace(ID))
            {
                FSLogger.Exception(new Exception("ID is null"));
                return null;
            }

            if (entityChildrenMap.ContainsKey(parentEntity))
            {
                List<CompCSFS> list;
                entityChildrenMap.TryGetValue(parentEntity, out list);

                for (int i = 0; i < list?.Count; i++)
                {
                    if ((list[i].ID == ID))
                    {
                        if (path != null && uidEntityMap.ContainsKey(path) && uidEntityMap[path].ContainsValue(list[i]))
                        {
                            return list[i];
                        }

                        return null;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Null-safe wrapper around the page model's entity-to-tile lookup.
        /// </summary>
        internal Tile GetTile(CompCSFS entity)
        {
            if (entity != null)
            {
                return pageModel.GetTile(entity);
            }

            return null;
        }

        /// <summary>
        /// Synchronous children get their view model now and are recorded in syncAddEntityList; the
        /// rest wait in the queue for their priority.
        /// </summary>
        private void SetPrioirtyViewModel(CompCSFS parent, CompCSFS curr, bool sync, VMPrioirty prioirty)
        {
            if (sync)
            {
                AddSyncCreateEntitiyList(curr);
                AddViewModel(parent, curr, false);
            }
            else
                AddViewModelDic(parent, curr, prioirty);
        }
        private void AddViewModelDic(CompCSFS parent, CompCSFS curr, VMPrioirty prioirty)
        {
            if (!addViewModelDic.ContainsKey(prioirty))
            {
                addViewModelDic.Add(prioirty, new Queue<AddValue>());
            }

            addViewModelDic[prioirty].Enqueue(new AddValue(parent, curr, false));
        }

        /// <summary>
        /// Focus-change handler. The first call after a CNMedia build restarts the one-shot delay;
        /// a later call starts loading immediately. After pageLoadingCompleted turns true, calls
        /// only log.
        /// </summary>
        public void PageLoadingCompleted()
        {
            FSLogger.ErrorC("FocusChanged - START");

            if (!pageLoadingCompleted)
            {
                // Stopping before starting means each first focus change restarts the full delay.
                loadingVMTimer?.Stop();

                if (!defaultViewFocusGained)
                {
                    defaultViewFocusGained = true;
                    loadingVMTimer?.Start();
                }
                else
                {
                    StartVMLoading();
                }
            }
            FSLogger.ErrorC("FocusChanged - END");
        }

        /// <summary>
        /// True when any of the three queues holds work.
        /// </summary>
        public bool CheckAllUnLoadedViewModel()
        {

            if (UnLoadedViewModelList(VMPrioirty.HIGH) || UnLoadedViewModelList(VMPrioirty.LOW) || UnLoadedViewModelList(VMPrioirty.MID))
            {
                FSLogger.InfoC("Has UnLoadedViewModelList");
                return true;
            }

            return false;
        }

        /// <summary>
        /// With nothing queued, pageLoadingCompleted stays false, so a later focus change or timer
        /// tick can try again.
        /// </summary>
        public void StartVMLoading()
        {
            if (CheckAllUnLoadedViewModel())
            {
                FSLogger.InfoC("StartViewModelLoading");
                pageLoadingCompleted = true;
                createVMTimer.Start();
            }
        }

        /// <summary>
        /// Walks the subtree under parent, which sits at the given depth, and for each child
        /// decides whether its view model is created now or queued, and at which priority.
        /// aotCategory selects the AOT depth rules.
        /// </summary>
        private void RequestCreateViewModelAsync(CompCSFS parent, int depth, bool sync, bool forcedSync = false, bool menuChild = false, bool aotCategory = false)
        {
            if (entityChildrenMap.ContainsKey(parent))
            {
                int nextDepth = depth + 1;
                // priority and childSync live across loop iterations, so a value set for one child
                // carries to the next unless the depth rules reassign it.
                VMPrioirty preority = VMPrioirty.MID;

                List<CompCSFS> children = entityChildrenMap[parent];
                int syncRange = DataDef.DEFAULT_SYNC_RANGE;
                bool childSync = sync;

                if (aotCategory)
                {
                    // The range is read once per parent and then adjusted per child, because the
                    // rules below change it through ref.
                    GetCurentItemSyncRangeAOT(parent, depth, sync, ref syncRange);
                }
                else
                {
                    GetCurentItemSyncRange(parent, depth, sync, ref syncRange);
                }

                for (int i = 0; i < children?.Count; i++)
                {
                    if (aotCategory)
                    {
                        GetChildSyncAndPrioirtyAOT(children, i, depth, ref syncRange, ref childSync, ref preority);
                    }
                    else
                    {
                        GetChildSyncAndPrioirty(children, i, depth, ref syncRange, ref childSync, ref preority);
                    }
                    // Under a menu subtree, every child is queued HIGH regardless of depth.
                    if (menuChild)
                    {
                        preority = VMPrioirty.HIGH;
                    }

                    // forcedSync turns every child in the subtree into a synchronous creation.
                    SetPrioirtyViewModel(parent, children[i], childSync || forcedSync, preority);

                    // For the system tile, the first child is handled with the incoming flags.
                    // Every later child, and every descendant, then runs with menuChild set, so it
                    // is queued HIGH, and it is created asynchronously unless a depth rule turns
                    // sync back on.
                    if (parent?.ID == DataDef.SYSTEM_TILE_ID)
                    {
                        childSync = false;
                        menuChild = true;
                    }

                    FSLogger.InfoC("Requset_Child [%s1], nextdepth:[%d1], childSync [%s2], forcedSync:[%s3]", nextDepth, 9999999, 9999999, 9999999, 9999999, children[i]?.ID, childSync ? "true" : "false", forcedSync ? "true" : "false");

                    // Grandchildren inherit this child's effective sync flag; an async child
                    // passes false, so its subtree stays async except where a depth rule
                    // recomputes it.
                    RequestCreateViewModelAsync(children[i], nextDepth, childSync || forcedSync, forcedSync, menuChild, aotCategory);
                }
            }
        }

        /// <summary>
        /// Takes the range from the parent's UIJson at depth 1, and at depth 3 only when the parent
        /// itself is synchronous. At depth 1 an unset range becomes DEFAULT_SYNC_ROW_RANGE.
        /// </summary>
        private void GetCurentItemSyncRange(CompCSFS curParent, int depth, bool sync, ref int syncRange)
        {
            if (depth == 1 || (depth == 3 && sync))
            {
                syncRange = SyncRangeFromEntity(curParent);

                if (depth == 1 && syncRange == DataDef.DEFAULT_SYNC_RANGE)
                {
                    syncRange = DEFAULT_SYNC_ROW_RANGE;
                }

                FSLogger.InfoC("[syncRange_Updated] ParentID [%s1], SyncRange [%d1]", syncRange, 9999999, 9999999, 9999999, 9999999, curParent?.ID);
            }
        }

        /// <summary>
        /// AOT variant: the range is read at depth 1, and at depth 2 only when the parent itself is
        /// synchronous.
        /// </summary>
        private void GetCurentItemSyncRangeAOT(CompCSFS curParent, int depth, bool sync, ref int syncRange)
        {
            if (depth == 1 || (depth == 2 && sync))
            {
                syncRange = SyncRangeFromEntity(curParent);

                if (depth == 1 && syncRange == DataDef.DEFAULT_SYNC_RANGE)
                {
                    syncRange = DEFAULT_SYNC_ROW_RANGE;
                }

                FSLogger.InfoC("[syncRange_Updated] ParentID [%s1], SyncRange [%d1]", syncRange, 9999999, 9999999, 9999999, 9999999, curParent?.ID);
            }
        }

        /// <summary>
        /// Reads "extension.sync_range" from the parent's UIJson, falling back to
        /// DataDef.DEFAULT_SYNC_RANGE when there is no UIJson or the node is missing.
        /// </summary>
        private int SyncRangeFromEntity(CompCSFS parent)
        {
            int syncRange = DataDef.DEFAULT_SYNC_RANGE;

            if (parent?.CurrentElement?.UIJson != null)
            {
                JsonMap extensionJsonMap = new JsonMap();
                extensionJsonMap.Parse(parent.CurrentElement.UIJson);

                syncRange = extensionJsonMap.GetValueInt(extensionJsonMap.GetNode("extension.sync_range")) ?? DataDef.DEFAULT_SYNC_RANGE;
                extensionJsonMap.Dispose();
            }

            return syncRange;
        }

        /// <summary>
        /// Other depths leave childSync and priority as they were.
        /// </summary>
        private void GetChildSyncAndPrioirty(List<CompCSFS> childLIst, int childIndex, int depth, ref int syncRange, ref bool childSync, ref VMPrioirty prioirty)
        {
            switch (depth)
            {
                // Example: syncRange 4 and six children give indexes 0 to 3 synchronous; 4 and 5
                // are queued with the current priority, which starts as MID.
                case 1:
                    childSync = childIndex < syncRange;
                    break;
                // Applies only when the parent set its own range. Each invisible child widens the
                // range by one, so only visible children are counted. Example: range 2 with
                // [visible, invisible, visible, visible] makes the first three synchronous and the
                // last async.
                case 3:
                    if (syncRange != DataDef.DEFAULT_SYNC_RANGE)
                    {
                        if (!childLIst[childIndex].Visible)
                        {
                            syncRange++;
                        }
                        childSync = childIndex < syncRange;
                    }

                    // Priority depends only on the index, not on visibility.
                    prioirty = (SYNC_TILE_RANGE > childIndex) ? VMPrioirty.MID : VMPrioirty.LOW;
                    break;
                case 4:
                    prioirty = (SYNC_TILE_RANGE > childIndex) ? VMPrioirty.MID : VMPrioirty.LOW;
                    break;
            }
        }

        /// <summary>
        /// AOT rules: depth 1 and depth 3 have no case, so their children keep the incoming sync
        /// flag.
        /// </summary>
        private void GetChildSyncAndPrioirtyAOT(List<CompCSFS> childLIst, int childIndex, int depth, ref int syncRange, ref bool childSync, ref VMPrioirty prioirty)
        {
            switch (depth)
            {
                // Same invisible-child counting as in the non-AOT walk, with every depth-2 child
                // queued MID.
                case 2:
                    if (syncRange != DataDef.DEFAULT_SYNC_RANGE)
                    {
                        if (!childLIst[childIndex].Visible)
                        {
                            syncRange++;
                        }
                        childSync = childIndex < syncRange;
                    }

                    prioirty = VMPrioirty.MID;
                    break;
                // At depth 4, index 0 to 5 is queued MID and the rest LOW.
                case 4:
                    if (syncRange != DataDef.DEFAULT_SYNC_RANGE)
                    {
                        if (!childLIst[childIndex].Visible)
                        {
                            syncRange++;
                        }
                        childSync = childIndex < syncRange;
                    }

                    prioirty = (SYNC_TILE_RANGE_AOT > childIndex) ? VMPrioirty.MID : VMPrioirty.LOW;
                    break;
            }
        }

        /// <summary>
        /// No duplicates; null is ignored.
        /// </summary>
        private void AddSyncCreateEntitiyList(CompCSFS curr)
        {
            if (curr != null && !syncAddEntityList.Contains(curr))
            {
                syncAddEntityList.Add(curr);
            }
        }

        /// <summary>
        /// Finds or creates the entity for one record. It looks up by UID first, then by component
        /// ID under the parent. It re-creates the entity when the class changed, and otherwise
        /// updates it. Null data or a blank path returns null.
        /// </summary>
        public CompCSFS CreateEntity(string path, CompCSFS parentEntity, PresentationDataBase childData, bool syncVM, bool needToUpdate = true)
        {
            if (childData == null || string.IsNullOrWhiteSpace(path))
            {
                FSLogger.ErrorC("CreateEntity Error!!!. childData[%s1], path[%s2]", 9999999, 9999999, 9999999, 9999999, 9999999, childData?.componentID, path);
                return null;
            }

            CompCSFS child = GetEntity(path, childData.UID);

            if (child == null && !string.IsNullOrWhiteSpace(childData.componentID) && parentEntity != null)
            {
                child = GetEntity(path, childData.componentID, parentEntity);

                // Found by component ID means the UID may have changed, so the entity is always
                // refreshed from data.
                needToUpdate = true;
            }

            if (child == null)
            {
                child = AddEntity(path, parentEntity, childData, syncVM);

                if (child != null)
                {
                    // A new entity was just built from this data, so it is not marked for update.
                    child.NeedToUpdate = false;
                }

                FSLogger.InfoC("AddItem [%d1][%s1]", childData.UID, 9999999, 9999999, 9999999, 9999999, child?.ID ?? "comp=null");
            }
            else
            {
                // A class change cannot be updated in place; the old entity and its subtree are
                // removed and a new one is added, without a view model.
                if (childData.GetClassID() != child.ClassID)
                {
                    RemoveItem(path, parentEntity, child, false);
                    FSLogger.ErrorC("[Remove -> Add] Current(%s1) != New(%s2). UID[%d1]", childData.UID, 9999999, 9999999, 9999999, 9999999, child.ID, childData.componentID);
                    child = AddEntity(path, parentEntity, childData, false);
                }
                else
                {
                    // Re-keys the entity to this record's UID in case it was found by component
                    // ID.
                    UpdateUIDEntityMap(path, childData.UID, child);

                    if (needToUpdate)
                    {
                        UpdateItem(child, childData, syncVM);
                    }
                }

                FSLogger.InfoC("UpdateItem [%d1][%s1][needToUpdate %s2]", childData.UID, 9999999, 9999999, 9999999, 9999999, child?.ID ?? "comp=null", needToUpdate ? "T" : "F");
            }

            return child;
        }

        /// <summary>
        /// Example: at depth 1, with no sync_range and portrait mode without portrait_sync_range,
        /// the range is 4 + 4 = 8; a portrait_sync_range of 6 gives 6. Other depths return the
        /// configured value or DataDef.DEFAULT_SYNC_RANGE.
        /// </summary>
        private int GetSyncRange(int depth, CategoryRootExtension extension)
        {
            int syncRange = extension?.sync_range ?? DataDef.DEFAULT_SYNC_RANGE;

            if (depth == 1)
            {
                if (syncRange == DataDef.DEFAULT_SYNC_RANGE)
                {
                    syncRange = DEFAULT_SYNC_ROW_RANGE;
                }

                if (CurrentState.PortraitMode)
                {
                    int portraitSyncRange = extension?.portrait_sync_range ?? DataDef.DEFAULT_SYNC_RANGE;
                    if (portraitSyncRange == DataDef.DEFAULT_SYNC_RANGE)
                    {
                        syncRange += 4;
                    }
                    else
                    {
                        syncRange = portraitSyncRange;
                    }
                }

                // Only depth 1 updates the stored category range.
                categorySyncRange = syncRange;
            }

            return syncRange;
        }

        /// <summary>
        /// Reconciles parentEntity's children with childEntityList, a list of UID strings in
        /// database order. It removes missing children, re-adds those whose component ID changed,
        /// adds new ones without view models, updates the rest, and sorts to the database order.
        /// needToUpdate stays true only if nothing was removed, added or reordered.
        /// </summary>
        public void UpdateEntityChildren(string path, CompCSFS parentEntity, List<PresentationDataBase> addOrUpdateList, List<string> childEntityList)
        {
            bool needToUpdate = true;

            List<CompCSFS> oldCompList = GetChildren(parentEntity);
            if (oldCompList == null)
            {
                oldCompList = new List<CompCSFS>();
            }
            else
            {
                // Works on a copy; the live list is changed by RemoveItem and AddEntity meanwhile
                // and replaced at the end.
                oldCompList = new List<CompCSFS>(oldCompList);
            }

            // CompCSFS.UID is a string here, matched against the string list.
            List<CompCSFS> removeList = oldCompList.FindAll(x => !childEntityList.Contains(x.UID));
            foreach (CompCSFS item in removeList)
            {
                FSLogger.InfoC("RemoveItem [%s1]", 9999999, 9999999, 9999999, 9999999, 9999999, item?.ID);
                RemoveItem(CCDB.PATH, parentEntity, item, false);
                oldCompList.Remove(item);

                needToUpdate = false;
            }

            foreach (PresentationDataBase item in addOrUpdateList)
            {
                // Records whose UID is not in the child list are ignored, so the list decides
                // membership.
                if (!childEntityList.Contains(item.UID.ToString()))
                {
                    FSLogger.ErrorC("The item[%d1] is not exists in childEntityList , Ignore", item.UID);
                    continue;
                }

                // Example: UID "12" now carrying a different component ID is removed and added
                // again as a new entity.
                CompCSFS comp = oldCompList.Find(x => x.UID == item.UID.ToString());
                if (comp != null && comp.ID != item.componentID)
                {
                    FSLogger.InfoC("UID is same but component id is different UID[%s1]", 9999999, 9999999, 9999999, 9999999, 9999999, comp.UID);
                    FSLogger.InfoC("component id of csfs [%s1]", 9999999, 9999999, 9999999, 9999999, 9999999, comp.ID);
                    FSLogger.InfoC("component id from bp [%s1]", 9999999, 9999999, 9999999, 9999999, 9999999, item.componentID);

                    RemoveItem(CCDB.PATH, parentEntity, comp, false);
                    oldCompList.Remove(comp);
                    comp = null;
                }

                if (comp == null)
                {
                    // New children are added to the entity tree only; their view models come from
                    // UpdateViewModelChildren below.
                    comp = AddEntity(CCDB.PATH, parentEntity, item, false);
                    oldCompList.Add(comp);
                    if (comp != null)
                    {
                        comp.NeedToUpdate = false;
                    }
                    needToUpdate = false;
                }
                else 
                {
                    // Existing children are refreshed in place, with their view model updated but
                    // not notified.
                    UpdateItem(comp, item, true, true, false);
                }
            }

            // Example: model "10_20_30" against database "30_10_20" counts as a reorder and clears
            // needToUpdate.
            if (oldCompList.Count == childEntityList.Count)
            {
                string compOrder = string.Join("_", oldCompList.ConvertAll(x => x.UID));
                string bpOrder = string.Join("_", childEntityList);

                if (compOrder == bpOrder)
                {
                    FSLogger.InfoC("the order is same .");
                }
                else
                {
                    needToUpdate = false;
                    FSLogger.InfoC("the order is changed :");
                    FSLogger.InfoC("before : %s1", 9999999, 9999999, 9999999, 9999999, 9999999, compOrder);
                    FSLogger.InfoC("after : %s1", 9999999, 9999999, 9999999, 9999999, 9999999, bpOrder);
                }
            }
            else
            {
                FSLogger.Exception(new Exception($"the children count is not correct after re-orgnized [db:{childEntityList.Count}/model:{oldCompList.Count}]"));
            }

            // Sorts by position in childEntityList. A UID missing from it gets index -1 and is
            // logged, and it sorts first.
            oldCompList.Sort((x1, x2) =>
            {
                int idx1 = childEntityList.FindIndex(uid => uid == x1.UID);
                int idx2 = childEntityList.FindIndex(uid => uid == x2.UID);

                if (idx1 == -1 || idx2 == -1)
                {
                    FSLogger.Exception(new Exception($"x1.UID[{x1.UID}] or x2.UID[{x2.UID}] is not exists in db's childEntityList"));
                }

                return idx1 - idx2;
            });

            // Replaces the live list with the sorted copy, only if the parent key exists.
            UpdateEntityMap(parentEntity, oldCompList);
            FSLogger.InfoC("Update [%s1][ChildCount-%d1][%s2]", childEntityList?.Count ?? 0, 9999999, 9999999, 9999999, 9999999, parentEntity?.ID, path);

            // View-model work is done only if some parent already built under this DB path.
            bool alreadyCreated = alreadyCreateViewModelList.Exists(e => Singleton<PresentationData>.GetInstance().GetDBPath(e) == path);
            if (alreadyCreated)
            {
                if (needToUpdate)
                {
                    TryNotifyDataChanged(parentEntity);
                }
                else
                {
                    // Structural changes ask the page model to rebuild the children. The flags
                    // passed are whether CCDB.PATH contains SIDEBAR_PROCESS, whether no queued
                    // work remains, and whether this parent was created synchronously in the
                    // current walk.
                    pageModel.UpdateViewModelChildren(parentEntity, CCDB.PATH?.Contains(DataDef.SIDEBAR_PROCESS) ?? false,
                                                      !CheckAllUnLoadedViewModel(), syncAddEntityList.Contains(parentEntity));
                }
            }
            else
            {
                FSLogger.InfoC("the vm is not loaded , ignore. [%s1]", 9999999, 9999999, 9999999, 9999999, 9999999, path);
            }
        }

        /// <summary>
        /// Calls the watchdog only when DataDef.ANDROID_TV_FLAG is set, and logs the result.
        /// </summary>
        public void AppWatchDogNotify(string caller)
        {
            if (!DataDef.ANDROID_TV_FLAG)
            {
                FSLogger.InfoC("[%s1][error], not AOT TV, ", 9999999, 9999999, 9999999, 9999999, 9999999, caller);
                return;
            }
            int result = WatchDog.app_watchdog_notify();
            FSLogger.InfoC("[%s1] result: [%d1] ", result, 9999999, 9999999, 9999999, 9999999, caller);
        }

        /// <summary>
        /// Entry point for building child view models under parent. It resets the queues and
        /// timers, then uses either the CNMedia path, which creates part now and queues the rest,
        /// or a single synchronous build. depth is parent's depth in the tree.
        /// </summary>
        public void CreateChildrenViewModel(CompCSFS parent, int depth = 1, bool forcedSync = false)
        {
            if (parent == null)
            {
                FSLogger.DebugC("ParentID : null");
                return;
            }

            FSLogger.DebugC("ParentID : %s1", 9999999, 9999999, 9999999, 9999999, 9999999, parent.ID);

            FSLogger.InfoC("Start CreateUnLoadedViewModelList");

            // Every queue exists after this. MID and LOW items from an earlier walk are dropped,
            // while HIGH items survive.
            CreateUnLoadedViewModelList(VMPrioirty.HIGH);
            CreateUnLoadedViewModelList(VMPrioirty.LOW);
            CreateUnLoadedViewModelList(VMPrioirty.MID);

            FSLogger.InfoC("ClearUpdateParentEntity");
            pageModel.ClearUpdateParentEntity();
            syncAddEntityList.Clear();

            FSLogger.InfoC("End CreateUnLoadedViewModelList");

            if (loadingVMTimer == null)
            {
                // The initial delay is 2500 ms on low or mid performance models and 1500 ms
                // otherwise. Returning false stops the timer after one tick, and the tick starts
                // loading only if nothing else did.
                loadingVMTimer = new Tizen.NUI.Timer((uint)((DataDef.LOW_PERF_MODEL || DataDef.MID_PERF_MODEL) ? 2500 : 1500));
                loadingVMTimer.Tick += (object source, Tizen.NUI.Timer.TickEventArgs e) =>
                {
                    if (!pageLoadingCompleted)
                    {
                        StartVMLoading();
                    }
                    return false;
                };
            }
            FSLogger.InfoC("Create loadingVMTimer");


            if (createVMTimer == null)
            {
                createVMTimer = new Tizen.NUI.Timer(10);
                // Returning true keeps the timer ticking while CreateViewModel reports work left,
                // and false stops it.
                createVMTimer.Tick += (object source, Tizen.NUI.Timer.TickEventArgs e) =>
                {
                    if (CreateViewModel())
                    {
                        return true;
                    }
                    return false;
                };
            }
            FSLogger.InfoC("Create createVMTimer");

            // Stops ticks left over from an earlier walk. On the CNMedia path, loading restarts
            // through PageLoadingCompleted.
            createVMTimer.Stop();
            loadingVMTimer.Stop();
            FSLogger.InfoC("Stop Timer");

            if (!DataDef.CATEGORY_TAB_MODE)
            {
                bool cnMediaPage = false;
                FSLogger.InfoC("ANDROID_TV_FLAG");
                if (DataDef.ANDROID_TV_FLAG)
                {
                    Tile firstScreenTile = GetTile(parent);
                    if (firstScreenTile != null)
                    {
                        FSLogger.InfoC("CreateChildrenViewModel[%s1] [%s2] ", 9999999, 9999999, 9999999, 9999999, 9999999, firstScreenTile?.CurrentElement?.Type, firstScreenTile.ID);
                        // The CNMedia path is taken only on Android TV and only when the tile ID
                        // is "s/firstscreen" or the element type is "CNMediaPage".
                        if (firstScreenTile?.ID == "s/firstscreen" || firstScreenTile?.CurrentElement?.Type == "CNMediaPage")
                        {
                            cnMediaPage = true;
                        }
                    }
                }

                if (cnMediaPage)
                {
                    pageLoadingCompleted = false;
                    defaultViewFocusGained = false;

                    if (depth == 1)
                    {
                        // Only the top-level call sets the delay from categorySyncRange: 4 gives
                        // 400 ms, 8 gives 800 ms.
                        loadingVMTimer.Interval = (uint)((DataDef.LOW_PERF_MODEL) ? categorySyncRange * 100 : categorySyncRange * 100);
                    }

                    FSLogger.InfoC("CreateChildrenViewModel[%s1]-depth[%d1]-cnMediaPage[%s2]", depth, 9999999, 9999999, 9999999, 9999999, parent?.ID, cnMediaPage ? "true" : "false");

                    // Registering first lets UpdateEntityChildren act on this path while queued
                    // work is still pending.
                    if (!alreadyCreateViewModelList.Contains(parent))
                    {
                        alreadyCreateViewModelList.Add(parent);
                    }

                    AppWatchDogNotify("CreateChildrenViewModel_Start");
                    // aotCategory is true on this path, so the AOT depth rules decide which
                    // children are built now.
                    RequestCreateViewModelAsync(parent, depth, true, forcedSync, false, cnMediaPage);
                    AppWatchDogNotify("CreateChildrenViewModel_End");
                }
                else
                {
                    FSLogger.InfoC("RequestCreateViewModelSync[%s1]", 9999999, 9999999, 9999999, 9999999, 9999999, parent?.ID);
                    RequestCreateViewModelSync(parent);
                }
            }
            else
            {
                RequestCreateViewModelSync(parent);
            }
        }

        /// <summary>
        /// Setting both flags makes PageLoadingCompleted ignore focus changes, since nothing is
        /// queued for this build.
        /// </summary>
        private void RequestCreateViewModelSync(CompCSFS parent)
        {
            pageLoadingCompleted = true;
            defaultViewFocusGained = true;

            if (!alreadyCreateViewModelList.Contains(parent))
            {
                // DestroyAllChildrenVM removes the parent from alreadyCreateViewModelList, so the
                // parent must be added afterwards.
                DestroyAllChildrenVM(GetTile(parent));

                alreadyCreateViewModelList.Add(parent);

                using (new CheckTime("CreateAllViewModel"))
                {
                    CreateAllChildrenVM(parent);
                }
            }

            // Notifies even when the subtree was already built, so a repeated request still
            // refreshes the tile.
            TryNotifyDataChanged(parent);
        }

        /// <summary>
        /// Adds each parent's full child list in one call before recursing, so every level exists
        /// before its children are added.
        /// </summary>
        private void CreateAllChildrenVM(CompCSFS parent)
        {
            if (entityChildrenMap.ContainsKey(parent))
            {
                List<CompCSFS> children = entityChildrenMap[parent];
                if (children.Count > 0)
                {
                    NewPageModel.GetInstance().AddItems(parent, children.ConvertAll(x => (Entity)x), false);
                    for (int i = 0; i < children.Count; i++)
                    {
                        CreateAllChildrenVM(children[i]);
                    }
                }
            }
        }

        /// <summary>
        /// True only when the queue exists and holds items.
        /// </summary>
        private bool UnLoadedViewModelList(VMPrioirty prioirty)
        {
            if (addViewModelDic.ContainsKey(prioirty) && (addViewModelDic[prioirty].Count > 0))
            {
                return true;
            }
            return false;
        }

        private void ClearUnLoadedViewModelList(VMPrioirty prioirty)
        {
            if (addViewModelDic.ContainsKey(prioirty))
            {
                addViewModelDic[prioirty].Clear();
            }
        }

        private void CreateUnLoadedViewModelList(VMPrioirty prioirty)
        {
            if (!addViewModelDic.ContainsKey(prioirty))
            {
                addViewModelDic.Add(prioirty, new Queue<AddValue>());
            }

            // The HIGH queue is kept, so HIGH requests queued before a new walk are still created.
            if (prioirty != VMPrioirty.HIGH)
            {
                ClearUnLoadedViewModelList(prioirty);
            }
        }

        /// <summary>
        /// Dequeues one item; false when that queue is empty or missing.
        /// </summary>
        private bool GetAddValue(VMPrioirty prioirty, out AddValue addValue)
        {
            addValue = null;

            if (UnLoadedViewModelList(prioirty))
            {
                addValue = addViewModelDic[prioirty].Dequeue();
                return true;
            }

            return false;
        }
        /// <summary>
        /// One timer slice. It creates queued view models in priority order until the queues are
        /// empty, the time budget runs out, a key event is pending, or the timer interval must
        /// change. Returning true keeps the timer running.
        /// </summary>
        private bool CreateViewModel()
        {
            long start = FSLogger.CurrentTime();
            CompCSFS preParent = null;
            bool done = true;      // for key synchronization

            FSLogger.InfoC("CreateViewModel Start");

            while (true)
            {
                if (!CheckAllUnLoadedViewModel())
                {
                    FSLogger.InfoC("[error]CheckAllUnLoadedViewModel == false.");
                    break;
                }

                if (DataDef.ANDROID_TV_FLAG)
                {
                    Singleton<FSConfigAdapter>.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.CURRENT_FULLSCREEN_APP_ID, out string current_fullscreen_app);
                    Singleton<FSConfigAdapter>.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.ID_COMMON_APP_CSFS, out string csfs_appId);
                    FSLogger.InfoC("Check current full screen app[%d1][%s1|%s2]. [%d1]", (int)createVMTimer.Interval, 9999999, 9999999, 9999999, 9999999, current_fullscreen_app, csfs_appId);

                    // When another app is full screen, the timer is slowed to 1000 ms. Restarting
                    // applies the new interval, and the break leaves work queued, so the tick
                    // returns true.
                    if (!string.IsNullOrEmpty(current_fullscreen_app) && current_fullscreen_app != csfs_appId && createVMTimer.Interval != 1000)
                    {
                        FSLogger.ErrorC("Reset createVMTimer Interval to 1000ms when csfs is in the background");
                        createVMTimer.Interval = 1000;
                        createVMTimer.Stop();
                        createVMTimer.Start();
                        break;
                    }

                    // When CSFS is back in the foreground, the same restart returns the timer to
                    // 10 ms.
                    if (!string.IsNullOrEmpty(current_fullscreen_app) && current_fullscreen_app == csfs_appId && createVMTimer.Interval != 10)
                    {
                        FSLogger.ErrorC("Reset createVMTimer Interval to 10ms when csfs is in the foreground");
                        createVMTimer.Interval = 10;
                        createVMTimer.Stop();
                        createVMTimer.Start();
                        break;
                    }
                }
                
                if (CurrentState.WindowFocused)
                { 
                    // A pending key event ends the slice early; the rest waits for later ticks.
                    done = KeyChecker.GetInstance().CheckNotArrivedKeyEvent();
                    if (done)                                          // need to synchronize
                    {
                        FSLogger.InfoC("Break CreateViewModel. CheckNotArrivedKeyEvent");
                        break;
                    }
                }

                AddValue addValue;

                // Short-circuit evaluation takes exactly one item, from the highest non-empty
                // queue.
                if (!(GetAddValue(VMPrioirty.HIGH, out addValue) || GetAddValue(VMPrioirty.MID, out addValue) || GetAddValue(VMPrioirty.LOW, out addValue)))
                {
                    break;
                }

                if (addValue == null)
                {
                    FSLogger.InfoC($"[error] addItem == null");
                    break;
                }

                AddViewModel(addValue.ParentEntity, addValue.CurrentEntity, false);

                // Notifies a parent once when the run of items moves on from it, instead of once
                // per item.
                if (preParent != null)
                {
                    if (addValue.ParentEntity != preParent)
                    {
                        TryNotifyDataChanged(preParent);
                    }
                }

                preParent = addValue.ParentEntity;

                // The current parent is notified before leaving, since its run may not continue on
                // the next tick.
                if ((FSLogger.CurrentTime() - start) > 100000)           // max 100ms = 0.1s (1000 micro == 1ms)
                {
                    TryNotifyDataChanged(preParent);
                    FSLogger.InfoC($"Break CreateViewModel. 100ms over");
                    break;
                }
            }

            // Work left keeps the timer running.
            if (CheckAllUnLoadedViewModel())
            {
                return true;
            }
            else
            {
                FSLogger.ErrorC("Done - CreateViewModel");

                // Once everything is created, the page model starts its pending updates and the
                // sync list resets for the next walk.
                pageModel.StartUpdateViewModel();
                syncAddEntityList.Clear();

                if (preParent != null)
                {
                    TryNotifyDataChanged(preParent);
                }
                
                return false;
            }
        }

        /// <summary>
        /// Only entities that have a tile have a view model to remove.
        /// </summary>
        private void RemoveViewModel(CompCSFS parent, CompCSFS entity, bool tryNotify = true)
        {
            if (GetTile(entity) is Tile)
            {
                pageModel.RemoveItem(parent, entity, tryNotify);
            }
        }

        /// <summary>
        /// Adds a view model for entity under parent. A non-root entity whose parent has no tile is
        /// only logged, and an entity that already has a tile is skipped, so repeated calls are
        /// harmless.
        /// </summary>
        private void AddViewModel(CompCSFS parent, CompCSFS entity, bool tryNotify = true)
        {
            // The root has no parent tile; its ID check lets it through.
            if (entity?.ID != DataDef.ROOT_ID && GetTile(parent) is null)
            {
                FSLogger.InfoC("[error] AddedViewModel [%s1] - [%s2]", 9999999, 9999999, 9999999, 9999999, 9999999, parent?.ID, entity?.ID);
            }
            else if (GetTile(entity) is null)
            {
                pageModel.AddItem(parent, entity, tryNotify);
                if (parent != null)
                {
                    if (entityChildrenMap.ContainsKey(parent))
                    {
                        // After each add, the page model receives the parent's full current child
                        // list.
                        pageModel.UpdateTileMap(parent, GetChildren(parent));
                    }
                }
            }
            else
            {
                FSLogger.InfoC("Already AddedViewModel [%s1] - [%s2]", 9999999, 9999999, 9999999, 9999999, 9999999, parent?.ID, entity?.ID);
            }
        }

        /// <summary>
        /// Marks the entity for update before passing it to the page model; entities without a tile
        /// are left alone.
        /// </summary>
        private void UpdateViewModel(CompCSFS entity, bool tryNotify)
        {
            if (GetTile(entity) is Tile)
            {
                entity.NeedToUpdate = true;
                pageModel.UpdateItem(entity, tryNotify);
            }
        }

        /// <summary>
        /// Builds the entity from the record's class and instance IDs, then loads its data.
        /// </summary>
        private CompCSFS CreateComponent(CompCSFS parent, PresentationDataBase data)
        {
            CompCSFS comp = new CompCSFS(parent, data.GetClassID(), data.GetInstanceID());
            comp.Update(data);
            return comp;
        }

        /// <summary>
        /// Creates an entity from a record and registers it by UID under path. The root becomes
        /// RootEntity and gets its view model at once. Other entities are appended to the parent's
        /// children, and they get a view model now only when syncVM is set.
        /// </summary>
        public CompCSFS AddEntity(string path, CompCSFS parent, PresentationDataBase data, bool syncVM)
        {
            if (data == null || path == null)
            {
                return null;
            }

            // Only the root component may come without a parent.
            if (parent == null && data.componentID != DataDef.ROOT_ID)
            {
                return null;
            }

            int UID = data.UID;

            CompCSFS comp = CreateComponent(parent, data);

            // Recorded only if the path's UID map was created beforehand.
            UpdateUIDEntityMap(path, UID, comp);

            if (comp == null)
            {
                FSLogger.ErrorC("Error: parameter entity is null!");
                return null;
            }

            if (parent == null)
            {
                FSLogger.InfoC("AddEntity %s1, parent = null, force = %s2", 9999999, 9999999, 9999999, 9999999, 9999999, comp.ID, syncVM ? "TRUE" : "FALSE");
            }
            else
            {
                FSLogger.InfoC("AddEntity %s1, parent = %s2, force = %s3", 9999999, 9999999, 9999999, 9999999, 9999999, comp.ID, parent.ID, syncVM ? "TRUE" : "FALSE");
            }

            Tile firstScreenTile = null;

            // The root is not added to entityChildrenMap as anyone's child; it is reached through
            // RootEntity.
            if (parent == null && comp?.ID == DataDef.ROOT_ID)
            {
                RootEntity = comp;

                AddViewModel(parent, comp, syncVM);

                firstScreenTile = (Tile)GetTile(comp);
                if (firstScreenTile == null)
                {
                    FSLogger.Exception(new Exception("FisrtScreen is null"));
                    return null;
                }

                DataEventHandler.GetInstance().SendDataEvent(DataEvent.SetRoot, firstScreenTile);
                CurrentState.APP_TITLE = firstScreenTile.CurrentElement?.Title;

                return comp;
            }

            if (syncVM)
            {
                AddEntityChildrenMap(parent, comp);
                AddViewModel(parent, comp, syncVM);
            }
            else
            {
                AddEntityChildrenMap(parent, comp);
            }

            return comp;
        }

        /// <summary>
        /// Appends without a duplicate check, so adding the same entity twice lists it twice.
        /// </summary>
        private void AddEntityChildrenMap(CompCSFS parent, CompCSFS comp)
        {
            if (!entityChildrenMap.ContainsKey(parent))
            {
                entityChildrenMap[parent] = new List<CompCSFS>() { };
            }

            entityChildrenMap[parent].Add(comp);
        }

        /// <summary>
        /// A null entity is ignored. needToUpdateEntity applies the data, and syncVM refreshes the
        /// view model if the entity has a tile.
        /// </summary>
        public void UpdateItem(CompCSFS entity, PresentationDataBase data, bool syncVM, bool needToUpdateEntity = true, bool tryNotify = true)
        {
            if (entity == null)
            {
                FSLogger.DebugC("Error: parameter entity is null!");
                return;
            }

            if (needToUpdateEntity)
            {
                entity?.Update(data);
            }

            if (syncVM)
            {
                UpdateViewModel(entity, tryNotify);
            }
        }

        /// <summary>
        /// Replaces the list only for parents already in the map; a null list or an unknown parent
        /// leaves the map unchanged.
        /// </summary>
        public void UpdateEntityMap(CompCSFS entity, List<CompCSFS> childList)
        {
            if (childList == null)
            {
                return;
            }

            if (entityChildrenMap.ContainsKey(entity))
            {
                entityChildrenMap[entity] = childList;
            }
        }

        /// <summary>
        /// Removes the view models of the tile's direct children without notifying, then forgets
        /// that its parent was built so the next synchronous request rebuilds it.
        /// </summary>
        public void DestroyAllChildrenVM(Tile preCategoryParent)
        {
            if (preCategoryParent == null)
            {
                return;
            }

            // Copied because each RemoveItem changes the page model's child list.
            List<Tile> list = new List<Tile>(pageModel.GetChildren(preCategoryParent));

            for (int i = 0; i < list?.Count; i++)
            {
                if (pageModel.GetEntity(list[i]) is CompCSFS child)
                {
                    FSLogger.DebugC("RemoveItem %s1", 9999999, 9999999, 9999999, 9999999, 9999999, list[i].ID);
                    // Passing a null parent and no notification leaves the parent's refresh to the
                    // caller.
                    pageModel.RemoveItem(null, child, false);
                }
            }

            if (pageModel.GetEntity(preCategoryParent) is CompCSFS parent)
            {
                if (alreadyCreateViewModelList.Contains(parent))
                {
                    alreadyCreateViewModelList.Remove(parent);
                }
            }
        }


        /// <summary>
        /// Removes removeItem's view model, then its subtree's map entries, then removes it from
        /// the parent's list. On success it also drops the UID entry and calls OnExit. parentItem
        /// must have a key in entityChildrenMap, or the indexer throws.
        /// </summary>
        public void RemoveItem(string path, CompCSFS parentItem, CompCSFS removeItem, bool tryNotify)
        {
            if (removeItem == null)
            {
                FSLogger.DebugC("removeItem is null");
                return;
            }

            if (parentItem == null)
            {
                FSLogger.DebugC("parentItem is null");
                return;
            }

            FSLogger.DebugC("RemoveItem parentItem = : %s1, %s2", 9999999, 9999999, 9999999, 9999999, 9999999, parentItem.ID, removeItem.ID);

            RemoveViewModel(parentItem, removeItem, tryNotify);
            // Descendants are removed from the map and exited before removeItem itself leaves its
            // parent's list.
            RemoveChild(path, removeItem);

            if (parentItem != null)
            {
                List<CompCSFS> children = entityChildrenMap[parentItem];

                if (children.Remove(removeItem))
                {
                    OnExitComponent(path, removeItem);
                }
            }
        }

        /// <summary>
        /// Depth first: each child's own subtree goes before the child's key and UID entry. The
        /// entity passed in loses only its key here, not its UID entry.
        /// </summary>
        private void RemoveChild(string path, CompCSFS parent)
        {
            if (parent != null)
            {            
                if (entityChildrenMap.ContainsKey(parent))
                {
                    foreach (CompCSFS child in entityChildrenMap[parent])
                    {
                        RemoveChild(path, child);
                        entityChildrenMap.Remove(child);
                        OnExitComponent(path, child);
                    }
                    entityChildrenMap.Remove(parent);
                }
            }
        }

        /// <summary>
        /// Nothing happens when the path is blank or unknown or the entity is not registered.
        /// Otherwise the first UID holding the entity is found, OnExit is called on that entity,
        /// and the UID entry is removed.
        /// </summary>
        private void OnExitComponent(string path, CompCSFS removeItem)
        {
            if (!string.IsNullOrWhiteSpace(path) && uidEntityMap.ContainsKey(path) && uidEntityMap[path].ContainsValue(removeItem))
            {
                // Reverse lookup by value, a linear scan over the path's UIDs.
                int UID = uidEntityMap[path].FirstOrDefault(X => X.Value == removeItem).Key;
                CompCSFS comp = uidEntityMap[path].GetOrDefault(UID, null);

                if (comp != null)
                {
                    comp.OnExit();
                }
                uidEntityMap[path].Remove(UID);
                FSLogger.DebugC("RemoveItem : %d1 -> %s1", UID, 9999999, 9999999, 9999999, 9999999, removeItem.ID);
            }
        }
    }
}
