/*
 * Keeps a map from integer UIDs to Entity objects and routes show, hide, focus, selection, menu
 * and move events to the entity found by UID. Each event method follows one order: look up the
 * entity, ask EntityObserver.CheckPreCondition (a true result ends the call there), run the
 * entity's handler, then record EntityObserver.SetPostCondition. String UIDs from the selection
 * paths are parsed to int before lookup. The focused UID and per-UID layer/item positions are
 * tracked beside the entities, positions in a separate dictionary guarded by posInfoLock.
 * DeleteEntity clears a UID from both maps, and AddEntity also notifies CompEventHandler.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BusinessData;


namespace Tizen.Tv.App.CoBA.ViewDB
{
    /// <summary>
    /// handling for save Entity eas Entity UID and
    /// can call OnEvent method using Entity UID
    /// supported OnShow, OnHide, OnFocued, OnUnfocusted event.
    /// </summary>
    public class EntityCache : Singleton<EntityCache>
    {
        /// <summary>
        /// Holds at most one Entity per UID: AddEntity never replaces and UpdateEntity never
        /// inserts, so only AddEntity creates keys and only DeleteEntity removes them.
        /// </summary>
        private Dictionary<int, Entity> dicEntity = new Dictionary<int, Entity>();
        /// <summary>
        /// Entity UID of currently focused.
        /// </summary>
        private int curFocusedUID = -1;

        internal BPIBaseExtension.NotFoundEntityHandler NotFoundEntityHandler = null;
        internal BPIBaseExtension.MenuSelectedHandler MenuSelectedHandler = null;

        /// <summary>
        /// support internal class for position info
        /// </summary>
        private class posInfo
        {
            internal int layerIndex = -1;
            internal int itemIndex = -1;

            internal posInfo(int layerIndex, int itemIndex)
            {
                this.layerIndex = layerIndex;
                this.itemIndex = itemIndex;
            }
        }

        /// <summary>
        /// lock for position info access
        /// Layer, Item Index
        /// mutil access by Worker, platform, rendering thread
        /// </summary>
        private object posInfoLock = new object();

        /// <summary>
        /// key : Entity UID
        /// value : posInfo
        /// </summary>
        private Dictionary<int, posInfo> posInfos = new Dictionary<int, posInfo>();

        /// <summary>
        /// Initialize EntityCache
        /// </summary>
        internal void Init()
        {
                // Only logs; both dictionaries are created by field initializers, so no state
                // depends on this call.
                FSLogger.InfoC("Init");
        }

        /// <summary>
        /// Return Entity with UID from dicEntity. otherwise return null
        /// </summary>
        /// <param name="UID">Entity UID</param>
        /// <returns>Entity</returns>
        internal Entity GetEntity(int UID)
        {
            // A missing UID logs an error and yields null instead of throwing; every caller in
            // this class checks that null before using the result.
            if (dicEntity.ContainsKey(UID))
            {
                return dicEntity[UID];
            }
            else
            {
                FSLogger.ErrorC("Failed to get Entity: dicEntity(EntityUID(%d1)) do not contain", UID);
                return null;
            }
        }

        internal Entity GetEntity(string strUID)
        {
            // Null, empty or whitespace-only text returns null here, so int.Parse is never handed
            // such input.
            if (string.IsNullOrWhiteSpace(strUID))
            {
                FSLogger.ErrorC("Failed to get Entity: Invalid UID(%s1)", s1: strUID);
                return null;
            }

            // NumberStyles.Any with the invariant culture accepts surrounding spaces, a sign and
            // group separators, so " 1,024 " looks up UID 1024; non-numeric text throws
            // FormatException and values beyond int range throw OverflowException.
            return GetEntity(int.Parse(strUID, NumberStyles.Any, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Add Entity to dicEntity (call CheckForAddEntity)
        /// </summary>
        /// <param name="UID">Entity UID</param>
        /// <param name="entity">Entity</param>
        internal void AddEntity(int UID, Entity entity)
        {
            // A duplicate UID is logged and the entity already cached is kept; the new one is
            // dropped.
            if (dicEntity.ContainsKey(UID) == true)
            {
                FSLogger.ErrorC("[EntityCache AddEntity Error] Failed to AddEntity: EntityUID(%d1) / EntityID(%s1)"
                    , UID, s1: entity.ID);
            }
            else
            {
                FSLogger.DebugC("[EntityCache AddEntity Debug] Add New Entity Cache: EntityUID(%d1) / EntityID(%s1)"
                    , UID, s1: entity.ID);
                dicEntity[UID] = entity;
            }
            // Runs whether or not the entity was stored, so a duplicate add still notifies
            // CompEventHandler for that UID.
            Singleton<CompEventHandler>.GetInstance().CheckForAddEntity(UID);
        }

        /// <summary>
        /// Update Entity in dicEntity
        /// </summary>
        /// <param name="UID">Entity UID</param>
        /// <param name="entity">Entity</param>
        internal void UpdateEntity(int UID, Entity entity)
        {
            // Only replaces an existing entry; an unknown UID is logged and the entity is not
            // added.
            if (dicEntity.ContainsKey(UID) == true)
            {
                FSLogger.DebugC("[EntityCache UpdateEntity Debug] Update Entity Cache: EntityUID(%d1) / EntityID(%s1)"
                    , UID, s1: entity.ID);
                dicEntity[UID] = entity;
            }
            else
            {
                FSLogger.ErrorC("[EntityCache UpdateEntity Error] Failed to UpdateEntity: EntityUID(%d1) / EntityID(%s1)"
                    , UID, s1: entity.ID);
            }
        }

        /// <summary>
        /// Delete element in dicEntity
        /// </summary>
        /// <param name="UID">Entity UID</param>
        internal void DeleteEntity(int UID)
        {
            if (dicEntity.ContainsKey(UID) == true)
            {
                // The cached entity's ID is read for the log before the entry is removed.
                FSLogger.DebugC("[EntityCache DeleteEntity Debug] Delete Entity Cache: EntityUID(%d1) / EntityID(%s1)"
                    , UID, s1: dicEntity[UID].ID);                dicEntity.Remove(UID);
            }
            else
            {
                FSLogger.ErrorC("[EntityCache DeleteEntity Error] Failed to DeleteEntity: dicEntity do not contain EntityUID(%d1)"
                    , UID);
            }

            // remove posInfo
            lock (posInfoLock)
            {
                if (posInfos.ContainsKey(UID) == true)
                {
                    posInfos.Remove(UID);
                }
            }
        }

        /// <summary>
        /// Call OnShow method in Entity
        /// </summary>
        /// <param name="UID">Entity UID</param>
        internal void OnShow(int UID)
        {
            Entity e = GetEntity(UID);

            // A missing entity and a missing CurrentElement both log and return without touching
            // the observer.
            if (e == null)
            {
                FSLogger.ErrorC("[EntityCache OnShow Error] Failed to OnShow - No Entity: EntityUID(%d1)"
                    , UID);
            }
            else if (e.CurrentElement == null)
            {
                FSLogger.ErrorC("[EntityCache OnShow Error] CurrentElement is null: EntityUID(%d1)"
                    , UID);
            }
            else
            {
                // A true precondition skips the entity handler and the post-condition together, so
                // neither runs for that event.
                if (Singleton<EntityObserver>.GetInstance().CheckPreCondition(EntityEventType.OnElementShow, e.CurrentElement) == true)
                {
                    return;
                }

                e.OnShow();

                // The post-condition is recorded only after the entity's handler has returned.
                Singleton<EntityObserver>.GetInstance().SetPostCondition(EntityEventType.OnElementShow, e.CurrentElement);

                FSLogger.InfoC("[EntityCache OnShow Info] OnShow is called: EntityUID(%d1)"
                    , UID);
            }
        }

        /// <summary>
        /// Call OnHide method in Entity
        /// </summary>
        /// <param name="UID">Entity UID</param>
        internal void OnHide(int UID)
        {
            Entity e = GetEntity(UID);

            if (e == null)
            {
                FSLogger.ErrorC("[EntityCache OnHide Error] Failed to OnHide - No Entity: EntityUID(%d1)"
                    , UID);
            }
            else if (e.CurrentElement == null)
            {
                FSLogger.ErrorC("[EntityCache OnHide Error] CurrentElement is null: EntityUID(%d1)"
                    , UID);
            }
            else
            {
                // Same gate, handler and post-condition order as OnShow, using the OnElementHide
                // event type.
                if (Singleton<EntityObserver>.GetInstance().CheckPreCondition(EntityEventType.OnElementHide, e.CurrentElement) == true)
                {
                    return;
                }

                e.OnHide();

                Singleton<EntityObserver>.GetInstance().SetPostCondition(EntityEventType.OnElementHide, e.CurrentElement);

                FSLogger.InfoC("[EntityCache OnHide Info] OnHide is called: EntityUID(%d1)"
                    , UID);
            }
        }

        /// <summary>
        /// Call OnFocused method in Entity
        /// </summary>
        /// <param name="UID">Entity UID</param>
        internal void OnFocused(int UID, bool fromProxy=true)
        {
            // fromProxy only changes the log text, written as T or F; it does not alter the
            // dispatch.
            Entity e = GetEntity(UID);

            if (e == null)
            {
                FSLogger.ErrorC("[EntityCache OnFocused Error] Failed to OnFocused - No Entity: EntityUID(%d1), FromProxy(%s1)"
                    , UID, s1: fromProxy ? "T":"F");
            }
            else if (e.CurrentElement == null)
            {
                FSLogger.ErrorC("[EntityCache OnFocused Error] CurrentElement is null: EntityUID(%d1)"
                    , UID);
            }
            else
            {
                if (Singleton<EntityObserver>.GetInstance().CheckPreCondition(EntityEventType.OnElementFocused, e.CurrentElement) == true)
                {
                    return;
                }

                // The entity receives its own CurrentElement as the focused element.
                e.OnFocused(e.CurrentElement);

                Singleton<EntityObserver>.GetInstance().SetPostCondition(EntityEventType.OnElementFocused, e.CurrentElement);

                FSLogger.InfoC("[EntityCache OnFocused Info] OnFocused is called: EntityUID(%d1), FromProxy(%s1)"
                    , UID, s1: fromProxy ? "T" : "F");
            }
        }

        /// <summary>
        /// Call OnUnfocused method in Entity
        /// </summary>
        /// <param name="UID">Entity UID</param>
        internal void OnUnfocused(int UID)
        {
            Entity e = GetEntity(UID);

            if (e == null)
            {
                FSLogger.ErrorC("[EntityCache OnUnfocused Error] Failed to OnUnfocused - No Entity: EntityUID(%d1)"
                    , UID);
            }
            else if (e.CurrentElement == null)
            {
                FSLogger.ErrorC("[EntityCache OnUnfocused Error] CurrentElement is null: EntityUID(%d1)"
                    , UID);
            }
            else
            {
                // Same gate, handler and post-condition order as OnFocused, using the
                // OnElementUnfocused event type.
                if (Singleton<EntityObserver>.GetInstance().CheckPreCondition(EntityEventType.OnElementUnfocused, e.CurrentElement) == true)
                {
                    return;
                }

                e.OnUnfocused(e.CurrentElement);

                Singleton<EntityObserver>.GetInstance().SetPostCondition(EntityEventType.OnElementUnfocused, e.CurrentElement);

                FSLogger.InfoC("[EntityCache OnUnfocused Info] OnUnfocused is called: EntityUID(%d1)"
                    , UID);
            }
        }

        /// <summary>
        /// Call OnSelected method in Entity
        /// </summary>
        /// <param name="strUID">Entity UID</param>
        internal bool OnSelected(string strUID)
        {
            // Returns false only when no entity is found; a call stopped by the precondition still
            // returns true, the same as a handled one.
            Entity e = GetEntity(strUID);

            if (e == null)
            {
                FSLogger.ErrorC("[EntityCache OnSelected Error] Failed to OnSelected - No Entity: EntityUID(%s1)"
                    , s1: strUID);
                return false;
            }
            else
            {
                if (Singleton<EntityObserver>.GetInstance().CheckPreCondition(EntityEventType.OnElementSelected, e.CurrentElement) == true)
                {
                    return true;
                }

                e.OnSelected(e.CurrentElement);

                Singleton<EntityObserver>.GetInstance().SetPostCondition(EntityEventType.OnElementSelected, e.CurrentElement);

                FSLogger.InfoC("[EntityCache OnSelected Info] OnSelected is called: EntityUID(%s1)"
                    , s1: strUID);
                return true;
            }
        }

        /// <summary>
        /// Call OnMenuSelected method in Entity
        /// </summary>
        /// <param name="strUID">Entity UID</param>
        internal bool OnMenuSelected(string strUID, int index)
        {
            // Same lookup, gate and return rule as OnSelected.
            Entity e = GetEntity(strUID);

            if (e == null)
            {
                FSLogger.ErrorC("[EntityCache OnMenuSelected Error] Failed to OnMenuSelected - No Entity: EntityUID(%s1) / order(%d1)"
                    , s1: strUID, d1: index);
                return false;
            }
            else
            {
                if (Singleton<EntityObserver>.GetInstance().CheckPreCondition(EntityEventType.OnMenuSelected, e.CurrentElement) == true)
                {
                    return true;
                }

                // index goes straight into CurrentElement.Menu, so the caller must pass a position
                // valid for that menu.
                e.CurrentElement.Menu[index].OnSelected();

                Singleton<EntityObserver>.GetInstance().SetPostCondition(EntityEventType.OnMenuSelected, e.CurrentElement);

                FSLogger.InfoC("[EntityCache OnMenuSelected Info] OnMenuSelected is called: EntityUID(%s1) / order (%d1)"
                    , s1: strUID, d1: index);
                return true;
            }
        }

        /// <summary>
        /// Call OnMove method in Entity
        /// </summary>
        /// <param name="strUID">Entity UID</param>
        /// <param name="from">index</param>
        internal bool OnMove(string strUID, int from, int to)
        {
            Entity e = GetEntity(strUID);

            if (e == null)
            {
                FSLogger.ErrorC("[EntityCache OnMenuSelected Error] Failed to OnMenuSelected - No Entity: EntityUID(%s1) / from (%d1) / to (%d2)"
                    , s1: strUID, d1: from, d2: to);
                return false;
            }
            else
            {
                // Move uses the OnMenuSelected event type for both the precondition and the
                // post-condition.
                if (Singleton<EntityObserver>.GetInstance().CheckPreCondition(EntityEventType.OnMenuSelected, e.CurrentElement) == true)
                {
                    return true;
                }

                // from and to are passed unchanged to Entity.OnMove.
                e.OnMove(from, to);

                Singleton<EntityObserver>.GetInstance().SetPostCondition(EntityEventType.OnMenuSelected, e.CurrentElement);

                FSLogger.InfoC("[EntityCache OnMenuSelected Info] OnMenuSelected is called: EntityUID(%s1) / from (%d1) / from (%d2)"
                    , s1: strUID, d1: from, d2: to);
                return true;
            }
        }


        /// <summary>
        /// Return focused Entity
        /// </summary>
        /// <returns>Entity</returns>
        internal Entity FocusEntity()
        {
            // The field is read once so the range check and the lookup see the same value even if
            // SetFocusedID runs in between.
            int UID = curFocusedUID;

            // Only positive UIDs are looked up; 0, -1 and other negatives go straight to the
            // not-found log and null.
            if (UID > 0)
            {
                Entity e = GetEntity(UID);

                if (e != null)
                {
                    FSLogger.InfoC("Found %d1 - %s1", UID, s1: e.ID);
                    return e;
                }
            }

            FSLogger.InfoC("Not found - curFocusedUID=%d1", UID);
            return null;
        }

        /// <param name="strUID">string Entity UID</param>
        internal string GetEntityComponentID(string strUID)
        {
            // Empty or whitespace text also yields null here, so that string is passed on to
            // DBNotifier unchanged.
            Entity e = GetEntity(strUID);
            if (e == null)
            {
                // this case is when items that are not on the screen are not loaded into the memory.
                return Singleton<DBNotifier>.GetInstance().GetEntityComponentID(strUID);
            }
            else
            {
                // A cached entity answers with its own ID without consulting DBNotifier.
                return e.ID;
            }
        }

        /// <summary>
        /// set focused ID
        /// </summary>
        internal void SetFocusedID(int UID)
        {
            // Any int is stored without checking the cache; FocusEntity resolves it to an entity
            // later.
            curFocusedUID = UID;
        }

        /// <summary>
        /// Stores the raw layer and item values, replacing any earlier pair for the UID.
        /// </summary>
        internal void SetPosInfo(int UID, int layerIndex, int itemIndex)
        {
            lock (posInfoLock)
            {
                if (posInfos.ContainsKey(UID) == true)
                {
                    // remove
                    posInfos[UID] = null;
                    posInfos[UID] = new posInfo(layerIndex, itemIndex);
                }
                else
                {
                    posInfos.Add(UID, new posInfo(layerIndex, itemIndex));
                }
            }
        }
        /// <summary>
        /// Returns the stored values divided by 10000 with integer division, for example a stored
        /// pair (30012, 50007) gives (3, 5); an unknown UID gives (-1, -1), but a stored -1 gives 0
        /// because C# division truncates toward zero.
        /// </summary>
        internal void GetPosInfo(int UID, out int layerIndex, out int itemIndex)
        {
            // Defaults stay in place when the UID has no entry.
            layerIndex = itemIndex = -1;

            lock (posInfoLock)
            {
                if (posInfos.ContainsKey(UID) == true)
                {
                    layerIndex = posInfos[UID].layerIndex / 10000;
                    itemIndex = posInfos[UID].itemIndex / 10000;

                }
            }
            FSLogger.DebugC("GetPosInfo:%d1, index[%d2, %d3]", UID, layerIndex, itemIndex);
        }

        /// <summary>
        /// Returns the stored values unchanged, so the pair (30012, 50007) comes back as (30012,
        /// 50007), unlike GetPosInfo.
        /// </summary>
        internal void GetFocusInfo(int UID, out int layerIndex, out int itemIndex)
        {
            layerIndex = itemIndex = -1;

            lock (posInfoLock)
            {
                if (posInfos.ContainsKey(UID) == true)
                {
                    layerIndex = posInfos[UID].layerIndex;
                    itemIndex = posInfos[UID].itemIndex;
                }
            }
            FSLogger.DebugC("GetFocusInfo:%d1, index[%d2, %d3]", UID, layerIndex, itemIndex);
        }



    }
}
