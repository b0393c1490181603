/*
 * Manages the list's lifecycle: it builds the initial items from the bridge, keeps focus and
 * edit-mode state consistent as focus enters and leaves, forwards size and direction changes to
 * the render engine, and tears everything down on explicit disposal. Items live in MAIN.NItems,
 * indexed by one linear index across all groups. That index is split into group and item numbers
 * by ConvertMultigroupIndex before ListEvent is raised. Changes reach the engine through
 * scrollableView.PutRenderEvent or dirty flags, and each change is followed by UpdateRendering so
 * the render request view keeps refreshing for a while.
 */
namespace Tizen.TV.FLUX.Component.Extension
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Collections.Concurrent;
    using global::System.Linq;
    using Tizen.NUI;
    using Tizen.NUI.BaseComponents;
    using global::System.Timers;


    //--------------------------------------
    // ExtNList class is using RTList's API
    //--------------------------------------
    /// <summary>
    /// List component based on RTList, where items are populated by the user through a bridge and are updated automatically.
    /// Elements are stored as NListItem and NListGroupItem, corresponding to item and header, respectively.
    /// The list transmits its create and update events to the render engine to perform rendering.
    /// To operate this class, create a class inherited from NListBridge and implement its functions.
    /// </summary>
    /// 

    /**
     * @brief NList component.
     * @ingroups HomeApplicationFramework
     * @details This component implements ListBase and provides item view orderly & circularly.
     * @as2
     *
     * Summary : This component implements ListBase and provides item view orderly & circularly.
     */
    public partial class NList : Component, IGraphicZoomGeometryUpdater
    {
        /// <summary>
        /// Dumps every entry of MAIN.NItems and of MAIN.GroupItems to the info log, between Begin
        /// and End markers tagged with this list's ID and Name; a missing component is logged as
        /// zeros.
        /// </summary>
        private void PrintItemInfo()
        {
            FluxExLogger.InfoP("[%d1][%s1] >>>>>>>>>>>>> Begin ", ID, Name);

            FluxExLogger.InfoP("    MAIN.Items count=%d1", MAIN.NItems.Count);

            int idx = 0;
            if (MAIN.NItems.Count != 0)
            {
                foreach (NListItem item in MAIN.NItems)
                {
                    if (item != null)
                    {
                        FluxExLogger.InfoP("         ITEM-[%d1]  ID[%d2] uid[%d3] type=[%s1] needFocus=[%f4] completeBind=[%f5] Item.PositionX[%f1]/CurrentPosition.X[%f2]/Width[%f3]",
                            idx, item.comp == null ? 0 : item.comp.ID,
                            item.uid,
                            item.type,
                            item.needFocus ? 1 : 0,
                            item.completeBind ? 1 : 0,
                            item.comp == null ? 0 : item.comp.PositionX,
                            item.comp == null ? 0 : item.comp.CurrentPosition.X,
                            item.comp == null ? 0 : item.comp.SizeWidth
                        );
                    }
                    else
                    {
                        FluxExLogger.InfoP("         ITEM-[%d1] is NULL", idx);
                    }
                    // The counter also advances for null entries, so the logged ITEM index always
                    // equals the entry's position in MAIN.NItems.
                    idx++;
                }
            }

            FluxExLogger.InfoP("    MAIN.GroupItems count=%d1", MAIN.GroupItems.Count);
            if (MAIN.GroupItems.Count != 0)
            {
                // Groups are looked up by integer key from 0 to Count-1 with TryGetValue; a
                // missing key or a null value is logged as not found instead of throwing.
                for (int i = 0; i < MAIN.GroupItems.Count; i++)
                {
                    NListGroupItem group;
                    if (MAIN.GroupItems.TryGetValue(i, out group) && group != null)
                    {
                        string groupTitleName = "";
                        string dividerName = "";

                        // A null title or divider is logged with ID 0 and an empty name.
                        groupTitleName = group.groupTitle != null ? group.groupTitle.Name : "";
                        dividerName = group.divider != null ? group.divider.Name : "";


                        FluxExLogger.InfoP("         GroupItem[%d3] groupTitle[%d1,%s1] divider[%d2,%s2] groupTitleType[%s3]",
                                group.groupTitle != null ? group.groupTitle.ID : 0, // %d1
                                group.divider != null ? group.divider.ID : 0,       // %d2
                                i,
                                groupTitleName,
                                dividerName,
                                group.groupTitleType
                            );
                    }
                    else
                    {
                        FluxExLogger.InfoP("         GroupItem[%d1] is not found", i);
                    }
                }
            }
            FluxExLogger.InfoP("[%d1][%s1] >>>>>>>>>>>>> End ", ID, Name);
        }

        // this function may be destructed
        // since uiDirection is initialized before Bridge{SetBridge} is completed.
        private void ApplyUIDirection()
        {
            // The edit-mode arrows get the new direction first; the layout is then updated, and
            // the engine is told through a UI_DIRECTION_CHANGED event carrying the same direction.
            if (editModeArrowController != null)
                editModeArrowController.UIDirection = UIDirection;

            UpdateLayout();

            // update engine direction
            RenderEvent renderEvent = new RenderEvent()
            {
                requestType = RenderEvent.EType.UI_DIRECTION_CHANGED,
            };
            renderEvent.uiDirection = UIDirection;
            scrollableView.PutRenderEvent(renderEvent);


            FluxExLogger.InfoP("is called [%s1]", FluxExLogger.EnumToString(UIDirection));
            // Uses a shorter refresh window (500) than the item and size paths, which use 4000.
            UpdateRendering(500);
        }

        private void ClearEvent()
        {

            // clear up
            listM2M.Clear();
            // Drains queueR2M with TryDequeue until it reports empty, logging each discarded
            // event; listM2M is cleared just before.
            MainEvent item;
            while (queueR2M.TryDequeue(out item))
            {
                FluxExLogger.InfoP("Remove Event TYPE:%s1 NAME:%s2 UID:%d1", item.uid,
                    FluxExLogger.EnumToString(item.type), Name);
            }
            // Pending bind requests are discarded along with the queued events.
            pendingBindRequest.Clear();
        }

        protected override void Dispose(DisposeTypes type)
        {
            // A second Dispose call returns here, so the teardown below runs at most once per
            // instance.
            if (Disposed)
            {
                return;
            }

            // When NList Dispose can be called
            // e.g. Dispose() => Remove from UIC
            //      AppBase.Destory() => Remove from UIC
            if (type == DisposeTypes.Explicit)
            {
                HoverEvent -= OnHovered;

                DestroyMouseArrow();

                // Cleared only when it refers to this list, so RTList_FocusGained on another list
                // does not try to exit edit mode on a disposed instance.
                if (currentEditModeInstance == this)
                    currentEditModeInstance = null;

                // Window Intercept Touch Event
                if (scrollableView.window != null)
                {
                    FluxExLogger.DebugP("Removed InterceptTouchEvent callback");
                    scrollableView.window.InterceptTouchEvent -= OnWindowInterceptTouchEvent;
                    scrollableView.window.VisibilityChanged -= OnWindowVisibilityChanged;
                }

                if (editModeArrowController != null)
                {
                    editModeArrowController.Dispose();
                    editModeArrowController = null;
                }

                landingFinished = null;

                if (panGestureDetector != null)
                {
                    panGestureDetector.Detected -= OnPanGestureDetected;
                    panGestureDetector.Detach(this);
                    panGestureDetector = null;
                }

                ClearDragTimers();
                ClearItemDragGestureDetector();

                if (EnableWheelScroll)
                    EnableWheelScroll = false;

                // UnbindBridge needs both the bridge and the scroll view, so it runs before
                // scrollableView is released below.
                if (ownBridge != null && scrollableView != null)
                    UnbindBridge();

                FocusGained -= RTList_FocusGained;
                FocusLost -= RTList_FocusLost;

                Execute -= OnTileExecute;
                LongPressExecute -= OnTileLongPressExecute;

                if (renderRequestView != null)
                {
                    Detach(renderRequestView);
                    renderRequestView.Dispose();
                    renderRequestView = null;
                }

                if (scrollableView != null)
                {
                    // FollowComponentID is reset and the follower detached before it is disposed,
                    // so the scroll view no longer refers to the freed view.
                    if (focusFollowingView != null)
                    {
                        scrollableView.FollowComponentID = 0;
                        scrollableView.Detach(focusFollowingView);
                        focusFollowingView.Dispose();
                        focusFollowingView = null;
                    }

                    // The action callbacks point back into this list; they are nulled before the
                    // scroll view is disposed.
                    scrollableView.ProcessEventAction = null;
                    scrollableView.PutEventAction = null;
                    scrollableView.FocusChangeAction = null;

                    Detach(scrollableView);
                    scrollableView.Dispose();
                    scrollableView = null;
                }

                // The remaining views are released through DestroyUtility, which takes each field
                // by reference.
                DestroyUtility.DestroyView(ref viewArea);
                DestroyUtility.DestroyView(ref clipRoot);
                DestroyUtility.DestroyView(ref titleArea);

                visibilityChecker = null;

                // Idle events queued under this component's ID are dropped, and the graphic zoom
                // update timer is destroyed afterwards.
                EventManager.ClearIdleEvents(ID);

                LastItemBindRequestedCallback = null;

                DestroyGraphicZoomUpdateTimer();
            }

            base.Dispose(type);
        }

        // ref ItemDragGestureStarted, ItemDragGestureCompleted
        private void CreateItemDragGestureDetector()
        {
            // Created lazily and only once; later calls reuse the detector. It reacts to
            // horizontal pans only, and no view is attached to it here.
            if (itemDragDetector == null)
            {
                itemDragDetector = new PanGestureDetector();
                itemDragDetector.Detected += OnItemDragPanGestureDetected;
                itemDragDetector.AddDirection(PanGestureDetector.DirectionHorizontal);
            }
        }

        private void ClearItemDragGestureDetector()
        {

            if (itemDragDetector != null)
            {
                // The handler is removed and the detector detached from all views before disposal;
                // the field is then nulled so CreateItemDragGestureDetector builds a fresh one.
                itemDragDetector.Detected -= OnItemDragPanGestureDetected;
                itemDragDetector.DetachAll();
                itemDragDetector.Dispose();
                itemDragDetector = null;
            }
        }

        private void RTList_FocusLost(object sender, EventArgs e)
        {
            // Marks that the list no longer holds focus; RTList_FocusGained sets this back to
            // true.
            isFirstFocusIn = false;

            // If focus was lost through a first touch, gesture scrolling is enabled on the scroll
            // view.
            if (InputDeviceManager.Instance.FocusLostByFirstTouch)
            {
                scrollableView.GestureScrollMode = true;
            }

            // Edit mode is left with its changes submitted only when the focus effect is on and
            // the loss did not come from a touch; a touch keeps edit mode active.
            if (editModeEnabled)
            {
                // exit from edit mode when removing focus effect
                // and must not exit edit mode when losing focus by touch
                if (InputDeviceManager.Instance.FocusEffectEnabled &&
                    !InputDeviceManager.Instance.FocusLostByFirstTouch)
                {
                    ExitEditModePrivate(submit: true);
                }
            }

            int index = scrollableView.CurrentFocusIndex;
            scrollableView.FlagFocus = false;
            needToMoveInFocus = false;
            FluxExLogger.InfoP("NLIST_FOCUS [%s1] - FocusLost is called - focusIndex [%d1]", Name, index);

            int groupIdx, itemIdx;
            // Only a valid linear index is handled: the item's focus visual is cleared through
            // UpdateFocus, and FocusMoveOut is raised with the group and item numbers and zeros
            // for the remaining parameters.
            if (ConvertMultigroupIndex(index, out groupIdx, out itemIdx) == true)
            {
                UpdateFocus(index, true, false, false, false);
                FluxExLogger.InfoP("NLIST_FOCUS [%s1] - Send MoveOut Event index: %d1 groupIndex:%d2 itemIndex:%d3",
                    Name, index, groupIdx, itemIdx);
                if (ListEvent != null)
                {
                    // Normal case - Focus Lost
                    ListEventArgs scrollableViewEventArgs = ListEventArgs.GetReusableInstance();
                    scrollableViewEventArgs.EventType = ListEventType.FocusMoveOut;
                    scrollableViewEventArgs.SetParam(groupIdx, itemIdx, 0, 0);
                    ListEvent?.Invoke(this, scrollableViewEventArgs);
                }

            }
        }

        private void RTList_FocusGained(object sender, EventArgs e)
        {
            isFirstFocusIn = true;
            int index = scrollableView.CurrentFocusIndex;

            // check first index is invalid (Information area is here..)
            if (InputDeviceManager.Instance.FocusGainedByFirstKey == true)
            {
                scrollableView.GestureScrollMode = false;

                // find target
                int lowest = visibilityChecker.FindVisibleItemIndex(MAIN.NItems, clipRoot, WorldScale.X,
                    backwardIteration: false, completeVisible: true);
                if (lowest != -1 && scrollableView.CurrentFocusIndex <= lowest)
                {
                    index = lowest;
                }
                else
                {
                    // find target
                    int highest = visibilityChecker.FindVisibleItemIndex(MAIN.NItems, clipRoot, WorldScale.X,
                        backwardIteration: true, completeVisible: false);
                    if (highest != -1 && scrollableView.CurrentFocusIndex >= highest)
                    {
                        index = highest;
                    }
                }
            }

            // Another list still in edit mode is made to exit with submit, so gaining focus here
            // ends edit mode elsewhere.
            if (currentEditModeInstance != null)
            {
                if (currentEditModeInstance != this)
                {
                    if (currentEditModeInstance.EditModeEnabled)
                        currentEditModeInstance.ExitEditModePrivate(submit: true);
                }
            }

            // These flags are set whether or not the index turns out valid below.
            scrollableView.GestureScrollMode = false;
            scrollableView.FlagFocus = true;
            FluxExLogger.InfoP("NLIST_FOCUS [%s1] - FocusGained is called - focusIndex [%d1]", Name, index);

            int groupIdx, itemIdx;
            // For a valid index, FocusMoveIn is sent first. The focus visual is applied now only
            // if the item already has a component; otherwise needToMoveInFocus marks it for later
            // handling.
            if (ConvertMultigroupIndex(index, out groupIdx, out itemIdx) == true)
            {
                SendMoveInEvent(index);

                NListItem nListItem = MAIN.NItems.ElementAtOrDefault(index);
                if (nListItem?.comp != null)
                {
                    // Normal case - Focus in
                    UpdateFocus(index, false, true, false, false);
                }
                else
                {
                    FluxExLogger.InfoP("NLIST_FOCUS [%s1] - Component is NULL - focusIndex [%d1] needToMove TRUE", Name, index);
                    needToMoveInFocus = true;
                }
            }
            else
            {
                FluxExLogger.InfoP("NLIST_FOCUS [%s1] - Invalid Index :: focusIndex[%d1] needToMove TRUE", Name, index);
                needToMoveInFocus = true;
            }
        }

        private void SendMoveInEvent(int focusIndex)
        {
            // The event should be reported with the first index value
            if (ListEvent != null)
            {
                // The return value of the conversion is ignored; the event carries whatever group
                // and item numbers it produced.
                ConvertMultigroupIndex(focusIndex, out int groupIndex, out int itemIndex);
                FluxExLogger.InfoP("NLIST_FOCUS [%s1] - Send MoveIn Event index:%d1 groupIndex:%d2 itemIndex:%d3", Name, focusIndex, groupIndex, itemIndex);

                ListEventArgs eventHanlder = ListEventArgs.GetReusableInstance();
                eventHanlder.EventType = ListEventType.FocusMoveIn;
                // FocusMoveIn uses -1 for the trailing parameters, whereas FocusMoveOut uses 0.
                eventHanlder.SetParam(groupIndex, itemIndex, -1, -1);
                ListEvent(this, eventHanlder);
            }

        }

        private void UpdateRendering(int duration = 1000)
        {
            // The rendering manager keeps renderRequestView refreshing for the given duration, and
            // isDirty is set on the scroll view; callers pass 500 or 4000, and the default is
            // 1000.
            RenderingBehaviorManager.Instance.UpdateRendering(renderRequestView, duration);
            FluxExLogger.DebugP("isDirty = true");
            scrollableView.isDirty = true;
        }

        private bool ApplyListInfo()
        {
            // Returns false when the list holds no items yet, which is the case in which
            // InitializeItem builds them from the bridge. Otherwise the existing items are only
            // marked dirty and NeedUpdate.
            if (MAIN.NItems.Count <= 0)
            {
                FluxExLogger.ErrorP("[RECYCLER] Name [%s1] RETURN false MAIN.NItems.Count < 0", Name);
                return false;
            }

            FluxExLogger.DebugP("is called");

            scrollableView.isDirty = true;
            scrollableView.NeedUpdate = true;

            UpdateRendering(4000);

            return true;
        }

        private void InitializeItem()
        {
            FluxExLogger.InfoP("[RTLIST] InitializeItem start : %d1", totalItemCount);

            int offset_x = scrollableView.ListPadding.Left;
            int offset_y = scrollableView.ListPadding.Top;

            int itemNum = 0;
            if (!ApplyListInfo())
            {
                itemNum = 0;
                int groupCount = ownBridge.GetGroupCount();
                FluxExLogger.InfoP("groupCount : %d1", groupCount);

                // Empty groups are skipped and send no render event, but every non-empty group
                // still gets its own INSERT event.
                for (int groupIdx = 0; groupIdx < ownBridge.GetGroupCount(); groupIdx++)
                {
                    int itemCount = ownBridge.GetItemCount(groupIdx);
                    if (itemCount == 0)
                    {
                        FluxExLogger.WarnP("[%d1] ItemCount is zero. ", ID);
                        continue;
                    }

                    int[] uids = new int[itemCount];
                    int[] width = new int[itemCount];
                    int[] height = new int[itemCount];

                    // This is the linear index of the group's first item across all groups.
                    // Example: groups of 3, 0 and 2 items give group 2 a start of 3, so its items
                    // take indices 3 and 4.
                    int absoluteStart = itemNum;
                    for (int i = 0; i < itemCount; i++)
                    {
                        var item = new NListItem()
                        {
                            uid = GetUID()
                        };
                        uids[i] = item.uid;

                        // A unit size from the bridge is preferred; otherwise the expected pixel
                        // width is converted to units, and the height is left at 0.
                        UnitSize unitSize = ownBridge.ExpectedItemUnitSize(groupIdx, i);
                        if (unitSize != null)
                        {
                            width[i] = unitSize.Width;
                            height[i] = unitSize.Height;
                        }
                        else
                        {
                            width[i] = DisplayMetrics.Instance.PixelToUnit(ownBridge.GetExpectedWidth(groupIdx, i));
                            height[i] = 0; // default
                        }

                        MAIN.NItems.Add(item);

                        itemNum++;
                    }

                    {
                        // One INSERT event per group carries parallel uid, width and height arrays
                        // of itemCount length, with motion disabled and the item index starting at
                        // 0.
                        RenderEvent renderEvent = new RenderEvent()
                        {
                            requestType = RenderEvent.EType.INSERT,
                            linearIndex = absoluteStart,
                            indexGroup = groupIdx,
                            indexItem = 0,
                            enableMotion = false
                        };

                        renderEvent.insert.count = itemCount;
                        renderEvent.insert.uid = uids;
                        renderEvent.insert.width = width;
                        renderEvent.insert.height = height;
                        scrollableView.PutRenderEvent(renderEvent);
                    }
                }
            }

            // Rendering is requested here as well, so both the fresh and the existing-items paths
            // end with a 4000 refresh.
            UpdateRendering(4000);
        }

        private void SizeChangedCallback(Component comp)
        {
            // A null component is ignored without touching rendering.
            if (comp == null)
            {
                FluxExLogger.DebugP("comp is null");
                return;
            }

            FluxExLogger.InfoP("is called. sizeWidth[%f1] comp.id[%d2]", comp.SizeWidth, comp.ID);

            // The engine receives the new unit size, keyed by the component's ID.
            SendUpdateEvent(comp.ID, comp.UnitSizeWidth, comp.UnitSizeHeight);

            if (EnableMouseArrow)
            {
                // Mouse arrows are re-offset and laid out only when they are available for this
                // list's clip root and the pointer has not left it.
                if ( MouseArrow.CheckAvailable(clipRoot.ID) && hoverLeaved == false)
                {
                    GetMouseArrowOffset(out float horiMouseOffset, out float vertMouseOffset);
                    MouseArrow.Instance.UpdateOffset(horiMouseOffset, vertMouseOffset);  // NList need to giveRelationByClipRootSize
                    MouseArrow.Instance.UpdateLayout();
                }
            }

            if (editModeEnabled)
            {
                int focusedIndex = scrollableView.CurrentFocusIndex;
                NListItem item = MAIN.NItems.ElementAtOrDefault(focusedIndex);
                // Edit-mode arrows are repositioned only when the resized component belongs to the
                // currently focused item.
                if (item != null && item.comp != null && item.comp == comp)
                {
                    FluxExLogger.DebugP("focusedIndex[%d1] sizeWidth[%f1] comp.id[%d2]", focusedIndex, comp.SizeWidth, comp.ID);
                    editModeArrowController?.RePositionArrows(comp, focusedIndex);
                }
            }

            UpdateRendering(4000);
        }
    }
}
