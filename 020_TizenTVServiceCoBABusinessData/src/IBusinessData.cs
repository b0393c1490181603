using System.Collections.Generic;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.BusinessData
{
    /// <summary>
    /// Each level pairs a business type (Entity, Element, MenuItem) with a row type (TableEntity,
    /// TableElement, TableMenuItem); Create methods accept the business type and Get methods return
    /// the row type.
    /// </summary>
    public interface IBusinessData
    {
        void CreateTables(string tableName);

        void LoadAllCache(ControlDBHandler handler);
        void ClearAllCache();

        int GetCurrentElementIndex(Entity entity);
        /// <summary>
        /// IsUIDExist takes the UID as an int while GetIndex takes it as a string; the Insert and
        /// Remove helpers return a new string, since C# strings cannot be changed in place, so
        /// callers must keep the returned value.
        /// </summary>
        bool IsUIDExist(string uidList, int uid);
        int GetIndex(string uidList, string uid);
        string InsertUIDToList(string insertList, int insertIndex, int insertUID);
        string RemoveUIDFromList(string removeList, int removeUID);
        /// <summary>
        /// Each Compare method checks an incoming business object against its stored row.
        /// </summary>
        bool CompareEntity(Entity sour, TableEntity dest);
        bool CompareElement(Element sour, TableElement dest);
        bool CompareMenuItem(MenuItem sour, TableMenuItem dest);


        /// <summary>
        /// Each level has two creation forms: the ...Data method returns the built row object, and
        /// the plain Create method returns an int.
        /// </summary>
        TableEntity CreateEntityData(ControlDBHandler handler, int parentDataID, Entity entity);
        int CreateEntity(ControlDBHandler handler, int parentDataID, Entity entity);
        void UpdateEntity(ControlDBHandler handler, TableEntity updateEntity);
        /// <summary>
        /// The updateChildEntityList flag defaults to false here, while the matching flags on
        /// element and menu item deletes default to true, so callers that rely on defaults get
        /// different list upkeep at each level.
        /// </summary>
        bool DeleteEntity(ControlDBHandler handler, int entityDataID, bool updateChildEntityList = false);
        int DeleteEntityList(ControlDBHandler handler, List<int> entityUIDList, bool updateChildEntityList = false);
        TableEntity GetEntity(ControlDBHandler handler, int entityDataID);
        List<TableEntity> GetEntityList(ControlDBHandler handler);
        List<TableEntity> GetEntityList(ControlDBHandler handler, string entityDataID);
        List<TableEntity> GetSiblingEntityListOfParent(ControlDBHandler handler, int parentDataID);
        string GetSiblingEntityList(ControlDBHandler handler, int parentDataID);
        string GetChildEntityList(ControlDBHandler handler, int entityDataID);
        List<TableEntity> GetSortedSiblingEntityList(ControlDBHandler handler, int parentDataID);
        List<TableEntity> GetSortedChildEntityList(ControlDBHandler handler, int entityDataID);
        /// <summary>
        /// The Range variants take a start offset and a count over the same sorted lists, so
        /// callers can page through them.
        /// </summary>
        List<TableEntity> GetRangeSortedSiblingEntityList(
            ControlDBHandler handler, int start, int count, int entityDataID
        );
        List<TableEntity> GetRangeSortedChildEntityList(
            ControlDBHandler handler, int start, int count, int entityDataID
        );

        TableElement CreateElementData(
            ControlDBHandler handler, TableEntity dbEntity, Element element
        );
        int CreateElement(
            ControlDBHandler handler, TableEntity dbEntity, Element element
        );
        void UpdateElement(ControlDBHandler handler, TableElement updateElement);
        /// <summary>
        /// The UpdateElement overloads optionally add the owning TableEntity, a new Element, or
        /// both; the forms with an Element pass the new values separately from the stored row.
        /// </summary>
        void UpdateElement(
            ControlDBHandler handler, TableEntity updateEntity, TableElement updateElement
        );
        void UpdateElement(ControlDBHandler handler, TableElement updateElement, Element newElement);
        void UpdateElement(
            ControlDBHandler handler, TableEntity updateEntity, TableElement updateElement, Element newElement
         );
        void DeleteElement(
            ControlDBHandler handler, int entityDataID, TableElement dbElement, bool updateElementList = true
        );
        void DeleteElement(
            ControlDBHandler handler, TableEntity dbEntity, TableElement dbElement, bool updateElementList = true
        );
        void DeleteAllElements(ControlDBHandler handler, int entityDataID, bool updateElementList = true);
        void DeleteAllElements(ControlDBHandler handler, TableEntity dbEntity, bool updateElementList = true);
        TableElement GetElement(ControlDBHandler handler, int entityDataID, int elementDataID);
        TableElement GetElement(ControlDBHandler handler, TableEntity dbEntity, int elementDataID);
        /// <summary>
        /// GetDefaultElement is the only element lookup without a handler, so its input is limited
        /// to the TableEntity passed in.
        /// </summary>
        TableElement GetDefaultElement(TableEntity dbEntity);
        List<TableElement> GetElementList(ControlDBHandler handler);
        List<TableElement> GetElementListOfEntity(ControlDBHandler handler, int entityDataID);
        List<TableElement> GetElementListOfEntity(ControlDBHandler handler, TableEntity dbEntity);
        List<TableElement> GetSortedChildElementList(ControlDBHandler handler, int entityDataID);
        List<TableElement> GetSortedChildElementList(ControlDBHandler handler, TableEntity dbEntity);
        List<TableElement> GetElementListJoinedByTable(ControlDBHandler handler, int entityDataID);

        TableMenuItem CreateMenuItemData(
            ControlDBHandler handler, int entityDataID, int elementDataID, MenuItem menuItem
        );
        int CreateMenuItem(
            ControlDBHandler handler, int entityDataID, int elementDataID, MenuItem menuItem
        );
        void UpdateMenuItem(ControlDBHandler handler, TableMenuItem updateMenuItem);
        void UpdateMenuItem(ControlDBHandler handler, TableMenuItem updateMenuItem, MenuItem newMenuItem);
        void DeleteMenuItem(
            ControlDBHandler handler, TableElement dbElement, int menuItemDataID, bool updateMenuItemList = true
        );
        void DeleteMenuItem(
            ControlDBHandler handler,
            TableEntity dbEntity, TableElement dbElement, int menuItemDataID, bool updateMenuItemList = true
        );
        void DeleteAllMenuItemsOfElement(ControlDBHandler handler, TableElement dbElement, bool updateMenuItemList = true);
        void DeleteAllMenuItemsOfElement(
            ControlDBHandler handler,
            TableEntity dbEntity, TableElement dbElement, bool updateMenuItemList = true
        );
        void DeleteAllMenuItems(ControlDBHandler handler, int entityDataID, bool updateMenuItemList = true);
        void DeleteAllMenuItems(ControlDBHandler handler, TableEntity dbEntity, bool updateMenuItemList = true);
        /// <summary>
        /// GetMenuItem looks up by menu item ID alone, while the list queries narrow by entity and,
        /// where given, by element.
        /// </summary>
        TableMenuItem GetMenuItem(ControlDBHandler handler, int menuitemDataID);
        List<TableMenuItem> GetMenuItemList(ControlDBHandler handler);
        List<TableMenuItem> GetMenuItemListOfElement(ControlDBHandler handler, int entityDataID, int elementDataID);
        List<TableMenuItem> GetMenuItemListOfEntity(ControlDBHandler handler, int entityDataID);
        List<TableMenuItem> GetSortedChildMenuItemList(ControlDBHandler handler, int entityDataID, int elementDataID);
        List<TableMenuItem> GetSortedChildMenuItemList(ControlDBHandler handler, TableEntity dbEntity, int elementDataID);

    }

    public interface IPragmaCommand
    {
        bool IsIntegrityCheckOK();
        int GetDBVersion();
        bool SetDBVersion(int newVersion);
        string GetJournalMode();
        bool SetJournalMode(string journalMode);
        int GetSynchronousMode();
        bool SetSynchronousMode(int syncMode);
    }

}
