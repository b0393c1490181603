/*
 * Public surface of the NList list component: wiring a data bridge, moving and querying focus,
 * paging, reading which items are visible, and driving edit mode. Group and item index pairs are
 * turned into one linear index through ConvertLinearIndex, and back through
 * ConvertMultigroupIndex; scrollableView and MAIN.NItems both work with that linear index. Page
 * moves and edit-mode steps are packed into RenderEvent objects and queued with
 * scrollableView.PutRenderEvent. Edit mode has a required order: PrepareEditMode fixes a linear
 * range and sends EDIT_MODE_PREPARE, then EnterEditMode checks that the focused item lies inside
 * that range before it sends EDIT_MODE_START. EnterEditMode runs the preparation itself if it has
 * not yet happened.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using Log = Tizen.Log;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Binding;
using Tizen.TV.FLUX;
using Size = Tizen.NUI.Size;
using Color = Tizen.NUI.Color;
using Tizen.TV.FLUX.Component;
using Tizen.NUI.Uix.Scroll;
using Tizen.TV.UIFW.UIConfig;

namespace Tizen.TV.FLUX.Component.Extension
{
    public partial class NList : Component, IGraphicZoomGeometryUpdater
    {
        /// <summary>
        /// Starts as an empty delegate, so it can be invoked without a null check. Removing every
        /// subscriber through ItemClickEvent still leaves that empty delegate in place.
        /// </summary>
        private EventHandler<ItemClickEventArgs> clickEventHandlers = delegate { };
        internal ComponentBase focusFollowingView = null;
        internal ComponentBase titleArea = null;
        internal ComponentBase clipRoot = null;
        internal ComponentBase viewArea;
        private ClippingArea expandingClippingArea;
        private Tizen.NUI.PanGestureDetector panGestureDetector = null;
        private IList itemsSource;
        private DataTemplate titleTemplate;
        private DataTemplate itemTemplate;
        private IList titlesSource = null;
        private Action<NList> LastItemBindRequestedCallback = null;
        private bool inDraggingMode = false;
        private Tizen.NUI.PanGestureDetector itemDragDetector = null;
        private Tizen.NUI.Timer dragIdleCheckTimer = null;
        private const int DragIdlePeriod = 400;
        private const uint geometryUpdateTimterIntervalMS = 200;

        /// <summary>
        /// Before binding, an NBindableBridge receives each locally held value that is not null:
        /// unit size, templates, sources and divider maps. Null values are skipped, so they never
        /// overwrite whatever the bridge already holds. Any other bridge type is passed to
        /// BindBridge unchanged. The copy happens before BindBridge, so the bridge already carries
        /// these values when it is bound.
        /// </summary>
        public void SetBridge(NListBridge bridge)
        {
            if (bridge is NBindableBridge nBridge)
            {
                if(this.itemUnitSize != null)
                {
                    nBridge.ItemUnitSize = this.itemUnitSize;
                }
                if (this.itemTemplate != null)
                {
                    nBridge.ItemTemplate = this.itemTemplate;
                }
                if (this.itemsSource != null)
                {
                    nBridge.ItemsSource = this.itemsSource;
                }
                if (this.titleTemplate != null)
                {
                    nBridge.TitleTemplate = this.titleTemplate;
                }
                if (this.titlesSource != null)
                {
                    nBridge.TitlesSource = this.titlesSource;
                }
                if (this.groupDividerPropertyMap != null)
                {
                    nBridge.GroupDividerPropertyMap = this.groupDividerPropertyMap;
                }
                if (this.itemDividerPropertyMap != null)
                {
                    nBridge.ItemDividerPropertyMap = this.itemDividerPropertyMap;
                }
                
            }
            this.BindBridge(bridge);
        }

        // NOTICE
        // old function, To support backward compatibility, maintain the characteristics of returning null
        // SetBridge function should be used normally.
        public NListBridge GetBridge()
        {
            return this.ownBridge;
        }

        /// <summary>
        /// Set focus to certain item with groupIndex and itemIndex.
        /// </summary>
        /// <param name="groupIndex"></param>
        /// <param name="itemIndex"></param>
        public void SetFocusTo(int groupIndex, int itemIndex)
        {
            // On failure the method only logs and returns, and neither the focus nor the geometry
            // flag is touched.
            bool convertible = ConvertLinearIndex(out int linearIndex, groupIndex, itemIndex);
            if (!convertible)
            {
                // With no scrollableView the logged ID is ulong.MaxValue cast to long, which is -1
                // in an unchecked context.
                FluxExLogger.ErrorP("[%d1] Fail to Set Focus [%d2,%d3] -> No item ",
                    (long)(this.scrollableView == null ? ulong.MaxValue : this.scrollableView.ID), groupIndex, itemIndex);
                return;
            }

            FluxExLogger.ErrorP("[%d1] SetFocusTo [%d2,%d3]",
                (long)(this.scrollableView == null ? ulong.MaxValue : this.scrollableView.ID), groupIndex, itemIndex);
            // Set before UpdateFocus, so the focus change caused by this call also marks the zoom
            // geometry as needing an update.
            needGraphicZoomGeometryUpdate = true;
            UpdateFocus(linearIndex);
        }

        /// <summary>
        /// Get focused item index with groupIndex and itemIndex.
        /// </summary>
        /// <param name="groupIndex"></param>
        /// <param name="itemIndex"></param>
        public void GetFocusedItemIndex(out int groupIndex, out int itemIndex)
        {
            // The bool returned by the conversion is ignored, so callers get whatever the out
            // values hold when conversion fails. This throws if scrollableView is null.
            ConvertMultigroupIndex(scrollableView.CurrentFocusIndex, out groupIndex, out itemIndex);
        }

        /// <summary>
        /// Returns reference of Item Component with groupIndex and itemIndex
        /// If the item is not loaded yet, then return null.
        /// </summary>
        /// <param name="groupIndex"></param>
        /// <param name="itemIndex"></param>
        public Component GetLoadedItemView(int groupIndex, int itemIndex)
        {
            // Returns null either when the group and item pair cannot be converted or when the
            // linear index has no loaded entry. ElementAtOrDefault yields null past the end of
            // MAIN.NItems.
            bool convertible = ConvertLinearIndex(out int linearIndex, groupIndex, itemIndex);
            if (!convertible)
            {
                return null;
            }

            NListItem item = MAIN.NItems.ElementAtOrDefault(linearIndex);
            return item?.comp;
        }

        /// <summary>
        /// Find and get Loaded Item index with internal component ID.
        /// </summary>
        /// <param name="componentID"></param>
        /// <param name="groupIndex"></param>
        /// <param name="itemIndex"></param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool GetLoadedItemIndexByID(uint componentID, out int groupIndex, out int itemIndex)
        {
            // The conversion's bool is the method's result, so a component ID that
            // FindIndexByComponentID cannot resolve surfaces as false from the conversion.
            int linearIndex = FindIndexByComponentID(componentID);
            return ConvertMultigroupIndex(linearIndex, out groupIndex, out itemIndex);
        }

        /// <summary>
        /// Find and get Loaded Item index with internal component ID include textbox id.
        /// </summary>
        /// <param name="componentID"></param>
        /// <param name="groupIndex"></param>
        /// <param name="itemIndex"></param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool GetLoadedItemIncludeTextBoxID(uint componentID, out int groupIndex, out int itemIndex)
        {
            FluxExLogger.DebugP("[%d1] Request %d2", this.ID, componentID);
            // Walks from the last loaded item to the first and searches each item's subtree, not
            // only the item's own ID. If several items contain the ID, the one with the highest
            // linear index wins.
            for (int i = MAIN.NItems.Count - 1; i >= 0; --i)
            {
                NListItem nitem = MAIN.NItems[i];
                if (SceneTreeTraverse.TraverseToFindID(nitem.comp, componentID))
                {
                    int findIndex = i;
                    return ConvertMultigroupIndex(findIndex, out groupIndex, out itemIndex);
                }
            }
            // No loaded item matched, so both indices are set to -1 and the method reports false.
            groupIndex = -1;
            itemIndex = -1;
            return false;
        }

        public bool MovePreviousPage()
        {
            bool ret = false;
            // With no view, no bridge or an empty list, nothing is queued and false is returned.
            if (scrollableView == null || ownBridge == null || totalItemCount <= 0)
            {
                return ret;
            }

            // flagBool false marks a move to the previous page. MoveNextPage sends the same
            // request with true.
            RenderEvent move = new RenderEvent()
            {
                requestType = RenderEvent.EType.REQUEST_PAGE_MOVE,
                flagBool = false
            };
            // The event is stamped with MAIN's render ID so it is tied to the current rendering
            // pass of this list.
            move.bridge.renderUID = MAIN.renderUID;
            scrollableView.PutRenderEvent(move);
            UpdateRendering(1000);
            // True only means the request was queued, not that the page has moved.
            ret = true;
            return ret;
        }

        public bool MoveNextPage()
        {
            bool ret = false;
            if (scrollableView == null || ownBridge == null || totalItemCount <= 0)
            {
                return ret;
            }

            RenderEvent move = new RenderEvent()
            {
                requestType = RenderEvent.EType.REQUEST_PAGE_MOVE,
                flagBool = true
            };
            move.bridge.renderUID = MAIN.renderUID;
            scrollableView.PutRenderEvent(move);
            UpdateRendering(1000);
            ret = true;
            return ret;
        }

        public void GetFirstVisibleItemIndex(out int groupIndex, out int itemIndex)
        {

            // The two flags select the search. The first asks for complete visibility and the
            // second searches from the end. This method passes (false, false); the other three
            // pass (true, false), (false, true) and (true, true). All four convert the found
            // linear index back to group and item and log both forms.
            var linearIndex = visibilityChecker.FindVisibleItemIndex(MAIN.NItems, clipRoot, WorldScale.X, false, false);
            ConvertMultigroupIndex(linearIndex, out groupIndex, out itemIndex);
            FluxExLogger.InfoP("[%d1], linearIndex:%d2, groupIndex:%d3, itemIndex:%d4", ID, linearIndex, groupIndex, itemIndex);
        }

        public void GetFirstCompleteVisibleItemIndex(out int groupIndex, out int itemIndex)
        {
            var linearIndex = visibilityChecker.FindVisibleItemIndex(MAIN.NItems, clipRoot, WorldScale.X, true, false);
            ConvertMultigroupIndex(linearIndex, out groupIndex, out itemIndex);
            FluxExLogger.InfoP("[%d1], linearIndex:%d2, groupIndex:%d3, itemIndex:%d4", ID, linearIndex, groupIndex, itemIndex);
        }

        public void GetLastVisibleItemIndex(out int groupIndex, out int itemIndex)
        {
            var linearIndex = visibilityChecker.FindVisibleItemIndex(MAIN.NItems, clipRoot, WorldScale.X, false, true);
            ConvertMultigroupIndex(linearIndex, out groupIndex, out itemIndex);
            FluxExLogger.InfoP("[%d1], linearIndex:%d2, groupIndex:%d3, itemIndex:%d4", ID, linearIndex, groupIndex, itemIndex);
        }

        public void GetLastCompleteVisibleItemIndex(out int groupIndex, out int itemIndex)
        {
            var linearIndex = visibilityChecker.FindVisibleItemIndex(MAIN.NItems, clipRoot, WorldScale.X, true, true);
            ConvertMultigroupIndex(linearIndex, out groupIndex, out itemIndex);
            FluxExLogger.InfoP("[%d1], linearIndex:%d2, groupIndex:%d3, itemIndex:%d4", ID, linearIndex, groupIndex, itemIndex);
        }

        public event EventHandler<ItemClickEventArgs> ItemClickEvent
        {
            add => clickEventHandlers += value;
            remove => clickEventHandlers -= value;
        }

        public event EventHandler<ListEventArgs> ListEvent;

        public Action<int, int> LandingFinished
        {
            get => landingFinished;
            set => landingFinished = value;
        }

        /// <summary>
        /// This property is obsoleted.Please use ColumnUnitGap
        /// </summary>
        [Obsolete("@Deprecated ColumnGap is deprecated. Please use ColumnUnitGap.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int ColumnGap
        {
            // Deprecated: the getter always returns -1 after logging, and the setter discards its
            // value. GroupGap and TitleGap behave the same way.
            get
            {
                FluxExLogger.ErrorP("Deprecated api has been called");
                return -1;
            }

            set
            {
                FluxExLogger.ErrorP("Deprecated api has been called");
            }

        }

        /// <summary>
        /// This property is obsoleted.Please use GroupUnitGap
        /// </summary>
        [Obsolete("@Deprecated GroupGap is deprecated. Please use GroupUnitGap.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GroupGap
        {
            get
            {
                FluxExLogger.ErrorP("Deprecated api has been called");
                return -1;
            }

            set
            {
                FluxExLogger.ErrorP("Deprecated api has been called");
            }
        }

        /// <summary>
        /// This property is obsoleted.Please use TitleUnitGap
        /// </summary>
        [Obsolete("@Deprecated TitleGap is deprecated. Please use TitleUnitGap.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int TitleGap
        {
            get
            {
                FluxExLogger.ErrorP("Deprecated api has been called");
                return -1;
            }

            set
            {
                FluxExLogger.ErrorP("Deprecated api has been called");
            }
        }

        public int ColumnUnitGap
        {
            // Bindable-property wrappers: the value is stored through GetValue and SetValue, and
            // reading casts it back to int.
            get => (int)GetValue(ColumnUnitGapProperty);
            set => SetValue(ColumnUnitGapProperty, value);
        }

        public int GroupUnitGap
        {
            get => (int)GetValue(GroupUnitGapProperty);
            set => SetValue(GroupUnitGapProperty, value);
        }

        public int TitleUnitGap
        {
            get => (int)GetValue(TitleUnitGapProperty);
            set => SetValue(TitleUnitGapProperty, value);
        }

        public bool EditModeEnabled
        {
            get => this.editModeEnabled;
        }

        public LoopMode ListLoopMode
        {
            get
            {
                LoopMode ret = LoopMode.OFF;
                if (scrollableView != null)
                {
                    // AutoLoop maps only to AUTO; no other loop mode is reported.
                    // Without a view the mode is OFF.
                    ret = scrollableView.AutoLoop ? LoopMode.AUTO : LoopMode.OFF;
                }
                return ret;
            }
        }

        public bool EnableMouseArrow
        {
            // Reads scrollableView directly, so both the getter and the setter throw before the
            // view exists.
            get => this.scrollableView.MouseArrowEnabled;
            set
            {
                scrollableView.MouseArrowEnabled = value;
                // Disabling also destroys an arrow already on screen. Enabling only sets the flag
                // on the view.
                if (value == false)
                {
                    DestroyMouseArrow();
                }
            }
        }

        public int MouseArrowVerticalOffset
        {
            get => (int)GetValue(MouseArrowVerticalOffsetProperty);
            set => SetValue(MouseArrowVerticalOffsetProperty, value);
        }

        public int MouseArrowHorizontalOffset
        {
            get => (int)GetValue(MouseArrowHorizontalOffsetProperty);
            set => SetValue(MouseArrowHorizontalOffsetProperty, value);
        }

        /// <summary>
        /// Created lazily on first access with a fixed "Horizontal" setting. UIDirection is copied
        /// only at that moment, so later UIDirection changes do not reach an existing controller.
        /// </summary>
        private EditModeArrowController EditModeArrowController
        {
            get
            {
                if(this.editModeArrowController == null)
                {
                    this.editModeArrowController = new EditModeArrowController("Horizontal");
                    this.editModeArrowController.UIDirection = this.UIDirection;
                }
                return this.editModeArrowController;
            }
        }

        /// <summary>
        /// Both ends are converted within one group. If either conversion fails the call is
        /// silently ignored, and the range and focus stay as they were.
        /// </summary>
        public void SetFocusableRange(int groupIndex, int fromIndex, int toIndex)
        {
            bool convertible = ConvertLinearIndex(out int fromLinearIndex, groupIndex, fromIndex);
            if (convertible == false)
            {
                return;
            }

            convertible = ConvertLinearIndex(out int toLinearIndex, groupIndex, toIndex);
            if (convertible == false)
            {
                return;
            }

            // Converted indices outside 0 to totalItemCount-1 throw instead of being clamped.
            if (fromLinearIndex >= totalItemCount || fromLinearIndex < 0 || toLinearIndex >= totalItemCount || toLinearIndex < 0)
            {
                throw new Exception($"Set Invalid Range fromIndex[{fromLinearIndex}] , toIndex[{toLinearIndex}]");
            }

            this.focusableFromIndex = fromLinearIndex;
            this.focusableToIndex = toLinearIndex;

            // The current focus is pulled into the new range. Example: for range 3 to 7, focus 1
            // moves to 3, focus 9 moves to 7, and focus 5 stays.
            int currentIndex = this.scrollableView.CurrentFocusIndex;
            if (currentIndex < fromLinearIndex)
            {
                UpdateFocus((int)this.focusableFromIndex);
            }
            else if (currentIndex > toLinearIndex)
            {
                UpdateFocus((int)this.focusableToIndex);
            }

        }

        /// <summary>
        /// Linear overload: it only rejects negative values. It neither checks against
        /// totalItemCount nor moves the current focus into the range.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetFocusableRange(int fromLinearIndex, int toLinearIndex)
        {
            if (fromLinearIndex < 0 || toLinearIndex < 0)
            {
                throw new Exception($"Set Invalid Range fromIndex[{fromLinearIndex}] , toIndex[{toLinearIndex}]");
            }

            FluxExLogger.InfoP("Name:%s1 [%d1] FocusableRange is set  from(%d2) to(%d3)", ID, fromLinearIndex, toLinearIndex, 9999999L, 9999999L, Name);
            this.focusableFromIndex = fromLinearIndex;
            this.focusableToIndex = toLinearIndex;
        }

        public void ClearFocusableRange()
        {
            // Both ends are nullable, and null means no focusable range is set.
            this.focusableFromIndex = null;
            this.focusableToIndex = null;
        }

        public bool EnableWheelScroll
        {
            get => this.enableWheelScroll;
            set
            {
                // This guard keeps OnWheelEvent from being subscribed twice or removed when it was
                // never added.
                if (this.enableWheelScroll == value)
                {
                    return;
                }
                this.enableWheelScroll = value;
                if (value == true)
                {
                    this.WheelEvent += OnWheelEvent;
                }
                else
                {
                    this.WheelEvent -= OnWheelEvent;
                }
            }
        }

        public Tizen.TV.FLUX.UnitSize ItemUnitSize
        {
            get => (Tizen.TV.FLUX.UnitSize)GetValue(ItemUnitSizeProperty);
            set => SetValue(ItemUnitSizeProperty, value);
        }

        /// <summary>
        /// SetBridge copies the private fields itemsSource, itemTemplate and the others, not these
        /// bindable values.
        /// </summary>
        public IList ItemsSource
        {
            get => (IList)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        public DataTemplate TitleTemplate
        {
            get => (DataTemplate)GetValue(TitleTemplateProperty);
            set => SetValue(TitleTemplateProperty, value);
        }

        public IList TitlesSource
        {
            get => (IList)GetValue(TitlesSourceProperty);
            set => SetValue(TitlesSourceProperty, value);
        }

        public Dictionary<string, object> ItemDividerPropertyMap
        {
            get => (Dictionary<string, object>)GetValue(ItemDividerPropertyMapProperty);
            set => SetValue(ItemDividerPropertyMapProperty, value);
        }

        public Dictionary<string, object> GroupDividerPropertyMap
        {
            get => (Dictionary<string, object>)GetValue(GroupDividerPropertyMapProperty);
            set => SetValue(GroupDividerPropertyMapProperty, value);
        }

        /// <summary>
        /// Set-only properties, so the edit-arrow maps cannot be read back through NList.
        /// </summary>
        public Dictionary<string, object> LeftEditArrowPropertyMap
        {
            set => SetValue(LeftEditArrowPropertyMapProperty, value);
        }

        public Dictionary<string, object> RightEditArrowPropertyMap
        {
            set => SetValue(RightEditArrowPropertyMapProperty, value);
        }

        /// <summary>
        /// Description: Prepare interface for edit mode
        /// </summary>
        /// <param name="startItemIndex">The beginning index of the edit range</param>
        /// <param name="endItemIndex">(Defualt:-1) The last index of the editable range. (-1 = The last item index of the whole list)</param>
        /// <returns>True if success to Start, False if fail to Start</returns>
        /// <precondition>
        /// EditMode was not already prepared.
        /// </precondition>
        /// <postcondition>
        /// After Calling this function, EditMode Interface will be ready.
        /// </postcondition>
        public bool PrepareEditMode(int groupIndex, int startItemIndex = 0, int endItemIndex = -1)
        {
            // Preparation happens once. A prepared state with both range ends at 0 or above
            // returns true without sending another EDIT_MODE_PREPARE, even if other arguments are
            // passed.
            if (this.editModePrepared == true && this.editModeRangeStart >= 0 && this.editModeRangeEnd >= 0)
            {
                return true;
            }
            // endItemIndex of -1 means the last item of the group. Example: GroupItemCount[g] = 5
            // gives local index 4. endItemIndex stays a local index and is converted to a linear
            // index below.
            if (endItemIndex == -1)
            {
                // A missing or empty group cannot supply a last item. Example: GroupItemCount has
                // no entry for the group, or the entry is 0, so edit mode is discarded and false
                // is returned.
                if (GroupItemCount.ContainsKey(groupIndex) == true && GroupItemCount[groupIndex] > 0)
                {
                    // The converted value is only used to check that the last item is reachable.
                    // The local index is what gets stored in endItemIndex.
                    bool EndConvertible = ConvertLinearIndex(out int lastLinearIndex, groupIndex, GroupItemCount[groupIndex] - 1);
                    if (EndConvertible == false)
                    {
                        DiscardEditMode();
                        return false;
                    }
                    endItemIndex = GroupItemCount[groupIndex] - 1;
                }
                else
                {
                    DiscardEditMode();
                    return false;
                }
            }
            // Start and end are converted separately. Each failure discards edit mode, which
            // resets both range ends to -1.
            bool convertible = ConvertLinearIndex(out int rangeStart, groupIndex, startItemIndex);
            if (convertible == true)
            {
                editModeRangeStart = rangeStart;
            }
            else
            {
                DiscardEditMode();
                return false;
            }

            convertible = ConvertLinearIndex(out int rangeEnd, groupIndex, endItemIndex);
            if (convertible == true)
            {
                editModeRangeEnd = rangeEnd;
            }
            else
            {
                DiscardEditMode();
                return false;
            }

            // The prepare event carries the linear range and EditModeOpacity. The renderer learns
            // the range before EnterEditMode sends EDIT_MODE_START.
            RenderEvent prepare = new RenderEvent()
            {
                requestType = RenderEvent.EType.EDIT_MODE_PREPARE,
                editModeStartIndex = this.editModeRangeStart,
                editModeEndIndex = this.editModeRangeEnd,
                editModeOpacity = EditModeOpacity
            };
            scrollableView.PutRenderEvent(prepare);

            FluxExLogger.DebugP("Send EDIT_MODE_PREPARE start[%d1] end[%d2]", editModeRangeStart, editModeRangeEnd);

            this.editModePrepared = true;
            UpdateRendering(100);
            return true;
        }

        /// <summary>
        /// Clears the range, disables edit mode and stops the drag timers. It leaves
        /// editModePrepared unchanged.
        /// </summary>
        private void DiscardEditMode()
        {
            this.editModeRangeStart = -1;
            this.editModeRangeEnd = -1;
            this.editModeEnabled = false;
            ClearDragTimers();
        }

        /// <summary>
        /// Description: Enter into edit mode
        /// </summary>
        public void EnterEditMode(int groupIndex, int startItemIndex = 0, int endItemIndex = -1)
        {
            // Focus is taken before the enabled check, so even a repeated call while edit mode is
            // already on moves focus to this list.
            if(this.HasFocus() == false)
            {
                FocusManager.Instance.SetCurrentFocusView(this);
            }
            if (editModeEnabled == true)
            {
                return;
            }
            // currentEditModeInstance is set before preparation and before the range check below,
            // and an early return does not clear it.
            currentEditModeInstance = this;
            if (this.editModePrepared == false)
            {
                bool prepareSucess = PrepareEditMode(groupIndex, startItemIndex, endItemIndex);
                if (prepareSucess == false)
                {
                    DiscardEditMode();
                    FluxExLogger.ErrorP("EditMode index was wrong >>> EnterEditMode was canceled automatically");
                    return;
                }
            }

            HideMouseArrow();
            this.editModeEnabled = true;

            // The focused linear index is saved in backupFocusIndex and sent as EDIT_MODE_START's
            // linearIndex.
            int EditItemFocusedIndex = this.scrollableView.CurrentFocusIndex;
            this.backupFocusIndex = EditItemFocusedIndex;

            EditModeArrowController.EditItemRangeStart = editModeRangeStart;
            EditModeArrowController.EditItemRangeEnd = editModeRangeEnd;

            Component itemComponent = MAIN.NItems.ElementAtOrDefault(EditItemFocusedIndex)?.comp;
            // The focused item must lie inside the prepared range and be loaded. Otherwise edit
            // mode is switched back off without arrows, a drag detector or a start event. Example:
            // range 2 to 6 with focus on 8 returns here.
            if (EditItemFocusedIndex < editModeRangeStart || EditItemFocusedIndex > editModeRangeEnd || itemComponent == null)
            {
                this.editModeEnabled = false;
                FluxExLogger.DebugP("Return false start[%d1] end[%d2]", editModeRangeStart, editModeRangeEnd);
                return;
            }
            // Raising the item to the top keeps it drawn above its siblings while it is being
            // edited.
            itemComponent.RaiseToTop();

            this.EditModeArrowController.AttachArrows(itemComponent, EditItemFocusedIndex);

            CreateItemDragGestureDetector();
            // The drag detector is attached only to the focused item's component.
            this.itemDragDetector.Attach(MAIN.NItems.ElementAtOrDefault(EditItemFocusedIndex).comp);

            // A copy of MAIN.NItems is iterated, so the loop does not depend on the live list
            // staying unchanged while Touched flags are cleared.
            List<NListItem> NItemsCopy = new List<NListItem>(MAIN.NItems);
            foreach (NListItem item in NItemsCopy)
            {
                if (item != null && item.comp != null && item.comp.Touched)
                {
                    item.comp.Touched = false;
                }
            }

            // The gap the controller holds in units is converted to pixels here before being sent
            // with the group and saved focus index.
            RenderEvent move = new RenderEvent()
            {
                requestType = RenderEvent.EType.EDIT_MODE_START,
                indexGroup = groupIndex,
                linearIndex = this.backupFocusIndex,
                editModeGap = DisplayMetrics.Instance.UnitToPixel(this.EditModeArrowController.EditModeFocusedItemUnitGap)
            };
            scrollableView.PutRenderEvent(move);
            FluxExLogger.DebugP("Send EDIT_MODE_START start[%d1] end[%d2]", editModeRangeStart, editModeRangeEnd);
            // With automatic exit enabled and a window present, touches on the window are
            // intercepted through OnWindowInterceptTouchEvent. With no window, no handler is
            // added.
            if (AutoEditModeExitEnabled == true)
            {
                if (scrollableView.window != null)
                {
                    FluxExLogger.DebugP("Added InterceptTouchEvent callback");
                    scrollableView.window.InterceptTouchEvent += OnWindowInterceptTouchEvent;
                }
            }
        }

        /// <summary>
        /// Description: Exit edit mode
        /// </summary>
        public void ExitEditMode(bool submit = true)
        {
            // The submit choice is passed through, together with a fixed true second argument for
            // the private exit path.
            ExitEditModePrivate(submit, true);
        }
    }
}
