/*
 * Adapts a list of EntityData groups into tile items for a grouped list view, and keeps that data
 * and the bound tiles in step with entity events. The list view calls the overrides to count,
 * create, bind, size and destroy tiles. Binding records each tile in tileButtonList and
 * GroupDictionary, which OnEntityUpdate later reads to find and refresh a tile. Reordering takes
 * two steps: OnItemMoved reorders the data during a drag, and MoveSubmit raises a move event for
 * the dragged entity. Separately, OnMoveEntityEvent turns an entity and its new predecessor into
 * indexes and reorders the editable group with a change notification. Visibility events insert or
 * remove editable-group entries, and Clear unsubscribes from EventMgr and drops all data.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.NUI;


namespace Tizen.Tv.App.CoBA.QSView.NUI
{
    internal class SettingsListBridge : BindableBridge
    {
        /// <summary>
        /// Read by IsNeedGroupDivider and GetGroupDividerProperty, so one flag turns dividers on or
        /// off for every group; it starts as true.
        /// </summary>
        internal bool GroupDividerEnabled { get; set; } = true;
        /// <summary>
        /// One inner list per group, indexed as mDatas[groupIndex][itemIndex]. The constructor
        /// stores the caller's list by reference, so changes made here are visible to the caller
        /// and the other way round. The value is null after Clear.
        /// </summary>
        private List<List<EntityData>> mDatas;
        /// <summary>
        /// Position of the dragged entity in its group after the latest OnItemMoved. The value -1
        /// means no drag step has happened since StartMove or since construction.
        /// </summary>
        private int mDataIndex = -1;

        /// <summary>
        /// Tiles that are currently bound to an entity. Binding adds a tile, destroying removes it,
        /// and OnEntityUpdate searches this list.
        /// </summary>
        private List<TileButton> tileButtonList = null;
        /// <summary>
        /// The handlers attached here stay registered on the EventMgr singleton until Clear removes
        /// them.
        /// </summary>
        public SettingsListBridge(List<List<EntityData>> datas)
        {
            mDatas = datas;
            tileButtonList = new List<TileButton>();

            EventMgr.Instance.EntityUpdateHandlerEvent += OnEntityUpdate;
            EventMgr.Instance.EntityUpdateVisibleHandlerEvent += OnEntityVisibleUpdate;
            EventMgr.Instance.MoveEntityEvent += OnMoveEntityEvent;
        }

        /// <summary>
        /// Call this before a drag so that MoveSubmit falls back to fromIndex when no OnItemMoved
        /// step follows.
        /// </summary>
        public void StartMove()
        {
            CommLogger.Error("[MOVEITEM] Start Move");
            mDataIndex = -1;
        }

        /// <summary>
        /// After a drag, the entity sits at mDataIndex, the position OnItemMoved last put it in.
        /// With no drag step, it is still at fromIndex. Both indexes must lie inside the group, or
        /// the call only logs and returns.
        /// </summary>
        public void MoveSubmit(int groupIndex, int fromIndex, int toIndex)
        {
            CommLogger.Error($"[MOVEITEM] groupIndex {groupIndex}, fromIndex {fromIndex}, toIndex {toIndex}, mDataIndex {mDataIndex}");
            if (fromIndex < 0 || fromIndex >= mDatas[groupIndex].Count)
            {
                CommLogger.Error($"Wrong fromIndex {fromIndex}");
                return;
            }
            if (toIndex < 0 || toIndex >= mDatas[groupIndex].Count)
            {
                CommLogger.Error($"Wrong toIndex {toIndex}");
                return;
            }

            if (mDataIndex == -1)
            {
                mDataIndex = fromIndex;
            }

            // With groupIndex assumed valid, mDataIndex is either fromIndex, which is
            // range-checked above, or a toIndex that OnItemMoved already checked.
            EntityData e = mDatas[groupIndex][mDataIndex];
            CommLogger.Error($"[MOVEITEM]: Group: {groupIndex}, Entity: {e.entity}  Move: {fromIndex} ~ {toIndex}");
            EventMgr.Instance.OnEntityMoveEvent(e.entity, fromIndex, toIndex);
        }

        /// <summary>
        /// Reorders the group in place, restarts the exit timer, and notifies only the span between
        /// the two positions.
        /// </summary>
        private void MoveItem(int groupIndex, int fromIndex, int toIndex)
        {
            CommLogger.Error($"[MOVEITEM]: Move from: {fromIndex} ~ {toIndex}, Group: {groupIndex}, Count: {mDatas[groupIndex].Count}");
            if (fromIndex < 0 || fromIndex >= mDatas[groupIndex].Count ||
                toIndex < 0 || toIndex >= mDatas[groupIndex].Count)
            {
                CommLogger.Error("NUI side gives wrong index!");
                return;
            }

            EntityData e = mDatas[groupIndex][fromIndex];
            // Remove drops the first list entry equal to e, which is the entry just read at
            // fromIndex unless the same object appears earlier in the list.
            mDatas[groupIndex].Remove(e);
            mDatas[groupIndex].Insert(toIndex, e);

            ExitTimer.Instance.OnStartTimer(ResourceDef.ExitSeconds, ExitTimer.TimerExitType.NORMAL_EXIT);
            // The changed span covers both ends and everything between them. For example, a move
            // from 3 to 1 gives count 3 and index 1, so items 1 to 3 are redrawn.
            int count = toIndex > fromIndex ? toIndex - fromIndex + 1 : fromIndex - toIndex + 1;
            int index = toIndex > fromIndex ? fromIndex : toIndex;

            CommLogger.Error($"[MOVEITEM]: NotifyDataChange: {groupIndex}, {index}, {count}");
            NotifyDataChanged(groupIndex, index, count);

            PrintList();
        }

        /// <summary>
        /// The new position is given relative to a predecessor entity: cur should end up directly
        /// after pre, or at the head when pre is null.
        /// </summary>
        private void OnMoveEntityEvent(Entity cur, Entity pre)
        {
            if (cur == null || cur?.ID == null)
            {
                CommLogger.Error("Coba Transfer Error Entity");
                return;
            }

            CommLogger.Error("[MOVEITEM]: Move Items " + cur?.ID);
            int fromIndex = GetIndexFromList(cur.ID);
            int toIndex = -1;
            if (pre != null && pre?.ID != null)
            {
                CommLogger.Error("[MOVEITEM]: Move: curr " + cur.ID + " ~ prev " + pre?.ID);
                toIndex = GetIndexFromList(pre.ID);
                // When the predecessor lies before cur, removing cur does not shift it, so cur
                // goes one slot past it. For [A,B,C,D] with cur D and pre A, toIndex is 1 and the
                // result is [A,D,B,C]. When the predecessor lies after cur, removing cur shifts it
                // down by one, so its old index is already the right slot. For cur A and pre C,
                // toIndex is 2 and the result is [B,C,A,D].
                toIndex = toIndex < fromIndex ? toIndex + 1 : toIndex;
            }
            else
            {
                CommLogger.Error("[MOVEITEM]: Move: " + cur.ID + " ~ head!");
                toIndex = 0;
            }

            CommLogger.Error($"[MOVEITEM]: From: {fromIndex} , To: {toIndex}, Count: {mDatas[ResourceDef.EditableGroup].Count}");
            if (fromIndex == toIndex)
            {
                CommLogger.Error("[MOVEITEM] Same postion!!");
                return;
            }

            // When either entity is not found in the editable group, its index is -1, so no move
            // takes place.
            if (fromIndex >= 0 && fromIndex < mDatas[ResourceDef.EditableGroup].Count &&
                toIndex >= 0 && toIndex < mDatas[ResourceDef.EditableGroup].Count)
            {
                MoveItem(ResourceDef.EditableGroup, fromIndex, toIndex);
            }
        }

        /// <summary>
        /// The view type string comes from GetItemViewType. Any value other than "group0" creates a
        /// "group1" tile.
        /// </summary>
        public override Component OnCreateItemView(string viewType)
        {
            CommLogger.Error("ViewType: " + viewType);
            TileButton tileView;
            if (viewType == "group0")
            {
                tileView = new TileButton("group0");
            }
            else
            {
                tileView = new TileButton("group1");
            }
            CommLogger.Error("Create Item View ");
            return tileView;
        }

        private void PrintList()
        {
            CommLogger.Error($"[MOVEITEM]: --------------------{mDatas[ResourceDef.EditableGroup].Count}-----------------------------------");
            for (int i = 0; i < mDatas[ResourceDef.EditableGroup].Count; i++)
            {
                CommLogger.Error($"[MOVEITEM]:{i}: {mDatas[ResourceDef.EditableGroup][i].entity.ID}");
            }
            CommLogger.Error("[MOVEITEM]: -------------------------------------------------------");
        }

        /// <summary>
        /// Searches the editable group by linear scan and returns the first entry whose entity ID
        /// equals entityId, skipping null entries. It returns -1 when nothing matches.
        /// </summary>
        public int GetIndexFromList(string entityId)
        {
            for (int i = 0; i < mDatas[ResourceDef.EditableGroup].Count; i++)
            {
                if (mDatas[ResourceDef.EditableGroup][i] != null &&
                    mDatas[ResourceDef.EditableGroup][i].entity.ID == entityId)
                {
                    return i;
                }
            }
            CommLogger.Error("Can not found this entity!");
            return -1;
        }

        /// <summary>
        /// For a removal, the entry is taken out of its current position. For a show, the entity is
        /// put back at its index in EntityMgr's original list. If that index is greater than the
        /// current count, AddData rejects it; if it equals the count, the entity is appended.
        /// </summary>
        private void OnEntityVisibleUpdate(EntityData entityData, bool isRemoved)
        {
            if (isRemoved)
            {
                int removedIndex = GetIndexFromList(entityData.entity.ID);
                CommLogger.Error($"[VISIBLE]: {isRemoved}, {removedIndex}, {entityData.entity.ID}");
                if (removedIndex != -1)
                {
                    RemoveData(ResourceDef.EditableGroup, removedIndex);
                }
            }
            else
            {
                int originalIndex = EntityMgr.Instance.GetIndexFromOriginalList(entityData.entity);
                CommLogger.Error($"[VISIBLE]: {isRemoved} {originalIndex}, {entityData.entity.ID}");
                if (originalIndex != -1)
                {
                    AddData(ResourceDef.EditableGroup, originalIndex, entityData);
                }
            }
        }

        /// <summary>
        /// Replaces the stored EntityData that has the same ID, then refreshes the first bound tile
        /// showing that entity. Separator layers are skipped, so no tile is refreshed for them.
        /// </summary>
        private void OnEntityUpdate(EntityData entityData)
        {
            CommLogger.Error("");
            if (entityData == null)
            {
                CommLogger.Error("entityData is null");
                return;
            }
            if (entityData.entity == null)
            {
                CommLogger.Error("entityData.entity is null");
                return;
            }
            CommLogger.Error("Update : entity ID: " + entityData.entity.ID);

            //Entity buffer
            for (int i = 0; i < mDatas[ResourceDef.EditableGroup].Count; i++)
            {
                if (mDatas[ResourceDef.EditableGroup][i].entity.ID == entityData.entity.ID)
                {
                    mDatas[ResourceDef.EditableGroup][i] = entityData;
                    break;
                }
            }

            //UI buffer
            for (int i = 0; i < tileButtonList.Count; i++)
            {
                CommLogger.Error($"Update: {entityData.currentData.type}, {entityData.entity.Visible}");
                if (entityData.currentData.type == "Layer" && entityData.currentData.item_separator)
                {
                    CommLogger.Error(entityData.entity.ID + " is a separator!");
                    continue;
                }

                if (tileButtonList[i] != null &&
                    tileButtonList[i].ItemData != null &&
                    tileButtonList[i].ItemData.entity != null &&
                    entityData.entity.ID == tileButtonList[i].ItemData.entity.ID)
                {
                    //Clear old
                    tileButtonList[i].ItemData.currentData = null;
                    tileButtonList[i].ItemData.currentData = entityData.currentData;
                    tileButtonList[i].ItemData.currentIndex = entityData.currentIndex;
                    tileButtonList[i].ItemData.UiDataList = entityData.UiDataList;
                    UpdateTileBottom(tileButtonList[i], entityData);

                    // These indexes come from GroupDictionary, which OnBindItemView filled in when
                    // the tile was bound.
                    int groupIndex = GroupDictionary.Instance.OnGetGroupIndex(entityData.entity.ID);
                    int itemIndex = GroupDictionary.Instance.OnGetItemIndex(entityData.entity.ID);
                    CommLogger.Error($"{groupIndex}, {itemIndex}, {entityData.entity.ID}");
                    ChangeData(groupIndex, itemIndex);
                    return;
                }
            }
        }

        public override UnitSize GetItemSize(int groupIndex, int itemIndex, string state)
        {
            return ResourceDef.SettingTileViewSize;
        }

        private void UpdateTileButtonList(TileButton button)
        {
            if (!tileButtonList.Contains(button))
            {
                CommLogger.Error("Add button!! " + button.ItemData.entity.ID);
                tileButtonList.Add(button);
            }
        }

        /// <summary>
        /// Copies the entity's texts and dim state onto the tile and refreshes it. When the
        /// subtitle changes on the focused tile, the new voice guide text is spoken.
        /// </summary>
        private void UpdateTileBottom(TileButton button, EntityData itemData)
        {
            if (itemData == null || itemData.entity == null || itemData.currentData == null)
            {
                CommLogger.Error("Itemdata is null, please check!");
                return;
            }

            bool isSubChange = false;
            CommLogger.Error($"UpdateTileBottom : {itemData?.entity?.ID}:{itemData?.currentData?.title}:{itemData?.currentData?.subtitle}");
            button.ItemData = itemData;
            // Without a title, the subtitle becomes the main text and the sub text is set to a
            // single space.
            if (itemData.currentData.title == null)
            {
                button.Button.MainText = itemData.currentData.subtitle;
                button.Button.SubText1 = " ";
            }
            else
            {
                // A null subtitle counts as empty here, so going from empty text to null does not
                // count as a change.
                if (button.Button.SubText1 != (itemData.currentData.subtitle ?? string.Empty))
                {
                    isSubChange = true;
                }

                button.Button.MainText = itemData.currentData.title;
                button.Button.SubText1 = itemData.currentData.subtitle;
            }

            CommLogger.Error("Update: " + button.Button.MainText + ", " + button.Button.SubText1);
            //Dim property change
            if (itemData.currentData.extension != null)
            {
                button.IsDisable = itemData.currentData.extension.dim;
                CommLogger.Error($"====>>>>>>> {itemData?.entity?.ID}, {button.IsDisable} ");
            }
            // Stores the tile's current position back into the data, so the data reflects where it
            // is shown.
            itemData.itemIndex = button.ItemIndex;
            itemData.groupIndex = button.GroupIndex;

            button.UpdateView(itemData);

            if (isSubChange && button.IsFocused)
            {
                string text = "";
                isSubChange = false;
                text += button.GetVoiceGuideText(true);
                TTSHelper.Instance.PlayVoiceGuide(text);
            }

        }

        /// <summary>
        /// Both indexes must be valid for mDatas, because the entry is read before any check.
        /// </summary>
        public override void OnBindItemView(Component itemView, int groupIndex, int itemIndex)
        {
            EntityData itemData = mDatas[groupIndex][itemIndex];
            CommLogger.Error($"[VISIBLE]: Bind : {groupIndex}:{itemIndex}:{itemData?.entity?.ID}:{itemData?.currentData?.title}: {itemData?.currentData?.subtitle}");

            if (itemData == null) return;
            if (itemView as TileButton is TileButton tile)
            {
                tile.Focusable = true;
                tile.ItemIndex = itemIndex;
                tile.GroupIndex = groupIndex;
                tile.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Fixed;
                tile.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;

                // The entity's GroupDictionary entry is created once and then updated on every
                // bind, because a recycled or moved tile can show the entity at a new position.
                if (!GroupDictionary.Instance.Contains(itemData?.entity?.ID))
                {
                    CommLogger.Error($"[VISIBLE]: Add ITEM {itemData?.entity?.ID}, {groupIndex},{itemIndex}");
                    GroupDictionary.Instance.OnCreate(itemData?.entity?.ID, groupIndex);
                }
                GroupDictionary.Instance.OnSetItemIndex(itemData?.entity?.ID, itemIndex);
                GroupDictionary.Instance.OnSetTileButton(itemData?.entity?.ID, tile);
                GroupDictionary.Instance.OnSetGroupIndex(itemData?.entity?.ID, groupIndex);

                CommLogger.Error($"[VISIBLE]: BIND ITEM {itemData?.entity?.ID}, {groupIndex},{itemIndex}");

                // In Edit Mode, Submenu Show Case
                if (itemData?.entity?.ID == ResourceDef.ListEditEntityId && SubMenuUtil.Instance.IsShow)
                {
                    CommLogger.Error("[Focus]: UnFocusable!");
                    tile.Focusable = false;
                }
                UpdateTileBottom(tile, itemData);

                if (itemData.entity != null)
                {
                    UpdateTileButtonList(tile);
                }
            }
        }

        /// <summary>
        /// Removing the tile from tileButtonList first stops OnEntityUpdate from writing to a view
        /// that has been disposed.
        /// </summary>
        public override void OnDestroyItemView(Component tile)
        {
            if (tile != null)
            {
                if (tile as TileButton is TileButton tileButton)
                {
                    tileButtonList?.Remove(tileButton);
                    tileButton.DestroyViews();
                }
                tile.Dispose();
                tile = null;
            }
        }

        /// <summary>
        /// Reorders the data during a drag without sending a notification, since the view has
        /// already moved the item. It records toIndex so that MoveSubmit picks up the entity at its
        /// new slot.
        /// </summary>
        public override void OnItemMoved(int groupIndex, int fromIndex, int toIndex)
        {
            CommLogger.Error($"[MOVEITEM]: OnItemMoved: Group: {groupIndex}, from {fromIndex} ~ {toIndex}");
            if (fromIndex < 0 || fromIndex >= mDatas[groupIndex].Count ||
                toIndex < 0 || toIndex >= mDatas[groupIndex].Count)
            {
                CommLogger.Error("NUI side gives wrong index!");
                return;
            }

            mDataIndex = toIndex;

            EntityData e = mDatas[groupIndex][fromIndex];
            mDatas[groupIndex].Remove(e);
            mDatas[groupIndex].Insert(toIndex, e);
        }
        public override bool IsNeedGroupDivider(int groupIndex)
        {
            return GroupDividerEnabled;
        }
        /// <summary>
        /// Dictionary.Add throws on a key that is already present, so propertyMap must not contain
        /// these keys yet.
        /// </summary>
        public override void GetGroupDividerProperty(int groupIndex, Dictionary<string, object> propertyMap)
        {
            if (GroupDividerEnabled)
            {
                propertyMap.Add("UnitSizeHeight", ResourceDef.GroupDividerHeight);
                propertyMap.Add("MainColorChip", "CC_Basic200");
                propertyMap.Add("SubColorChip", "CC_Basic105");
            }
        }
        /// <summary>
        /// Groups below ResourceDef.EditableGroup, and indexes past the last group, are refused.
        /// </summary>
        public void AddData(int groupIndex, EntityData data)
        {
            if (groupIndex < ResourceDef.EditableGroup || groupIndex >= mDatas.Count)
            {
                CommLogger.Error($"Group index is invalid: {groupIndex}, {mDatas.Count}");
                return;
            }

            CommLogger.Error($"[BINDCHECK]: add data  {groupIndex}, {mDatas[groupIndex].Count}, {data.entity.ID}!!!");

            mDatas[groupIndex].Add(data);
            NotifyDataAdded(groupIndex, 1);
        }

        public void AddData(int groupIndex, int index, EntityData data)
        {
            if (groupIndex < ResourceDef.EditableGroup || groupIndex >= mDatas.Count)
            {
                CommLogger.Error($"Group index is invalid: {groupIndex}, {mDatas.Count}");
                return;
            }
            CommLogger.Error($"[BINDCHECK]: add data  {groupIndex}, {index}, {data.entity.ID}!!!");
            // An index equal to Count is allowed and appends the item.
            if (index > mDatas[groupIndex].Count)
            {
                CommLogger.Error($"Item index is invalid: {index}, {mDatas[groupIndex].Count}");
                return;
            }

            mDatas[groupIndex].Insert(index, data);
            NotifyDataInserted(groupIndex, index, 1);

        }

        /// <summary>
        /// The item index is not checked, so it must lie within the group, because RemoveAt throws
        /// otherwise.
        /// </summary>
        public void RemoveData(int groupIndex, int index)
        {
            if (groupIndex < ResourceDef.EditableGroup || groupIndex >= mDatas.Count)
            {
                CommLogger.Error($"Group index is invalid: {groupIndex}, {mDatas.Count}");
                return;
            }

            CommLogger.Error($"[BINDCHECK]: Remove data {groupIndex}, {index}");

            mDatas[groupIndex].RemoveAt(index);
            NotifyDataRemoved(groupIndex, index, 1);
        }

        /// <summary>
        /// Drops the group's first entry and appends data at the end, without a notification. For a
        /// one-item group, this replaces the only entry.
        /// </summary>
        public void ChangeAllSettingData(int groupIndex, int itemIndex, EntityData data)
        {
            if (groupIndex < ResourceDef.EditableGroup || groupIndex >= mDatas.Count)
            {
                CommLogger.Error($"Group index is invalid: {groupIndex}, {mDatas.Count}");
                return;
            }

            mDatas[groupIndex].RemoveAt(0);
            mDatas[groupIndex].Add(data);
        }

        /// <summary>
        /// Signals a change for item 0 of the group only.
        /// </summary>
        public void ChangeAllSettingData(int group)
        {
            if (group < ResourceDef.EditableGroup || group >= mDatas.Count)
            {
                CommLogger.Error($"Group index is invalid: {group}, {mDatas.Count}");
                return;
            }
            NotifyDataChanged(group, 0, 1);
        }

        /// <summary>
        /// Returns 0 after Clear, when mDatas is null.
        /// </summary>
        public override int GetGroupCount()
        {
            return mDatas != null ? mDatas.Count : 0;
        }

        public void ChangeData(int group, int itemIndex)
        {
            NotifyDataChanged(group, itemIndex, 1);
        }

        /// <summary>
        /// The group index must be valid, and this must not be called after Clear, because mDatas
        /// is then null.
        /// </summary>
        public override int GetItemCount(int groupIndex)
        {
            return mDatas[groupIndex].Count;
        }

        public override void GetTitleTextProperty(int groupIndex, Dictionary<string, object> propertyMap) { }

        public override string GetItemViewType(int groupIndex, int itemIndex)
        {
            return (groupIndex == 0) ? "group0" : "group1";
        }

        /// <summary>
        /// Detaches from EventMgr and empties the data without a reset notification. Afterwards the
        /// bridge reports zero groups.
        /// </summary>
        public void Clear()
        {
            if (tileButtonList != null)
            {
                tileButtonList.Clear();
                tileButtonList = null;
            }
            EventMgr.Instance.EntityUpdateVisibleHandlerEvent -= OnEntityVisibleUpdate;
            EventMgr.Instance.EntityUpdateHandlerEvent -= OnEntityUpdate;
            EventMgr.Instance.MoveEntityEvent -= OnMoveEntityEvent;
            ClearData(false);
            mDatas = null;
        }

        /// <summary>
        /// When notify is true, the view is told that all data was reset.
        /// </summary>
        private void ClearData(bool notify)
        {
            if (mDatas == null) return;

            mDatas.Clear();
            if (notify)
            {
                NotifyDataReset();
            }
        }

        /// <summary>The count of the tiles of all groups.</summary>
        public int GetTotalCount()
        {
            // Loops over GetGroupCount, which returns 0 after Clear, so the total is then 0.
            int count = 0;
            for (int i = 0; i < GetGroupCount(); i++)
            {
                count += GetItemCount(i);
            }
            return count;
        }
    }
}
