using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Tizen.TV.FLUX.Component.Extension
{
    /// <summary>
    /// NListBridge is an helper class to provide interaction between app and NList.
    /// Developers who want to use the NList in their application must first inherit the NListBridge class and override the APIs.
    /// </summary>
    public abstract class NListBridge
    {
        private EventHandler<ItemEventArgs> itemEventHandlers;   // Handlers to notify ItemEvent to the user

        /// <summary>
        /// Enumeration for InsertEvent, RemoveEvent and MoveEvent for recyclerView items.
        /// </summary>
        internal enum ItemEventTypes : int
        {
            /// <summary>
            /// For insert item view event.
            /// </summary>
            Insert = 0,
            /// <summary>
            /// For delete item view event.
            /// </summary>
            Remove,
            /// <summary>
            /// For move item view event.
            /// </summary>
            Move,
            /// <summary>
            /// For change item view event.
            /// </summary>
            Change,
            /// <summary>
            /// For reset all item view event.
            /// </summary>
            Reset,
            /// <summary>
            /// For change title view to redraw event.
            /// </summary>
            TitleChange,
            /// <summary>
            /// For insert group view event.
            /// </summary>
            InsertGroup,
            /// <summary>
            /// For delete group view event.
            /// </summary>
            RemoveGroup,
            /// <summary>
            /// For reset item view to specific focusable item event.
            /// </summary>
            ResetTo
        }

        //Callback to notify size changed due to a change of scroll bar and fadeouteffect.
        public Action<Component> SizeChanged = null;

        /// <summary>
        /// Collection of properties that can be used in list.
        /// </summary>
        public ListInfomation ListInfo { get; } = new ListInfomation();

        internal uint ID = 0;

        /// <summary>
        /// <para>Collection of properties that can be used in list.<br></br>
        /// You can modify the values in the constructor, or you can change the values before InitList to change the list operation.</para>
        /// </summary>
        public class ListInfomation
        {
            /// <summary>
            /// Gets or sets the duration in millisecond for a move animation for item focus and sliding.
            /// </summary>
            public int MoveDurationTime = 1000;

            /// <summary>
            /// Gets or sets whether to use the item focus fix mode.
            /// When the item loses focus, the item's focus is fixed without moving to the left edge of the screen.
            /// </summary>
            public bool FixedFocus = true;

            /// <summary>
            /// Gets or sets the initial group index to be shown on the screen when the list is drawn.
            /// </summary>
            public int InitGroupIndex = 0;

            /// <summary>
            /// Gets or sets the item index within the initial group to be first drawn when the list was initially drawn.
            /// Have to set InitGroupIndex together.
            /// </summary>
            public int InitItemIndex = 0;

            /// <summary>
            /// Gets or sets whether the list is circulative.
            /// </summary>
            public bool PushBackEnabled = false;

            /// <summary>
            /// Gets or sets whether to use the local item recycling.
            /// </summary>
            public bool UseLocalRecycler = true;

            /// <summary>
            /// Gets or sets the size of the item recycling cache used for local item recycling.
            /// This value must be greater than 0 when using local item recycling.
            /// </summary>
            public int LocalRecyclerCacheSize = 5;

            /// <summary>
            /// @Deprecated Reserved field, no effect.
            /// </summary>
            public bool NeedUpdate { get; set; } = false;
        }


        /// <summary>
        /// Callback function to create item views.
        /// </summary>
        /// <param name="viewType">
        /// A itemview type of itemview.
        /// ViewType is an item viewtype signature
        /// The viewType must have been previously returned from the GetItemViewType function.
        /// </param>
        /// <returns>A Tizen.TV.FLUX.Component</returns>
        public abstract Component OnCreateItemView(string viewType);

        /// <summary>
        /// Callback function to bind data to item views.
        /// </summary>
        /// <param name="itemView">The itemView component to update.</param>
        /// <param name="groupIndex">The index of the group.</param>
        /// <param name="itemIndex">The index of the item within the group.</param>
        /// <returns>None</returns>
        public abstract void OnBindItemView(Component itemView, int groupIndex, int itemIndex);

        /// <summary>
        /// Callback function to destroy item views.
        /// </summary>
        /// <param name="itemView">The itemView component to be destroyed.</param>
        public abstract void OnDestroyItemView(Component itemView);

        /// <summary>
        /// Callback function to return a total count of list groups.
        /// </summary>
        /// <returns>
        /// Total count of list groups.
        /// It should be returned one or more than one.
        /// </returns>
        /// <remarks>
        /// For configure multiple group list.
        /// </remarks>
        public abstract int GetGroupCount();

        /// <summary>
        /// Callback function to return a total count of items for given group.
        /// </summary>
        /// <param name="groupIndex">The index of the groups.</param>
        /// <returns>
        /// The total count of items for given group.
        /// It should be returned one or more than one.
        /// </returns>
        public abstract int GetItemCount(int groupIndex);

        /// <summary>
        /// @Deprecated GetExpectedWidth is deprecated. Please use ExpectedItemUnitSize.
        /// </summary>
        [Obsolete("@Deprecated GetExpectedWidth is deprecated. Please use ExpectedItemUnitSize.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract int GetExpectedWidth(int groupIndex, int itemIndex);

        /// <summary>
        /// Callback function to update item views.
        /// </summary>
        /// <param name="itemView">The itemView component to update.</param>
        /// <param name="groupIndex">The index of the group.</param>
        /// <param name="itemIndex">The index of the item within the group.</param>
        /// <returns>
        /// A bool Value.
        /// If the return value is true, rajust the scroll range.
        /// </returns>
        /// <remarks>
        /// Used when item has changed and the item size is also changed.
        /// </remarks>
        virtual public bool OnUpdateItemView(Component itemView, int groupIndex, int itemIndex)
        {
            return false;
        }

        /// <summary>
        /// Callback function to return a total pixel size of groups title height.
        /// </summary>
        /// <param name="groupIndex">The index of the groups.</param>
        /// <returns>
        /// The total width pixel size of group title height.
        /// If you don't need title view for group use this method, you can use the default 0 pixel value.
        /// </returns>
        /// <remarks>
        /// Just returns the title unit height of single row list only when implimenting the title view in group.
        /// </remarks>
        virtual public int ExpectedTitleUnitHeight(int groupIndex)
        {
            return 0;
        }

        /// <summary>
        /// Callback function to detach the given item component to bind another one.
        /// </summary>
        /// <param name="itemViewType">Unbinded item view component's view type</param>
        /// <param name="itemView">The view component to unbind.</param>
        virtual public void OnUnBindItemView(string itemViewType, Component itemView)
        {
        }

        [Obsolete("@Deprecated IsItemUnbindable is deprecated. Please use GetItemFlagsAt.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        virtual public bool IsItemUnbindable(int groupIndex, int itemIndex)
        {
            return true;
        }

        /// <summary>
        /// Callback function to check whether it can be focused.
        /// </summary>
        /// <param name="groupIndex">The index of the groups.</param>
        /// <param name="itemIndex">The index of the item within the group.</param>
        /// <returns>
        /// Return true if it should be focused.
        /// If not, just return the default true.
        /// </returns>
        virtual public bool IsItemFocusable(int groupIndex, int itemIndex)
        {
            return true;
        }

        /// <summary>
        /// Enum for item flags.
        /// </summary>
        [Flags]
        public enum ItemFlags
        {
            None = 0,               // Default
            /// <summary>
            /// Add this flag when the view item is not bindable.
            /// </summary>
            Unbindable = (1 << 0),
            Collapsed = (1 << 1),
            SuppressRaiseViewOnFocus = (1 << 2),
            PreloadItemView = (1 << 3),
            ConsiderVisibleWhenFullyVisible = (1 << 4),
            ConsiderVisibilityBasedOnAnimationCompletion = (1 << 5),
            IsHeader = (1 << 6),
            IsInTimingRange = (1 << 7),
            IsVisible = (1 << 8),
            IsEnabled = (1 << 9)
        }

        /// <summary>
        /// Callback function to return item's flags.
        /// Fn to return 'SuppressRaiseViewOnFocus' flag of item.
        /// </summary>
        /// <param name="groupIndex">The index of the groups.</param>
        /// <param name="itemIndex">The index of the item within the group.</param>
        /// <returns>
        /// The flag of item.
        /// </returns>
        /// <remarks>
        /// If 'SuppressRaiseViewOnFocus' flag is enabled for the item at (0,0),
        /// 'RaiseToTop()' of the item will not be called in OnFocus().
        /// </remarks>
        virtual public ItemFlags GetItemFlagsAt(int groupIndex, int itemIndex)
        {
            return ItemFlags.None;
        }

        /// <summary>
        /// Get item's visible rect offset
        /// </summary>
        /// <param name="groupIndex">The index of the groups.</param>
        /// <param name="itemIndex">The index of the item within the group.</param>
        /// <param name="itemStartUnitOffset">Matching item start unit offset</param>
        /// <param name="itemEndUnitOffset">Matching item end unit offset</param>
        virtual public void GetItemVisibleRectUnitOffset(int groupIndex, int itemIndex, out int itemStartUnitOffset, out int itemEndUnitOffset)
        {
            itemStartUnitOffset = itemEndUnitOffset = 0;
        }

        /// <summary>
        /// Callback function to return new item unit size.
        /// Suggest the new item unit size to the NList.
        /// </summary>
        /// <param name="groupIndex">The index of the groups.</param>
        /// <param name="itemIndex">The index of the item within the group.</param>
        /// <returns>
        /// UnitSize of item.
        /// </returns>
        /// <remarks>
        /// Before item is changed, size should be known.
        /// </remarks>
        virtual public UnitSize ExpectedItemUnitSize(int groupIndex = 0, int itemIndex = 0)
        {
            return null;
        }

        /// <summary>
        /// Callback function to return the view type in the position of the given item.
        /// The default value of view type is 'Undefined'.
        /// </summary>
        /// <param name="groupIndex">The index of the groups.</param>
        /// <param name="itemIndex">The index of the item within the group.</param>
        /// <returns>The item view type for given position.</returns>
        virtual public string GetItemViewType(int groupIndex, int itemIndex)
        {
            return "Undefined";
        }

        /// <summary>
        /// Callback function to notify when the data set has moved after drag operation or is programmatically moved.
        /// </summary>
        /// <param name="groupIndex">The index of the groups.</param>
        /// <param name="fromIndex">Move from index within the group.</param>
        /// <param name="toIndex">Move to index within the group.</param>
        /// <remarks>
        /// Only one item can move at a time.
        /// Refer to 'NotifyDataMoved' to notify the change of the list.
        /// </remarks>
        virtual public void OnItemMoved(int groupIndex, int fromIndex, int toIndex)
        {
        }

        /// <summary>
        /// Notify when the data set is moved after drag operation or is programmatically moved.
        /// </summary>
        ///<param name="groupIndex">The index of the groups.</param>
        /// <param name="fromIndex">Move from index within the group.</param>
        /// <param name="toIndex">Move to index within the group.</param>
        /// <remarks>
        /// Refer to 'OnItemMoved()' and call it after finish to modify data.
        /// </remarks>
        public void NotifyDataMoved(int groupIndex, int fromIndex, int toIndex)
        {
            // Every notifier gets the same shared ItemEventArgs, so a handler must read it before
            // another notify call runs, and must not keep it around. Any param slot a notifier
            // doesn't set is left at 0.
            ItemEventArgs e = ItemEventArgs.GetReusableInstance();
            e.EventType = ItemEventTypes.Move;
            e.param[0] = groupIndex;
            e.param[1] = fromIndex;
            e.param[2] = toIndex;

            OnItemEvent(this, e);
        }

        /// <summary>
        /// Callback function to create groupBackground component.
        /// </summary>
        /// <returns>The barckground component to be added as list background.</returns>
        virtual public Component OnCreateGroupBackground()
        {
            return null;
        }

        /// <summary>
        /// Callback function to destroy groupBackground component.
        /// </summary>
        /// <param name="groupBackground">The groupBackground component to be destroyed.</param>
        virtual public void OnDestroyGroupBackground(Component groupBackground)
        {
        }

        /// <summary>
        /// Callback function to return a title type of title.
        /// </summary>
        /// <param name="groupIndex">The index of the groups.</param>
        /// <returns>
        /// A titleType of titleview.
        /// It is passed to the OnCreateGroupTitle function.
        /// </returns>
        virtual public string GetGroupTitleType(int groupIndex)
        {
            return "Default_Title_Type";
        }

        /// <summary>
        /// Callback function to create group title views.
        /// </summary>
        /// <param name="titleType">The view type to be created.</param>
        /// <returns>A titleView component.</returns>
        virtual public Component OnCreateGroupTitle(string titleType)
        {
            return null;
        }

        /// <summary>
        /// Callback function to destroy group title views.
        /// </summary>
        /// <param name="titleView">The titleView component to be destroyed.</param>
        virtual public void OnDestroyGroupTitle(Component titleView)
        {
        }

        /// <summary>
        /// Callback function to update group title views.
        /// </summary>
        /// <param name="titleView">The titleView component to update.</param>
        /// <param name="groupIndex">The index of the groups.</param>
        virtual public void OnBindGroupTitle(Component titleView, int groupIndex)
        {
        }

        virtual public void GetGroupDividerProperty(int groupIndex, Dictionary<string, Object> propertyMap)
        {
        }

        virtual public void GetItemDividerProperty(int groupIndex, int itemIndex, Dictionary<string, Object> propertyMap)
        {
        }

        /// <summary>
        /// Notify when adding a data at the end of the group.
        /// </summary>
        /// <param name="groupIndex">The index of the groups.</param>
        /// <param name="count">The number of item changed</param>
        /// <remarks>
        /// This also calls OnCreateItemView() and OnBindItemView() to create and update a new item.
        /// </remarks>
        public void NotifyDataAdded(int groupIndex, int count = 1)
        {
            // This passes the index of the first added item, so it reads the count after the data has
            // grown. If a group now holds 5 items and count is 1, the insert is reported at index 4, and the
            // caller must add the data before calling.
            this.NotifyDataInserted(groupIndex, GetItemCount(groupIndex) - count, count);
        }

        /// <summary>
        /// Notify when inserting a data.
        /// </summary>
        /// <param name="groupIndex">The index of the groups.</param>
        /// <param name="itemIndex">Insert at index within the group.</param>
        /// <param name="count">The number of item changed</param>
        /// <param name="isPrecreation">Preferred for internal use only</param>
        /// <param name="motionEnabled">flag of motion enabled</param>
        /// <remarks>
        /// This also calls OnCreateItemView() and OnBindItemView() to create and update a new item.
        /// </remarks>
        public void NotifyDataInserted(int groupIndex, int itemIndex, int count = 1, bool isPrecreation = false, bool motionEnabled = false)
        {
            ItemEventArgs e = ItemEventArgs.GetReusableInstance();
            e.EventType = ItemEventTypes.Insert;
            e.MotionEnabled = motionEnabled;
            e.param[0] = groupIndex;
            e.param[1] = itemIndex;
            e.param[2] = count;
            // The bool goes in the int array as 1 for true and 0 for false. Handlers read it from
            // slot 3.
            e.param[3] = Convert.ToInt32(isPrecreation);
            OnItemEvent(this, e);
        }

        /// <summary>
        /// Notify when deleting a existing data.
        /// </summary>
        /// <param name="groupIndex">The index of the groups.</param>
        /// <param name="itemIndex">Remove at index within the group.</param>
        /// <param name="count">The number of item changed</param>
        /// <param name="motionEnabled">flag of motion enabled</param>
        /// <remarks>
        /// This also calls OnDestroyItemView() to remove a item.
        /// </remarks>
        public void NotifyDataRemoved(int groupIndex, int itemIndex, int count, bool motionEnabled = false)
        {
            ItemEventArgs e = ItemEventArgs.GetReusableInstance();
            e.EventType = ItemEventTypes.Remove;
            e.MotionEnabled = motionEnabled;
            e.param[0] = groupIndex;
            e.param[1] = itemIndex;
            e.param[2] = count;
            // Slot 3 carries the same motionEnabled value that is already in the MotionEnabled
            // property.
            e.param[3] = Convert.ToInt32(motionEnabled);
            OnItemEvent(this, e);
        }

        /// <summary>
        /// Notify when changing a data.
        /// </summary>
        /// <param name="groupIndex">The index of the groups.</param>
        /// <param name="itemIndex">Change at index within the group.</param>
        /// <param name="count">The number of item changed.</param>
        /// <remarks>
        /// This also calls OnUpdateItemView() to update the item view.
        /// </remarks>
        public void NotifyDataChanged(int groupIndex, int itemIndex, int count = 1)
        {
            ItemEventArgs e = ItemEventArgs.GetReusableInstance();
            e.EventType = ItemEventTypes.Change;
            e.param[0] = groupIndex;
            e.param[1] = itemIndex;
            e.param[2] = count;

            OnItemEvent(this, e);
        }

        /// <summary>
        /// Notify when all items need to be redrawn.
        /// </summary>
        /// <remarks>
        /// This also calls OnCreateItemView() and OnBindItemView() to create and update all item views.
        /// </remarks>
        public void NotifyDataReset()
        {
            ItemEventArgs e = ItemEventArgs.GetReusableInstance();
            e.EventType = ItemEventTypes.Reset;
            // A Reset with 0 in param[0] means no recycling. The overload that takes
            // recycleEnabled writes 1 here instead.
            e.param[0] = Convert.ToInt32(false);
            OnItemEvent(this, e);
        }


        /// <summary>
        /// Notify when recycle item views and all items need to be redrawn.
        /// </summary>
        /// <param name="recycleEnabled">True If the item views are recycled, false Otherwise.</param>
        /// <remarks>
        /// This also calls OnCreateItemView() and OnBindItemView() to create and update all item views.
        /// </remarks>
        public void NotifyDataReset(bool recycleEnabled)
        {
            ItemEventArgs e = ItemEventArgs.GetReusableInstance();
            e.EventType = ItemEventTypes.Reset;
            e.param[0] = Convert.ToInt32(recycleEnabled);
            OnItemEvent(this, e);
        }

        /// <summary>
        /// Notify the list to reset.
        /// </summary>
        /// <param name="groupIndex">The index of the groups.</param>
        /// <param name="itemIndex">Reset to index within the group.</param>
        /// <remarks>
        /// This also calls OnCreateItemView() and OnBindItemView() to create and update a new item.
        /// </remarks>
        public void NotifyDataReset(int groupIndex, int itemIndex)
        {
            // This uses the separate ResetTo type so the groupIndex and itemIndex in slots 0 and 1
            // aren't read as a recycle flag.
            ItemEventArgs e = ItemEventArgs.GetReusableInstance();
            e.EventType = ItemEventTypes.ResetTo;
            e.param[0] = groupIndex;
            e.param[1] = itemIndex;
            OnItemEvent(this, e);
        }

        /// <summary>
        /// Notify the list to group title change for the given group index.
        /// </summary>
        /// <param name="groupIndex">The index of the groups.</param>
        /// <remarks>
        /// This will call to OnCreateGroupTitle() to re-create the title view.
        /// </remarks>
        public void NotifyTitleChanged(int groupIndex)
        {
            ItemEventArgs e = ItemEventArgs.GetReusableInstance();
            e.EventType = ItemEventTypes.TitleChange;
            e.param[0] = groupIndex;
            OnItemEvent(this, e);
        }

        /// <summary>
        /// Notify when adding a group at the end of the list.
        /// </summary>
        /// <param name="count">The number of item changed</param>
        public void NotifyGroupAdded(int count = 1)
        {
            ItemEventArgs e = ItemEventArgs.GetReusableInstance();
            e.EventType = ItemEventTypes.InsertGroup;
            e.param[0] = count;
            OnItemEvent(this, e);
        }

        /// <summary>
        /// Notify when removing groups from the list.
        /// </summary>
        /// <param name="groupIndex">The index of the groups.</param>
        /// <param name="count">The number of item changed</param>
        internal void NotifyGroupRemoved(int groupIndex, int count = 1)
        {
            ItemEventArgs e = ItemEventArgs.GetReusableInstance();
            e.EventType = ItemEventTypes.RemoveGroup;
            e.param[0] = groupIndex;
            e.param[1] = count;
            OnItemEvent(this, e);
        }

        /// <summary>
        /// ItemEvent Callback for when insert, delete, move item events require UI changes, and delete all item views.
        /// </summary>
        internal event EventHandler<ItemEventArgs> ItemEvent
        {
            add
            {
                itemEventHandlers += value;
            }
            remove
            {
                itemEventHandlers -= value;
            }
        }

        internal class ItemEventArgs : EventArgs
        {
            internal bool MotionEnabled { get; set; } = false;

            public ItemEventTypes EventType { get; set; }
            public int[] param = new int[4];

            /// <summary>
            /// There is one static instance shared by all bridges and all event types, so nothing
            /// here allows notifications to overlap or be re-entered.
            /// </summary>
            private static ItemEventArgs reusableInstance = new ItemEventArgs();

            internal static ItemEventArgs GetReusableInstance()
            {
                if (reusableInstance == null)
                    reusableInstance = new ItemEventArgs();

                // Clearing every slot on each call keeps values from an earlier event out of the
                // next one. For example, a Reset that follows an Insert with count 3 would
                // otherwise still carry 3 in param[2].
                reusableInstance.param[0] = reusableInstance.param[1] = reusableInstance.param[2] = reusableInstance.param[3] = 0;
                reusableInstance.EventType = ItemEventTypes.Insert;
                reusableInstance.MotionEnabled = false;
                return reusableInstance;
            }
        }

        /// <summary>
        /// Callback for the NList application to notify ItemFlags are changed.
        /// </summary>
        internal Action<int, int, int> ItemFlagsChanged { get; set; }

        /// <summary>
        /// Notify item flags are changed.
        /// </summary>
        /// <param name="groupIndex">index of group</param>
        /// <param name="itemIndex">index of the first item within the group</param>
        /// <param name="count">The count of items to be changed</param>
        public void NotifyItemFlagsChanged(int groupIndex, int itemIndex, int count = 1)
        {
            // Only -1 is rejected. Other negative values, or indexes past the end, go straight
            // through to ItemFlagsChanged.
            if (itemIndex == -1 ||
                groupIndex == -1 ||
                count <= 0)
            {
                throw new ArgumentOutOfRangeException();
            }

            // If no list has set ItemFlagsChanged, nothing happens after the argument check.
            ItemFlagsChanged?.Invoke(groupIndex, itemIndex, count);
        }

        /// <summary>
        /// Notify item flags of all items in the group are changed.
        /// </summary>
        /// <param name="groupIndex">index of group</param>
        public void NotifyItemFlagsChanged(int groupIndex)
        {
            if (groupIndex == -1)
            {
                throw new ArgumentOutOfRangeException();
            }

            // This covers the whole group, from item 0 through GetItemCount(groupIndex) items. If
            // the group is empty it sends count 0, which the three-argument overload would reject.
            ItemFlagsChanged?.Invoke(groupIndex, 0, GetItemCount(groupIndex));
        }

        /// <summary>
        /// Raises the ItemEvent to the registered handlers.
        /// </summary>
        /// <param name="sender">The owner of the event.</param>
        /// <param name="e">The arguments for itemEvent data.</param>
        private void OnItemEvent(object sender, ItemEventArgs e)
        {
            // When no handlers are registered, the notification is dropped and no exception is
            // thrown.
            itemEventHandlers?.Invoke(sender, e);
        }


        internal int createItemCount = 0;
        int createTitleCount = 0;
        /// <summary>
        /// createTitleCount goes up on every create call, even when OnCreateGroupTitle returns
        /// null. It goes down only when the destroyed view is a Component, so the logged count can
        /// drift if the two don't match.
        /// </summary>
        internal ComponentBase OnCreateGroupTitleComponent(string titleType)
        {
            createTitleCount++;
            FluxExLogger.DebugP("[%d1]  type:%s1, count%d2", ID, createTitleCount, 9999999L, 9999999L, 9999999L, titleType);
            return OnCreateGroupTitle(titleType);
        }

        internal void OnDestroyGroupTitleComponent(ComponentBase titleView)
        {
            Component component = titleView as Component;
            // Views that aren't Components are neither counted down nor handed to
            // OnDestroyGroupTitle.
            if (component != null)
            {
                createTitleCount--;
                FluxExLogger.DebugP("[%d1] type:%s1, count%d2", ID, createTitleCount, 9999999L, 9999999L, 9999999L, titleView?.GetType()?.Name);
                OnDestroyGroupTitle(component);
            }
        }

        internal virtual ComponentBase OnCreateItemComponent(string viewType)
        {
            // createItemCount counts live item views for the debug log. It goes up before
            // OnCreateItemView runs, so a create call that throws still leaves the count higher.
            createItemCount++;
            FluxExLogger.DebugP("[%d1]  type:%s1, count%d2", ID, createItemCount, 9999999L, 9999999L, 9999999L, viewType);
            return OnCreateItemView(viewType);
        }

        internal virtual void OnDestroyItemComponent(ComponentBase itemView)
        {
            Component component = itemView as Component;
            if (component != null)
            {
                createItemCount--;
                FluxExLogger.DebugP("[%d1] type:%s1, count%d2", ID, createItemCount, 9999999L, 9999999L, 9999999L, itemView?.GetType()?.Name);
                OnDestroyItemView(component);
            }
        }

        internal virtual void OnBindItemComponent(ComponentBase itemView, int groupIndex, int itemIndex)
        {
            if (itemView is Component component)
            {
                OnBindItemView(component, groupIndex, itemIndex);
                // In fixed-focus mode, this stops a tap from moving focus onto items with
                // user-defined pointing, because the list moves focus itself.
                if (ListInfo.FixedFocus && component.PointingBehavior == PointingBehaviorMode.UserDefine)
                {
                    component.FocusableInTapEnabled = false;
                }

                // The item is attached on every bind and detached on every unbind, so those two
                // calls must stay paired.
                nListTouchGestureDetector.Attach(component);
            }
        }

        internal virtual void OnUnBindComponent(string itemViewType, ComponentBase itemView)
        {
            if (itemView is Component component)
            {
                OnUnBindItemView(itemViewType, component);
                nListTouchGestureDetector.Detach(component);
                // Clearing Hovered keeps a recycled view from showing the hover state of the item
                // it was last bound to.
                component.Hovered = false;
            }
        }

        internal virtual bool OnUpdateItemComponent(ComponentBase itemView, int groupIndex, int itemIndex)
        {
            if (itemView is Component component)
            {
                // A true result is how the list is told to adjust the scroll range after the
                // item's size changes.
                return OnUpdateItemView(component, groupIndex, itemIndex);
            }

            return false;
        }

        /// <summary>
        /// This method is for .Net Framework app UT.
        /// </summary>
        public virtual void TC_API(string type, int[] param) { }


        /// <summary>
        /// Returns total count.
        /// </summary>
        /// <returns>Total item count</returns>
        public int GetTotalCount()
        {
            // This calls GetItemCount once for each group on every call, so the cost grows with
            // the number of groups.
            int totalGroupCount = GetGroupCount();
            int totalCount = 0;
            for (int i = 0; i < totalGroupCount; i++)
            {
                totalCount += GetItemCount(i);
            }

            return totalCount;
        }

        internal NListTouchGestureDetector nListTouchGestureDetector = new NListTouchGestureDetector();
    }
}
