/*
 * Stores a tree of entities, their elements and their menu items in three database tables, using
 * one ControlDB per table type. Each parent keeps the ordered UIDs of its children as a '_'-joined
 * string such as "12_345_6". Each entity row also carries one default element (UID 0) in its own
 * columns, so an entity's elements are that inline element plus any rows in the element table, and
 * elementCount counts both. Construction first checks the database file, deletes it when it is
 * oversized, and tells each ControlDB whether its table must be created. Many update and delete
 * paths write changed counts and lists back through UpdateEntity or UpdateElement, and
 * UpdateElement routes a UID-0 element to its entity row.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;

using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.BusinessData
{
    /// <summary>
    /// Data methods take the caller's ControlDBHandler and pass it on to the ControlDB calls. On
    /// invalid input, several methods log and return null, -1 or an empty list instead of throwing.
    /// </summary>
    public class SQLiteBusinessDB : IBusinessData
    {
        /// <summary>
        /// Element UID 0 marks the default element, whose data lives in the entity row's own
        /// columns rather than in the element table.
        /// </summary>
        private const int DEFAULT_ELEMENT_UID = 0;
        /// <summary>
        /// One ControlDB per table. All three are built in the constructor and used by the methods
        /// below, so the constructor must complete before any other call.
        /// </summary>
        private ControlDB<TableEntity> controlDBEntity = null;
        private ControlDB<TableElement> controlDBElement = null;
        private ControlDB<TableMenuItem> controlDBMenuItem = null;

        /// <summary>
        /// bCache is passed to all three ControlDB instances. CheckDBFile must run before they are
        /// built, because it may delete the database file and its result tells each ControlDB
        /// whether to create its table.
        /// </summary>
        public SQLiteBusinessDB(bool bCache=false)
        {
            FSLogger.InfoC("[START][Cache(%s1)] %s2", bCache?"T":"F", CCDB.PATH);
            // True when the file is missing or empty, was removed as oversized, or could not be
            // checked.
            bool isCreateTableFlag = CheckDBFile();

            using (CheckTime ct = new CheckTime("DBInitialize"))
            {
                controlDBEntity = new ControlDB<TableEntity>(bCache, isCreateTableFlag);
                ct.Check("STEP");
                controlDBElement = new ControlDB<TableElement>(bCache, isCreateTableFlag);
                ct.Check("STEP");
                controlDBMenuItem = new ControlDB<TableMenuItem>(bCache, isCreateTableFlag);
            }
            FSLogger.InfoC("[END][Cache(%s1)] Force CreateTable(%s2) => %s3", bCache?"T":"F", isCreateTableFlag?"T":"F", CCDB.PATH);
        }

        /// <summary>
        /// Creates the table of each of the three row types. It is used when no table name, or no
        /// known table name, is given.
        /// </summary>
        private void CreateAllTables()
        {
            ControlDB<TableEntity>.CreateTable();
            ControlDB<TableElement>.CreateTable();
            ControlDB<TableMenuItem>.CreateTable();

            FSLogger.InfoC("All DB Tables are created");
        }

        /// <summary>
        /// A null or empty name, or any name other than the three table type names, creates all
        /// three tables. Equals makes the match case-sensitive, so "tableentity" also creates all
        /// three.
        /// </summary>
        public void CreateTables(string tableName)
        {
            if (string.IsNullOrEmpty(tableName))
            {
                CreateAllTables();
            }
            else
            {
                FSLogger.InfoC("DB Table Name(%s1): %s2", tableName, CCDB.PATH);

                if (tableName.Equals("TableEntity"))
                {
                    ControlDB<TableEntity>.CreateTable();
                }
                else if (tableName.Equals("TableElement"))
                {
                    ControlDB<TableElement>.CreateTable();
                }
                else if (tableName.Equals("TableMenuItem"))
                {
                    ControlDB<TableMenuItem>.CreateTable();
                }
                else
                {
                    CreateAllTables();
                }
            }
        }

        /// <summary>
        /// Returns true when the tables must be created afresh. In release mode a file of 20971521
        /// bytes exceeds 20971520, so both files are deleted and true is returned. A file of
        /// exactly 20971520 bytes is kept and false is returned.
        /// </summary>
        private bool CheckDBFile()
        {
            try
            {
                FileInfo info = new FileInfo(CCDB.PATH);
                
                // A missing or zero-length file needs all tables, and nothing is deleted.
                if (!info.Exists || info.Length == 0)
                {
                    FSLogger.InfoC("DB does not exist: need to create all tables(%s1)", CCDB.PATH);

                    return true;
                }

                bool removeFlag = false;

                // Develop mode applies the 20971520-byte limit on Android TV and the 5242880-byte
                // limit elsewhere. Release mode applies 20971520 bytes on every platform.
                if (FSSystemProperty.IsDevelopMode)
                {
                    if (FSSystemProperty.IsAndroidTV && info.Length > 20971520L)
                    {
                        removeFlag = true;
                        FSLogger.ErrorC("AoT Develop Mode(%d1 MB > %d2 MB): %s1", info.Length, 5242880L, CCDB.PATH);
                    }
                    if (!FSSystemProperty.IsAndroidTV && info.Length > 5242880L)
                    {
                        removeFlag = true;
                        FSLogger.ErrorC("Develop Mode(%d1 MB > %d2 MB): %s1", info.Length, 5242880L, CCDB.PATH);
                    }
                }
                else
                {
                    if (info.Length > 20971520L)
                    {
                        removeFlag = true;
                        FSLogger.ErrorC("Release Mode(%d1 MB > %d2 MB): %s1", info.Length, 20971520L, CCDB.PATH);
                    }
                }

                // The returned true makes the constructor ask each ControlDB to create its table
                // after these files are deleted.
                if (removeFlag)
                {
                    string isDevelopMode = FSSystemProperty.IsDevelopMode ? "T" : "F";

                    FSLogger.ErrorC("[Exception] [Developmode(%s1)] The DB file size(%d1) is over Max Size(%d2)",
                        isDevelopMode, info.Length, FSSystemProperty.IsDevelopMode ? 5242880L : 20971520L);
                    FSLogger.Exception(new Exception("The DB file size is over Max Size"));

                    RemoveDBFiles();
                }

                FSLogger.InfoC("Finish check DB File: Reset Flag(%s1)", removeFlag ? "T" : "F");

                return removeFlag;
            }
            catch (Exception e)
            {
                // An exception while checking or deleting is logged and treated as needing table
                // creation, so construction still goes on.
                FSLogger.Exception(e);
                return true;
            }
        }

        /// <summary>
        /// File.Delete does nothing when a file does not exist. Other errors throw into
        /// CheckDBFile's catch, which then returns true.
        /// </summary>
        private void RemoveDBFiles()
        {
            string journalPath = DB.PATH_SHARED_TRUSTED + "/sqlite.db-journal";
            File.Delete(CCDB.PATH);
            File.Delete(journalPath);

            FSLogger.ErrorC("Delete DB Files: %s1, %s2", CCDB.PATH, journalPath);
        }

        /// <summary>
        /// Tests whether uid is one whole token of the '_'-separated list, so 1 is not found in
        /// "12_31". A null list gives false.
        /// </summary>
        public bool IsUIDExist(string uidList, int uid)
        {
            if (uidList == null)
            {
                FSLogger.InfoC("UID List is NULL: %d1", uid);
                return false;
            }

            string[] uids = uidList.Split('_');
            return Array.Exists(uids, item => item == uid.ToString());
        }

        /// <summary>
        /// Returns the character offset of uid inside the list string, not its token index, by
        /// summing each earlier token's length plus one for its separator. For "12_345_6" and "6"
        /// the token index is 2 and the offset is (2+1)+(3+1)=7. A null list or a missing uid
        /// returns -1.
        /// </summary>
        public int GetIndex(string uidList, string uid)
        {
            if (uidList == null)
            {
                FSLogger.InfoC("UID List is NULL: %s1", uid);
                return -1;
            }

            string[] uids = uidList.Split('_');
            int index = Array.FindIndex(uids, item => item == uid);

            if (index == -1)
            {
                FSLogger.InfoC("Can not find UID from List: %s1", uid);
                return index;
            }

            int position = 0;

            for (int i = 0; i < index; i++)
            {
                position += uids[i].Length + 1;
            }

            return position;
        }

        /// <summary>
        /// insertIndex is a character offset of the kind GetIndex returns. At offset 0 the text
        /// "uid_" goes before the first token; at any other offset "_uid" goes there, so the offset
        /// should be the end of a token. With list "12_345" and UID 7, offset 2 gives "12_7_345",
        /// offset 6 gives "12_345_7" and offset 0 gives "7_12_345". A null list, or -1 for either
        /// number, returns null.
        /// </summary>
        public string InsertUIDToList(string insertList, int insertIndex, int insertUID)
        {
            if (insertList == null || insertIndex == -1 || insertUID == -1)
            {
                FSLogger.ErrorC("[Exception] Insert List(%s1), Insert Index(%d1), Insert UID(%d2)", insertList, insertIndex, insertUID);
                FSLogger.Exception(new Exception("Failed to insert uid to list: invalid parameters"));

                return null;
            }

            string insertString;

            if (insertIndex == 0)
            {
                insertString = insertUID.ToString() + "_";
            }
            else
            {
                insertString = "_" + insertUID.ToString();
            }

            FSLogger.DebugC("[InsertUIDtoList Debug] Insert List(%s1), Insert Index(%d1), Insert UID(%d2), Insert String(%s2)",
                                insertList, insertIndex, insertUID, insertString);

            return insertList.Insert(insertIndex, insertString);
        }

        /// <summary>
        /// Returns null on invalid input. A UID that is not found leaves the list unchanged.
        /// </summary>
        public string RemoveUIDFromList(string removeList, int removeUID)
        {
            // -1 as the UID is rejected like a null list. The position is found with GetIndex, so
            // matching is by whole token.
            if (removeList == null || removeUID == -1)
            {
                FSLogger.ErrorC("[Exception] Remove List(%s1), EntityUID(%d1)", removeList, removeUID);
                FSLogger.Exception(new Exception("Failed to remove uid from list: invalid parameters"));

                return null;
            }

            string deleteString, afterList;
            string uid = removeUID.ToString();
            int deleteIndex = GetIndex(removeList, uid);

            if (deleteIndex == -1)
            {
                FSLogger.ErrorC("[Exception] Can not find position index of EntityUID(%s1) from List(%s2)", uid, removeList);
                FSLogger.Exception(new Exception("Failed to remove uid from list: Can not find position index"));

                return removeList;
            }

            // A token after the first is removed together with the separator before it, so the
            // start moves back by one. Removing 345 from "12_345_6" finds offset 3, removes "_345"
            // from offset 2 and leaves "12_6".
            if (deleteIndex == 0)
            {
                deleteString = uid;
            }
            else
            {
                deleteString = "_" + uid;
                deleteIndex--;
            }

            afterList = removeList.Remove(deleteIndex, deleteString.Length);

            // Removing the first token leaves its following separator, so "12_345" minus 12
            // becomes "_345" and this strip gives "345". Removing the only token leaves an empty
            // string, not null.
            if (afterList?.Length > 0 && afterList[0] == '_')
            {
                afterList = afterList.Substring(1);
            }

            FSLogger.DebugC("[RemoveUIDFromList Debug] Before(%s1), After(%s2), EntityUID(%d1)", removeList, afterList, removeUID);

            return afterList;
        }

        /// <summary>
        /// Turns on caching for the entity, element and menu item tables in that order, using the
        /// caller's handler. ClearAllCache turns all three off again in the same order.
        /// </summary>
        public void LoadAllCache(ControlDBHandler handler)
        {
            using (CheckTime ct = new CheckTime("[SQLite BusinessDB CheckTime] LoadAllCache"))
            {
                controlDBEntity.EnableCache(handler);
                controlDBElement.EnableCache(handler);
                controlDBMenuItem.EnableCache(handler);
            }
        }

        public void ClearAllCache()
        {
            using (CheckTime ct = new CheckTime("[SQLite BusinessDB CheckTime] ClearAllCache"))
            {
                controlDBEntity.DisableCache();
                controlDBElement.DisableCache();
                controlDBMenuItem.DisableCache();
            }
        }

        #region [Entity]
        /// <summary>
        /// Get current index of element list
        /// </summary>
        /// <param name="entity"> index of element </param>
        public int GetCurrentElementIndex(Entity entity)
        {
            // Finds the position of entity.CurrentElement in entity.Elements by reference
            // identity; the casts to object keep any overloaded == of the element type out. A null
            // entity, null Elements or no match all return 0, so 0 cannot tell "first element"
            // from "not found". CreateEntityData stores this index as elementIndex, and
            // CompareEntity checks it.
            if (entity == null)
            {
                FSLogger.Exception(new Exception("Failed to get current element index: entity is null"));
                return 0;
            }

            if (entity.Elements == null)
            {
                FSLogger.ErrorC("Elements is null: %s1", entity.ID);
                return 0;
            }

            for (int i = 0; i < entity.Elements.Length; i++)
            {
                if ((object)entity.Elements[i] == (object)entity.CurrentElement)
                {
                    return i;
                }
            }

            return 0;
        }

        /// <summary>
        /// Compare Entity between sour and dest
        /// </summary>
        /// <param name="sour"> Entity </param>
        /// <param name="dest"> TableEntity </param>
        /// <returns>
        /// true:   Entity and TableEntity are equal
        /// false:  They are different, or failed to compare
        /// </returns>
        public bool CompareEntity(Entity sour, TableEntity dest)
        {
            // Only the ID, Visible and the current element index are compared; elements and menu
            // items have their own compare methods. string.Compare returns 0 when both strings are
            // null, so two null IDs count as equal.
            if (sour == null || dest == null)
            {
                FSLogger.ErrorC("[Exception] Entity(sour) or TableEntity(dest) is null: sour.ID(%s1) / dest.componentID(%s2)", sour?.ID, dest?.componentID);
                FSLogger.Exception(new Exception("Entity(sour) or TableEntity(dest) is null"));

                return false;
            }

            int index;

            if (string.Compare(sour.ID, dest.componentID) != 0)
            {
                FSLogger.ErrorC("DIFF Entity: sour.ID:%s1 != dest.componentID:%s2", sour.ID, dest.componentID);
                return false;
            }

            if (sour.Visible != dest.visible)
            {
                FSLogger.ErrorC("DIFF Entity: sour.Visible:%s1 != dest.visible:%s2", sour.Visible?"T":"F", dest.visible?"T":"F");
                return false;
            }

            index = GetCurrentElementIndex(sour);
            if (index != dest.elementIndex)
            {
                FSLogger.ErrorC("DIFF Entity: index:%d1 != dest.elementIdx:%d2", index, dest.elementIndex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Compare Element between sour and dest
        /// </summary>
        /// <param name="sour"> Element </param>
        /// <param name="dest"> TableElement </param>
        /// <returns>
        /// true:   Element and TableElement are equal
        /// false:  They are different, or failed to compare
        /// </returns>
        public bool CompareElement(Element sour, TableElement dest)
        {
            // Compares the element ID, UI JSON and focus flag in that order, logging only the
            // first difference found.
            if (sour == null || dest == null)
            {
                FSLogger.ErrorC("[Exception] Element(sour) or TableElement(dest) is null: sour.ElementID(%s1) / dest.elementID(%s2)", sour?.ElementID, dest?.elementID);
                FSLogger.Exception(new Exception("Element(sour) or TableElement(dest) is null"));

                return false;
            }

            if (string.Compare(sour.ElementID, dest.elementID) != 0)
            {
                FSLogger.ErrorC("DIFF Element: sour.ElementID:%s1 != dest.elementID:%s2", sour.ElementID, dest.elementID);
                return false;
            }

            if (string.Compare(sour.UIJson, dest.UIJson) != 0)
            {
                FSLogger.ErrorC("DIFF Element: sour.UIJson:%s1", sour.UIJson);
                FSLogger.ErrorC("DIFF Element: dest.UIJson:%s1", dest.UIJson);
                return false;
            }

            if (sour.Focusable != dest.elementFocusable)
            {
                FSLogger.ErrorC("DIFF Element: sour.Focusable:%s1 != dest.focusable:%s2", sour.Focusable?"T":"F", dest.elementFocusable?"T":"F");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Compare MenuItem between sour and dest
        /// </summary>
        /// <param name="sour"> MenuItem </param>
        /// <param name="dest"> TableMenuItem </param>
        /// <returns>
        /// true:   MenuItem and TableMenuItem are equal
        /// false:  They are different, or failed to compare
        /// </returns>
        public bool CompareMenuItem(MenuItem sour, TableMenuItem dest)
        {
            // Checks eight fields in order: ID, TitleType, Title, TitleImage, Enable, Visible,
            // VoiceType and SelectLoadingTime. It returns false at the first field that differs,
            // so the log names only that field.
            if (sour == null || dest == null)
            {
                FSLogger.ErrorC("[Exception] MenuItem(sour) or TableMenuItem(dest) is null: sour.ID(%s1) / dest.menuItemID(%s2)", sour?.ID, dest?.menuItemID);
                FSLogger.Exception(new Exception("MenuItem(sour) or TableMenuItem(dest) is null"));

                return false;
            }

            if (string.Compare(sour.ID, dest.menuItemID) != 0)
            {
                FSLogger.ErrorC("DIFF MenuItem: sour.ID:%s1 != dest.menuItemID:%s2", sour.ID, dest.menuItemID);
                return false;
            }

            if (sour.TitleType != dest.TitleType)
            {
                FSLogger.ErrorC("DIFF MenuItem: sour.TitleType:%s1 != dest.TitleType:%s2", FSLogger.GetEnumName(sour.TitleType), FSLogger.GetEnumName(dest.TitleType));
                return false;
            }

            if (string.Compare(sour.Title, dest.Title) != 0)
            {
                FSLogger.ErrorC("DIFF MenuItem: sour.Title:%s1 != dest.Title:%s2", sour.Title, dest.Title);
                return false;
            }

            if (string.Compare(sour.TitleImage, dest.TitleImage) != 0)
            {
                FSLogger.ErrorC("DIFF MenuItem: sour.TitleImage:%s1 != dest.TitleImage:%s2", sour.TitleImage, dest.TitleImage);
                return false;
            }

            if (sour.Enable != dest.enable)
            {
                FSLogger.ErrorC("DIFF MenuItem: sour.Enable:%s1 != dest.enable:%s2", sour.Enable?"T":"F", dest.enable?"T":"F");
                return false;
            }

            if (sour.Visible != dest.visible)
            {
                FSLogger.ErrorC("DIFF MenuItem: sour.Visible:%s1 != dest.visible:%s2", sour.Visible?"T":"F", dest.visible?"T":"F");
                return false;
            }

            if (sour.VoiceType != dest.VoiceType)
            {
                FSLogger.ErrorC("DIFF MenuItem: sour.VoiceType:%s1 != dest.VoiceType:%s2", FSLogger.GetEnumName(sour.VoiceType), FSLogger.GetEnumName(dest.VoiceType));
                return false;
            }

            if (sour.SelectLoadingTime != dest.SelectLoadingTime)
            {
                FSLogger.ErrorC("DIFF MenuItem: sour.SelectLoadingTime:%d1 != dest.SelectLoadingTime:%d2", sour.SelectLoadingTime, dest.SelectLoadingTime);
                return false;
            }

            return true;
        }

        /// <summary>
        /// It shoud be used when create parent entity with child elements and menuitems
        /// </summary>
        /// <param name="parentUID"> parent uid</param>
        public TableEntity CreateEntityData(ControlDBHandler handler, int parentUID, Entity entity)
        {
            // Builds an entity row with no elements, menu items or child lists, records the
            // current element index, and allocates the row. Returns null when entity is null or
            // when Alloc returns null.
            if (entity == null)
            {
                FSLogger.ErrorC("[Exception] entity is null: ParentUID(%d1), ID(%s1)", parentUID, entity?.ID);
                FSLogger.Exception(new Exception("Failed to create EntityData: entity is null"));

                return null;
            }

            TableEntity dbEntity = new TableEntity
            {
                componentID = entity.ID,
                parentUID = parentUID,
                visible = entity.Visible,
                childEntityList = null,
                childElementList = null,

                elementCount = 0,
                elementIndex = GetCurrentElementIndex(entity),
                elementID = null,
                UIJson = null,
                elementFocusable = false,

                menuItemCount = 0,
                childMenuItemList = null
            };

            int? entityUID = controlDBEntity.Alloc(handler, dbEntity);

            if (entityUID == null)
            {
                FSLogger.ErrorC("[Exception] Failed to alloc entity data: ParentUID(%d1), ID(%s1)", parentUID, entity?.ID);
                FSLogger.Exception(new Exception("Failed to alloc entity data"));

                return null;
            }

            return dbEntity;
        }

        /// <summary>
        /// It shoud be used when create parent entity with child elements and menuitems
        /// </summary>
        /// <param name="parentUID"> parent uid</param>
        public int CreateEntity(ControlDBHandler handler, int parentUID, Entity entity)
        {
            // Returns -1 on failure. Otherwise it returns the UID held by the row object that
            // CreateEntityData returned.
            TableEntity dbEntity = CreateEntityData(handler, parentUID, entity);

            if (dbEntity == null)
            {
                FSLogger.ErrorC("[Exception] Failed to create new db entity: ParentUID(%d1), ID(%s1)", parentUID, entity?.ID);
                FSLogger.Exception(new Exception("Failed to create new db entity"));

                return -1;
            }

            return dbEntity.UID;
        }

        /// <summary>
        /// A null row is logged and nothing is written.
        /// </summary>
        public void UpdateEntity(ControlDBHandler handler, TableEntity updateEntity)
        {
            if (updateEntity == null)
            {
                FSLogger.Exception(new Exception("[UpdateEntity Exception] Failed to update entity: TableEntity is null"));
                return;
            }

            controlDBEntity.Update(handler, updateEntity);
        }

        /// <summary>
        /// Removes this entity's UID from its parent's childEntityList and saves the parent.
        /// Entities that are not found, or whose parentUID is 0 or less, are left alone, as are
        /// parents without a list.
        /// </summary>
        private void RemoveEntityChildList(ControlDBHandler handler, int entityDataID)
        {
            TableEntity dbEntity = GetEntity(handler, entityDataID);

            if (dbEntity?.parentUID > 0)
            {
                TableEntity parentDBEntity = GetEntity(handler, dbEntity.parentUID);

                if (parentDBEntity?.childEntityList != null)
                {
                    parentDBEntity.childEntityList = RemoveUIDFromList(parentDBEntity.childEntityList, entityDataID);
                    UpdateEntity(handler, parentDBEntity);
                }
            }
        }

        /// <summary>
        /// Menu items and element rows carrying this entity UID are deleted before the entity row
        /// itself. Child entities are not deleted here. With updateChildEntityList the parent's
        /// list is fixed first, while the entity row can still be read for its parentUID. Returns
        /// the result of the entity delete.
        /// </summary>
        public bool DeleteEntity(ControlDBHandler handler, int entityDataID, bool updateChildEntityList=false)
        {
            if (updateChildEntityList)
            {
                RemoveEntityChildList(handler, entityDataID);
            }

            controlDBMenuItem.Delete(handler, "entityUID", entityDataID);
            controlDBElement.Delete(handler, "entityUID", entityDataID);
            bool ret = controlDBEntity.Delete(handler, entityDataID);

            return ret;
        }

        /// <summary>
        /// Follows DeleteEntity's order for many UIDs at once. The UIDs are joined as "3, 8, 15"
        /// for the DeleteList calls, and each entity is unlinked from its parent first when asked.
        /// Returns the entity DeleteList result, or 0 for a null or empty list.
        /// </summary>
        public int DeleteEntityList(ControlDBHandler handler, List<int> entityUIDList, bool updateChildEntityList=false)
        {
            if (entityUIDList == null || entityUIDList.Count == 0)
            {
                FSLogger.ErrorC("Entity UID List is empty", entityUIDList?.Count ?? -1, updateChildEntityList?"T":"F");
                return 0;
            }
 
            string uidList = null;

            foreach (int entityUID in entityUIDList)
            {
                if (uidList == null)
                {
                    uidList = entityUID.ToString();
                }
                else
                {
                    uidList += $", {entityUID}";
                }

                if (updateChildEntityList)
                {
                    RemoveEntityChildList(handler, entityUID);
                }
            }

            FSLogger.DebugC("Entity List(%s1)", uidList);
            
            // Menu items and elements go before the entity rows, as in DeleteEntity.
            controlDBMenuItem.DeleteList(handler, "entityUID", uidList);
            controlDBElement.DeleteList(handler, "entityUID", uidList);
            int ret = controlDBEntity.DeleteList(handler, "UID", uidList);

            return ret;
        }

        public TableEntity GetEntity(ControlDBHandler handler, int entityDataID)
        {
            return controlDBEntity.Get(handler, entityDataID);
        }

        public List<TableEntity> GetEntityList(ControlDBHandler handler)
        {
            return controlDBEntity.List(handler, String.Empty, 0);
        }

        /// <summary>
        /// Filters the entity rows on the componentID column with the given string.
        /// </summary>
        public List<TableEntity> GetEntityList(ControlDBHandler handler, string entityDataID)
        {
            return controlDBEntity.List(handler, "componentID", entityDataID);
        }

        /// <summary>
        /// It shoud be used with parentDataID
        /// </summary>
        public List<TableEntity> GetSiblingEntityListOfParent(ControlDBHandler handler, int parentDataID)
        {
            // Lists entities whose parentUID is parentDataID, in the order ControlDB returns, not
            // in the parent's childEntityList order.
            return controlDBEntity.List(handler, "parentUID", parentDataID);
        }

        /// <summary>
        /// Returns the parent's own childEntityList string, or null when the parent is not found.
        /// </summary>
        public string GetSiblingEntityList(ControlDBHandler handler, int parentDataID)
        {
            return GetEntity(handler, parentDataID)?.childEntityList;
        }

        public string GetChildEntityList(ControlDBHandler handler, int entityDataID)
        {
            return GetEntity(handler, entityDataID)?.childEntityList;
        }

        /// <summary>
        /// Delegates to GetSortedChildEntityList with the parent's UID, so the result is that
        /// parent's children ordered by its childEntityList.
        /// </summary>
        public List<TableEntity> GetSortedSiblingEntityList(ControlDBHandler handler, int parentDataID)
        {
            return GetSortedChildEntityList(handler, parentDataID);
        }

        /// <summary>
        /// Passes both the parentUID filter and the parent's '_'-joined list to SortedList. A
        /// parent that is not found, or has no list, gives an empty list.
        /// </summary>
        public List<TableEntity> GetSortedChildEntityList(ControlDBHandler handler, int entityDataID)
        {
            string childEntityList = GetChildEntityList(handler, entityDataID);

            if (childEntityList == null)
            {
                return new List<TableEntity>();
            }

            return controlDBEntity.SortedList(handler, "parentUID", entityDataID, childEntityList);
        }
        
        public List<TableEntity> GetRangeSortedSiblingEntityList(ControlDBHandler handler, int start, int count, int parentDataID)
        {
            return GetRangeSortedChildEntityList(handler, start, count, parentDataID);
        }

        /// <summary>
        /// start and count are passed with the child list to RangeSortedList to pick a slice of the
        /// ordered children. No parentUID filter is passed here.
        /// </summary>
        public List<TableEntity> GetRangeSortedChildEntityList(ControlDBHandler handler, int start, int count, int entityDataID)
        {
            string childEntityList = GetChildEntityList(handler, entityDataID);

            if (childEntityList == null)
            {
                return new List<TableEntity>();
            }

            return controlDBEntity.RangeSortedList(handler, start, count, childEntityList);
        }
        #endregion


        #region [Element]
        /// <summary>
        /// It should be used when create parent entity with child elements and menuitems
        /// </summary>
        /// <param name="element">Element to create in DB</param>
        public TableElement CreateElementData(ControlDBHandler handler, TableEntity dbEntity, Element element)
        {
            // An entity's first element is written into the entity's own columns and returned as a
            // UID-0 view; later elements get their own rows with entityUID set. The first branch
            // also sets elementCount to 1 and clears the inline menu item fields. The second
            // branch leaves the entity's elementCount and childElementList as they are. Returns
            // null if element or dbEntity is null.
            if (element == null)
            {
                FSLogger.ErrorC("[Exception] element is null: EntityUID(%d1)", dbEntity?.UID ?? -1);
                FSLogger.Exception(new Exception("Failed to create ElementData: element is null"));

                return null;
            }

            if (dbEntity == null)
            {
                FSLogger.ErrorC("[Exception] entity is null: EntityUID(%d1), ElementID(%s1)", dbEntity?.UID ?? -1, element.ElementID);
                FSLogger.Exception(new Exception("Failed to create ElementData: entity is null"));

                return null;
            }

            int entityDataID = dbEntity.UID;
            TableElement dbElement;

            if (dbEntity.elementCount == 0)
            {
                dbEntity.elementCount = 1;
                dbEntity.elementID = element.ElementID;
                dbEntity.UIJson = element.UIJson;
                dbEntity.elementFocusable = element.Focusable;

                dbEntity.menuItemCount = 0;
                dbEntity.childMenuItemList = null;

                // Saved before GetDefaultElement builds its view from the same object, so the
                // returned element matches the stored row.
                controlDBEntity.Update(handler, dbEntity);

                dbElement = GetDefaultElement(dbEntity);
            }
            else
            {
                dbElement = new TableElement
                {
                    entityUID = entityDataID,
                    elementID = element.ElementID,
                    UIJson = element.UIJson,
                    elementFocusable = element.Focusable,
                    menuItemCount = 0,
                    childMenuItemList = null
                };

                dbElement.UID = controlDBElement.Alloc(handler, dbElement);
            }

            return dbElement;
        }

        /// <summary>
        /// It should be used when create parent entity with child elements and menuitems
        /// </summary>
        /// <param name="element">Element to create in DB</param>
        public int CreateElement(ControlDBHandler handler, TableEntity dbEntity, Element element)
        {
            // Returns -1 on failure. Otherwise it returns the new element's UID, which is 0 for an
            // entity's first element.
            TableElement dbElement = CreateElementData(handler, dbEntity, element);

            if (dbElement == null)
            {
                FSLogger.ErrorC("[Exception] Failed to create new db element: EntityUID(%d1), ElementID(%s1)", dbEntity?.UID ?? -1, element?.ElementID);
                FSLogger.Exception(new Exception("Failed to create new db element"));

                return -1;
            }

            return dbElement.UID;
        }

        /// <summary>
        /// Reads the owning entity first, because a UID-0 element must be written into that entity
        /// row.
        /// </summary>
        public void UpdateElement(ControlDBHandler handler, TableElement updateElement)
        {
            TableEntity dbEntity = GetEntity(handler, updateElement.entityUID);
            UpdateElement(handler, dbEntity, updateElement);
        }

        /// <summary>
        /// A UID-0 element is stored by copying its fields, including menuItemCount and
        /// childMenuItemList, into the entity row and updating that row. Any other element updates
        /// its own row. For UID 0 a null updateEntity is logged and nothing is written.
        /// </summary>
        public void UpdateElement(ControlDBHandler handler, TableEntity updateEntity, TableElement updateElement)
        {
            if (updateElement == null)
            {
                FSLogger.Exception(new Exception("[UpdateElement Exception] Failed to update element: TableElement is null"));
                return;
            }

            if (updateElement.UID == 0) 
            {
                if (updateEntity == null)
                {
                    FSLogger.ErrorC("[Exception] entity is null: EntityUID(%d1), ElementUID(%d2), ElementID(%s1)", 
                        updateElement.entityUID, updateElement.UID, updateElement.elementID);
                    FSLogger.Exception(new Exception("[UpdateElement Exception] update entity is null"));
                    return;
                }

                updateEntity.elementID = updateElement.elementID;
                updateEntity.UIJson = updateElement.UIJson;
                updateEntity.elementFocusable = updateElement.elementFocusable;

                updateEntity.menuItemCount = updateElement.menuItemCount;
                updateEntity.childMenuItemList = updateElement.childMenuItemList;

                controlDBEntity.Update(handler, updateEntity);
            }
            else
            {
                controlDBElement.Update(handler, updateElement);
            }
        }

        public void UpdateElement(ControlDBHandler handler, TableElement updateElement, Element newElement)
        {
            TableEntity dbEntity = GetEntity(handler, updateElement.entityUID);
            UpdateElement(handler, dbEntity, updateElement, newElement);
        }

        public void UpdateElement(ControlDBHandler handler, TableEntity updateEntity, TableElement updateElement, Element newElement)
        {
            if (updateElement == null || newElement == null)
            {
                FSLogger.ErrorC("[Exception] Failed to update element: TableElementID(%s1), ElementID(%s2)", updateElement?.elementID, newElement?.ElementID);
                FSLogger.Exception(new Exception("[UpdateElement Exception] Failed to update element: TableElement or Element is null"));

                return;
            }

            // Only the ID, UI JSON and focus flag come from newElement. The UID and menu item
            // fields stay as they are, so the UID-based routing below still reaches the same row.
            updateElement.elementID = newElement.ElementID;
            updateElement.UIJson = newElement.UIJson;
            updateElement.elementFocusable = newElement.Focusable;

            UpdateElement(handler, updateEntity, updateElement);
        }

        /// <summary>
        /// Looks up the entity first. If none is found, the next overload logs and returns.
        /// </summary>
        public void DeleteElement(ControlDBHandler handler, int entityDataID, TableElement dbElement, bool updateElementList=true)
        {
            TableEntity dbEntity = GetEntity(handler, entityDataID);
            DeleteElement(handler, dbEntity, dbElement, updateElementList);
        }

        /// <summary>
        /// Deletes the element's menu items without touching its menu item fields, then empties or
        /// deletes the element. With updateElementList the entity's elementCount is lowered (never
        /// below 0), a non-zero UID is dropped from childElementList, and the entity is saved once
        /// at the end. Without it, only a UID-0 element causes an entity update.
        /// </summary>
        public void DeleteElement(ControlDBHandler handler, TableEntity dbEntity, TableElement dbElement, bool updateElementList=true)
        {
            if (dbEntity == null)
            {
                FSLogger.ErrorC("[Exception] DBEntity is null: ElementUID(%d1), UpdateElementList(%s1)", dbElement.UID, updateElementList?"T":"F");
                FSLogger.Exception(new Exception("[DeleteElement Exception] DBEntity is null"));

                return;
            }

            int entityDataID = dbEntity.UID;

            if (dbElement == null)
            {
                FSLogger.ErrorC("[Exception] DBElement is null: EntityUID(%d1), UpdateElementList(%s1)", entityDataID, updateElementList?"T":"F");
                FSLogger.Exception(new Exception("[DeleteElement Exception] DBElement is null"));

                return;
            }

            DeleteAllMenuItemsOfElement(handler, dbEntity, dbElement, false);

            // The default element has no row of its own; clearing its inline columns is how it is
            // deleted.
            if (dbElement.UID == 0)
            {
                dbEntity.elementID = null;
                dbEntity.UIJson = null;
                dbEntity.elementFocusable = false;

                dbEntity.menuItemCount = 0;
                dbEntity.childMenuItemList = null;

                // When updateElementList is true, the update at the end saves these cleared
                // columns together with the new count.
                if (!updateElementList)
                {
                    controlDBEntity.Update(handler, dbEntity);
                }
            }
            else
            {
                controlDBElement.Delete(handler, dbElement.UID);
            }

            if (updateElementList)
            {
                // elementCount includes the default element, so it drops whether the deleted
                // element was inline or a row.
                dbEntity.elementCount--;
                if (dbEntity.elementCount < 0)
                {
                    FSLogger.ErrorC("[Exception] Invalid ElementCount(%d1), EntityUID(%d2), ElementUID(%d3), UpdateElementList(%s1)",
                        dbEntity.elementCount, entityDataID, dbElement.UID, updateElementList ? "T" : "F");
                    FSLogger.Exception(new Exception("[DeleteElement Exception] Invalid Element Count"));

                    dbEntity.elementCount = 0;
                }

                if (dbElement.UID != 0)
                {
                    dbEntity.childElementList = RemoveUIDFromList(dbEntity.childElementList, dbElement.UID);
                }

                controlDBEntity.Update(handler, dbEntity);
            }
        }

        public void DeleteAllElements(ControlDBHandler handler, int entityDataID, bool updateElementList=true)
        {
            TableEntity dbEntity = GetEntity(handler, entityDataID);
            DeleteAllElements(handler, dbEntity, updateElementList);
        }

        /// <summary>
        /// Deletes every menu item of the entity and every element row with its entityUID, then
        /// clears the inline default element. With updateElementList the count, current index and
        /// child list are reset as well. The entity row is saved either way.
        /// </summary>
        public void DeleteAllElements(ControlDBHandler handler, TableEntity dbEntity, bool updateElementList=true)
        {
            if (dbEntity == null)
            {
                FSLogger.ErrorC("[Exception] DBEntity is null: UpdateElementList(%s1)", updateElementList?"T":"F");
                FSLogger.Exception(new Exception("[DeleteAllElements Exception] DBEntity is null"));

                return;
            }

            // false because the menu item fields this would rewrite are cleared just below anyway.
            DeleteAllMenuItems(handler, dbEntity, false);
            controlDBElement.Delete(handler, "entityUID", dbEntity.UID);
            
            dbEntity.elementID = null;
            dbEntity.UIJson = null;
            dbEntity.elementFocusable = false;

            dbEntity.menuItemCount = 0;
            dbEntity.childMenuItemList = null;

            if (updateElementList)
            {
                dbEntity.elementCount = 0;
                dbEntity.elementIndex = 0;
                dbEntity.childElementList = null;
            }

            controlDBEntity.Update(handler, dbEntity);
        }

        public TableElement GetElement(ControlDBHandler handler, int entityDataID, int elementDataID)
        {
            // UID 0 builds the default element from the entity row. Any other UID reads the
            // element table directly, so entityDataID matters only for UID 0.
            if (elementDataID == 0)
            {
                return GetDefaultElement(controlDBEntity.Get(handler, entityDataID));
            }

            return controlDBElement.Get(handler, elementDataID);
        }

        public TableElement GetElement(ControlDBHandler handler, TableEntity dbEntity, int elementDataID)
        {
            if (elementDataID == 0)
            {
                return GetDefaultElement(dbEntity);
            }

            return controlDBElement.Get(handler, elementDataID);
        }

        /// <summary>
        /// Builds a TableElement that mirrors the entity's inline element columns, with UID 0 and
        /// entityUID set to the entity's UID, and makes no database call. dbEntity must not be
        /// null. Changes to the returned object reach the database only through UpdateElement.
        /// </summary>
        public TableElement GetDefaultElement(TableEntity dbEntity)
        {
            TableElement dbElement = new TableElement
            {
                entityUID = dbEntity.UID,
                elementID = dbEntity.elementID,
                UIJson = dbEntity.UIJson,
                elementFocusable = dbEntity.elementFocusable,
                menuItemCount = dbEntity.menuItemCount,
                childMenuItemList = dbEntity.childMenuItemList,
                UID = 0,
            };
            
            return dbElement;
        }

        public List<TableElement> GetElementList(ControlDBHandler handler)
        {
            return controlDBElement.List(handler, String.Empty, 0);
        }

        public List<TableElement> GetElementListOfEntity(ControlDBHandler handler, int entityDataID)
        {
            TableEntity dbEntity = GetEntity(handler, entityDataID);
            return GetElementListOfEntity(handler, dbEntity);
        }

        /// <summary>
        /// Returns the default element first, then every element row with this entityUID, in the
        /// order ControlDB returns. If elementCount is not one more than the number of rows, only
        /// the default element is returned; for example, elementCount 3 needs exactly 2 rows.
        /// </summary>
        public List<TableElement> GetElementListOfEntity(ControlDBHandler handler, TableEntity dbEntity)
        {
            List<TableElement> dbElementList = new List<TableElement>();

            if (dbEntity == null)
            {
                FSLogger.Exception(new Exception("[GetElementListOfEntity Exception] DBEntity is null"));
                return dbElementList;
            }

            int entityDataID = dbEntity.UID;

            if (dbEntity.elementCount == 0)
            {
                FSLogger.InfoC("[GetElementListOfEntity Info] There is no elements of EntityUID(%d1)", entityDataID);
                return dbElementList;
            }

            dbElementList.Add(GetDefaultElement(dbEntity));

            if (dbEntity.elementCount > 1)
            {
                List<TableElement> childDBElementList = controlDBElement.List(handler, "entityUID", entityDataID);

                if (childDBElementList == null || dbEntity.elementCount != childDBElementList.Count + 1)
                {
                    FSLogger.ErrorC("[Exception] EntityUID(%d1): ElementCount(%d2) != ListCount(%d3)", 
                        entityDataID, dbEntity.elementCount, childDBElementList != null ? childDBElementList.Count + 1 : -1);
                    FSLogger.Exception(new Exception("[GetElementListOfEntity Exception] Element List is invalid or list count is not matched"));

                    return dbElementList;
                }

                dbElementList.AddRange(childDBElementList);
            }

            return dbElementList;
        }

        internal string GetChildElementList(ControlDBHandler handler, int entityDataID)
        {
            return GetEntity(handler, entityDataID)?.childElementList;
        }

        public List<TableElement> GetSortedChildElementList(ControlDBHandler handler, int entityDataID)
        {
            TableEntity dbEntity = GetEntity(handler, entityDataID);
            return GetSortedChildElementList(handler, dbEntity);
        }

        /// <summary>
        /// Like GetElementListOfEntity, but the rows after the default element follow the entity's
        /// childElementList order. A null list with more than one element returns only the default
        /// element.
        /// </summary>
        public List<TableElement> GetSortedChildElementList(ControlDBHandler handler, TableEntity dbEntity)
        {
            List<TableElement> dbElementList = new List<TableElement>();

            if (dbEntity == null)
            {
                FSLogger.ErrorC("[GetSortedChildElementList Exception] DB Entity is null");
                return dbElementList;
            }

            int entityDataID = dbEntity.UID;
            
            if (dbEntity.elementCount == 0)
            {
                return dbElementList;
            }

            dbElementList.Add(GetDefaultElement(dbEntity));

            if (dbEntity.elementCount > 1)
            {
                if (dbEntity.childElementList == null)
                {
                    FSLogger.ErrorC("[GetSortedChildElementList Exception] Child Element List is null: Element Count(%d1), EntityUID(%d2)",
                        dbEntity.elementCount, entityDataID);
                    return dbElementList;
                }

                dbElementList.AddRange(controlDBElement.SortedList(handler, "entityUID", entityDataID, dbEntity.childElementList));
            }

            return dbElementList;
        }

        /// <summary>
        /// Use every element list of child entity for join 
        /// </summary>
        public List<TableElement> GetElementListJoinedByTable(ControlDBHandler handler, int entityDataID)
        {
            // Gathers the entities whose parentUID is entityDataID and adds each one's default
            // element in that order, then appends the element rows belonging to those entities.
            // Returns an empty list when there are none.
            List<TableElement> dbElementList = new List<TableElement>();

            List<TableEntity> siblingDBEntityList = GetSiblingEntityListOfParent(handler, entityDataID);

            if (siblingDBEntityList == null || siblingDBEntityList.Count == 0)
            {
                FSLogger.ErrorC("[GetElementListJoinedByTable Error] EntityID(%d1)", entityDataID);
                return dbElementList;
            }

            string entityList = null;

            // EntityUID -> DB Entity
            foreach (TableEntity dbEntity in siblingDBEntityList)
            {
                dbElementList.Add(GetDefaultElement(dbEntity));

                if (entityList == null)
                {
                    // entityList is null here, and adding to null in C# gives just the UID text,
                    // for example "12". Later UIDs extend it to "12_15".
                    entityList += dbEntity.UID.ToString();
                }
                else
                {
                    entityList += "_" + dbEntity.UID.ToString();
                }
            }

            // When the entity table is cached, the join runs over the collected UID list.
            // Otherwise it joins in SQL on parentUID. Both follow the default elements gathered
            // above.
            if (controlDBEntity.HasCache())
            {
                dbElementList.AddRange(controlDBElement.JoinList(handler, entityList)); // UIDs
                return dbElementList;
            }

            dbElementList.AddRange(controlDBElement.JoinList(handler, "TableEntity", "parentUID", entityDataID)); // parentUID
            return dbElementList;
        }
        #endregion


        #region [MenuItem]
        /// <summary>
        /// It should be used when create child menuitems of new db element (clone parent elementUID)
        /// </summary>
        /// <param name="elementDataID"> Parent ElementUID</param>
        public TableMenuItem CreateMenuItemData(ControlDBHandler handler, int entityDataID, int elementDataID, MenuItem menuItem)
        {
            // Builds a menu item row linked to both the entity and the element UID; elementDataID
            // 0 links it to the entity's inline element. Returns null for a null menuItem or when
            // Alloc returns null. The element's menuItemCount and childMenuItemList are not
            // changed here.
            if (menuItem == null)
            {
                FSLogger.ErrorC("[Exception] Failed to create new menuitem data: EntityUID(%d1), ElementUID(%d2)", entityDataID, elementDataID);
                FSLogger.Exception(new Exception("[CreateMenuItemData Exception] Failed to create new menuitem data"));

                return null;
            }

            TableMenuItem dbMenuItem = new TableMenuItem
            {
                entityUID = entityDataID,
                elementUID = elementDataID,
                menuItemID = menuItem.ID,
                TitleType = menuItem.TitleType,
                Title = menuItem.Title,
                TitleImage = menuItem.TitleImage,
                enable = menuItem.Enable,
                visible = menuItem.Visible,
                VoiceType = menuItem.VoiceType,
                SelectLoadingTime = menuItem.SelectLoadingTime
            };

            int? menuItemUID = controlDBMenuItem.Alloc(handler, dbMenuItem);

            if (menuItemUID == null)
            {
                FSLogger.ErrorC("[Exception] Failed to alloc menuitem data: EntityUID(%d1), ElementUID(%d2)", entityDataID, elementDataID);
                FSLogger.Exception(new Exception("[CreateMenuItemData Exception] Failed to alloc menuitem data"));

                return null;
            }

            return dbMenuItem;
        }

        /// <summary>
        /// It should be used when create child menuitems of new db element (clone parent elementUID)
        /// </summary>
        /// <param name="elementDataID"> Parent ElementUID</param>
        public int CreateMenuItem(ControlDBHandler handler, int entityDataID, int elementDataID, MenuItem menuItem)
        {
            // Returns -1 on failure. Otherwise it returns the UID on the row object that
            // CreateMenuItemData returned.
            TableMenuItem dbMenuItem = CreateMenuItemData(handler, entityDataID, elementDataID, menuItem);

            if (dbMenuItem == null)
            {
                FSLogger.ErrorC("[Exception] Failed to create new menuitem: EntityUID(%d1), ElementUID(%d2)", entityDataID, elementDataID);
                FSLogger.Exception(new Exception("[CreateMenuItem Exception] Failed to create new menuitem"));

                return -1;
            }

            return dbMenuItem.UID;
        }

        public void UpdateMenuItem(ControlDBHandler handler, TableMenuItem updateMenuItem)
        {
            if (updateMenuItem == null)
            {
                FSLogger.Exception(new Exception("[UpdateMenuItem Exception] Failed to update menuitem: TableMenuItem is null"));
                return;
            }

            controlDBMenuItem.Update(handler, updateMenuItem);
        }

        public void UpdateMenuItem(ControlDBHandler handler, TableMenuItem updateMenuItem, MenuItem newMenuItem)
        {
            if (updateMenuItem == null || newMenuItem == null)
            {
                FSLogger.ErrorC("[Exception] Failed to update menuitem: TableMenuItemID(%s1), MenuItem(%s2)", updateMenuItem?.menuItemID, newMenuItem?.ID);
                FSLogger.Exception(new Exception("[UpdateMenuItem Exception] Failed to update menuitem: TableMenuItem or MenuItem is null"));

                return;
            }

            // Copies the same eight fields that CompareMenuItem checks, keeping the row's UID and
            // its entity and element links, then saves the row.
            updateMenuItem.menuItemID = newMenuItem.ID;
            updateMenuItem.TitleType = newMenuItem.TitleType;
            updateMenuItem.Title = newMenuItem.Title;
            updateMenuItem.TitleImage = newMenuItem.TitleImage;
            updateMenuItem.enable = newMenuItem.Enable;
            updateMenuItem.visible = newMenuItem.Visible;
            updateMenuItem.VoiceType = newMenuItem.VoiceType;
            updateMenuItem.SelectLoadingTime = newMenuItem.SelectLoadingTime;

            UpdateMenuItem(handler, updateMenuItem);
        }

        public void DeleteMenuItem(ControlDBHandler handler, TableElement dbElement, int menuItemDataID, bool updateMenuItemList=true)
        {
            // Looks up the owning entity so that a UID-0 element can be saved back into the entity
            // row.
            TableEntity dbEntity = GetEntity(handler, dbElement.entityUID);
            DeleteMenuItem(handler, dbEntity, dbElement, menuItemDataID, updateMenuItemList);
        }

        /// <summary>
        /// The menu item row is deleted before the list check, so it is removed even when the
        /// element records no menu items. With updateMenuItemList the count drops (never below 0)
        /// and the UID leaves childMenuItemList. The element is then saved through UpdateElement,
        /// which writes a UID-0 element into dbEntity.
        /// </summary>
        public void DeleteMenuItem(ControlDBHandler handler, TableEntity dbEntity, TableElement dbElement, int menuItemDataID, bool updateMenuItemList=true)
        {
            if (dbElement == null)
            {
                FSLogger.ErrorC("[Exception] DBElement is null: MenuItemUID(%d1), UpdateMenuItemList(%s1)", menuItemDataID, updateMenuItemList?"T":"F");
                FSLogger.Exception(new Exception("[DeleteMenuItem Exception] DBElement is null"));

                return;
            }

            controlDBMenuItem.Delete(handler, menuItemDataID);

            if (updateMenuItemList)
            {
                if (dbElement.menuItemCount == 0 && (dbElement.childMenuItemList == null || dbElement.childMenuItemList.Length == 0))
                {
                    FSLogger.InfoC("[DeleteMenuItem Info] No MenuItems: EntityUID(%d1), ElementUID(%d2), MenuItemUID(%d3), UpdateMenuItemList(%s1)",
                        dbElement.entityUID, dbElement.UID, menuItemDataID, updateMenuItemList?"T":"F");
                    return;
                }

                dbElement.menuItemCount--;
                if (dbElement.menuItemCount < 0)
                {
                    dbElement.menuItemCount = 0;
                }

                dbElement.childMenuItemList = RemoveUIDFromList(dbElement.childMenuItemList, menuItemDataID);

                // With a null dbEntity a UID-0 element is only logged and not saved. Element rows
                // are saved regardless.
                UpdateElement(handler, dbEntity, dbElement);
            }
        }

        public void DeleteAllMenuItemsOfElement(ControlDBHandler handler, TableElement dbElement, bool updateMenuItemList=true)
        {
            TableEntity dbEntity = GetEntity(handler, dbElement.entityUID);
            DeleteAllMenuItemsOfElement(handler, dbEntity, dbElement, updateMenuItemList);
        }

        public void DeleteAllMenuItemsOfElement(ControlDBHandler handler, TableEntity dbEntity, TableElement dbElement, bool updateMenuItemList=true)
        {
            // Deletes every menu item of one element. With updateMenuItemList it also resets the
            // element's count and list and saves it.
            if (dbElement == null)
            {
                FSLogger.ErrorC("[Exception] DB Element is null: UpdateMenuItemList(%s1)", updateMenuItemList?"T":"F");
                FSLogger.Exception(new Exception("[DeleteAllMenuItemsOfElement Exception] DBElement is null"));

                return;
            }

            // When the element records no menu items, the table is still checked for rows that
            // point at it. Each row found is deleted through DeleteMenuItem, whose own empty check
            // returns right after the row delete.
            if (dbElement.menuItemCount == 0 && (dbElement.childMenuItemList == null || dbElement.childMenuItemList.Length == 0))
            {
                FSLogger.InfoC("[DeleteAllMenuItemsOfElement Info] No MenuItems: EntityUID(%d1), ElementUID(%d2), UpdateMenuItemList(%s1)",
                    dbElement.entityUID, dbElement.UID, updateMenuItemList ? "T" : "F");

                List<TableMenuItem> dbMenuItemListOfElement = GetMenuItemListOfElement(handler, dbElement.entityUID, dbElement.UID);

                if (dbMenuItemListOfElement?.Count > 0)
                {
                    FSLogger.ErrorC("[Exception] MenuItemDB(Count: %d1) Error: EntityUID(%d2), ElementUID(%d3), UpdateMenuItemList(%s1)",
                        dbMenuItemListOfElement.Count, dbElement.entityUID, dbElement.UID, updateMenuItemList ? "T" : "F");
                    FSLogger.Exception(new Exception("[DeleteAllMenuItemsOfElement Exception] MenuItemDB Error: MenuItem List count is not 0"));

                    foreach (TableMenuItem dbMenuItem in dbMenuItemListOfElement)
                    {
                        DeleteMenuItem(handler, dbEntity, dbElement, dbMenuItem.UID);
                    }
                }

                return;
            }
            
            // Menu items of default elements all carry elementUID 0 whatever their entity, so
            // deleting by elementUID would reach other entities. They are deleted one UID at a
            // time from childMenuItemList instead. A count that differs from the token count is
            // logged, but deletion goes on.
            if (dbElement.UID == 0)
            {
                if (dbElement.childMenuItemList != null)
                {
                    string[] menuItemUIDList = dbElement.childMenuItemList.Split('_');

                    if (dbElement.menuItemCount != menuItemUIDList.Count())
                    {
                        FSLogger.ErrorC(
                            "[Exception] ChildMenuItemList(%s1): DBMenuItemCount(%d1) != DBMenuItemListCount(%d2), EntityUID(%d3), ElementUID(%d4), UpdateMenuItemList(%s2)",
                            dbElement.childMenuItemList, dbElement.menuItemCount, menuItemUIDList.Count(), dbElement.entityUID, dbElement.UID, updateMenuItemList ? "T" : "F");
                        FSLogger.Exception(new Exception("[DeleteAllMenuItemsOfElement Exception] MenuItem Count Info is invalid"));
                    }

                    foreach (string menuItemUIDString in menuItemUIDList)
                    {
                        // Each token must parse as an int, or Convert.ToInt32 throws. false keeps
                        // each single delete from rewriting the list being iterated; count and
                        // list are reset once at the end.
                        DeleteMenuItem(handler, dbEntity, dbElement, Convert.ToInt32(menuItemUIDString), false);
                    }
                }
            }
            else
            {
                // A non-zero element UID belongs to one element only, so one delete by elementUID
                // removes all its items.
                controlDBMenuItem.Delete(handler, "elementUID", dbElement.UID);
            }

            if (updateMenuItemList)
            {
                dbElement.menuItemCount = 0;
                dbElement.childMenuItemList = null;
                UpdateElement(handler, dbEntity, dbElement);
            }
        }

        public void DeleteAllMenuItems(ControlDBHandler handler, int entityDataID, bool updateMenuItemList=true)
        {
            TableEntity dbEntity = GetEntity(handler, entityDataID);
            DeleteAllMenuItems(handler, dbEntity, updateMenuItemList);
        }

        /// <summary>
        /// Deletes every menu item with this entityUID in one call. With updateMenuItemList it then
        /// clears menuItemCount and childMenuItemList on the inline element and on each element
        /// row, saving only those that changed.
        /// </summary>
        public void DeleteAllMenuItems(ControlDBHandler handler, TableEntity dbEntity, bool updateMenuItemList=true)
        {
            if (dbEntity == null)
            {
                FSLogger.ErrorC("[Exception] DBEntityis null: %s1", updateMenuItemList?"T":"F");
                FSLogger.Exception(new Exception("[DeleteAllMenuItems Exception] DBEntity is null"));

                return;
            }

            controlDBMenuItem.Delete(handler, "entityUID", dbEntity.UID);

            if (updateMenuItemList)
            {
                // Uses GetElementListOfEntity, so on an element count mismatch only the default
                // element gets reset.
                List<TableElement> dbElementList = GetElementListOfEntity(handler, dbEntity);

                foreach (TableElement dbElement in dbElementList)
                {
                    if (dbElement.UID == 0)
                    {
                        if (dbEntity.menuItemCount != 0 || dbEntity.childMenuItemList != null)
                        {
                            dbEntity.menuItemCount = 0;
                            dbEntity.childMenuItemList = null;
                            controlDBEntity.Update(handler, dbEntity);
                        }
                    }
                    else
                    {
                        if (dbElement.menuItemCount != 0 || dbElement.childMenuItemList != null)
                        {
                            dbElement.menuItemCount = 0;
                            dbElement.childMenuItemList = null;
                            controlDBElement.Update(handler, dbElement);
                        }
                    }
                }
            }
        }

        public TableMenuItem GetMenuItem(ControlDBHandler handler, int menuitemDataID)
        {
            return controlDBMenuItem.Get(handler, menuitemDataID);
        }

        public List<TableMenuItem> GetMenuItemList(ControlDBHandler handler)
        {
            return controlDBMenuItem.List(handler, String.Empty, 0);
        }

        /// <summary>
        /// warm: It needs compatible code for EntityDataID (Entity Data)
        /// # If start it gets all the menuitems related to this EntityDataID
        /// </summary>
        /// <param name="elementDataID"> if 0, children of Entity, else children of element(Element Data)</param>
        public List<TableMenuItem> GetMenuItemListOfElement(ControlDBHandler handler, int entityDataID, int elementDataID)
        {
            // Menu items of default elements share elementUID 0 across entities, so for 0 the rows
            // are also filtered by entityUID. For any other UID the entity is not checked. The
            // result is null when ControlDB returns null.
            List<TableMenuItem> dbMenuItemList = controlDBMenuItem.List(handler, "elementUID", elementDataID);

            if (elementDataID == 0)
            {
                return dbMenuItemList?.Where(x => x.entityUID == entityDataID)?.ToList();
            }

             return dbMenuItemList;
        }

        public List<TableMenuItem> GetMenuItemListOfEntity(ControlDBHandler handler, int entityDataID)
        {
            return controlDBMenuItem.List(handler, "entityUID", entityDataID);
        }

        internal string GetChildMenuItemList(ControlDBHandler handler, TableEntity dbEntity, int elementDataID)
        {
            // UID 0 takes the list from the entity row itself; other UIDs read it from the element
            // row via GetElement.
            if (elementDataID == 0)
            {
                return dbEntity?.childMenuItemList;
            }

            return GetElement(handler, dbEntity, elementDataID)?.childMenuItemList;
        }

        internal string GetChildMenuItemList(ControlDBHandler handler, int entityDataID, int elementDataID)
        {
            if (elementDataID == 0)
            {
                return GetEntity(handler, entityDataID)?.childMenuItemList;
            }

            return GetElement(handler, entityDataID, elementDataID)?.childMenuItemList;
        }

        public List<TableMenuItem> GetSortedChildMenuItemList(ControlDBHandler handler, TableEntity dbEntity, int elementDataID)
        {
            // Orders the menu items by the element's childMenuItemList and filters on elementUID.
            // An empty or missing list gives an empty result without a query.
            string childMenuItemList = GetChildMenuItemList(handler, dbEntity, elementDataID);

            if (childMenuItemList == null || childMenuItemList.Length == 0)
            {
                return new List<TableMenuItem>();
            }

            return controlDBMenuItem.SortedList(handler, "elementUID", elementDataID, childMenuItemList);
        }
        
        public List<TableMenuItem> GetSortedChildMenuItemList(ControlDBHandler handler, int entityDataID, int elementDataID)
        {
            // Same as the overload above, but the entity or element is read by UID first to get
            // the list.
            string childMenuItemList = GetChildMenuItemList(handler, entityDataID, elementDataID);
            
            if (childMenuItemList == null || childMenuItemList.Length == 0)
            {
                return new List<TableMenuItem>();
            }

            return controlDBMenuItem.SortedList(handler, "elementUID", elementDataID, childMenuItemList);
        }
        #endregion
    }
}
