/*
 * Keeps a SQLite-backed tree of entities, their ordered elements and each element's ordered menu
 * items in step with in-memory ImplEntity objects, and reads that tree back as EntityData. Writes
 * start at UpdateRootViewDB or CreateOrUpdateEntity, which settle on one stored row per entity and
 * then either insert it top-down (CreateDBEntity, CreateDBElementList, CreateDBElement,
 * CreateDBMenuItems) or reconcile it by position (UpdateDBEntity, UpdateDBElementList,
 * UpdateDBMenuItemList). Each level finishes by recording its children's count and
 * underscore-joined UID list on the parent row. Deletions first expand a UID to all stored
 * descendants, then remove the rows and evict them from the EntityCache singleton, which creation
 * and update also fill. ExecuteDBWithRetry repeats an action on SQLiteException, repairs missing
 * tables and can set a flag that reports the DB as disabled.
 */
using System.Diagnostics;
using System;
using System.Collections.Generic;
using System.Linq;
using Tizen.Applications;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.BusinessData;
using Tizen.TV.Service.CoBA.Common;
using System.Text.Json;
using System.Xml.Linq;

using SQLite;
using System.Reflection.PortableExecutable;

namespace Tizen.Tv.App.CoBA.ViewDB
{
    /// <summary>
    /// Methods here share one error policy: a SQLiteException is logged and rethrown so that
    /// ExecuteDBWithRetry, or whichever caller owns the handler, can retry or repair. Any other
    /// exception is logged and turned into false, null or -1. An entity UID of -1 marks an
    /// ImplEntity that has no stored row yet. 0 is the parent UID written for an entity that has no
    /// parent.
    /// </summary>
    internal class ViewDB
    {
        /// <summary>
        /// Assigned inside the constructor's retried action. In cache mode it is also asked to load
        /// every cached table. All later methods use it without a null check.
        /// </summary>
        IBusinessData businessData = null;
        /// <summary>
        /// HandleDBException sets this to true when the data layer reports that the DB must be
        /// disabled. Nothing in this class clears it again. Callers read it through IsDBDisable.
        /// </summary>
        bool dbDisable = false;

        /// <summary>
        /// Cache mode is chosen only when both checks hold: the IsAndroidTV property is true and
        /// CCDB.PATH contains "home.media". The constructor and RetryDBException both read this, so
        /// after a table repair the cache is rebuilt only in the mode it was first loaded in.
        /// </summary>
        static bool IsCacheEnable()
        {
            // android micro path
            return FSSystemProperty.IsAndroidTV && CCDB.PATH.Contains("home.media");
        }

        /// <summary>
        /// Builds the data layer once. Cache mode is decided here from IsCacheEnable and handed to
        /// SQLiteBusinessDB, so the choice holds for the object's whole life.
        /// </summary>
        public ViewDB()
        {
            {
                bool useCache = false;

                FSLogger.InfoC("CCDB Path : %s1", CCDB.PATH);

                if (IsCacheEnable())
                {
                    useCache = true;
                }

                // The SQLiteBusinessDB is built inside ExecuteDBWithRetry with 5 attempts. A
                // SQLiteException during construction or cache loading is therefore retried, and a
                // missing table met while loading is created by RetryDBException before the next
                // attempt. The boolean result is not checked, so the constructor returns normally
                // even when every attempt failed.
                ExecuteDBWithRetry(() =>
                {
                    businessData = new SQLiteBusinessDB(useCache);

                    if (useCache)
                    {
                        // The handler is opened only for the cache load.
                        // UpdateTransactionStatus(OK) is reached only when LoadAllCache returns
                        // without throwing, so an exception leaves the status unset when the using
                        // block disposes the handler. The same pattern recurs wherever this class
                        // opens its own handler.
                        using (ControlDBHandler controlDBHandler = new ControlDBHandler())
                        {
                            businessData.LoadAllCache(controlDBHandler);
                            controlDBHandler.UpdateTransactionStatus(ControlDBHandler.Result.OK);
                        }
                    }
                }, 5);
            }
        }

        /// <summary>
        /// Runs once a BusinessDBException has escaped the retry loop. The exception's own
        /// HandleDBException decides, through its out parameter, whether the DB must be disabled. A
        /// true answer sets dbDisable for the rest of this object's life.
        /// </summary>
        void HandleDBException(in BusinessDBException dbex)
        {
            FSLogger.ErrorC("[Exception] %s1(%s2)", FSLogger.GetEnumName(dbex.Result), dbex.Message);
            dbex.HandleDBException(out bool isDBDisabled);
            if (isDBDisabled)
            {
                dbDisable = true;
                FSLogger.ErrorC("[Exception] DB Disable Flag(%s1) is Set. All DB Operations will be disabled",
                                dbDisable ? "T" : "F");
            }
        }

        /// <summary>
        /// Called from the SQLiteException catch of ExecuteDBWithRetry, with the zero-based attempt
        /// index i. BusinessDBException.RetryDBException sees the failure first. If that returns,
        /// an invalid-table error leads to creating the table named in the error message, so the
        /// next attempt can find it. Any exception thrown from here leaves that catch block and
        /// ends the retries through ExecuteDBWithRetry's outer handlers.
        /// </summary>
        void RetryDBException(in SQLiteException dbex, in int i, in int retryCount)
        {
            BusinessDBException.RetryDBException(in dbex, in i, in retryCount);
            if (BusinessDBException.IsInvalidTableException(dbex.Result, dbex.Message))
            {
                FSLogger.ErrorC("[Exception] Start try to create table(%d1 / %d2): %s1", i, retryCount, dbex.Message);
                businessData.CreateTables(BusinessDBException.GetTableName(dbex.Message));

                // In cache mode the cache is emptied and fully reloaded after the table is
                // created, so it matches the repaired schema. Another invalid-table error during
                // that reload is ignored, so control returns to the loop and RetrySleep. Any other
                // SQLiteException is rethrown and stops the retries.
                if (IsCacheEnable())
                {
                    try
                    {
                        businessData.ClearAllCache();

                        using (ControlDBHandler controlDBHandler = new ControlDBHandler())
                        {
                            businessData.LoadAllCache(controlDBHandler);
                            controlDBHandler.UpdateTransactionStatus(ControlDBHandler.Result.OK);
                        }
                    }
                    catch (SQLiteException cex)
                    {
                        if (BusinessDBException.IsInvalidTableException(cex.Result, cex.Message))
                        {
                            FSLogger.InfoC("No table exception , just ignore");
                        }
                        else
                        {
                            throw cex;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reports the flag set by HandleDBException. Within this class it only ever changes from
        /// false to true.
        /// </summary>
        public bool IsDBDisable()
        {
            return dbDisable;
        }

        /// <summary>
        /// Appends UID to an underscore-separated list held by the caller. A null or empty list
        /// takes the bare number; otherwise "_" and the number are added. Starting from null and
        /// adding 12 and then 7 gives "12", then "12_7". Order and duplicates are kept exactly as
        /// given.
        /// </summary>
        public void MakeChildList(int UID, ref string childList)
        {
            if (childList == null || childList.Length == 0)
            {
                childList += UID;
            }
            else
            {
                childList += "_" + UID;
            }
        }

        /// <summary>
        /// Builds the same underscore-joined form from a whole list; this class uses it for the
        /// deletion log. For example, [4, 9, 12] gives "4_9_12". A null or empty list yields null,
        /// never an empty string.
        /// </summary>
        public string? GetEntityUIDList(List<int> entityUIDList)
        {
            if (entityUIDList == null || entityUIDList.Count == 0)
            {
                return null;
            }

            string? childList = null;
            foreach (int UID in entityUIDList)
            {
                MakeChildList(UID, ref childList);
            }

            return childList;
        }

        /// <summary>
        /// Depth-first walk that appends every stored descendant of entityUID to entityUIDList.
        /// Each child is followed by its own subtree, and children come in the order
        /// GetSiblingEntityListOfParent returns them. entityUID itself is not added. The walk
        /// descends into a child only when that child's childEntityList text is non-empty, so a
        /// child with empty text is treated as a leaf. For example, with children 2 and 3 of entity
        /// 1 and child 4 under 2, the walk appends 2, 4, 3.
        /// </summary>
        void GetDBChildEntityUIDList(ControlDBHandler handler, ref List<int> entityUIDList, int entityUID)
        {
            try
            {
                List<TableEntity>? childEntityList = businessData.GetSiblingEntityListOfParent(handler, entityUID);
                // Having no children is the normal end of the recursion, not an error.
                if (childEntityList == null || childEntityList.Count == 0)
                {
                    FSLogger.InfoC("No DB Child Entities of EntityUID(%d1): List Count(%d2)",
                                    entityUID, entityUIDList?.Count ?? -1);
                    return;
                }

                foreach (TableEntity entity in childEntityList)
                {
                    entityUIDList.Add(entity.UID);
                    if (string.IsNullOrEmpty(entity.childEntityList) == false)
                    {
                        GetDBChildEntityUIDList(handler, ref entityUIDList, entity.UID);
                    }
                }

                FSLogger.DebugC("Child Entity List of EntityUID(%d1): List Count(%d2)",
                                entityUID, entityUIDList?.Count ?? -1);
            }
            catch (SQLiteException)
            {
                // SQLite errors travel back up through every level of recursion to the caller's
                // retry logic. Any other exception is logged and swallowed at this level. The list
                // keeps whatever UIDs were already appended, and the parent level carries on with
                // its next child.
                FSLogger.ErrorC("[SQLite Exception] Failed to get Child Entity UID List of EntityUID(%d1): List Count(%d2)",
                                entityUID, entityUIDList?.Count ?? -1);
                throw;
            }
            catch (Exception ex)
            {
                FSLogger.ErrorC("[SQLite] Failed to get Child Entity UID List of EntityUID(%d1): List Count(%d2)",
                                entityUID, entityUIDList?.Count ?? -1);
                FSLogger.Exception(ex);
            }
        }

        /// <summary>
        /// Used by CreateDBEntity. A null entity, a null element array and a zero-length one all
        /// count as having no elements, so no element rows are written.
        /// </summary>
        bool HasElements(Entity entity)
        {
            if (entity == null || entity.Elements == null || entity.Elements.Length == 0)
                return false;
            return true;
        }
        /// <summary>
        /// A null Menu list counts the same as an empty one, so CreateDBElement skips menu item
        /// creation in both cases.
        /// </summary>
        bool HasMenuItems(Element element)
        {
            if (element == null || element.Menu == null || element.Menu.Count == 0)
                return false;
            return true;
        }

        /// <summary>
        /// Reads one entity under its own handler inside ExecuteDBWithRetry, so callers need no
        /// handler. Null comes back when no row has this UID, when every attempt failed, or when
        /// the error ended as a BusinessDBException.
        /// </summary>
        public string? GetEntityComponentID(int entityUID, int retryCount = 5)
        {
            TableEntity? dbEntityValue = null;
            ExecuteDBWithRetry(() =>
            {
                using (ControlDBHandler handler = new ControlDBHandler())
                {
                    dbEntityValue = businessData.GetEntity(handler, entityUID);
                    handler.UpdateTransactionStatus(ControlDBHandler.Result.OK);
                }
            }, retryCount);
            return dbEntityValue?.componentID;
        }

        /// <summary>
        /// Thin pass-through that uses the caller's handler. It adds no retry, logging or exception
        /// handling.
        /// </summary>
        public TableEntity? GetEntity(ControlDBHandler handler, int UID)
        {
            return businessData.GetEntity(handler, UID);
        }

        /// <summary>
        /// Assembles one entity into an EntityData: its elements in the order
        /// GetSortedChildElementList gives, and each element's menu items. Stored counts are
        /// checked against the rows actually found. On disagreement the in-memory row is zeroed and
        /// its children are left out, but nothing is written back to the DB here. SQLite errors
        /// propagate; anything else yields null.
        /// </summary>
        public EntityData? LoadEntityData(ControlDBHandler handler, int UID)
        {
            try
            {
                FSLogger.InfoC("[START] EntityUID(%d1)", UID);

                TableEntity? entity = businessData.GetEntity(handler, UID);
                // A missing row becomes an exception here rather than empty data, and leaves
                // through one of the catch clauses below.
                if (entity == null)
                {
                    throw BusinessDBException.New(SQLite3.Result.NotFound, "Failed to get entity data from DB");
                }

                // Get ElementData
                EntityData dbEntityData = new EntityData()
                {
                    entityData = entity,
                    elementDataList = null,
                };

                // With elementCount 0, no element query runs and elementDataList stays null.
                if (entity.elementCount > 0)
                {
                    List<TableElement>? elementList = businessData.GetSortedChildElementList(handler, entity);
                    // When no element rows exist at all, the entity is returned without elements.
                    // Its element count, index and list are cleared in memory so the returned
                    // object agrees with itself.
                    if (elementList == null || elementList.Count == 0)
                    {
                        FSLogger.ErrorC("[Exception] No Element Data in Current DB of EntityUID(%d1)",
                                         entity.UID);
                        FSLogger.Exception(new Exception("LoadEntityData: No Element Data in Current DB"));
                        entity.elementCount = 0;
                        entity.elementIndex = 0;
                        entity.childElementList = null;
                    }
                    else if (entity.elementCount != elementList.Count)
                    {
                        // For example, elementCount 3 with 2 rows found takes this branch. Count,
                        // index and list are cleared on the returned TableEntity, elementDataList
                        // stays null, and the stored row keeps its values.
                        FSLogger.ErrorC("[Exception] Mismatch ElementCount: %d1 != %d2", entity.elementCount,
                                        elementList.Count);
                        FSLogger.Exception(new Exception("LoadEntityData: Mismatch ElementCount"));
                        entity.elementCount = 0;
                        entity.elementIndex = 0;
                        entity.childElementList = null;
                    }
                    else
                    {
                        dbEntityData.elementDataList = new List<ElementData>();
                        foreach (TableElement element in elementList)
                        {
                            ElementData dbElementData = new ElementData()
                            {
                                elementData = element,
                                menuItemDataList = null
                            };

                            // Menu items are fetched only when the element claims some. A null
                            // result zeroes that element's count and list in memory, and the
                            // element is still added with menuItemDataList null. An empty non-null
                            // list is accepted without a count check.
                            if (element.menuItemCount > 0)
                            {
                                dbElementData.menuItemDataList = businessData.GetSortedChildMenuItemList(handler, entity, element.UID);
                                if (dbElementData.menuItemDataList == null)
                                {
                                    FSLogger.ErrorC("[Exception] Failed to load menuItem datas: EntityUID(%d1), ElementUID(%d2), MenuItemCount(%d3)",
                                                     entity.UID, element.UID, element.menuItemCount);
                                    FSLogger.Exception(new Exception("LoadEntityData: Failed to load menuItem datas"));
                                    element.menuItemCount = 0;
                                    element.childMenuItemList = null;
                                }
                                else
                                {
                                    FSLogger.DebugC("MenuItemData of EntityUID(%d1), ElementUID(%d2) is added: MenuItem List Count(%d3)",
                                                     entity.UID, element.UID, dbElementData.menuItemDataList?.Count ?? -1);
                                }
                            }

                            dbEntityData.elementDataList.Add(dbElementData);
                            FSLogger.DebugC("ElementUID(%d1) of EntityUID(%d2) is added: ElementCount(%d3)",
                                            element.UID, entity.UID, dbEntityData.elementDataList.Count);
                        }
                    }
                }

                FSLogger.InfoC("[END] ParentUID(%d1), EntityUID(%d2), ElementCount(%d3)",
                                dbEntityData.entityData.parentUID, dbEntityData.entityData.UID,
                                dbEntityData.elementDataList?.Count ?? -1);

                return dbEntityData;
            }
            catch (SQLiteException)
            {
                FSLogger.ErrorC("[SQLite Exception] EntityUID(%d1)", UID);
                throw;
            }
            catch (Exception ex)
            {
                FSLogger.ErrorC("[Exception] EntityUID(%d1)", UID);
                FSLogger.Exception(ex);
                return null;
            }
        }

        /// <summary>
        /// Repeats LoadEntityData's assembly for each UID in order, using the caller's one handler
        /// for every read. Missing rows make the result all-or-nothing: the first UID with no
        /// stored entity returns null and discards the entities already built. Null or empty input
        /// also yields null.
        /// </summary>
        public List<EntityData>? LoadEntityDataList(ControlDBHandler handler, List<int> uids)
        {
            try
            {
                if (uids == null || uids.Count == 0)
                {
                    FSLogger.InfoC("uids is null or empty!");
                    return null;
                }

                FSLogger.InfoC("[START] uid list(%s1)", string.Join(",", uids));
                List<EntityData> entities = new List<EntityData>();

                foreach (int uid in uids)
                {
                    TableEntity? dbEntity = businessData.GetEntity(handler, uid);

                    EntityData entityData = new EntityData()
                    {
                        entityData = dbEntity,
                        elementDataList = null,
                    };

                    if (dbEntity == null)
                    {
                        FSLogger.InfoC("dbEntity is null");
                        return null;
                    }

                    // Get ElementData
                    if (dbEntity.elementCount > 0)
                    {
                        // The consistency checks mirror LoadEntityData. When there are no element
                        // rows or the count mismatches, the entity's element fields are zeroed in
                        // memory only. The entity is still added to the result, without element
                        // data.
                        List<TableElement>? elementList = businessData.GetSortedChildElementList(handler, dbEntity);
                        if (elementList == null || elementList.Count == 0)
                        {
                            FSLogger.ErrorC("[Exception] No Element Data in DB of EntityUID(%d1)", dbEntity.UID);
                            FSLogger.Exception(new Exception("LoadEntityDataList: No Element Data in current DB"));
                            dbEntity.elementCount = 0;
                            dbEntity.elementIndex = 0;
                            dbEntity.childElementList = null;
                        }
                        else if (dbEntity.elementCount != elementList.Count)
                        {
                            FSLogger.ErrorC("[Exception] Mismatch ElementCount: %d1 != %d2", dbEntity.elementCount,
                                            elementList.Count);
                            FSLogger.Exception(new Exception("LoadEntityDataList: Mismatch element count"));
                            dbEntity.elementCount = 0;
                            dbEntity.elementIndex = 0;
                            dbEntity.childElementList = null;
                        }
                        else
                        {
                            entityData.elementDataList = new List<ElementData>();
                            foreach (TableElement element in elementList)
                            {
                                ElementData dbElementData = new ElementData()
                                {
                                    elementData = element,
                                    menuItemDataList = null
                                };

                                // As in LoadEntityData, a null menu item result zeroes the
                                // element's count and list in memory. The element still goes into
                                // the list.
                                if (element.menuItemCount > 0)
                                {
                                    dbElementData.menuItemDataList = businessData.GetSortedChildMenuItemList(handler, dbEntity, element.UID);
                                    if (dbElementData.menuItemDataList == null)
                                    {
                                        FSLogger.ErrorC("[Exception] Failed to load menuItem datas: ParentUID(%d1), EntityUID(%d2), ElementUID(%d3), MenuItemCount(%d4)",
                                                         dbEntity.parentUID, dbEntity.UID, element.UID, element.menuItemCount);
                                        FSLogger.Exception(new Exception("LoadEntityDataList: Failed to load menuItem datas"));
                                        element.menuItemCount = 0;
                                        element.childMenuItemList = null;
                                    }
                                    else
                                    {
                                        FSLogger.DebugC("MenuItemData of ParentUID(%d1), EntityUID(%d2), ElementUID(%d3) is added: MenuItem List Count(%d4)",
                                                         dbEntity.parentUID, dbEntity.UID, element.UID, dbElementData.menuItemDataList.Count);
                                    }
                                }

                                entityData.elementDataList.Add(dbElementData);
                                FSLogger.DebugC("ElementUID(%d1) of ParentUID(%d2), EntityUID(%d3) is added: ElementCount(%d4)",
                                                element.UID, dbEntity.parentUID, dbEntity.UID, entityData.elementDataList.Count);
                            }
                        }
                    }

                    entities.Add(entityData);
                    FSLogger.DebugC("EntityUID(%d1) of ParentUID(%d2) is added: EntityData List Count(%d3)",
                                    entityData.entityData.UID, entityData.entityData.parentUID, entities.Count);
                }

                FSLogger.InfoC("[END]EntityDataCount(%d1)", entities.Count);
                return entities;
            }
            catch (SQLiteException)
            {
                // uids is non-null whenever this runs, since null input returns before any DB
                // call. The join only lists the requested UIDs in the log.
                FSLogger.ErrorC("[SQLite Exception] failed to load entities uids(%s1)", string.Join(",", uids));
                throw;
            }
            catch (Exception ex)
            {
                FSLogger.ErrorC("[Exception] failed to load entities uids(%s1)", string.Join(",", uids));
                FSLogger.Exception(ex);
                return null;
            }
        }

        /// <summary>
        /// Writes the top-level entity. The ImplEntity must have no Parent and must still carry UID
        /// -1; a null argument also fails the first check. Stored rows are looked up by entity ID
        /// alone, with no parent filter. Returns true when a row was created or when UpdateDBEntity
        /// reports a change, and false when the stored tree already matched.
        /// </summary>
        public bool UpdateRootViewDB(ControlDBHandler handler, ImplEntity rootImplEntity)
        {
            if (rootImplEntity == null || rootImplEntity.Parent != null)
            {
                throw new Exception("Invalid ChildEntity - Parent Entity is not null");
            }

            if (rootImplEntity.UID != -1)
            {
                throw new Exception("Root ImplEntity UID is invalid");
            }

            FSLogger.InfoC("[START] Root Entity(%d1:%s1-%d2)",
                rootImplEntity.UID, rootImplEntity.entity.ID, rootImplEntity.Children?.Count ?? -1);

            bool isEntityCreated = false;
            List<TableEntity>? dbRootEntityList = businessData.GetEntityList(handler, rootImplEntity.entity.ID);
            if (dbRootEntityList == null)
            {
                dbRootEntityList = new List<TableEntity>();
            }
            else if (dbRootEntityList.Count > 1)
            {
                // When several stored rows share the root's ID, the first one returned is kept.
                // Every later one is deleted together with all its descendants. For example, rows
                // with UIDs 10, 14 and 21 give deleteEntityUIDList [14, 21] and leave only 10.
                // Which row counts as first depends on the order GetEntityList returns.
                int index = 0;
                List<int> deleteEntityUIDList = new List<int>();

                foreach (TableEntity del_entity in dbRootEntityList)
                {
                    if (index > 0)
                    {
                        FSLogger.ErrorC("[Index:%d1-Count:%d2] Delete Invalid Root Entities: Entity(%d3:%s1)", index,
                                        dbRootEntityList.Count,
                                        del_entity.UID, del_entity.componentID);
                        deleteEntityUIDList.Add(del_entity.UID);
                    }
                    index++;
                }
                DeleteDBEntities(handler, deleteEntityUIDList);
                FSLogger.ErrorC("[Index:%d1-Count:%d2] Invalid Root Entities are removed: Range(1 ~ %d3)",
                                index, dbRootEntityList.Count, dbRootEntityList.Count - 1);

                // Trims the local list to the kept row, so the branch below sees exactly one.
                dbRootEntityList.RemoveRange(1, dbRootEntityList.Count - 1);
            }

            if (dbRootEntityList.Count == 0)
            {
                // CreateDBEntity assigns the new UID to rootImplEntity. It gets no parent, so 0 is
                // stored as the root's parent UID.
                isEntityCreated = CreateDBEntity(handler, rootImplEntity);
                FSLogger.DebugC("[UpdateFlag(%s1)] New Root Entity is created: Root Entity(%d1:%s2)",
                                (isEntityCreated ? "T" : "F"), rootImplEntity.UID, rootImplEntity.entity.ID);
            }
            else
            {
                var dbEntity = dbRootEntityList[0];
                // The ImplEntity adopts the stored UID before UpdateDBEntity, which rejects any
                // mismatch between the two UIDs.
                rootImplEntity.UID = dbEntity.UID;
                isEntityCreated = UpdateDBEntity(handler, rootImplEntity, dbEntity);
            }

            // CreateDBEntity & UpdateDBEntity were finished and DB UID must be created
            if (rootImplEntity.UID == -1)
            {
                // Reached when CreateDBEntity hit a non-SQLite exception before assigning the UID.
                // The throw turns that false result into an exception for the caller.
                throw new Exception("DB UID is not created of Root Entity");
            }

            if (!isEntityCreated)
            {
                FSLogger.InfoC("[END][Update:%s1] ViewDB NOT Updated: Root Entity(%d1:%s2)",
                                (isEntityCreated ? "T" : "F"), rootImplEntity.UID, rootImplEntity.entity.ID);
            }
            else
            {
                FSLogger.InfoC("[END][Update:%s1] ViewDB Updated: Root Entity(%d1:%s2)",
                                (isEntityCreated ? "T" : "F"), rootImplEntity.UID, rootImplEntity.entity.ID);
            }
            return isEntityCreated;
        }

        /// <summary>
        /// Inserts one entity row, then its element and menu item rows. A missing Parent is filled
        /// from parentImplEntity. A parent that still has UID -1 is rejected, because the child row
        /// needs a stored parent UID. The new UID is copied to the ImplEntity and its Status set to
        /// Done. Element failures are only logged, so the result is true whenever the entity row
        /// itself was created.
        /// </summary>
        public bool CreateDBEntity(ControlDBHandler handler, ImplEntity implEntity, ImplEntity parentImplEntity = null)
        {
            try
            {
                if (implEntity.Parent == null)
                {
                    implEntity.Parent = parentImplEntity;
                }

                // For a root, Parent is null, so the null-conditional comparison is false and
                // roots pass this check.
                if (implEntity.Parent?.UID == -1)
                {
                    throw new Exception("Invalid Parent ImplEntity");
                }

                FSLogger.InfoC("[START] Parent(%d1:%s1-%d2), Entity(%s2)",
                               implEntity.Parent?.UID ?? 0, implEntity.Parent?.entity?.ID,
                               implEntity.Parent?.Children?.Count ?? -1,
                               implEntity.entity?.ID);

                var dbEntity = businessData.CreateEntityData(handler, implEntity.Parent?.UID ?? 0, implEntity.entity);
                implEntity.UID = dbEntity.UID;
                implEntity.Status = EntityStatus.Done;

                // The cache entry is added as soon as the entity row exists, before any elements
                // are written. It is therefore present even if element creation fails afterwards.
                Singleton<EntityCache>.GetInstance().AddEntity(implEntity.UID, implEntity.entity);
                if (HasElements(implEntity.entity))
                {
                    // The true flag makes CreateDBElementList also store the element count and UID
                    // list on the new entity row.
                    if (CreateDBElementList(handler, dbEntity, implEntity, true) == false)
                    {
                        FSLogger.ErrorC("[Exception] Elements are not created: Parent(%d1:%s1-%d2), Entity(%d3:%s2), Element Count(%d4)",
                                        implEntity.Parent?.UID ?? 0, implEntity.Parent?.entity?.ID,
                                        implEntity.Parent?.Children?.Count ?? -1,
                                        dbEntity.UID, dbEntity.componentID, implEntity?.entity?.Elements?.Length);
                    }
                }
                else
                {
                    FSLogger.InfoC("No Elements: EntityUID(%d1), Parent(%d2:%s1-%d3)",
                                    dbEntity.UID, implEntity.Parent?.UID ?? 0,
                                    implEntity.Parent?.entity?.ID,
                                    implEntity.Parent?.Children?.Count ?? -1);
                }

                FSLogger.InfoC("[END] DB Entity(%d1:%s1) is created: Parent(%d2:%s2-%d3)",
                               dbEntity.UID, dbEntity.componentID, implEntity.Parent?.UID ?? 0,
                               implEntity.Parent?.entity?.ID,
                               implEntity.Parent?.Children?.Count ?? -1);

                return true;
            }
            catch (SQLiteException)
            {
                FSLogger.ErrorC("[SQLite Exception] Parent(%d1:%s1-%d2), ChildEntity(%d3:%s2)",
                                implEntity?.Parent?.UID ?? -1, implEntity?.Parent?.entity?.ID,
                                implEntity?.Parent?.Children?.Count ?? -1, implEntity?.UID ?? -1,
                                implEntity?.entity?.ID);
                throw;
            }
            catch (Exception ex)
            {
                FSLogger.ErrorC("[Exception] Parent(%d1:%s1-%d2), ChildEntity(%d3:%s2)",
                                implEntity?.Parent?.UID ?? -1, implEntity?.Parent?.entity?.ID,
                                implEntity?.Parent?.Children?.Count ?? -1, implEntity?.UID ?? -1,
                                implEntity?.entity?.ID);
                FSLogger.Exception(ex);
                return false;
            }
        }

        /// <summary>
        /// Create-or-update step for one node of the tree. With no parentImplEntity the node is
        /// treated as the root. An unsaved root (UID -1) goes through UpdateRootViewDB and reports
        /// (true, false); an already stored root is left alone and reports (false, false).
        /// Otherwise the pair says whether a new row was inserted or an existing one was changed.
        /// Both are false after a non-SQLite exception.
        /// </summary>
        public (bool isEntityCreated, bool isEntityUpdated) CreateOrUpdateEntity(ControlDBHandler handler, ImplEntity implEntity,
                                                                                 ImplEntity parentImplEntity = null)
        {
            bool isEntityCreated = false;
            bool isEntityUpdated = false;

            try
            {
                if (parentImplEntity == null)
                {
                    // parentImplEntity is only null when we load root entity
                    if (implEntity.UID == -1)
                    {
                        UpdateRootViewDB(handler, implEntity);
                        return (true, false);
                    }
                    return (false, false);
                }

                List<TableEntity>? dbEntityForUpdateList = businessData.GetEntityList(handler, implEntity.entity.ID);
                if (dbEntityForUpdateList == null)
                {
                    dbEntityForUpdateList = new List<TableEntity>();
                }

                // Only rows under this parent count as the same entity, so one ID can have
                // separate rows under different parents. For example, rows with parentUID 3, 8 and
                // 3, checked for a parent with UID 3, leave the two rows with parentUID 3.
                dbEntityForUpdateList.RemoveAll(x => x.parentUID != parentImplEntity.UID);
                if (dbEntityForUpdateList.Count == 0)
                {
                    CreateDBEntity(handler, implEntity, parentImplEntity);
                    isEntityCreated = true;
                    isEntityUpdated = false;
                }
                else
                {
                    // Duplicates under the same parent are handled as for the root: the first row
                    // is kept and the rest are deleted with their descendants. With a single row
                    // the delete list is empty. DeleteDBEntities then returns at once, and
                    // RemoveRange(1, 0) removes nothing.
                    int index = 0;
                    List<int> deleteEntityUIDList = new List<int>();

                    foreach (TableEntity del_entity in dbEntityForUpdateList)
                    {
                        if (index > 0)
                        {
                            FSLogger.ErrorC("[Index:%d1-Count:%d2] Delete Invalid Entities: Entity(%d3:%s1)", index,
                                            dbEntityForUpdateList.Count,
                                            del_entity.UID, del_entity.componentID);
                            deleteEntityUIDList.Add(del_entity.UID);
                        }
                        index++;
                    }
                    DeleteDBEntities(handler, deleteEntityUIDList);
                    FSLogger.ErrorC("[Index:%d1-Count:%d2] Invalid Root Entities are removed: Range(1 ~ %d3)",
                                    index, dbEntityForUpdateList.Count, dbEntityForUpdateList.Count - 1);

                    dbEntityForUpdateList.RemoveRange(1, dbEntityForUpdateList.Count - 1);

                    var dbEntityForUpdate = dbEntityForUpdateList[0];
                    // The stored UID is adopted before UpdateDBEntity, which requires the
                    // ImplEntity and the row to carry the same UID.
                    implEntity.UID = dbEntityForUpdate.UID;

                    isEntityCreated = false;
                    isEntityUpdated = UpdateDBEntity(handler, implEntity, dbEntityForUpdate);
                }
            }
            catch (SQLiteException)
            {
                FSLogger.ErrorC("[SQLite Exception] Parent(%d1:%s1-%d2), ChildEntity(%d3:%s2)",
                                implEntity?.Parent?.UID ?? -1, implEntity?.Parent?.entity?.ID,
                                implEntity?.Parent?.Children?.Count ?? -1, implEntity?.UID ?? -1,
                                implEntity?.entity?.ID);
                throw;
            }
            catch (Exception ex)
            {
                FSLogger.ErrorC("[Exception] Parent(%d1:%s1-%d2), ChildEntity(%d3:%s2)",
                                implEntity?.Parent?.UID ?? -1, implEntity?.Parent?.entity?.ID,
                                implEntity?.Parent?.Children?.Count ?? -1, implEntity?.UID ?? -1,
                                implEntity?.entity?.ID);
                FSLogger.Exception(ex);

                isEntityCreated = false;
                isEntityUpdated = false;
            }

            return (isEntityCreated, isEntityUpdated);
        }

        /// <summary>
        /// Inserts a row for each element of the entity in array order, and can also store the
        /// resulting count and UID list on the entity row. An element whose creation returned -1 is
        /// skipped and not counted. A returned UID of 0 is counted but left out of the list. For
        /// example, three elements returning 31, -1 and 32 give updateCount 2 and list "31_32". The
        /// result is true when any element row or the entity's child list was written.
        /// </summary>
        bool CreateDBElementList(ControlDBHandler handler, TableEntity dbEntity, ImplEntity implEntity,
                                 bool updateElementList)
        {
            bool isUpdated = false;

            try
            {
                if (implEntity.UID == -1)
                {
                    FSLogger.ErrorC("[Exception] UID of Entity(UID[-1], ID[%s1]) is not created", implEntity.entity.ID);
                    throw new Exception("UID of Entity is not created");
                }

                FSLogger.InfoC("[START] ParentUID(%d1), Entity(UID[%d2], ID[%s1]), Element Count(%d3)",
                               dbEntity.parentUID, dbEntity.UID, dbEntity.componentID, implEntity?.entity?.Elements?.Length);

                isUpdated = false;
                int UpdateElementCount = implEntity.entity.Elements?.Length ?? 0;
                // An entity with no elements only needs cleanup. If the DB row still records
                // elements, count 0 and a null list are written and true is returned; otherwise
                // the result is false.
                if (UpdateElementCount == 0)
                {
                    FSLogger.InfoC("No child elements: Entity(UID[%d1], ID[%s1])",
                                   implEntity.UID, implEntity.entity.ID);

                    if (dbEntity.elementCount != 0 || dbEntity.childElementList?.Length > 0)
                    {
                        FSLogger.ErrorC("[Exception] Element Info is not matched: %d1 <=> %d2, %d3",
                                        UpdateElementCount, dbEntity.elementCount, dbEntity.childElementList?.Length ?? -1);
                        FSLogger.Exception(new Exception("CreateDBElementList: Element Info is not matched"));

                        isUpdated = UpdateElementChildList(handler, dbEntity, 0, null);
                    }

                    return isUpdated;
                }

                int updateCount = 0;
                string newChildElementList = null;

                foreach (Element element in implEntity.entity.Elements)
                {
                    int nUpdateOperationRela = CreateDBElement(handler, implEntity, dbEntity, element);
                    if (nUpdateOperationRela == -1)
                    {
                        FSLogger.ErrorC("[Exception] Failed to create DB Element(%d1 / %d2)", updateCount,
                                        implEntity.entity.Elements.Length);
                        continue;
                    }

                    if (nUpdateOperationRela != 0)
                    {
                        MakeChildList(nUpdateOperationRela, ref newChildElementList);
                    }

                    updateCount++;
                    if (!isUpdated)
                    {
                        isUpdated = true;
                    }

                    FSLogger.DebugC("DB Element is created: EntityUID(%d1), Element(Order[%d2], UID[%d3], List[%s1])",
                                    dbEntity.UID, updateCount, nUpdateOperationRela, newChildElementList);
                }

                // Passing false leaves the entity row's count and list untouched, so only element
                // rows are inserted.
                if (updateElementList)
                {
                    if (UpdateElementChildList(handler, dbEntity, updateCount, newChildElementList))
                    {
                        isUpdated = true;
                        FSLogger.InfoC("Child Element List is updated: EntityUID(%d1), Element(Count[%d2], List[%s1])",
                                       dbEntity.UID, updateCount, newChildElementList);
                    }
                }

                FSLogger.InfoC("[END][Update:%s1] ParentUID(%d1), Entity(UID[%d2], ID[%s2]), Element(Count[%d3], List[%s3])",
                               isUpdated ? "T" : "F", dbEntity.parentUID, dbEntity.UID, dbEntity.componentID,
                               updateCount, newChildElementList);

                return isUpdated;
            }
            catch (SQLiteException)
            {
                FSLogger.ErrorC("[SQLite Exception] ParentUID(%d1), Entity(UID[%d2], ID[%s1]), Element Count(%d3)",
                                dbEntity.parentUID, dbEntity.UID, dbEntity.componentID, implEntity?.entity?.Elements?.Length);
                throw;
            }
            catch (Exception ex)
            {
                FSLogger.ErrorC("[Exception] ParentUID(%d1), Entity(UID[%d2], ID[%s1]), Element Count(%d3)",
                                dbEntity.parentUID, dbEntity.UID, dbEntity.componentID, implEntity?.entity?.Elements?.Length);
                FSLogger.Exception(ex);
                return false;
            }
        }

        /// <summary>
        /// Inserts one element row under dbEntity. When the element has menu items, their rows are
        /// inserted too, and their count and list are stored on the element. Returns the new
        /// element UID, or -1 after a non-SQLite exception. A menu item failure is only logged and
        /// does not change the result.
        /// </summary>
        int CreateDBElement(ControlDBHandler handler, ImplEntity implEntity, TableEntity dbEntity,
                            Element element)
        {
            TableElement dbElement;

            try
            {
                if (implEntity.UID == -1)
                {
                    throw new Exception("UID of Entity(UID[-1]) is not created");
                }

                FSLogger.InfoC("[START] Entity(UID[%d1], ID[%s1]), Element(ID[%s1], MenuItem Count[%d2])",
                               implEntity.UID, implEntity.entity.ID, element.ElementID, element.Menu?.Count ?? 0);

                // CreateElementData returns the stored element row. The UID it carries is what
                // CreateDBMenuItems checks and uses as the owner of the menu items.
                dbElement = businessData.CreateElementData(handler, dbEntity, element);

                if (HasMenuItems(element))
                {
                    if (CreateDBMenuItems(handler, dbEntity, dbElement, element, true) == false)
                    {
                        FSLogger.ErrorC("[Exception] DB MenuItems of EntityUID(%d1), Element(UID[%d2], ID[%s1], MenuItem Count[%d3]) are not created:",
                                        dbElement.entityUID, dbElement.UID, dbElement.elementID, element.Menu.Count);
                    }
                }
                else
                {
                    FSLogger.InfoC("No MenuItems: EntityUID(%d1), Element(UID[%d2], ID[%s1])",
                                   implEntity.UID, dbElement.UID, dbElement.elementID);
                }

                FSLogger.InfoC("[END] EntityUID(%d1), Element(UID[%d2], ID[%s1]), MenuItem(Count[%d3], List[%s2])",
                               dbElement.entityUID, dbElement.UID, dbElement.elementID,
                               dbElement.menuItemCount, dbElement.childMenuItemList);

                return dbElement.UID;
            }
            catch (SQLiteException)
            {
                FSLogger.ErrorC("[SQLite Exception] Entity(UID[%d1], ID[%s1]), Element(ID[%s1], MenuItem Count[%d2])",
                                implEntity?.UID ?? -1, implEntity?.entity?.ID, element?.ElementID, element?.Menu?.Count ?? 0);
                throw;
            }
            catch (Exception ex)
            {
                FSLogger.ErrorC("[Exception] Entity(UID[%d1], ID[%s1]), Element(ID[%s1], MenuItem Count[%d2])",
                                implEntity?.UID ?? -1, implEntity?.entity?.ID, element?.ElementID, element?.Menu?.Count ?? 0);
                FSLogger.Exception(ex);
                return -1;
            }
        }

        /// <summary>
        /// Menu item counterpart of CreateDBElementList. Both owner UIDs on dbElement must already
        /// be set. Items are inserted in list order, and a -1 result is skipped. Every other UID,
        /// including 0, is appended to the list. The list starts as an empty string, so when every
        /// item fails the values handed to UpdateMenuItemChildList are count 0 and "" rather than
        /// null.
        /// </summary>
        bool CreateDBMenuItems(ControlDBHandler handler, TableEntity dbEntity, TableElement dbElement,
                               Element element, bool updateMenuItemList)
        {
            try
            {
                if (dbElement.entityUID == -1 || dbElement.UID == -1)
                {
                    throw new Exception("Failed to CreateDBMenuItems: Invalid UID");
                }

                FSLogger.InfoC("[START] EntityUID(%d1), Element(UID[%d2], ID[%s1], Count[%d3])",
                               dbElement.entityUID, dbElement.UID, dbElement.elementID, element.Menu?.Count ?? 0);

                bool isMenuItemsCreated = false;
                int updateCount = element.Menu?.Count ?? 0;
                // With no menu items in the model, nothing is inserted. A stale count or list on
                // the element row is reset to 0 and null, and the return says whether that reset
                // was written.
                if (updateCount == 0)
                {
                    if (dbElement.menuItemCount != 0 || dbElement.childMenuItemList?.Length > 0)
                    {
                        FSLogger.ErrorC("[Exception] Invalid MenuItem Info: MenuItem(Count[%d1], LIst[%s1]), EntityUID(%d2), Element(UID[%d3], ID[%s2])",
                                        dbElement.menuItemCount, dbElement.childMenuItemList, dbElement.entityUID, dbElement.UID, dbElement.elementID);
                        FSLogger.Exception(new Exception("CreateDBMenuItems: Invalid MenuItem Info"));
                        isMenuItemsCreated = UpdateMenuItemChildList(handler, dbEntity, dbElement, 0, null);
                    }
                    return isMenuItemsCreated;
                }

                string newChildMenuItemList = string.Empty;
                updateCount = 0;

                foreach (MenuItem item in element.Menu)
                {
                    int nUpdateOperationRela = CreateDBMenuItem(handler, item, dbElement);
                    if (nUpdateOperationRela == -1)
                    {
                        FSLogger.ErrorC("[Exception] Failed to create DB MenuItem(%d1 / %d2)", updateCount,
                                        element.Menu.Count);
                        continue;
                    }

                    MakeChildList(nUpdateOperationRela, ref newChildMenuItemList);
                    updateCount++;
                    if (!isMenuItemsCreated)
                    {
                        isMenuItemsCreated = true;
                    }

                    FSLogger.DebugC("DB MenuItem is created: EntityUID(%d1), ElementUID(%d2), MenuItem(Order[%d3], UID[%d4], List[%s1])",
                                    dbElement.entityUID, dbElement.UID, updateCount, nUpdateOperationRela, newChildMenuItemList);
                }

                if (updateMenuItemList)
                {
                    if (UpdateMenuItemChildList(handler, dbEntity, dbElement, updateCount, newChildMenuItemList))
                    {
                        isMenuItemsCreated = true;
                        FSLogger.DebugC("Child MenuItem List is updated: EntityUID(%d1), Element(UID[%d2], ID[%s1]), MenuItem(Count[%d3], List[%s2])",
                                        dbElement.entityUID, dbElement.UID, dbElement.elementID,
                                        updateCount, newChildMenuItemList);
                    }
                }

                FSLogger.InfoC("[END][Update:%s1] EntityUID(%d1), Element(UID[%d2], ID[%s2]), MenuItem(Count[%d3], List[%s3])",
                               isMenuItemsCreated ? "T" : "F", dbElement.entityUID, dbElement.UID, dbElement.elementID,
                               updateCount, newChildMenuItemList);

                return isMenuItemsCreated;
            }
            catch (SQLiteException)
            {
                FSLogger.ErrorC("[SQLite Exception] Invalid UID: EntityUID(%d1), Element(UID[%d2], ID[%s1])",
                                dbElement?.entityUID ?? -1, dbElement?.UID ?? -1, dbElement?.elementID);
                throw;
            }
            catch (Exception ex)
            {
                FSLogger.ErrorC("[Exception] Invalid UID: EntityUID(%d1), Element(UID[%d2], ID[%s1])",
                                dbElement?.entityUID ?? -1, dbElement?.UID ?? -1, dbElement?.elementID);
                FSLogger.Exception(ex);
                return false;
            }
        }

        /// <summary>
        /// Single insert. CreateMenuItem's return value is passed straight through as the new menu
        /// item UID, and -1 reports a non-SQLite failure.
        /// </summary>
        int CreateDBMenuItem(ControlDBHandler handler, MenuItem menuItem, TableElement dbElement)
        {
            try
            {
                if (dbElement.entityUID == -1 || dbElement.UID == -1)
                {
                    throw new Exception("Failed to CreateDBMenuItem: Invalid UID");
                }

                return businessData.CreateMenuItem(handler, dbElement.entityUID, dbElement.UID, menuItem);

            }
            catch (SQLiteException)
            {
                FSLogger.ErrorC("[SQLite Exception] EntityUID(%d1), Element(UID[%d2], ID[%s1]), MenuItemID(%s2)",
                                dbElement?.entityUID ?? -1, dbElement?.UID ?? -1, dbElement.elementID, menuItem?.ID);
                throw;
            }
            catch (Exception ex)
            {
                FSLogger.ErrorC("[Exception] EntityUID(%d1), Element(UID[%d2], ID[%s1]), MenuItemID(%s2)",
                                dbElement?.entityUID ?? -1, dbElement?.UID ?? -1, dbElement.elementID, menuItem?.ID);
                FSLogger.Exception(ex);
                return -1;
            }
        }

        /// <summary>
        /// Brings one stored entity row, and its elements and menu items, in line with the
        /// ImplEntity. The ImplEntity UID must be set and equal to updateDBEntity.UID; otherwise
        /// the exceptions below make the method return false. The entity row is rewritten only when
        /// CompareEntity reports a difference, but elements are reconciled whatever that answer
        /// was. The return is true if any row was written at any level.
        /// </summary>
        public bool UpdateDBEntity(ControlDBHandler handler, ImplEntity implEntity, TableEntity updateDBEntity)
        {
            try
            {
                if (implEntity.UID == -1)
                {
                    throw new Exception("Invalid ImplEntity UID");
                }

                if (implEntity.UID != updateDBEntity.UID)
                {
                    FSLogger.ErrorC("[Exception] UID(ImplEntity[%d1] != DB Entity[%d2])",
                                    implEntity.UID, updateDBEntity.UID);
                    throw new Exception("Failed to UpdateDBEntity: UID is different(ImplEntity UID != DB Entity UID)");
                }

                FSLogger.InfoC("[START] Entity(UID[%d1], ID[%s1]), Parent(%d2:%s2-%d3)",
                               implEntity.UID, implEntity.entity.ID, implEntity.Parent?.UID ?? 0,
                               implEntity.Parent?.entity?.ID, implEntity.Parent?.Children?.Count ?? -1);

                bool isOperationEntity = false;
                if (businessData.CompareEntity(implEntity.entity, updateDBEntity) == false)
                {
                    // Only the ID, the visibility and the current element index are copied from
                    // the model. The row's other fields go to UpdateEntity with their stored
                    // values.
                    updateDBEntity.componentID = implEntity.entity.ID;
                    updateDBEntity.visible = implEntity.entity.Visible;
                    updateDBEntity.elementIndex = businessData.GetCurrentElementIndex(implEntity.entity);

                    businessData.UpdateEntity(handler, updateDBEntity);

                    isOperationEntity = true;
                }

                if (UpdateDBElementList(handler, implEntity, updateDBEntity))
                {
                    isOperationEntity = true;
                }

                // The cache is refreshed even when no row changed. After a successful call the
                // cache holds this ImplEntity's entity object for the UID, added if absent and
                // replaced otherwise.
                if (Singleton<EntityCache>.GetInstance().GetEntity(implEntity.UID) == null)
                {
                    FSLogger.InfoC("[UpdateFlag:%s1] EntityCache is empty of Entity: Add Entity(UID[%d1], ID[%s2])",
                                    isOperationEntity ? "T" : "F",
                                    implEntity.UID, implEntity.entity.ID);
                    Singleton<EntityCache>.GetInstance().AddEntity(implEntity.UID, implEntity.entity);
                }
                else
                {
                    Singleton<EntityCache>.GetInstance().UpdateEntity(implEntity.UID, implEntity.entity);
                }

                if (isOperationEntity == false)
                {
                    FSLogger.InfoC("[END][Update:%s1] ViewDB NOT Updated - Entity: Entity(UID[%d1], ID[%s2]), Parent(%d2:%s3-%d3)",
                                   (isOperationEntity ? "T" : "F"), implEntity.UID, implEntity.entity.ID,
                                   implEntity.Parent?.UID ?? 0,
                                   implEntity.Parent?.entity?.ID, implEntity.Parent?.Children?.Count ?? -1);
                }
                else
                {
                    FSLogger.InfoC("[END][Update:%s1] ViewDB Updated - Entity: Entity(UID[%d1], ID[%s2]), Parent(%d2:%s3-%d3)",
                                   (isOperationEntity ? "T" : "F"), implEntity.UID, implEntity.entity.ID,
                                   implEntity.Parent?.UID ?? 0,
                                   implEntity.Parent?.entity?.ID, implEntity.Parent?.Children?.Count ?? -1);
                }

                return isOperationEntity;
            }
            catch (SQLiteException)
            {
                FSLogger.ErrorC("[SQLite Exception] Entity(UID[%d1], ID[%s1]), Parent(%d2:%s2-%d3)",
                                implEntity?.UID ?? -1, implEntity?.entity?.ID,
                                implEntity?.Parent?.UID ?? 0, implEntity?.Parent?.entity?.ID,
                                implEntity?.Parent?.Children?.Count ?? -1);
                throw;
            }
            catch (Exception ex)
            {
                FSLogger.ErrorC("[Exception] Entity(UID[%d1], ID[%s1]), Parent(%d2:%s2-%d3)",
                                implEntity?.UID ?? -1, implEntity?.entity?.ID,
                                implEntity?.Parent?.UID ?? 0, implEntity?.Parent?.entity?.ID,
                                implEntity?.Parent?.Children?.Count ?? -1);
                FSLogger.Exception(ex);
                return false;
            }
        }

        /// <summary>
        /// Decides whether to overwrite the parent row's childEntityList with the given text,
        /// reading the parent fresh by UID; an unknown parent gives false. Equal text never causes
        /// a write. Otherwise removeEntities forces the write, and a null list resets the stored
        /// value. A non-null list is written unless CommonUtil.IsStrListAStartWithStrListB(stored,
        /// new) is true. Returns whether the row was written.
        /// </summary>
        public bool UpdateDBEntityChildList(ControlDBHandler handler, ImplEntity parentImplEntity,
                                            string? childEntityList, bool removeEntities = false)
        {
            try
            {
                bool isUpdateOperation = false;
                TableEntity? parentEntity = businessData.GetEntity(handler, parentImplEntity.UID);
                if (parentEntity == null)
                {
                    return false;
                }

                FSLogger.InfoC("Parent(UID[%d1], ChildCount[%d2]) ChildList: %s1 <=> %s2",
                               parentEntity.UID, parentImplEntity.Children?.Count ?? 0,
                               parentEntity.childEntityList, childEntityList);

                if (parentEntity.childEntityList == childEntityList)
                {
                    FSLogger.InfoC("The child entity list is the same of Parent(UID[%d1], ChildCount[%d2]), Child EntityList(%s1)",
                                   parentEntity.UID, parentImplEntity.Children?.Count ?? 0, childEntityList);
                }
                else
                {
                    if (removeEntities)
                    {
                        isUpdateOperation = true;
                        FSLogger.InfoC("Removed Entities: Parent(UID[%d1], ChildCount[%d2]), Child EntityList(%s1)",
                                       parentEntity.UID, parentImplEntity.Children?.Count ?? 0, childEntityList);
                    }
                    else
                    {
                        if (childEntityList == null)
                        {
                            FSLogger.InfoC("Reset Child Entity List: (%s1) => (%s2), Parent(UID[%d1], ChildCount[%d2])",
                                            parentEntity.childEntityList, childEntityList,
                                            parentEntity.UID, parentImplEntity.Children?.Count ?? 0);
                            isUpdateOperation = true;
                        }
                        else
                        {
                            // This is the only path where differing text is left unwritten.
                            // Callers that need the new text stored whenever it differs pass
                            // removeEntities.
                            if (CommonUtil.IsStrListAStartWithStrListB(parentEntity.childEntityList, childEntityList))
                            {
                                FSLogger.InfoC("Child List is included. Not update: Parent(UID[%d1], ChildCount[%d2]), Child EntityList(%s1)",
                                                parentEntity.UID, parentImplEntity.Children?.Count ?? 0,
                                                childEntityList);
                            }
                            else
                            {
                                FSLogger.InfoC("Update Child Entity List: (%s1) => (%s2), Parent(UID[%d1], ChildCount[%d2])",
                                                parentEntity.childEntityList, childEntityList,
                                                parentEntity.UID, parentImplEntity.Children?.Count ?? 0);
                                isUpdateOperation = true;
                            }
                        }
                    }
                }

                // The in-memory parent row is changed only when a write follows, so a false result
                // leaves the object exactly as read.
                if (isUpdateOperation)
                {
                    parentEntity.childEntityList = childEntityList;
                    businessData.UpdateEntity(handler, parentEntity);
                }

                return isUpdateOperation;
            }
            catch (SQLiteException)
            {
                FSLogger.ErrorC("[SQLite Exception] Parent(UID[%d1], ChildCount[%d2]), Child EntityList(%s1)",
                                parentImplEntity?.UID ?? -1, parentImplEntity?.Children?.Count ?? -1, childEntityList);
                throw;
            }
            catch (Exception ex)
            {
                FSLogger.ErrorC("[Exception] Parent(UID[%d1], ChildCount[%d2]), Child EntityList(%s1)",
                                parentImplEntity?.UID ?? -1, parentImplEntity?.Children?.Count ?? -1, childEntityList);
                FSLogger.Exception(ex);
                return false;
            }
        }

        /// <summary>
        /// Reconciles element rows with the model's Elements array by position. Row i is compared
        /// with element i and never matched by element ID, so reordering the model turns into
        /// in-place updates rather than deletes and inserts. Extra rows at the end are deleted and
        /// missing ones appended. Finally the entity's element count and UID list are rewritten
        /// when they differ. A failed deletion ends the method early, returning the value gathered
        /// so far.
        /// </summary>
        bool UpdateDBElementList(ControlDBHandler handler, ImplEntity implEntity, TableEntity dbEntity)
        {
            try
            {
                bool isUpdateOperation = false;
                // Holds the entity UID and is used only as a log value.
                int EntityUpdateCount = implEntity.UID;
                Element[] updateEntityElements = implEntity.entity.Elements;
                List<TableElement>? dbElementList = businessData.GetSortedChildElementList(handler, dbEntity);
                int dbElementCount = dbElementList?.Count ?? 0;
                int updateElementCount = updateEntityElements?.Length ?? 0;
                string newChildElementList = null;
                FSLogger.InfoC(
                    "[START] EntityUID(%d1), DB Element Count(%d2) vs. Entity Element Count(%d3)",
                    EntityUpdateCount, dbElementCount, updateElementCount);

                // When neither side has elements, only stale bookkeeping on the entity row is
                // cleared. Element and menu item count and list are reset together with one
                // UpdateEntity call.
                if (dbElementCount == 0 && updateElementCount == 0)
                {
                    FSLogger.InfoC("There are no elements for update: EntityUID(%d1), DB Element Count(%d2) vs. Entity Element Count(%d3)",
                                   EntityUpdateCount, dbElementCount, updateElementCount);
                    if (dbEntity.elementCount != 0 || dbEntity.childElementList != null)
                    {
                        FSLogger.ErrorC("[Exception] Invalid Child Element Info: EntityUID(%d1), Element(Count[%d2], List[%s1])",
                                        EntityUpdateCount, dbEntity.elementCount, dbEntity.childElementList);
                        dbEntity.elementCount = 0;
                        dbEntity.menuItemCount = 0;
                        dbEntity.childElementList = null;
                        dbEntity.childMenuItemList = null;
                        businessData.UpdateEntity(handler, dbEntity);
                        isUpdateOperation = true;
                    }
                    return isUpdateOperation;
                }

                // When the model has no elements but rows exist, all the rows are removed. No
                // UpdateElementChildList call follows in this branch.
                if (updateElementCount == 0)
                {
                    if (DeleteDBAllElements(handler, dbEntity) == false)
                    {
                        FSLogger.ErrorC("[Exception] Failed to delete unused db elements: EntityUID(%d1) / New Entity Element Count(0), DB Element Count(%d2)",
                                        EntityUpdateCount, dbElementCount);
                        FSLogger.Exception(new Exception("UpdateDBElementList: Failed to delete unused db elements"));
                        return isUpdateOperation;
                    }

                    isUpdateOperation = true;
                    FSLogger.InfoC("All DB Elements of EntityUID(%d1) are deleted / Delete Count (%d2)",
                                   EntityUpdateCount, dbElementCount);
                }
                else
                {
                    // Surplus rows are dropped from the tail. For example, 5 stored rows and 3
                    // model elements delete sorted indices 3 and 4. dbElementCount is then set to
                    // 3, so the loops below use only indices 0 to 2. The local list is not
                    // shortened, but those trailing entries are not read again.
                    if (dbElementCount > updateElementCount)
                    {
                        if (DeleteRangeDBElements(handler, dbEntity, ref dbElementList, updateElementCount, dbElementCount) == false)
                        {
                            FSLogger.ErrorC(
                                "[Exception] Failed to delete unused db elements: EntityUID(%d1) / Index: (%d2) - (%d3)",
                                EntityUpdateCount, updateElementCount, dbElementCount);
                            FSLogger.Exception(new Exception("UpdateDBElementList: Failed to delete unused db elements"));
                            return isUpdateOperation;
                        }

                        isUpdateOperation = true;
                        FSLogger.InfoC("[DB_UpdateDBElements Info] DB Elements of EntityUID(%d1) are deleted / Index: (%d2) - (%d3)",
                                       EntityUpdateCount, updateElementCount, dbElementCount);
                        dbElementCount = updateElementCount;
                    }

                    // For each paired index, the stored element is updated only when
                    // CompareElement reports a difference, while its menu items are reconciled on
                    // every pass. A stored UID of 0 is kept out of the new list, as on the
                    // creation path.
                    int loopCount = Math.Min(updateElementCount, dbElementCount);
                    for (int i = 0; i < loopCount; ++i)
                    {
                        TableElement dbElement = dbElementList[i];
                        FSLogger.DebugC("[DB_UpdateDBElements Debug] DIFF: DB Element (EntityUID(%d1), EntityID(%s1) / Entity Element (EntityUID(%d2), EntityID(%s2)",
                                dbElement.entityUID, EntityUpdateCount, dbElement.elementID, updateEntityElements[i].ElementID);

                        if (businessData.CompareElement(updateEntityElements[i], dbElement) == false)
                        {
                            businessData.UpdateElement(handler, dbEntity, dbElement, updateEntityElements[i]);
                            isUpdateOperation = true;
                            FSLogger.DebugC("Index (%d1) / Updated DB Element", i);
                        }

                        if (UpdateDBMenuItemList(handler, dbEntity, dbElement, updateEntityElements[i].Menu))
                        {
                            isUpdateOperation = true;
                            FSLogger.DebugC("Index (%d1) / Updated DB MenuItems of Current Element (%s1 / %d2)",
                                            i, dbElement.UID, dbElement.elementID);
                        }

                        if (dbElement.UID != 0)
                        {
                            MakeChildList(dbElement.UID, ref newChildElementList);
                        }
                    }

                    // Model elements beyond the stored ones are inserted. For example, 2 stored
                    // rows and 4 model elements update indices 0 and 1 above and create indices 2
                    // and 3 here. An insert that returns -1 is skipped and adds no UID to the
                    // list. UpdateElementChildList below still receives updateElementCount, the
                    // model's element count.
                    int loop_count_cover_rest = Math.Max(updateElementCount, dbElementCount);
                    for (int i = loopCount; i < loop_count_cover_rest; ++i)
                    {
                        int newlyInsertedElementUID = CreateDBElement(handler, implEntity, dbEntity, updateEntityElements[i]);
                        if (newlyInsertedElementUID == -1)
                        {
                            FSLogger.ErrorC("[Exception]");
                            continue;
                        }

                        FSLogger.DebugC(
                            "Index (%d1) / New DB Element is created: EntityUID(%d2) / ElementUID(%d3) / ElementID(%s1) / Element Focusable (%s2)",
                            i, EntityUpdateCount, newlyInsertedElementUID, updateEntityElements[i].ElementID,
                            updateEntityElements[i].Focusable ? "TRUE" : "FALSE");
                        FSLogger.DebugC(
                            "Index (%d1) / New DB Element is created: UIJson (%s1)",
                            i, updateEntityElements[i]?.UIJson);
                        isUpdateOperation = true;

                        if (newlyInsertedElementUID != 0)
                        {
                            MakeChildList(newlyInsertedElementUID, ref newChildElementList);
                        }
                    }

                    // Runs after both loops, so the stored list holds UIDs in model order: kept
                    // rows first, then newly inserted ones.
                    if (UpdateElementChildList(handler, dbEntity, updateElementCount, newChildElementList))
                    {
                        isUpdateOperation = true;
                    }
                }

                if (isUpdateOperation == false)
                {
                    FSLogger.InfoC("[END][Update:%s1] ViewDB NOT Updated - ElementList: EntityUID(%d1), DB Element Count(%d2) vs. Entity Element Count(%d3)",
                                   isUpdateOperation ? "T" : "F", EntityUpdateCount,
                                   dbElementCount, updateElementCount);
                }
                else
                {
                    FSLogger.InfoC("[END][Update:%s1] ViewDB Updated - ElementList: EntityUID(%d1), DB Element Count(%d2) vs. Entity Element Count(%d3)",
                                   isUpdateOperation ? "T" : "F", EntityUpdateCount,
                                   dbElementCount, updateElementCount);
                }

                return isUpdateOperation;
            }
            catch (SQLiteException)
            {
                FSLogger.ErrorC("[SQLite Exception] EntityUID(%d1) / Entity Element Count(%d2)",
                                implEntity?.UID ?? -1, implEntity?.entity?.Elements?.Length ?? -1);
                throw;
            }
            catch (Exception ex)
            {
                FSLogger.ErrorC("[Exception] EntityUID(%d1) / Entity Element Count(%d2)",
                                implEntity?.UID ?? -1, implEntity?.entity?.Elements?.Length ?? -1);
                FSLogger.Exception(ex);
                return false;
            }
        }

        /// <summary>
        /// Writes the entity row only when the stored element count or UID list differs from the
        /// given values, and reports whether it did. The list is compared by string value, so "3_4"
        /// matches "3_4" but null does not match "". A null dbCurrentEntity raises an exception
        /// that is logged and answered with false.
        /// </summary>
        bool UpdateElementChildList(ControlDBHandler handler, TableEntity dbCurrentEntity,
                                    int elementCount, string? elementList)
        {
            try
            {
                bool isUpdateMenuItemJson = false;
                if (dbCurrentEntity == null)
                {
                    throw new Exception("DB Entity is null");
                }

                if (!(dbCurrentEntity.elementCount == elementCount))
                {
                    dbCurrentEntity.elementCount = elementCount;
                    isUpdateMenuItemJson = true;
                }

                if (dbCurrentEntity.childElementList != elementList)
                {
                    dbCurrentEntity.childElementList = elementList;
                    isUpdateMenuItemJson = true;
                }

                if (isUpdateMenuItemJson == false)
                {
                    FSLogger.InfoC("The child element list is the same of EntityUID(%d1), Element(Count[%d2], List[%s1])",
                                   dbCurrentEntity.UID, elementCount, elementList);
                }
                else
                {
                    FSLogger.InfoC("EntityUID(%d1), Count(%d2 => %d3), List(%s1 => %s2)",
                                   dbCurrentEntity.UID, dbCurrentEntity.elementCount, elementCount,
                                   dbCurrentEntity.childElementList, elementList);
                    businessData.UpdateEntity(handler, dbCurrentEntity);
                }

                return isUpdateMenuItemJson;
            }
            catch (SQLiteException)
            {
                FSLogger.ErrorC("[SQLite Exception] EntityUID(%d1), ElementCount(%d2), ElementList(%s1)",
                                dbCurrentEntity?.UID ?? -1, elementCount, elementList);
                throw;
            }
            catch (Exception ex)
            {
                FSLogger.ErrorC("[Exception] EntityUID(%d1), ElementCount(%d2), ElementList(%s1)",
                                dbCurrentEntity?.UID ?? -1, elementCount, elementList);
                FSLogger.Exception(ex);
                return false;
            }
        }


        /// <summary>
        /// Menu item counterpart of UpdateDBElementList for one element. Items are matched by
        /// position in the sorted stored list, surplus stored items are deleted from the tail, and
        /// missing ones are inserted. The element's count and list are then rewritten when they
        /// differ. A null menuItems list counts as zero items. Unlike the element path, every
        /// stored UID goes into the list, including 0, and inserted UIDs are not checked for -1.
        /// </summary>
        bool UpdateDBMenuItemList(ControlDBHandler handler, TableEntity dbEntity, TableElement dbElement, List<MenuItem> menuItems)
        {
            try
            {
                if (dbElement == null)
                {
                    throw new Exception("DB Element is null");
                }

                bool isUpdateOperation = false;
                int updatedEntityUID = dbElement.entityUID;
                int updatedElementUID = dbElement.UID;

                List<TableMenuItem> dbMenuItemList = businessData.GetSortedChildMenuItemList(handler, dbEntity, updatedElementUID);
                int dbMenuItemCount = dbMenuItemList?.Count ?? 0;
                int updateMenuItemCount = menuItems?.Count ?? 0;
                string newChildMenuItemList = null;
                FSLogger.InfoC("[START] EntityUID(%d1), ElementUID(%d2), DB MenuItem Count(%d3) vs. Entity MenuItem Count(%d4)",
                                updatedEntityUID, updatedElementUID, dbMenuItemCount, updateMenuItemCount);

                // When nothing is stored and nothing is modelled, only a stale count or list on
                // the element row is cleared.
                if (dbMenuItemCount == 0 && updateMenuItemCount == 0)
                {
                    FSLogger.InfoC("There are no menuitems for update: EntityUID(%d1), ElementUID(%d2), DB MenuItem Count(%d3) vs. Entity MenuItem Count(%d4)",
                                   updatedEntityUID, updatedElementUID, dbMenuItemCount, updateMenuItemCount);
                    if (dbElement.menuItemCount != 0 || dbElement.childMenuItemList != null)
                    {
                        FSLogger.ErrorC("[Exception] Invalid Child MenuItem Info: EntityUID(%d1), ElementUID(%d2), MenuItem(Count[%d3], List[%s1])",
                                        updatedEntityUID, updatedElementUID, dbElement.menuItemCount, dbElement.childMenuItemList);
                        dbElement.menuItemCount = 0;
                        dbElement.childMenuItemList = null;
                        businessData.UpdateElement(handler, dbEntity, dbElement);
                        isUpdateOperation = true;
                    }
                    return isUpdateOperation;
                }

                // When the model has no menu items, all stored ones are deleted. The final
                // UpdateMenuItemChildList call then stores count 0 and a null list.
                if (updateMenuItemCount == 0)
                {
                    if (DeleteAllMenuItemsOfElement(handler, dbEntity, dbElement) == false)
                    {
                        FSLogger.ErrorC("[Exception] Failed to delete unused db menuitems: EntityUID(%d1), ElementUID(%d2) / New Entity MenuItem Count(0), DB MenuItem Count(%d3)",
                                        updatedEntityUID, updatedElementUID, dbMenuItemCount);
                        FSLogger.Exception(new Exception("UpdateDBMenuItemList: Failed to delete unused db menuitems"));
                        return isUpdateOperation;
                    }

                    isUpdateOperation = true;
                    FSLogger.InfoC("DB MenuItems are deleted of EntityUID(%d1), ElementUID(%d2) / Index: (%d3) - (%d4)",
                                   updatedEntityUID, updatedElementUID, updateMenuItemCount, dbMenuItemCount);
                }
                else
                {
                    // For example, 4 stored items and 1 modelled item delete sorted indices 1 to
                    // 3. dbMenuItemCount then becomes 1, so only index 0 is compared below.
                    if (dbMenuItemCount > updateMenuItemCount)
                    {
                        if (DeleteRangeDBMenuItems(handler, dbEntity, dbElement, ref dbMenuItemList, updateMenuItemCount, dbMenuItemCount) == false)
                        {
                            FSLogger.ErrorC("[Exception] Failed to delete unused db menuitems: EntityUID(%d1), ElementUID(%d2) / Index: (%d3) - (%d4)",
                                            updatedEntityUID, updatedElementUID, updateMenuItemCount, dbMenuItemCount);
                            FSLogger.Exception(new Exception("UpdateDBMenuItemList: Failed to delete unused db menuitems"));
                            return isUpdateOperation;
                        }

                        isUpdateOperation = true;
                        FSLogger.DebugC("MenuItems(DB) are deleted: EntityUID(%d1) / ElementUID(%d2) / Index: (%d3) - (%d4)",
                                        updatedEntityUID, updatedElementUID, updateMenuItemCount, dbMenuItemCount);
                        dbMenuItemCount = updateMenuItemCount;
                    }

                    int loopCount = Math.Min(dbMenuItemCount, updateMenuItemCount);
                    for (int i = 0; i < loopCount; ++i)
                    {
                        TableMenuItem dbMenuItem = dbMenuItemList[i];
                        FSLogger.DebugC("DIFF: DB MenuItem (EntityUID(%d1), ElementUID(%d2), ID: %s1) / Entity Element (EntityUID(%d3), ID: %s2)",
                                        dbMenuItem.entityUID, dbMenuItem.elementUID, updatedEntityUID, dbMenuItem.menuItemID, menuItems[i].ID);
                        if (businessData.CompareMenuItem(menuItems[i], dbMenuItem) == false)
                        {
                            businessData.UpdateMenuItem(handler, dbMenuItem, menuItems[i]);
                            isUpdateOperation = true;
                            FSLogger.DebugC("Index (%d1) / Updated DB MenuItem", i);
                        }

                        MakeChildList(dbMenuItem.UID, ref newChildMenuItemList);
                    }

                    // Appends rows for modelled items past the stored ones. For example, 1 stored
                    // and 3 modelled items create rows for indices 1 and 2, and their UIDs follow
                    // the kept ones in the list.
                    int loop_count_cover_rest = Math.Max(dbMenuItemCount, updateMenuItemCount);
                    for (int i = loopCount; i < loop_count_cover_rest; ++i)
                    {
                        var newlyInsertedMenuItemUID = businessData.CreateMenuItem(handler,
                                                                                   updatedEntityUID,
                                                                                   updatedElementUID, menuItems[i]);

                        isUpdateOperation = true;
                        MakeChildList(newlyInsertedMenuItemUID, ref newChildMenuItemList);
                        FSLogger.DebugC("Index (%d1) / New DB MenuItem is created: EntityUID(%d2) / ElementUID(%d3) / MenuItemUID(%d4) / ID (%s1)",
                                        i, updatedEntityUID, updatedElementUID, newlyInsertedMenuItemUID, menuItems[i].ID);
                    }
                }

                // Reached by every branch that did not return early. The element row ends up with
                // the model's item count and the list built above.
                if (UpdateMenuItemChildList(handler, dbEntity, dbElement, updateMenuItemCount, newChildMenuItemList))
                {
                    isUpdateOperation = true;
                }

                if (isUpdateOperation == false)
                {
                    FSLogger.InfoC("[END][Update:%s1] ViewDB NOT Updated - MenuItemList: EntityUID(%d1), ElementUID(%d2), currentDBMenuItemsCount (%d3) vs. newMenuItemsCount (%d4)",
                                   isUpdateOperation ? "T" : "F", updatedEntityUID, updatedElementUID, dbMenuItemCount, updateMenuItemCount);
                }
                else
                {
                    FSLogger.InfoC("[END][Update:%s1] ViewDB Updated - MenuItemList: EntityUID(%d1), ElementUID(%d2), currentDBMenuItemsCount (%d3) vs. newMenuItemsCount (%d4)",
                                   isUpdateOperation ? "T" : "F", updatedEntityUID, updatedElementUID, dbMenuItemCount, updateMenuItemCount);
                }

                return isUpdateOperation;
            }
            catch (SQLiteException)
            {
                FSLogger.ErrorC("[SQLite Exception] Element(UID[%d1], ID[%s1]), MenuItem Count(%d2)",
                                dbElement?.UID ?? -1, dbElement?.elementID, menuItems?.Count ?? 0);
                throw;
            }
            catch (Exception ex)
            {
                FSLogger.ErrorC("[Exception] Element(UID[%d1], ID[%s1]), MenuItem Count(%d2)",
                                dbElement?.UID ?? -1, dbElement?.elementID, menuItems?.Count ?? 0);
                FSLogger.Exception(ex);
                return false;
            }
        }

        /// <summary>
        /// Writes the element row through UpdateElement only when the count or the list differs,
        /// updating the in-memory TableElement first, and returns whether it wrote. A null element
        /// yields false through the general catch.
        /// </summary>
        bool UpdateMenuItemChildList(ControlDBHandler handler, TableEntity dbEntity, TableElement dbCurrentElement,
                                     int menuItemCount, string? menuItemList)
        {
            try
            {
                bool isUpdateMenuItemJson = false;
                if (dbCurrentElement == null)
                {
                    throw new Exception("DB Element is null");
                }

                if (dbCurrentElement.menuItemCount == menuItemCount && dbCurrentElement.childMenuItemList == menuItemList)
                {
                    FSLogger.InfoC("The child menuitem list is the same of current ElementUID(%d1) / MenuItemCount(%d2) / MenuItemList(%s1)",
                                   dbCurrentElement.UID, menuItemCount, menuItemList);
                }
                else
                {
                    FSLogger.InfoC("EntityUID(%d1), ElementUID(%d2): Count(%d3 => %d4), List(%s1 => %s2)",
                                   dbCurrentElement.entityUID, dbCurrentElement.UID, dbCurrentElement.menuItemCount,
                                   menuItemCount, dbCurrentElement.childMenuItemList, menuItemList);
                    dbCurrentElement.menuItemCount = menuItemCount;
                    dbCurrentElement.childMenuItemList = menuItemList;
                    businessData.UpdateElement(handler, dbEntity, dbCurrentElement);
                    isUpdateMenuItemJson = true;
                }

                return isUpdateMenuItemJson;
            }
            catch (SQLiteException)
            {
                FSLogger.ErrorC("[SQLite Exception] Current EntityUID(%d1), ElementUID(%d2), MenuItem(Count[%d3], List[%s1])",
                                dbCurrentElement?.entityUID ?? -1, dbCurrentElement?.UID ?? -1, menuItemCount, menuItemList);
                throw;
            }
            catch (Exception ex)
            {
                FSLogger.ErrorC("[Exception] Current EntityUID(%d1), ElementUID(%d2), MenuItem(Count[%d3], List[%s1])",
                                dbCurrentElement?.entityUID ?? -1, dbCurrentElement?.UID ?? -1, menuItemCount, menuItemList);
                FSLogger.Exception(ex);
                return false;
            }
        }

        /// <summary>
        /// Deletes one entity row through the data layer, passing updateChildEntityList through
        /// unchanged. Only if that succeeds are the rows that GetSiblingEntityListOfParent returns
        /// for this UID deleted, together with their descendants. The entity is then dropped from
        /// EntityCache. Those rows are looked up after this entity's own row has been deleted.
        /// </summary>
        public bool DeleteDBEntity(ControlDBHandler handler, int entityUID, bool updateChildEntityList = false)
        {
            FSLogger.InfoC("[DeleteDBEntities START] EntityUID(%d1)", entityUID);
            try
            {
                if (businessData.DeleteEntity(handler, entityUID, updateChildEntityList))
                {
                    List<TableEntity>? siblingEntityList = businessData.GetSiblingEntityListOfParent(handler, entityUID);
                    DeleteDBEntities(handler, siblingEntityList?.ConvertAll(x => x.UID));
                    Singleton<EntityCache>.GetInstance().DeleteEntity(entityUID);
                    FSLogger.InfoC("[DeleteDBEntities END] EntityUID(%d1) is deleted", entityUID);
                    return true;
                }
                else
                {
                    FSLogger.ErrorC("[DeleteDBEntities END] EntityUID(%d1) is NOT deleted from db", entityUID);
                    return false;
                }
            }
            catch (SQLiteException)
            {
                FSLogger.ErrorC("[SQLite Exception] Delete Entity: EntityUID(%d1)", entityUID);
                throw;
            }
            catch (Exception ex)
            {
                FSLogger.ErrorC("[Exception] Delete Entity: EntityUID(%d1)", entityUID);
                FSLogger.Exception(ex);
                return false;
            }
        }

        /// <summary>
        /// Finds the stored entities that GetSiblingEntityListOfParent returns for this entity's
        /// UID but that are missing from its in-memory Children. It deletes them with their
        /// descendants and returns their UIDs. For example, stored 5, 6 and 7 with Children 5 and 7
        /// delete 6 and return [6]. When every stored entity is still present, the returned list is
        /// empty rather than null. Null means nothing was stored or a non-SQLite error occurred.
        /// </summary>
        public List<int>? SyncChildList(ControlDBHandler handler, ImplEntity entity)
        {
            try
            {
                List<TableEntity?> siblingEntityList = businessData.GetSiblingEntityListOfParent(handler, entity.UID);
                if (siblingEntityList == null || siblingEntityList.Count == 0)
                {
                    return null;
                }

                List<int> latestEntityList = new List<int>();
                foreach (TableEntity? single_entity in siblingEntityList)
                {
                    latestEntityList.Add(single_entity.UID);
                }

                List<int>? currentEntityList = entity.Children?.ConvertAll(x => x.UID);
                if (currentEntityList != null)
                {
                    foreach (var single_entity in currentEntityList)
                    {
                        // List.Remove drops only the first matching UID. A UID returned twice but
                        // present once in Children therefore keeps one copy in the delete list.
                        latestEntityList.Remove(single_entity);
                    }
                }

                DeleteDBEntities(handler, latestEntityList);
                return latestEntityList;
            }
            catch (SQLiteException)
            {
                FSLogger.ErrorC("[SQLite Exception] SyncChildList: EntityUID(%d1)", entity.UID);
                throw;
            }
            catch (Exception ex)
            {
                FSLogger.Exception(ex);
                return null;
            }
        }

/// <summary>
/// Deletes every listed entity together with all its stored descendants in a single
/// DeleteEntityList call, then evicts each of those UIDs from EntityCache. Null or empty input
/// returns false without touching the DB. True means the call ran to the end; a difference between
/// deleteCnt and the expanded list size is only logged.
/// </summary>
public bool DeleteDBEntities(ControlDBHandler handler, List<int> entityUIDList)
        {
            try
            {
                bool isDeleted = false;
                if (entityUIDList == null || entityUIDList.Count == 0)
                {
                    FSLogger.InfoC("No DB Entity Datas: Delete UID List Count(%d1)", entityUIDList?.Count ?? -1);
                    return isDeleted;
                }

                FSLogger.InfoC("[START] Delete UID List Count(%d1)", entityUIDList.Count);
                List<int> deleteEntityUIDList = new List<int>();
                // Each UID is added before its subtree, so the expanded list is in pre-order. For
                // example, input [1], where 1 has children 2 and 3 and 2 has child 4, expands to
                // [1, 2, 4, 3]. A UID listed twice, or listed together with one of its ancestors,
                // appears twice in the expanded list.
                foreach (int entityUID in entityUIDList)
                {
                    deleteEntityUIDList.Add(entityUID);
                    GetDBChildEntityUIDList(handler, ref deleteEntityUIDList, entityUID);
                }

                int deleteCnt = businessData.DeleteEntityList(handler, deleteEntityUIDList, false);
                if (deleteCnt != deleteEntityUIDList.Count)
                {
                    FSLogger.ErrorC("The entities count is different : deleteCnt[%d1] vs. deleteEntityUIDList[%d2]",
                                     deleteCnt, deleteEntityUIDList.Count);
                }

                // Eviction covers the whole expanded list, so cached descendants go too. It runs
                // even when deleteCnt differed.
                foreach (int entityUID in deleteEntityUIDList)
                {
                    Singleton<EntityCache>.GetInstance().DeleteEntity(entityUID);
                }

                isDeleted = true;
                FSLogger.InfoC("[END] Deleted Entities(%d1/%d2): %s1",
                               entityUIDList.Count, deleteEntityUIDList.Count, GetEntityUIDList(deleteEntityUIDList));

                return isDeleted;
            }
            catch (SQLiteException)
            {
                FSLogger.ErrorC("[SQLite Exception] Failed to delete Entity List: Count(%d1)", entityUIDList?.Count ?? -1);
                throw;
            }
            catch (Exception ex)
            {
                FSLogger.ErrorC("[Exception] Failed to delete Entity List: Count(%d1)", entityUIDList?.Count ?? -1);
                FSLogger.Exception(ex);
                return false;
            }
        }

        /// <summary>
        /// Calls DeleteAllElements only when GetElementListOfEntity finds rows, and returns true
        /// only in that case. UpdateDBElementList treats a false result as a failed deletion and
        /// stops. The true argument is passed through to the data layer unchanged.
        /// </summary>
        bool DeleteDBAllElements(ControlDBHandler handler, TableEntity dbEntity)
        {
            bool isDeleted = false;
            try
            {
                List<TableElement>? dbElementList = businessData.GetElementListOfEntity(handler, dbEntity);
                int entityUID = dbEntity.UID;
                int deleteCnt = dbElementList?.Count ?? 0;
                if (deleteCnt > 0)
                {
                    FSLogger.InfoC("[DB_DeleteDBElements Info] Deleted Elements of EntityUID(%d1) / Count (%d2)",
                                   entityUID, deleteCnt);
                    businessData.DeleteAllElements(handler, dbEntity, true);
                    isDeleted = true;
                }
                else
                {
                    FSLogger.InfoC("[DB_DeleteDBElements Info] There are no Elements of EntityUID(%d1)", entityUID);
                }

                return isDeleted;
            }
            catch (SQLiteException)
            {
                FSLogger.ErrorC("[SQLite Exception] Delete Elements of EntityUID(%d1)", dbEntity?.UID ?? -1);
                throw;
            }
            catch (Exception ex)
            {
                FSLogger.ErrorC("[Exception] Delete Elements of EntityUID(%d1)", dbEntity?.UID ?? -1);
                FSLogger.Exception(ex);
                return isDeleted;
            }
        }

        /// <summary>
        /// Deletes the rows at sorted indices start up to end - 1, one at a time; the ref list
        /// itself is not modified. Returns true if at least one row was deleted, so an empty range
        /// such as start 3, end 3 gives false. UpdateDBElementList calls it only with end greater
        /// than start. After a non-SQLite failure partway, it returns whether any earlier row was
        /// deleted.
        /// </summary>
        bool DeleteRangeDBElements(ControlDBHandler handler, TableEntity dbEntity,
                                   ref List<TableElement> dbSortedElementList,
                                   int start, int end)
        {
            bool isDeleted = false;
            try
            {
                for (int i = start; i < end; ++i)
                {
                    FSLogger.DebugC("[DeleteRangeDBElements Debug] Index (%d1) / EntityUID(%d2), ElementUID(%d3) / Index (%d4) - (%d5)",
                            i, dbSortedElementList[i].entityUID, dbSortedElementList[i].UID, start, end);
                    businessData.DeleteElement(handler, dbEntity, dbSortedElementList[i], true);
                    isDeleted = true;
                }

                FSLogger.InfoC("[DeleteRangeDBElements Info] Update (%s1) / DB Elements are deleted. Index (%d1) - (%d2)",
                               isDeleted ? "TRUE" : "FALSE", start, end);
                return isDeleted;
            }
            catch (SQLiteException)
            {
                FSLogger.ErrorC("[SQLite  Exception] Delete DB Elements: Index (%d1) - (%d2)",
                                start, end);
                throw;
            }
            catch (Exception ex)
            {
                FSLogger.ErrorC("[Exception] Delete DB Elements: Index (%d1) - (%d2)",
                                start, end);
                FSLogger.Exception(ex);
                return isDeleted;
            }
        }

        /// <summary>
        /// Looks up the element's menu item rows by its entity and element UIDs and calls
        /// DeleteAllMenuItemsOfElement on the data layer only when some exist. Returns whether that
        /// call was made. A null element raises an exception inside the try and gives false.
        /// </summary>
        bool DeleteAllMenuItemsOfElement(ControlDBHandler handler, TableEntity dbEntity, TableElement dbElement)
        {
            try
            {
                if (dbElement == null)
                {
                    throw new Exception("TableElement is null");
                }

                bool isDeleted = false;
                List<TableMenuItem>? dbMenuItemList = businessData.GetMenuItemListOfElement(handler, dbElement.entityUID, dbElement.UID);
                int deleteCount = dbMenuItemList?.Count ?? 0;
                if (deleteCount > 0)
                {
                    businessData.DeleteAllMenuItemsOfElement(handler, dbEntity, dbElement, true);
                    isDeleted = true;
                    FSLogger.InfoC("[DB_DeleteDBMenuItems Info] Deleted MenuItems of EntityUID(%d1), ElementUID(%d2), MenuItem Count(%d3)",
                                    dbElement.entityUID, dbElement.UID, deleteCount);
                }
                else
                {
                    FSLogger.InfoC("[DB_DeleteDBMenuItems Info] There are no MenuItems of EntityUID(%d1), ElementUID(%d2)",
                                   dbElement.entityUID, dbElement.UID);
                }

                FSLogger.InfoC("[DB_DeleteDBMenuItems Info] Deleted MenuItems of EntityUID(%d1), ElementUID(%d2), MenuItem Count(%d3)",
                               dbElement.entityUID, dbElement.UID, deleteCount);

                return isDeleted;
            }
            catch (SQLiteException)
            {
                FSLogger.ErrorC("[SQLite  Exception] Failed to delete MenuItems of EntityUID(%d1), ElementUID(%d2)",
                                dbElement?.entityUID ?? -1, dbElement?.UID ?? -1);
                throw;
            }
            catch (Exception ex)
            {
                FSLogger.ErrorC("[Exception] Failed to delete MenuItems of EntityUID(%d1), ElementUID(%d2)",
                                dbElement?.entityUID ?? -1, dbElement?.UID ?? -1);
                FSLogger.Exception(ex);
                return false;
            }
        }

        /// <summary>
        /// Deletes stored menu items at sorted indices start to end - 1, each by its UID, with the
        /// same return rule as DeleteRangeDBElements. The null-element check sits before the try,
        /// so that case is logged and returns false without reaching the catch clauses.
        /// </summary>
        bool DeleteRangeDBMenuItems(ControlDBHandler handler, TableEntity dbEntity, TableElement dbElement,
                                    ref List<TableMenuItem> dbSortedMenuItemList,
                                    int start, int end)
        {
            bool isDeleted = false;
            if (dbElement == null)
            {
                FSLogger.ErrorC("[Exception] DB Element is null: SortedMenuItemCount(%d1) / Start(%d2) / End(%d3)",
                                dbSortedMenuItemList?.Count ?? -1, start, end);
                FSLogger.Exception(new Exception("DeleteRangeDBMenuItems: DB Element is null"));
                return isDeleted;
            }

            try
            {
                for (int i = start; i < end; ++i)
                {
                    FSLogger.DebugC("[DB_DeleteDBMenuItems Debug] EntityUID(%d1) / ElementUID(%d2) / MenuItemUID(%d3) / Index (%d4) - (%d5)",
                                    dbSortedMenuItemList[i].entityUID, dbSortedMenuItemList[i].elementUID,
                                    dbSortedMenuItemList[i].UID, start, end);
                    businessData.DeleteMenuItem(handler, dbEntity, dbElement, dbSortedMenuItemList[i].UID, true);
                    isDeleted = true;
                }

                FSLogger.InfoC("[DB_DeleteDBMenuItems Info] Update (%s1) / DB MenuItems are deleted. Index (%d1) - (%d2)",
                                isDeleted ? "TRUE" : "FALSE", start, end);

                return isDeleted;
            }
            catch (SQLiteException)
            {
                FSLogger.ErrorC("[SQLite  Exception] Delete DB MenuItems: Index (%d1) - (%d2)", start, end);
                throw;
            }
            catch (Exception ex)
            {
                FSLogger.ErrorC("[Exception] Delete DB MenuItems: Index (%d1) - (%d2)", start, end);
                FSLogger.Exception(ex);
                return isDeleted;
            }
        }

        /// <summary>
        /// Runs dbAction up to retryCnt times and returns true at the first attempt that completes;
        /// a null action counts as an immediate success. Only SQLiteException is retried:
        /// RetryDBException may repair a missing table, then RetrySleep decides from the attempt
        /// index whether another attempt follows. Any other exception is rethrown to the outer
        /// handlers and gives false. A retryCnt of 0 or less runs nothing and returns false.
        /// </summary>
        public bool ExecuteDBWithRetry(Action dbAction, int retryCnt = 5)
        {
            try
            {
                for (int i = 0; i < retryCnt; i++)
                {
                    bool needRetry = false;
                    try
                    {
                        // The action runs from scratch on each attempt. Anything it assigns, such
                        // as businessData in the constructor, is overwritten by every attempt,
                        // including the one that succeeds.
                        dbAction?.Invoke();

                        FSLogger.InfoC("ExecuteDBWithRetry success at %d1 time", i + 1);
                        return true;
                    }
                    catch (SQLiteException dbex)
                    {
                        // Retry for SQLiteException
                        RetryDBException(in dbex, in i, in retryCnt);
                        needRetry = true;
                    }
                    catch (Exception e)
                    {
                        FSLogger.ErrorC("[Exception][Retry(%d1 / %d2)] %s1", i + 1, retryCnt, e.Message);
                        throw;
                    }

                    // needRetry is always true when this line is reached, because every other path
                    // has returned or thrown. RetrySleep's answer alone decides whether the loop
                    // continues.
                    if (!BusinessDBException.RetrySleep(in needRetry, in i, in retryCnt))
                    {
                        // Done
                        break;
                    }
                }

                return false;
            }
            catch (BusinessDBException dbex)
            {
                // Reached when a BusinessDBException escapes the loop. The result is false whether
                // or not HandleDBException disables the DB.
                HandleDBException(in dbex);
                return false;
            }
            catch (Exception ex)
            {
                FSLogger.Exception(ex);
                return false;
            }
        }
    }
}
