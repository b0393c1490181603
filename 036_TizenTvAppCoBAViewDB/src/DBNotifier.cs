/*
 * Queues view-DB change requests, applies them to the SQLite view DB in batches and sends one
 * change notification per affected parent over IPC. RequestDBChangeNotify drops queued events that
 * the new request makes redundant and enqueues it. It then either flushes at once (transaction
 * begin/end, a parent with UID -1, 100 queued events, a lone update) or restarts a one-shot timer:
 * 500 ms normally, 10 s while a transaction is open. When the timer expires, FSEventManager's Send
 * calls FlushNotifyEvent, which runs each event's handler, rewrites the child lists of touched
 * parents, adjusts notify types and calls NotifyDBChanged. Init must run first to create the timer
 * and the IPC stub and proxy, and eventList doubles as the lock that queueing and flushing share.
 */
using SQLite;
using System;
using System.Globalization;
using System.Linq;
using System.Collections.Generic;
using static Tizen.TV.Service.CoBA.Common.FSEventManager;

using Timer = System.Timers.Timer;
using TableEntity = Tizen.TV.Service.CoBA.BPI.TableEntity;
using EntityData = Tizen.TV.Service.CoBA.BusinessData.EntityData;
using Tizen.TV.Service.CoBA.Common;
using Common = Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.ViewDB
{
    /// <summary>
    /// Singleton owning the pending event queue, the flush timer and the ViewDB instance that every
    /// DB call in this class goes through.
    /// </summary>
    class DBNotifier : Singleton<DBNotifier>
    {
        /// <summary>
        /// Pending events in arrival order. Flushing, and queueing through RequestDBChangeNotify,
        /// take this list's lock. It is cleared only after a flush finishes without an exception.
        /// </summary>
        private List<DBBPIEvent> eventList = new List<DBBPIEvent>();
        /// <summary>
        /// One-shot timer (AutoReset false), so each Start gives at most one Elapsed. Dispose sets
        /// it back to null, and RequestDBChangeNotify recreates it on demand.
        /// </summary>
        private Timer notifyChangeDBTimer = null;
        /// <summary>
        /// Debounce delay in milliseconds used outside a transaction.
        /// </summary>
        private int notifyTimerInterval = 500;
        /// <summary>
        /// 10 * 1000 = 10000 ms, the delay used while waitForTransactionEnd is set.
        /// </summary>
        private int transactionTimerInterval = (int)10*1000;
        /// <summary>
        /// Guards only the creation and disposal of the timer, not its Start and Stop calls.
        /// </summary>
        private object timerLock = new object();

        private ViewDB viewDBControl = null;

        /// <summary>
        /// Parent UID mapped to the child UIDs stored in that parent's row when the flush began. It
        /// is rebuilt inside every flush attempt and read by AddorInsertItem.
        /// </summary>
        private Dictionary<int, List<int>> childListCache = new Dictionary<int, List<int>>();

        /// <summary>
        /// Set after a DB_TRANSACTION_BEGIN request. Every flush that passes the DB-enabled check
        /// clears it.
        /// </summary>
        private bool waitForTransactionEnd = false;

        private DBNotifier()
        {
            viewDBControl = new ViewDB();
        }

        /// <summary>
        /// Creates the timer only if none exists, under timerLock, so repeated calls from Init and
        /// RequestDBChangeNotify do not stack Elapsed handlers.
        /// </summary>
        private void InitNotifyTimer()
        {
            try
            {
                lock (timerLock)
                {
                    if (notifyChangeDBTimer == null)
                    {
                        notifyChangeDBTimer = new global::System.Timers.Timer();
                        notifyChangeDBTimer.Interval = notifyTimerInterval;
                        notifyChangeDBTimer.Elapsed += CbTimerElapsed;
                        notifyChangeDBTimer.AutoReset = false;
                    }
                }
            }
            catch (global::System.Exception e)
            {
                FSLogger.ErrorC("[Exception] Failed to initialize notify timer: Interval({%d1})", notifyTimerInterval);
                FSLogger.Exception(e);
            }
        }

        /// <summary>
        /// Must run before requests arrive: it prepares the timer and initializes the IPC stub and
        /// the proxy that NotifyDBChanged later uses.
        /// </summary>
        internal void Init()
        {
            FSLogger.DebugC("");

            InitNotifyTimer();
            Singleton<IPCStub>.GetInstance().Initialize();
            Singleton<IPCProxy>.GetInstance().Initialize();
        }
        /// <summary>
        /// Stops the timer and drops it. Queued events are kept, and a later RequestDBChangeNotify
        /// creates a new timer.
        /// </summary>
        internal void Dispose()
        {
            FSLogger.DebugC("");
            lock (timerLock)
            {
                notifyChangeDBTimer?.Stop();
                notifyChangeDBTimer = null;
            }
        }

        /// <summary>
        /// Callback passed to Send. The userdata is the DBNotifier passed as this in
        /// CbTimerElapsed, so the cast succeeds and the flush runs.
        /// </summary>
        private void CbNotifyChangeDB(FSEventManager.Object o)
        {
            var dbNotifier = o.userdata as DBNotifier;
            FSLogger.InfoC("Timer [Object (%s1)]", s1: o.userdata.GetType().FullName);

            dbNotifier?.FlushNotifyEvent();
        }

        /// <summary>
        /// Runs when the debounce interval passes with no new request. Instead of flushing inside
        /// the Elapsed handler, it sends the flush through FSEventManager with high priority.
        /// </summary>
        private void CbTimerElapsed(global::System.Object source, global::System.Timers.ElapsedEventArgs e)
        {
            FSLogger.InfoC("[Object (%s1)]", s1: source.GetType().FullName);

            Send(CbNotifyChangeDB, new FSEventManager.Object(this), Priority.High);
        }

        /// <summary>
        /// Returns false once ViewDB reports its DB as disabled. Flushing and component-ID lookups
        /// both check this first.
        /// </summary>
        public bool IsEnableDB()
        {
            var ret = true;
            if (viewDBControl.IsDBDisable())
            {
                FSLogger.ErrorC("[Exception] Now, DB operations are disabled by SQLiteException");
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Applies all queued events in one ControlDBHandler inside ExecuteDBWithRetry, then
        /// notifies listeners. If the DB is disabled it returns early and the events stay queued
        /// for a later flush.
        /// </summary>
        internal void FlushNotifyEvent()
        {
            try
            {
                if (!IsEnableDB())
                {
                    FSLogger.ErrorC("The db is not enabled !");
                    return;
                }

                lock (eventList)
                {
                    // Transaction begin/end entries only mark boundaries; they carry no DB work,
                    // so they are removed before processing, and the wait flag is cleared.
                    eventList.RemoveAll(x => x.Type == Common.DBBPIType.DB_TRANSACTION_BEGIN ||
                                             x.Type == Common.DBBPIType.DB_TRANSACTION_END);
                    waitForTransactionEnd = false;

                    // A flush that held only transaction markers ends here. The markers are
                    // already gone, so the list is left empty.
                    if (eventList.Count == 0)
                    {
                        FSLogger.ErrorC("There is no event in the list !");
                        return;
                    }

                    FSLogger.InfoC("Start FlushNotifyEvent , event count %d1", eventList.Count);

                    // The cache and the parent dictionary are created inside the lambda, so each
                    // run of it starts from empty state and overwrites every processed event's
                    // result.
                    viewDBControl.ExecuteDBWithRetry(() =>
                    {
                        using (var handler = new ControlDBHandler())
                        {
                            // Parent entity mapped to whether its child-list update should also
                            // set the timestamp flag passed to UpdateDBEntityChildList.
                            var changedParentDictionary = new Dictionary<ImplEntity, bool>();

                            childListCache.Clear();

                            for (int i = 0; i < eventList.Count; i++)
                            {
                                var item = eventList[i];
                                // Events without an entity are logged and skipped, and their
                                // result is not set in this pass.
                                if (item.Entity == null || item.Entity.entity == null)
                                {
                                    FSLogger.Exception(new Exception("Entity or entity is null"));
                                    continue;
                                }

                                switch (item.Type)
                                {
                                    case Common.DBBPIType.DB_INSERT:
                                    case Common.DBBPIType.DB_ADD:

                                        // The first add or insert under a stored parent (UID not
                                        // -1) reads that parent's stored child list once per
                                        // flush. For example, a stored "12_15" gives [12, 15]. A
                                        // parent missing from the DB gives whatever StringToList
                                        // returns for null.
                                        if (item.ParentEntity != null && item.ParentEntity.UID != -1 && childListCache.ContainsKey(item.ParentEntity.UID) == false)
                                        {
                                            var parentTable = viewDBControl.GetEntity(handler, item.ParentEntity.UID);
                                            var childList = CommonUtil.StringToList(parentTable?.childEntityList);
                                            childListCache.Add(item.ParentEntity.UID, childList);
                                        }

                                        item.result = AddorInsertItem((DBBPIEvent)item, handler);
                                        break;

                                    case Common.DBBPIType.DB_MOVE:
                                        item.result = MoveItem((DBBPIEvent)item, handler);
                                        break;

                                    case Common.DBBPIType.DB_REMOVE:
                                        item.result = RemoveItem((DBBPIEvent)item, handler);
                                        break;

                                    case Common.DBBPIType.DB_UPDATE:
                                        item.result = UpdateItem((DBBPIEvent)item, handler);
                                        break;

                                    case Common.DBBPIType.DB_CLEAR_ALL:
                                        item.result = ClearChild((DBBPIEvent)item, handler);
                                        break;

                                    case Common.DBBPIType.DB_SYNC_CHILD_LIST:
                                        item.result = SyncChildList((DBBPIEvent)item, handler);
                                        break;

                                    default:
                                        FSLogger.ErrorC("%s1, %d1", item.Entity.UID, s1: FSLogger.GetEnumName(item.Type));
                                        break;
                                }

                                // Mapping parentEntity and whether it has been changed
                                if (item.Type != Common.DBBPIType.DB_UPDATE && item.result.ParentEntity != null)
                                {
                                    // Every non-update result with a parent registers that parent
                                    // once. Add, insert and move then get only a list rewrite,
                                    // with the flag left false.
                                    if (!changedParentDictionary.ContainsKey(item.result.ParentEntity))
                                    {
                                        changedParentDictionary.Add(item.result.ParentEntity, false);
                                    }

                                    // only updating childList no need to set True
                                    if (item.Type == Common.DBBPIType.DB_REMOVE ||   // DB_MOVE don't need set True
                                        item.Type == Common.DBBPIType.DB_SYNC_CHILD_LIST ||
                                        item.Type == Common.DBBPIType.DB_CLEAR_ALL)
                                    {
                                        // Removal, sync and clear results set the flag, and they
                                        // keep it even if a later add under the same parent
                                        // arrives. ClearChild and SyncChildList report the entity
                                        // itself as the parent, so its own list is rewritten.
                                        changedParentDictionary[item.result.ParentEntity] = true;
                                    }
                                }
                            }

                            // Update childList
                            foreach (var (parentEntity, updated) in changedParentDictionary)
                            {
                                // Builds the new list from the in-memory Children, skipping
                                // children with UID -1, which have no row. If no child qualifies,
                                // the list stays null.
                                var updatedTimeStamp = updated;
                                string childEntityList = null;
                                foreach (var childEntity in parentEntity.Children)
                                {
                                    if (childEntity.UID == -1)
                                        continue;

                                    viewDBControl.MakeChildList(childEntity.UID, ref childEntityList);
                                }
                                // The return value decides which notify types are adjusted below
                                // for the events that share this parent object.
                                var ret = viewDBControl.UpdateDBEntityChildList(handler, parentEntity, childEntityList, updatedTimeStamp);
                                if(ret)
                                {
                                    // The list changed, so an add or insert that neither created
                                    // nor updated its row, and so had DB_NONE, is still announced
                                    // under its own type.
                                    eventList.ForEach(x =>
                                    {
                                        if (object.ReferenceEquals(x.result.ParentEntity, parentEntity) && (x.Type == Common.DBBPIType.DB_INSERT || x.Type == Common.DBBPIType.DB_ADD) &&
                                            x.result.NotifyType == Common.DBBPIType.DB_NONE)
                                        {
                                            FSLogger.DebugC("change [%d1][%s1]'s notifyType to UpdateChild", parentEntity.UID, s1: parentEntity.entity?.ID);
                                            x.result.NotifyType = x.Type;
                                        }
                                    });
                                }
                                else
                                {
                                    // The list update returned false, so sync and clear events on
                                    // this parent are silenced to DB_NONE and NotifyDBChanged
                                    // skips them.
                                    eventList.ForEach(x =>
                                    {
                                        if (object.ReferenceEquals(x.result.ParentEntity, parentEntity) && (x.Type == Common.DBBPIType.DB_SYNC_CHILD_LIST || x.Type == Common.DBBPIType.DB_CLEAR_ALL) &&
                                            x.result.NotifyType != Common.DBBPIType.DB_NONE)
                                        {
                                            FSLogger.DebugC("change [%d1][%s1]'s notifyType to None", parentEntity.UID, s1: parentEntity.entity?.ID);
                                            x.result.NotifyType = Common.DBBPIType.DB_NONE;
                                        }
                                    });
                                }
                            }

                            // Notification runs inside the same handler, so it reads the rows and
                            // child lists written above before the transaction is marked OK.
                            NotifyDBChanged(handler);

                            handler.UpdateTransactionStatus(ControlDBHandler.Result.OK);
                        }
                    });
                    // Reached only if the retry block returns normally. An exception skips this,
                    // so the events stay queued.
                    eventList.Clear();
                }
            }
            catch (global::System.Exception e)
            {
                FSLogger.Exception(e);
            }
        }

        /// <summary>
        /// Maps the create/update flags to a notify type: created gives the event's own type (add
        /// or insert), updated gives DB_UPDATE, and neither gives DB_NONE, which the parent-list
        /// pass may later restore.
        /// </summary>
        private DBBPIEventHandleResult AddorInsertItem(DBBPIEvent e, ControlDBHandler handler)
        {
            FSLogger.ErrorC("AddItem Or InsertItem [%s1]", s1: e.Entity.entity.ID);

            var ret = viewDBControl.CreateOrUpdateEntity(handler, e.Entity, e.ParentEntity);
            FSLogger.ErrorC("create: %s1, updated:%s2", s1: ret.isEntityCreated ? "T" : "F", s2: ret.isEntityUpdated ? "T" : "F");

            // Generating Notification Message
            var notifyType = Common.DBBPIType.DB_NONE;
            // Created takes precedence: an entity reported as both created and updated is
            // announced as an add or insert.
            if (ret.isEntityCreated)
            {
                notifyType = e.Type;
            }
            else if (ret.isEntityUpdated)
            {
                notifyType = Common.DBBPIType.DB_UPDATE;
            }
            else
            {
                notifyType = Common.DBBPIType.DB_NONE;
            }

            // when entity exist in childList but childEntityList even not exist
            // DB_UPDATE will block by viewdb 
            // now force update childEntityList for resync
            if (e.ParentEntity != null && e.ParentEntity.UID != -1 &&
                childListCache.ContainsKey(e.ParentEntity.UID) && !ret.isEntityCreated && !childListCache[e.ParentEntity.UID].Contains(e.Entity.UID))
            {
                // Example: parent 7 has cached list [12, 15], and entity 20 already existed.
                // Because 20 is not in that list, entity 20's own child list is reset to null
                // without the timestamp flag.
                Common.FSLogger.InfoC($"Force Reset [%d1][%s1] childEntityList", e.Entity.UID, s1: e.Entity.entity.ID);

                // Force to update childEntityList
                viewDBControl.UpdateDBEntityChildList(handler, e.Entity, null, false);

                // update cache
                if (childListCache.ContainsKey(e.Entity.UID))
                {
                    // Keeps the cache consistent if entity 20 is itself a parent seen earlier in
                    // this flush, so later events compare against the emptied list.
                    childListCache[e.Entity.UID].Clear();
                }
            }

            return new DBBPIEventHandleResult(notifyType, e.ParentEntity);
        }

        /// <summary>
        /// Does no row writes. It only compares the parent's stored list with one recomputed from
        /// the in-memory children, and the flush rewrites the list afterwards.
        /// </summary>
        private DBBPIEventHandleResult MoveItem(DBBPIEvent e, ControlDBHandler handler)
        {
            FSLogger.ErrorC("MoveItem [%s1]", s1: e.ParentEntity.entity.ID);

            string calChildList = null;
            foreach (var childEntity in e.ParentEntity.Children)
            {
                if (childEntity.UID == -1)
                    continue;

                viewDBControl.MakeChildList(childEntity.UID, ref calChildList);
            }

            // A missing parent row gives null here. If no child has a stored UID, the computed
            // list also stays null, and the two compare equal.
            var viewDBChildList = viewDBControl.GetEntity(handler, e.ParentEntity.UID)?.childEntityList;
            // The string comparison is by value. Same order and members give DB_NONE; any
            // difference, such as "12_15" against "15_12", gives DB_MOVE.
            if (viewDBChildList != calChildList)
            {
                return new DBBPIEventHandleResult(Common.DBBPIType.DB_MOVE, e.ParentEntity);
            }
            else
            {
                return new DBBPIEventHandleResult(Common.DBBPIType.DB_NONE, e.ParentEntity);
            }
        }

        /// <summary>
        /// Entities with UID -1 were never stored, so nothing is deleted and the result is DB_NONE.
        /// The parent is still registered for a list rewrite.
        /// </summary>
        private DBBPIEventHandleResult RemoveItem(DBBPIEvent e, ControlDBHandler handler)
        {
            FSLogger.ErrorC("RemoveItem [%s1]", s1: e.Entity.entity.ID);

            if (e.Entity.UID != -1 && viewDBControl.DeleteDBEntity(handler, e.Entity.UID))
            {
                return new DBBPIEventHandleResult(Common.DBBPIType.DB_REMOVE, e.ParentEntity);
            }
            else
            {
                return new DBBPIEventHandleResult(Common.DBBPIType.DB_NONE, e.ParentEntity);
            }
        }

        /// <summary>
        /// Compares the new state against the stored row through UpdateDBEntity. Only a true result
        /// is announced as DB_UPDATE.
        /// </summary>
        private DBBPIEventHandleResult UpdateItem(DBBPIEvent e, ControlDBHandler handler)
        {
            FSLogger.ErrorC("UpdateItem [%s1]", s1: e.Entity.entity.ID);

            var prevEntity = viewDBControl.GetEntity(handler, e.Entity.UID);
            var ret = false;

            // A missing row is treated as an error: the exception leaves the handler instead of
            // returning DB_NONE.
            if (prevEntity == null) throw BusinessDBException.New(SQLite3.Result.NotFound, $"The entity [{e.Entity.UID}]/[{e.Entity.entity.ID}] can't be found in sqlite db!");
            ret = viewDBControl.UpdateDBEntity(handler, e.Entity, prevEntity);

            return new DBBPIEventHandleResult(ret ? Common.DBBPIType.DB_UPDATE : Common.DBBPIType.DB_NONE, e.ParentEntity);
        }

        /// <summary>
        /// Deletes every stored child row of the entity and reports the entity itself as the
        /// parent, so the flush rebuilds its list from the in-memory Children.
        /// </summary>
        private DBBPIEventHandleResult ClearChild(DBBPIEvent e, ControlDBHandler handler)
        {
            FSLogger.ErrorC("ClearChild [UID:%d1|ID:%s1]", e.Entity.UID, s1: e.Entity.entity.ID);

            var curEntity = viewDBControl.GetEntity(handler, e.Entity.UID);
            // The stored list is '_'-joined child UIDs, for example "12_15_20" gives 12, 15 and
            // 20. Empty elements are dropped, so an empty string gives no UIDs.
            var curChild = curEntity?.childEntityList?.ToString();
            var curChildArray = curChild?.Split(new[] { '_' }, StringSplitOptions.RemoveEmptyEntries);
            FSLogger.InfoC("ClearChild [UID:%d1] curChild(%d2): %s1", e.Entity.UID, s1: curChild);
            if (curChildArray == null || curChildArray.Length == 0)
                return new DBBPIEventHandleResult(Common.DBBPIType.DB_NONE, e.Entity);

            // Each element is parsed with invariant culture. For example, "12_15_20" deletes rows
            // 12, 15 and 20 in one DeleteDBEntities call.
            var childList = curChildArray.ToList().ConvertAll(x => int.Parse(x, NumberStyles.Any, CultureInfo.InvariantCulture));
            viewDBControl.DeleteDBEntities(handler, childList);

            return new DBBPIEventHandleResult(Common.DBBPIType.DB_CLEAR_ALL, e.Entity);
        }

        private DBBPIEventHandleResult SyncChildList(DBBPIEvent e, ControlDBHandler handler)
        {
            FSLogger.DebugC("SyncChildList [UID:%d1|ID:%s1]", e.Entity.UID, s1: e.Entity.entity.ID);

            viewDBControl.SyncChildList(handler, e.Entity);

            // Always reports DB_SYNC_CHILD_LIST. The flush downgrades it to DB_NONE if the
            // entity's list update returns false.
            return new DBBPIEventHandleResult(Common.DBBPIType.DB_SYNC_CHILD_LIST, e.Entity);
        }

        /// <summary>
        /// Only add, insert and update carry entity data. Remove, move, clear and sync
        /// notifications send just the parent's child list.
        /// </summary>
        private bool NeedToSendEntityData(DBBPIEvent e)
        {
            return (e.result.NotifyType == Common.DBBPIType.DB_ADD ||
                    e.result.NotifyType == Common.DBBPIType.DB_INSERT ||
                    e.result.NotifyType == Common.DBBPIType.DB_UPDATE);
        }

        /// <summary>
        /// Groups announced events by result parent, orders the parents, and sends each one its
        /// stored child list plus data for the children that need it.
        /// </summary>
        private void NotifyDBChanged(ControlDBHandler handler)
        {
            var parentMap = new Dictionary<ImplEntity, List<DBBPIEvent>>();
            for (int i = 0; i < eventList.Count; i++)
            {
                var tempEvent = eventList[i];

                // Events left at DB_NONE by their handler or by the list pass are not announced.
                if (tempEvent.result.NotifyType == Common.DBBPIType.DB_NONE)
                {
                    FSLogger.DebugC("Ignore event [%s1][%s2][%s3]",
                        s1: FSLogger.GetEnumName(tempEvent.Type), s2: tempEvent.ParentEntity?.entity?.ID, s3: tempEvent.Entity?.entity?.ID);
                    continue;
                }

                // Events without a result parent cannot be grouped, so they are not announced
                // either.
                if (tempEvent.result.ParentEntity == null)
                    continue;

                if (!parentMap.ContainsKey(tempEvent.result.ParentEntity))
                {
                    parentMap.Add(tempEvent.result.ParentEntity, new List<DBBPIEvent>() { tempEvent });
                }
                else
                {
                    parentMap[tempEvent.result.ParentEntity].Add(tempEvent);
                }
            }

            var parentMapList = parentMap.Keys.ToList();
            // level order descending
            parentMapList.Sort((x1, x2) =>
            {
                // x1.Depth - x2.Depth sorts smaller Depth first, with ties going to the smaller
                // UID. For example, (depth 2, UID 9), (depth 1, UID 30) and (depth 1, UID 4)
                // become UID 4, then 30, then 9.
                if (x1.Depth != x2.Depth)
                    return x1.Depth - x2.Depth;
                else
                    ///////////////////////////////////////////////////////////////////
                    /// Child Specification (VDB-98, VDB-106)
                    ///
                    /// The UID of child Entity follows the Create/Update time order.
                    /// ------------------------ Level-order descending -->> (Query Order)
                    /// (Row1, Create 1) -> (Row2, Create 2) -> (Row3, Create 3)
                    /// However, the ordering of parent's sync list is based on UID of child Entity
                    /// <<- Sync List order ascending from front of list ------- (Sync List Order)
                    /// So, the front of sync list will be the last created Entity (Row 3, Create C)
                    /// NOTE : Child ordering(insert,append,prepend) based on ParentItem or Append with index
                    ///
                    /// And also, VDB supports SnapShot only if user calls API by priority order.
                    /// So, VDB make sure that sorting follows by level order descending
                    ///////////////////////////////////////////////////////////////////
                    return x1.UID - x2.UID;
            });

            for (int j = 0; j < parentMapList.Count; j++)
            {
                var key = parentMapList[j];

                FSLogger.ErrorC("The depth of [%d1] is %d2", key.UID, key.Depth);

                // Reads the row written earlier in this handler, so the list reflects this flush's
                // updates.
                var parentTable = viewDBControl.GetEntity(handler, key.UID);
                // A missing row or list gives an empty list, so no entity data is sent for that
                // parent.
                var childEntityList = parentTable?.childEntityList?.Split("_")?.ToList() ?? new List<string>();
                // Duplicate UIDs from repeated events on one child are collapsed, so each child's
                // data is loaded once.
                var entityUidList = parentMap[key].FindAll(x => NeedToSendEntityData(x))
                                                  .ConvertAll(x => x.Entity.UID)
                                                  .Distinct()
                                                  .ToList();
                // Keeps only children still in the stored list. For example, with stored "12_15",
                // events on 15 and 20 send data for 15 only.
                entityUidList.RemoveAll(uid => !childEntityList.Contains(uid.ToString()));

                var entityList = viewDBControl.LoadEntityDataList(handler, entityUidList);

                // The raw stored string goes out unchanged and may be null when the parent row is
                // missing.
                Singleton<IPCProxy>.GetInstance().NotifyDBChanged(key.UID, parentTable?.childEntityList, entityList);
            }
        }

        // Legacy IPC's entityDBID is string
        internal string GetEntityComponentID(string entityUID)
        {
            // Parses the decimal UID with invariant culture. Non-numeric or out-of-range text
            // throws from int.Parse.
            return GetEntityComponentID(int.Parse(entityUID, NumberStyles.Any, CultureInfo.InvariantCulture));
        }
        /// <summary>
        /// Returns null, after logging, while the DB is disabled.
        /// </summary>
        internal string GetEntityComponentID(int entityUID)
        {
            if (IsEnableDB())
            {
                return viewDBControl.GetEntityComponentID(entityUID, 5);
            }

            FSLogger.ErrorC("[Exception] GetEntityComponentID() is not called by DB Disable Exception");
            return null;
        }

        /// <summary>
        /// Entry point for every change request. It prunes redundant queued events, appends the
        /// request, and picks one of these: flush now, start a 10 s timer, or restart the 500 ms
        /// timer.
        /// </summary>
        internal void RequestDBChangeNotify(Common.DBBPIType requestBPIType,
                                                     ImplEntity requestParent,
                                                     ImplEntity requestCurr)
        {
            try
            {
                FSLogger.InfoC("RequestDBChangeNotify requestBPIType[%s1] requestParent[%s2] requestCurr[%s3]", s1: FSLogger.GetEnumName(requestBPIType), s2: requestParent?.entity?.ID, s3: requestCurr?.entity?.ID);

                // The timer is null before Init or after Dispose, so it is created here.
                if (notifyChangeDBTimer == null)
                {
                    FSLogger.ErrorC("notifyChangeDBTimer");
                    InitNotifyTimer();
                }

                // Clear Timer
                notifyChangeDBTimer.Stop();

                // With no open transaction, a request under a parent with UID -1 first flushes
                // everything already queued. The request itself is then queued and handled by the
                // checks below.
                if (waitForTransactionEnd == false && requestParent != null && requestParent.UID == -1)
                {
                    // root event should be dealt with immediately
                    FlushNotifyEvent();
                }
                else if (requestBPIType == Common.DBBPIType.DB_TRANSACTION_BEGIN)
                {
                    /// VDB-547
                    /// T1 [pkg1] BF ADD Evt, DB_TRANSACTION_BEGIN (push BF ADD Evt to eventList)
                    /// T2   |      BF SYNC Evt (push BF SYNC Evt to eventList)
                    /// T3   |      DB_TRANSACTION_END, Flush => AF ADD Evt, BF SYNC Evt -> Notify(X)
                    /// T4 [wm]                                  Flush => AF SYNC Evt -> Notify(cur_child)
                    /// T5 [pkg1] DB_TRANSACTION_BEGIN           Flush => (pkg1 is empty) -> Notify(empty)
                    /// T6   |      (BF ADD Evt, on-going pkg1 add operation pushed after flushed
                    /// T7   |      (pkg1 has ADD Evt)
                    /// T8   |      DB_TRANSACTION_END, Flush => AF ADD Evt, -> Notify(newest_child : T8)
                    ///
                    /// if becomes waitForTransactionEnd = true after DB_TRANSACTION_BEGIN at T5
                    /// T6   |      (AF ADD Evt) -> Notify(empty) fires at under 500ms
                    /// T7   |      DB_TRANSACTION_END -> Notify(newest_child : T7, it's too fast and quit T8)
                    /// T8-to|      FlushNotifyEvent()
                    /// T9   |      NotifyDBChanged - 500ms
                    /// T10  |      Notify(newest_child : T10 it indicates previous update list)
                    FlushNotifyEvent();
                    // Set after the flush, because FlushNotifyEvent clears this flag.
                    waitForTransactionEnd = true;
                }

                var queSize = 0;
                lock (eventList)
                {
                    int remove = 0;
                    // A removal drops every queued event on the removed entity and on entities
                    // IsAncestorOf reports under it, since they would touch rows about to be
                    // deleted.
                    if (requestBPIType == Common.DBBPIType.DB_REMOVE && requestCurr != null)
                    {
                        remove = eventList.RemoveAll(x => object.ReferenceEquals(x.Entity, requestCurr) || requestCurr.IsAncestorOf(x.Entity));
                    }
                    else if ((requestBPIType == Common.DBBPIType.DB_SYNC_CHILD_LIST ||
                            requestBPIType == Common.DBBPIType.DB_UPDATE) && requestCurr != null)
                    {
                        // A newer sync or update on the same entity object replaces any queued one
                        // of the same type, so only the latest survives.
                        remove = eventList.RemoveAll(x => x.Type == requestBPIType && object.ReferenceEquals(x.Entity, requestCurr));
                    }
                    else if (requestBPIType == Common.DBBPIType.DB_CLEAR_ALL && requestCurr != null)
                    {
                        // A clear drops queued events on entities under the cleared one but keeps
                        // events on the entity itself.
                        remove = eventList.RemoveAll(x => requestCurr.IsAncestorOf(x.Entity));
                    }

                    if (remove > 0) FSLogger.InfoC("[%s1]remove %d1 unnecessary bpi event", remove, s1: FSLogger.GetEnumName(requestBPIType));

                    // Every request, including transaction markers, is queued. FlushNotifyEvent
                    // strips the markers before processing.
                    eventList.Add(new DBBPIEvent(requestBPIType, requestParent, requestCurr));
                    queSize = eventList.Count;
                }

                // A transaction end flushes at once, which also clears the wait flag, then creates
                // the DB-ready file and skips the timer logic.
                if(requestBPIType == Common.DBBPIType.DB_TRANSACTION_END)
                {
                    FlushNotifyEvent();
                    CommonUtil.CreateDBReadyFile();
                    return;
                }

                // A backlog of 100 or more events is flushed without waiting for the timer.
                if (queSize >= 100)
                {
                    FlushNotifyEvent();
                }
                else if ((queSize == 1) && (requestBPIType == Common.DBBPIType.DB_UPDATE))
                {
                    // A single queued update on an otherwise empty queue is applied and announced
                    // right away.
                    FlushNotifyEvent();
                }
                else if (waitForTransactionEnd && !notifyChangeDBTimer.Enabled)
                {
                    // Stop above left the timer disabled, so each request restarts it. While a
                    // transaction is open, the flush fires 10 s after the last request unless the
                    // transaction end comes first.
                    notifyChangeDBTimer.Interval = transactionTimerInterval;
                    notifyChangeDBTimer.Start();
                }
                else if (!notifyChangeDBTimer.Enabled)
                {
                    // Normal debounce: a burst of requests each less than 500 ms apart produces
                    // one flush, 500 ms after the last request.
                    notifyChangeDBTimer.Interval = notifyTimerInterval;
                    notifyChangeDBTimer.Start();
                }
            }
            catch (global::System.Exception e)
            {
                FSLogger.Exception(e);
            }
        }
    }
}
