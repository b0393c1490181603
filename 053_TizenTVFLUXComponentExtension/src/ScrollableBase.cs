using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component.Extension
{
    /// <summary>
    /// The base of the scroll views and banners. Its layout (<see cref="CreateScrollableLayout"/>) places the items
    /// the bridge counts on the render side and asks, by main events, for the views of the items coming into view;
    /// this main side makes and binds them from the bridge, puts them in the list area and tells the layout their
    /// IDs. Keys and wheel move the focus from item to item; the list events tell the focus moves.
    /// </summary>
    public abstract class ScrollableBase : Component
    {
        /// <summary>The items (group index, item index) that came into view and went out of view.</summary>
        public delegate void ItemVisiblityChangedEventHandler(object sender, IList<(int groupIndex, int itemIndex)> incomingItemIndex, IList<(int groupIndex, int itemIndex)> outgoingItemIndex);

        /// <summary>Raised when items come into or go out of view (while <see cref="UseVisibilityChange"/> is on).</summary>
        public event ItemVisiblityChangedEventHandler ItemVisibilityChanged;

        /// <summary>Focus moves of the items, touch scrolls, inserted and removed items.</summary>
        public event EventHandler<NList.ListEventArgs> ListEvent;

        internal ScrollableLayout scrollableView = null;
        internal NListBridge ownBridge = null;
        internal NListPresetBase listPresetBase = null;

        /// <summary>The wheel moves the focus as the keys do.</summary>
        public bool WheelScrollEnabled { get; set; } = false;

        /// <summary>Whether the layout tells the items coming into and going out of view.</summary>
        public bool UseVisibilityChange
        {
            get => scrollableView.UseVisibilityChange;
            set => scrollableView.UseVisibilityChange = value;
        }

        /// <summary>Whether the layout tells the focused column for a scroll bar.</summary>
        public bool ScrollBarEnabled
        {
            get => scrollableView.UseScrollBar;
            set => scrollableView.UseScrollBar = value;
        }

        /// <summary>The gap between groups, in units.</summary>
        public int GroupUnitGap
        {
            get => scrollableView.GroupUnitGap;
            set => scrollableView.GroupUnitGap = value;
        }

        /// <summary>The gap between columns, in units.</summary>
        public int ColumnUnitGap
        {
            get => scrollableView.ColUnitGap;
            set => scrollableView.ColUnitGap = value;
        }

        /// <summary>The size of the divider between groups, in units.</summary>
        public int GroupDividerUnitSize
        {
            get => scrollableView.GroupDividerUnitSize;
            set => scrollableView.GroupDividerUnitSize = value;
        }

        /// <summary>How far beyond the shown area items are still bound, in units.</summary>
        public int BufferAreaUnitSize
        {
            get => DisplayMetrics.Instance.PixelToUnit(scrollableView.BufferSize);
            set => scrollableView.BufferSize = DisplayMetrics.Instance.UnitToPixel(value);
        }

        private readonly ConcurrentQueue<MainEvent> queueR2M = new ConcurrentQueue<MainEvent>();
        private readonly List<List<ListItem>> groups = new List<List<ListItem>>();
        private readonly Dictionary<int, ListItem> itemsByUID = new Dictionary<int, ListItem>();
        private readonly View itemArea;
        private readonly View renderRequestView = new View();
        private readonly PanGestureDetector panGestureDetector;
        private int renderUID = 0;
        private int nextUID = 1;

        public ScrollableBase(string preset) : base(preset)
        {
            EventManager.Initialize();
            listPresetBase = this.preset as NListPresetBase;

            scrollableView = CreateScrollableLayout();
            scrollableView.ProcessEventAction = ProcessEvent;
            scrollableView.PutEventAction = queueR2M.Enqueue;

            // The items go in the preset's list area (clipped by its clip root); without a preset, in this view.
            itemArea = (View)listPresetBase?.ListArea ?? this;
            itemArea.Add(scrollableView);
            renderRequestView.SizeWidth = 1;
            renderRequestView.SizeHeight = 1;
            itemArea.Add(renderRequestView);

            panGestureDetector = new PanGestureDetector();
            panGestureDetector.Detected += (s, e) => OnPanGestureDetected(s, e);
            if (PangestureDirection != null)
            {
                panGestureDetector.AddDirection(PangestureDirection);
            }
            panGestureDetector.Attach(this);

            WheelEvent += OnWheelEvent;
            AddedToWindow += (s, e) => scrollableView.ConnectRenderer(Window.Get(this));
            RemovedFromWindow += (s, e) => scrollableView.DisconnectRenderer(Window.Get(this));
        }

        /// <summary>True while this view or one of its items has the focus.</summary>
        internal new bool IsFocused => scrollableView.isFocused;

        /// <summary>The direction the pan gesture is detected in (null: any).</summary>
        internal virtual Radian PangestureDirection => null;

        /// <summary>The layout that places the items (horizontal, vertical, banner).</summary>
        internal abstract ScrollableLayout CreateScrollableLayout();

        /// <summary>The key that moves the focus to the next item ("Right" or "Down"); the opposite one moves it back.</summary>
        internal virtual string GetNextKeyName()
        {
            return "Down";
        }

        /// <summary>The key a wheel step stands for.</summary>
        internal virtual string ConvertWheelEventToKeyPressedName(View.WheelEventArgs e)
        {
            return GestureDetector.Instance.ConvertWheelEventToHorizontal(e, false);
        }

        internal virtual void OnPanGestureDetected(object source, PanGestureDetector.DetectedEventArgs e)
        {
        }

        /// <summary>Binds a bridge: its items are counted into the layout, which then asks for the views in view.</summary>
        public void SetBridge(NListBridge bridge)
        {
            if (bridge == ownBridge)
            {
                return;
            }
            if (ownBridge != null)
            {
                ownBridge.ItemEvent -= OnItemEvent;
                ClearItems();
                scrollableView.PostRenderEvent(new RenderEvent() { requestType = RenderEvent.EType.UNBIND_BRIDGE });
            }
            ownBridge = bridge;
            if (ownBridge == null)
            {
                return;
            }
            ownBridge.ID = ID;
            ownBridge.ItemEvent += OnItemEvent;
            scrollableView.FixedFocus = ownBridge.ListInfo.FixedFocus;
            scrollableView.PushBackEnabled = ownBridge.ListInfo.PushBackEnabled;
            scrollableView.UseLocalRecycler = ownBridge.ListInfo.UseLocalRecycler;
            scrollableView.FocusedGroupIndex = ownBridge.ListInfo.InitGroupIndex;
            scrollableView.FocusedItemIndex = ownBridge.ListInfo.InitItemIndex;

            renderUID++;
            RenderEvent bindEvent = new RenderEvent() { requestType = RenderEvent.EType.BIND_BRIDGE };
            bindEvent.bridge.renderUID = renderUID;
            scrollableView.PostRenderEvent(bindEvent);
            InitializeItems();
        }

        /// <summary>The bridge bound, or null.</summary>
        public NListBridge GetBridge()
        {
            return ownBridge;
        }

        /// <summary>Counts every item of the bridge into the layout, group by group.</summary>
        internal virtual void InitializeItems()
        {
            if (ownBridge == null)
            {
                return;
            }
            for (int g = 0; g < ownBridge.GetGroupCount(); g++)
            {
                InsertItems(g, 0, ownBridge.GetItemCount(g), false);
            }
            UpdateRendering(1000);
        }

        private void InsertItems(int groupIndex, int itemIndex, int count, bool motionEnabled)
        {
            while (groups.Count <= groupIndex)
            {
                groups.Add(new List<ListItem>());
            }
            List<ListItem> group = groups[groupIndex];
            if (count <= 0 || itemIndex < 0 || itemIndex > group.Count)
            {
                return;
            }
            RenderEvent insertEvent = new RenderEvent()
            {
                requestType = RenderEvent.EType.INSERT,
                indexGroup = groupIndex,
                indexItem = itemIndex,
                enableMotion = motionEnabled,
            };
            insertEvent.insert.count = count;
            insertEvent.insert.uid = new int[count];
            insertEvent.insert.width = new int[count];
            insertEvent.insert.height = new int[count];
            insertEvent.insert.unbindable = new bool[count];
            insertEvent.insert.isCollapsed = new bool[count];
            for (int i = 0; i < count; i++)
            {
                ListItem item = new ListItem() { UID = nextUID++, GroupIndex = groupIndex, ItemIndex = itemIndex + i };
                group.Insert(itemIndex + i, item);
                itemsByUID[item.UID] = item;
                UnitSize unitSize = ownBridge.ExpectedItemUnitSize(groupIndex, itemIndex + i);
                insertEvent.insert.uid[i] = item.UID;
                insertEvent.insert.width[i] = unitSize?.Width ?? 0;
                insertEvent.insert.height[i] = unitSize?.Height ?? 0;
                insertEvent.insert.unbindable[i] = ownBridge.IsItemUnbindable(groupIndex, itemIndex + i);
            }
            Reindex(groupIndex);
            scrollableView.PostRenderEvent(insertEvent);
        }

        private void RemoveItems(int groupIndex, int itemIndex, int count, bool motionEnabled)
        {
            if (groupIndex < 0 || groupIndex >= groups.Count || itemIndex < 0 || count <= 0 || itemIndex + count > groups[groupIndex].Count)
            {
                return;
            }
            List<ListItem> group = groups[groupIndex];
            for (int i = itemIndex; i < itemIndex + count; i++)
            {
                UnbindItem(group[i]);
                itemsByUID.Remove(group[i].UID);
            }
            group.RemoveRange(itemIndex, count);
            Reindex(groupIndex);
            // The focus stays on its item when an earlier one goes; a removed focused item hands it to the item
            // now in its place (or the group's last).
            if (scrollableView.FocusedGroupIndex == groupIndex && scrollableView.FocusedItemIndex >= itemIndex)
            {
                int focusItemIndex = scrollableView.FocusedItemIndex < itemIndex + count ? itemIndex : scrollableView.FocusedItemIndex - count;
                scrollableView.FocusedItemIndex = Math.Max(0, Math.Min(focusItemIndex, group.Count - 1));
            }
            RenderEvent removeEvent = new RenderEvent()
            {
                requestType = RenderEvent.EType.REMOVE,
                indexGroup = groupIndex,
                indexItem = itemIndex,
                enableMotion = motionEnabled,
            };
            removeEvent.remove.groupIndex = groupIndex;
            removeEvent.remove.count = count;
            scrollableView.PostRenderEvent(removeEvent);
        }

        private void Reindex(int groupIndex)
        {
            List<ListItem> group = groups[groupIndex];
            for (int i = 0; i < group.Count; i++)
            {
                group[i].GroupIndex = groupIndex;
                group[i].ItemIndex = i;
            }
        }

        private void ClearItems()
        {
            foreach (List<ListItem> group in groups)
            {
                foreach (ListItem item in group)
                {
                    UnbindItem(item);
                }
            }
            groups.Clear();
            itemsByUID.Clear();
        }

        private void OnItemEvent(object sender, NListBridge.ItemEventArgs e)
        {
            switch (e.EventType)
            {
                case NListBridge.ItemEventTypes.Insert:
                    InsertItems(e.param[0], e.param[1], e.param[2], e.MotionEnabled);
                    SendListEvent(NList.ListEventType.ItemInserted, e.param[0], e.param[1], e.param[2]);
                    break;
                case NListBridge.ItemEventTypes.Remove:
                    RemoveItems(e.param[0], e.param[1], e.param[2], e.MotionEnabled);
                    SendListEvent(NList.ListEventType.ItemDeleted, e.param[0], e.param[1], e.param[2]);
                    break;
                case NListBridge.ItemEventTypes.Change:
                    for (int i = e.param[1]; i < e.param[1] + e.param[2]; i++)
                    {
                        ListItem item = GetItem(e.param[0], i);
                        if (item?.ItemView != null && !ownBridge.OnUpdateItemComponent(item.ItemView, e.param[0], i))
                        {
                            ownBridge.OnBindItemComponent(item.ItemView, e.param[0], i);
                        }
                    }
                    break;
                case NListBridge.ItemEventTypes.Move:
                    scrollableView.PostRenderEvent(new RenderEvent()
                    {
                        requestType = RenderEvent.EType.MOVE,
                        move = new RenderEvent.Move() { groupIndex = e.param[0], from = e.param[1], to = e.param[2] },
                    });
                    break;
                default:
                    // Reset and the group changes: everything is counted again.
                    ClearItems();
                    RenderEvent resetEvent = new RenderEvent() { requestType = RenderEvent.EType.RESET_ITEMS };
                    resetEvent.bridge.renderUID = ++renderUID;
                    scrollableView.PostRenderEvent(resetEvent);
                    InitializeItems();
                    break;
            }
            UpdateRendering(1000);
        }

        /// <summary>Handles what the layout asked for: views to bind and unbind, items that came into or out of view.</summary>
        private void ProcessEvent()
        {
            while (queueR2M.TryDequeue(out MainEvent ev))
            {
                if (ev.renderUID != renderUID && ev.renderUID != 0)
                {
                    // asked for before the bridge was bound again
                    continue;
                }
                switch (ev.type)
                {
                    case MainEvent.EType.BIND_COMPONENT:
                        BindItem(ev.uid);
                        break;
                    case MainEvent.EType.UNBIND_COMPONENT:
                        if (itemsByUID.TryGetValue(ev.uid, out ListItem unbound))
                        {
                            UnbindItem(unbound);
                        }
                        break;
                    case MainEvent.EType.VISIBILITY_CHANGED:
                        ItemVisibilityChanged?.Invoke(this, ToIndices(ev.visibilityChangeItems.incomingUID), ToIndices(ev.visibilityChangeItems.outgoingUID));
                        break;
                }
            }
        }

        private IList<(int groupIndex, int itemIndex)> ToIndices(IList<int> uids)
        {
            List<(int groupIndex, int itemIndex)> indices = new List<(int groupIndex, int itemIndex)>();
            foreach (int uid in uids ?? new List<int>())
            {
                if (itemsByUID.TryGetValue(uid, out ListItem item))
                {
                    indices.Add((item.GroupIndex, item.ItemIndex));
                }
            }
            return indices;
        }

        private void BindItem(int uid)
        {
            if (ownBridge == null || !itemsByUID.TryGetValue(uid, out ListItem item))
            {
                return;
            }
            if (item.ItemView == null)
            {
                item.ViewType = ownBridge.GetItemViewType(item.GroupIndex, item.ItemIndex);
                item.ItemView = ownBridge.OnCreateItemComponent(item.ViewType);
                if (item.ItemView == null)
                {
                    FluxExLogger.ErrorP("[%d1] no view for item [%d2,%d3]", (long)ID, item.GroupIndex, item.ItemIndex);
                    return;
                }
                itemArea.Add(item.ItemView);
                item.ItemView.FocusGained += OnItemViewFocusGained;
                item.ItemView.FocusLost += OnItemViewFocusLost;
            }
            ownBridge.OnBindItemComponent(item.ItemView, item.GroupIndex, item.ItemIndex);

            RenderEvent completeEvent = new RenderEvent() { requestType = RenderEvent.EType.COMPLETE_BIND_COMPONENT, uid = uid };
            completeEvent.connectComponent.componentId = item.ItemView.ID;
            scrollableView.PostRenderEvent(completeEvent);
            // The focused item's view, bound once the list has the focus, takes it; a row that cannot is told it has it,
            // as SetFocusTo tells it.
            if (IsFocused && item.GroupIndex == scrollableView.FocusedGroupIndex && item.ItemIndex == scrollableView.FocusedItemIndex
                && !FocusManager.Instance.SetCurrentFocusView(item.ItemView))
            {
                SendListEvent(NList.ListEventType.ItemFocusGained, item.GroupIndex, item.ItemIndex, 0);
            }
            UpdateRendering(100);
        }

        private void UnbindItem(ListItem item)
        {
            if (item.ItemView == null)
            {
                return;
            }
            ComponentBase view = item.ItemView;
            item.ItemView = null;
            view.FocusGained -= OnItemViewFocusGained;
            view.FocusLost -= OnItemViewFocusLost;
            ownBridge?.OnUnBindComponent(item.ViewType, view);
            itemArea.Remove(view);
            ownBridge?.OnDestroyItemComponent(view);
        }

        /// <summary>An item's view took the focus (a tap, the focus manager): it becomes the focused item.</summary>
        private void OnItemViewFocusGained(object sender, EventArgs e)
        {
            bool wasFocused = scrollableView.isFocused;
            scrollableView.isFocused = true;
            foreach (ListItem item in itemsByUID.Values)
            {
                if (item.ItemView == sender)
                {
                    // The focus coming in is told first, then the item that has it (also when it was the focused index).
                    bool sameItem = item.GroupIndex == scrollableView.FocusedGroupIndex && item.ItemIndex == scrollableView.FocusedItemIndex;
                    if (!wasFocused)
                    {
                        SendListEvent(NList.ListEventType.FocusMoveIn, item.GroupIndex, item.ItemIndex, 0);
                    }
                    UpdateFocus(item.GroupIndex, item.ItemIndex, focusMovedIn: !wasFocused);
                    if (!wasFocused && sameItem)
                    {
                        SendListEvent(NList.ListEventType.ItemFocusGained, item.GroupIndex, item.ItemIndex, 0);
                    }
                    return;
                }
            }
        }

        private void OnItemViewFocusLost(object sender, EventArgs e)
        {
            LeaveIfFocusOutside();
        }

        /// <summary>The focus went to a view outside this list: the list is no longer focused.</summary>
        private void LeaveIfFocusOutside()
        {
            View current = FocusManager.Instance.GetCurrentFocusView();
            if (current == this || (current != null && ScrollableUtil.IsDescendant(this, current)))
            {
                return;
            }
            if (!scrollableView.isFocused)
            {
                return;
            }
            scrollableView.isFocused = false;
            scrollableView.focusMovedOut = true;
            SendListEvent(NList.ListEventType.FocusMoveOut, scrollableView.FocusedGroupIndex, scrollableView.FocusedItemIndex, 0);
            UpdateRendering(300);
        }

        /// <summary>The item at an index, or null.</summary>
        internal ListItem GetItem(int groupIndex, int itemIndex)
        {
            if (!IsValidItemIndex(groupIndex, itemIndex))
            {
                return null;
            }
            return groups[groupIndex][itemIndex];
        }

        /// <summary>The view bound to an item, as the type asked for, or null when it is not bound (or of another type).</summary>
        public T GetLoadedItemView<T>(int groupIndex, int itemIndex) where T : View
        {
            return GetItem(groupIndex, itemIndex)?.ItemView as T;
        }

        internal bool IsValidItemIndex(int groupIndex, int itemIndex)
        {
            return groupIndex >= 0 && groupIndex < groups.Count && itemIndex >= 0 && itemIndex < groups[groupIndex].Count;
        }

        internal bool IsFirst(int groupIndex, int itemIndex)
        {
            return groupIndex == 0 && itemIndex == 0;
        }

        internal bool IsLast(int groupIndex, int itemIndex)
        {
            return groupIndex == groups.Count - 1 && itemIndex == groups[groupIndex].Count - 1;
        }

        /// <summary>The focused item's group and index.</summary>
        public void GetFocusedItemIndex(out int groupIndex, out int itemIndex)
        {
            groupIndex = scrollableView.FocusedGroupIndex;
            itemIndex = scrollableView.FocusedItemIndex;
        }

        /// <summary>Moves the focus to an item (the layout scrolls it into view).</summary>
        public void SetFocusTo(int groupIndex, int itemIndex)
        {
            UpdateFocus(groupIndex, itemIndex);
            // A list without the focus takes it on that item: its view when the view can take the focus, else the
            // item is told it has it (a row whose own list then takes the focus).
            ListItem item = GetItem(groupIndex, itemIndex);
            if (!IsFocused && item?.ItemView != null && !FocusManager.Instance.SetCurrentFocusView(item.ItemView))
            {
                scrollableView.isFocused = true;
                SendListEvent(NList.ListEventType.FocusMoveIn, groupIndex, itemIndex, 0);
                SendListEvent(NList.ListEventType.ItemFocusGained, groupIndex, itemIndex, 0);
            }
        }

        /// <summary>Scrolls so that an item is shown, without moving the focus.</summary>
        public void ScrollTo(int groupIndex, int itemIndex)
        {
            scrollableView.ScrollTo(scrollableView.GetItemPostion(groupIndex, itemIndex), true);
            UpdateRendering(1000);
        }

        /// <summary>
        /// Moves the focus to an item: the layout is told the new focus, the item's view (when bound) takes the
        /// focus, and the list events tell the item that lost and the one that gained it.
        /// </summary>
        internal virtual void UpdateFocus(int focusGroupIndex, int focusItemIndex, bool focusMovedIn = false, bool focusMovedOut = false)
        {
            if (!IsValidItemIndex(focusGroupIndex, focusItemIndex))
            {
                return;
            }
            int prevGroupIndex = scrollableView.FocusedGroupIndex;
            int prevItemIndex = scrollableView.FocusedItemIndex;
            scrollableView.FocusedGroupIndex = focusGroupIndex;
            scrollableView.FocusedItemIndex = focusItemIndex;
            scrollableView.focusMovedIn = focusMovedIn;
            scrollableView.focusMovedOut = focusMovedOut;

            if (prevGroupIndex != focusGroupIndex || prevItemIndex != focusItemIndex)
            {
                SendListEvent(NList.ListEventType.ItemFocusLost, prevGroupIndex, prevItemIndex, 0);
                SendListEvent(NList.ListEventType.ItemFocusGained, focusGroupIndex, focusItemIndex, 0);
            }
            ListItem item = GetItem(focusGroupIndex, focusItemIndex);
            if (IsFocused && item?.ItemView != null && !focusMovedOut)
            {
                FocusManager.Instance.SetCurrentFocusView(item.ItemView);
            }
            UpdateRendering(1000);
        }

        /// <summary>Keeps the layout drawing for a while (ms) and has it update.</summary>
        internal void UpdateRendering(int duration)
        {
            RenderingBehaviorManager.Instance.UpdateRendering(renderRequestView, duration);
            scrollableView.MakeDirty();
        }

        internal void TouchScrollStarted()
        {
            SendListEvent(NList.ListEventType.TouchScrollStarted, scrollableView.FocusedGroupIndex, scrollableView.FocusedItemIndex, 0);
        }

        /// <summary>After a touch scroll, a focused item left out of view gives the focus to the first one in view.</summary>
        internal void TouchScrollFinished(Gesture.SourceType source, float velocity)
        {
            scrollableView.GetFirstCompletelyVisibleItem(out int firstGroupIndex, out int firstItemIndex);
            scrollableView.GetLastCompletelyVisibleItem(out int lastGroupIndex, out int lastItemIndex);
            int focusGroupIndex = scrollableView.FocusedGroupIndex;
            int focusItemIndex = scrollableView.FocusedItemIndex;
            if (IsValidItemIndex(firstGroupIndex, firstItemIndex)
                && (scrollableView.Compare(focusGroupIndex, focusItemIndex, firstGroupIndex, firstItemIndex) < 0
                    || (IsValidItemIndex(lastGroupIndex, lastItemIndex) && scrollableView.Compare(focusGroupIndex, focusItemIndex, lastGroupIndex, lastItemIndex) > 0)))
            {
                UpdateFocus(firstGroupIndex, firstItemIndex);
            }
            SendListEvent(NList.ListEventType.TouchScrollFinished, scrollableView.FocusedGroupIndex, scrollableView.FocusedItemIndex, 0);
            UpdateRendering(1000);
        }

        private void SendListEvent(NList.ListEventType type, int param0, int param1, int param2)
        {
            NList.ListEventArgs e = NList.ListEventArgs.GetReusableInstance();
            e.EventType = type;
            e.SetParam(param0, param1, param2, 0);
            // The item's view goes with the event, as the scroll views' listeners read it (a row's layer view).
            ComponentBase view = GetItem(param0, param1)?.ItemView;
            if (view != null)
            {
                e.data[0] = view;
            }
            ListEvent?.Invoke(this, e);
        }

        /// <summary>The next key moves the focus to the next item (into the next group after a group's last), the opposite key back.</summary>
        public override bool OnKey(Key key)
        {
            if (key.State != Key.StateType.Down || ownBridge == null)
            {
                return base.OnKey(key);
            }
            string nextKeyName = GetNextKeyName();
            string prevKeyName = nextKeyName == "Right" ? "Left" : "Up";
            int groupIndex = scrollableView.FocusedGroupIndex;
            int itemIndex = scrollableView.FocusedItemIndex;
            if (key.KeyPressedName == nextKeyName && !IsLast(groupIndex, itemIndex))
            {
                if (itemIndex + 1 < groups[groupIndex].Count)
                {
                    UpdateFocus(groupIndex, itemIndex + 1);
                }
                else
                {
                    UpdateFocus(groupIndex + 1, 0);
                }
                return true;
            }
            if (key.KeyPressedName == prevKeyName && IsValidItemIndex(groupIndex, itemIndex) && !IsFirst(groupIndex, itemIndex))
            {
                if (itemIndex > 0)
                {
                    UpdateFocus(groupIndex, itemIndex - 1);
                }
                else
                {
                    UpdateFocus(groupIndex - 1, groups[groupIndex - 1].Count - 1);
                }
                return true;
            }
            return base.OnKey(key);
        }

        private bool OnWheelEvent(object source, View.WheelEventArgs e)
        {
            if (!WheelScrollEnabled)
            {
                return false;
            }
            string keyName = ConvertWheelEventToKeyPressedName(e);
            if (keyName == null)
            {
                return false;
            }
            return OnKey(new Key() { KeyPressedName = keyName, State = Key.StateType.Down });
        }

        /// <summary>The focus comes into the list: onto the focused item's view.</summary>
        public override void OnFocusGained()
        {
            base.OnFocusGained();
            bool wasFocused = scrollableView.isFocused;
            scrollableView.isFocused = true;
            UpdateFocus(scrollableView.FocusedGroupIndex, scrollableView.FocusedItemIndex, focusMovedIn: true);
            if (!wasFocused)
            {
                SendListEvent(NList.ListEventType.FocusMoveIn, scrollableView.FocusedGroupIndex, scrollableView.FocusedItemIndex, 0);
            }
        }

        public override void OnFocusLost()
        {
            base.OnFocusLost();
            LeaveIfFocusOutside();
        }

        /// <summary>The layout's container follows this view's unit size.</summary>
        public override void UpdateLayout()
        {
            base.UpdateLayout();
            RenderEvent layoutEvent = new RenderEvent() { requestType = RenderEvent.EType.LAYOUT_CHANGED };
            layoutEvent.update.width = DisplayMetrics.Instance.UnitToPixel(UnitSizeWidth);
            layoutEvent.update.height = DisplayMetrics.Instance.UnitToPixel(UnitSizeHeight);
            scrollableView.PostRenderEvent(layoutEvent);
            UpdateRendering(1000);
        }

        protected override void Dispose(DisposeTypes type)
        {
            if (Disposed)
            {
                return;
            }
            if (type == DisposeTypes.Explicit)
            {
                if (ownBridge != null)
                {
                    ownBridge.ItemEvent -= OnItemEvent;
                    ClearItems();
                    ownBridge = null;
                }
                WheelEvent -= OnWheelEvent;
                panGestureDetector.Detach(this);
                scrollableView.ProcessEventAction = null;
                scrollableView.PutEventAction = null;
            }
            base.Dispose(type);
        }
    }
}
