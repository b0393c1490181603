/*
 * Private properties for the grouped list component that store values in backing fields and pass
 * them on to the data bridge when GetBridge returns an NBindableBridge, or that read and write
 * settings held by the scrollable view and the edit-mode arrow controller. The same part finds an
 * item's index by component ID or uid by scanning MAIN.NItems, and turns mouse wheel events into
 * synthesized key presses handled by OnKey. A window touch interceptor saves and leaves edit mode
 * when a press lands outside the arrows and the focused item. Graphic zoom geometry is written for
 * the focused item, either at once or later from a shared timer, with
 * lastGraphicZoomGeometryUpdateTime ensuring an update at least every 300 ms while updates are not
 * flagged as pending.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Binding;
using Tizen.TV.FLUX;
using static Tizen.TV.FLUX.Log;
using static Tizen.TV.FLUX.NListUtil;

namespace Tizen.TV.FLUX.Component.Extension
{
    /// <summary>
    /// Class of Grouped List Component.
    /// </summary>
    /// <since_tizen> RE_TV_3_2 </since_tizen>
    /// <version> 5.5 </version>
    public partial class NList : Component, IGraphicZoomGeometryUpdater
    {
        private UnitSize privateItemUnitSize
        {
            get
            {
                return itemUnitSize;
            }
            set
            {
                // A null value is ignored, so the backing field and the bridge keep their previous
                // unit size.
                if (value == null) return;
                itemUnitSize = value;
                // The value reaches the bridge only when one of type NBindableBridge is attached;
                // otherwise it stays in the field.
                if (GetBridge() is NBindableBridge bridge)
                {
                    bridge.ItemUnitSize = value;
                }
            }
        }

        private global::System.Collections.IList privateItemsSource
        {
            get
            {
                return itemsSource;
            }
            set
            {
                // A null source is dropped, so an existing items source cannot be cleared through
                // this setter.
                if (value == null) return;
                itemsSource = value;
                if (GetBridge() is NBindableBridge bridge)
                {
                    bridge.ItemsSource = value;
                }
            }
        }

        private DataTemplate privateTitleTemplate
        {
            get
            {
                return titleTemplate;
            }
            set
            {
                // Unlike the sources and unit size, a null template is accepted and passed to the
                // bridge as well.
                titleTemplate = value;
                if (GetBridge() is NBindableBridge bridge)
                {
                    bridge.TitleTemplate = value;
                }
            }
        }

        private DataTemplate privateItemTemplate
        {
            get
            {
                return itemTemplate;
            }
            set
            {
                itemTemplate = value;
                if (GetBridge() is NBindableBridge bridge)
                {
                    bridge.ItemTemplate = value;
                }
            }
        }

        private global::System.Collections.IList privateTitlesSource
        {
            get
            {
                return titlesSource;
            }
            set
            {
                if (value == null) return;
                titlesSource = value;
                if (GetBridge() is NBindableBridge bridge)
                {
                    bridge.TitlesSource = value;
                }
            }
        }

        private Dictionary<string, object> privateItemDividerPropertyMap
        {
            get
            {
                return itemDividerPropertyMap;
            }
            set
            {
                if (value == null) return;
                itemDividerPropertyMap = value;
                if (GetBridge() is NBindableBridge bridge)
                {
                    bridge.ItemDividerPropertyMap = value;
                }
            }
        }

        private Dictionary<string, object> privateGroupDividerPropertyMap
        {
            get
            {
                return groupDividerPropertyMap;
            }
            set
            {
                if (value == null) return;
                groupDividerPropertyMap = value;
                if (GetBridge() is NBindableBridge bridge)
                {
                    bridge.GroupDividerPropertyMap = value;
                }
            }
        }

        private Component privateEditModeArrowPrev
        {
            get
            {
                // Reads and writes go through the EditModeArrowController property rather than the
                // editModeArrowController field.
                return EditModeArrowController.EditModeArrowPrev;
            }
            set
            {
                EditModeArrowController.EditModeArrowPrev = value;
            }
        }

        private Dictionary<string, object> privateLeftEditArrowPropertyMap
        {
            set
            {
                // The setter has no getter, and a map assigned while the controller field is null
                // is discarded, not kept for later.
                if (editModeArrowController != null)
                {
                    editModeArrowController.EditArrowPrevPropertyMap = value;
                }
            }
        }

        private Component privateEditModeArrowNext
        {
            get
            {
                return EditModeArrowController.EditModeArrowNext;
            }
            set
            {
                EditModeArrowController.EditModeArrowNext = value;
            }
        }

        private Dictionary<string, object> privateRightEditArrowPropertyMap
        {
            set
            {
                if (editModeArrowController != null)
                {
                    editModeArrowController.EditArrowNextPropertyMap = value;
                }
            }
        }

        private int privateMouseArrowVerticalOffset
        {
            get
            {
                return mouseArrowVerticalOffset;
            }
            set
            {
                // Any vertical offset is stored, including negative ones.
                mouseArrowVerticalOffset = value;
            }
        }
        private int privateMouseArrowHorizontalOffset
        {
            get
            {
                return mouseArrowHorizontalOffset;
            }
            set
            {
                // Negative horizontal offsets are ignored and the previous value is kept.
                if (value < 0) return;
                mouseArrowHorizontalOffset = value;
            }
        }

        private ClippingArea privateExpandingClippingArea
        {
            get
            {
                // On first read a default area is created with the Fixed expanding type and zero
                // extents; assigning null makes the next read build a new default.
                if (expandingClippingArea == null)
                {
                    expandingClippingArea = new ClippingArea()
                    {
                        ExpandingType = "Fixed",
                        ClippingUnitArea = new Extents(0, 0, 0, 0)

                    };
                }
                return expandingClippingArea;
            }
            set
            {
                expandingClippingArea = value;
            }
        }

        private int privateColumnUnitGap
        {
            get
            {
                // Gap values live on the scrollable view as unit values, so this class keeps no
                // copy.
                return scrollableView.ColumnGapUnitOriginal;
            }
            set
            {
                scrollableView.ColumnGapUnitOriginal = value;
            }
        }

        private int privateGroupUnitGap
        {
            get
            {
                return scrollableView.GroupGapUnitOriginal;
            }
            set
            {
                scrollableView.GroupGapUnitOriginal = value;
            }
        }

        private int privateTitleUnitGap
        {
            get
            {
                return scrollableView.TitleGapUnitOriginal;
            }
            set
            {
                scrollableView.TitleGapUnitOriginal = value;
            }
        }

        private Extents privateUnitPadding
        {
            get
            {
                return scrollableView.ListPaddingUnitOriginal;
            }
            set
            {
                scrollableView.ListPaddingUnitOriginal = value;
                // A padding change marks the view as needing an update, which the gap setters do
                // not do.
                scrollableView.NeedUpdate = true;
            }
        }

        private float privateItemFocusScaleValue
        {
            get
            {
                return scrollableView.FocusedScale;
            }
            set
            {
                scrollableView.FocusedScale = value;
            }
        }

        private float privateItemEditModeSelectedScale
        {
            get
            {
                return scrollableView.EditModeSelectedScale;
            }
            set
            {
                scrollableView.EditModeSelectedScale = value;
            }
        }

        private int privateEditModeFocusedItemUnitGap
        {
            get
            {
                return EditModeArrowController.EditModeFocusedItemUnitGap;
            }
            set
            {
                EditModeArrowController.EditModeFocusedItemUnitGap = value;
            }
        }

        private int privateEditModeIndicatorUnitGap
        {
            get
            {
                return EditModeArrowController.EditModeIndicatorUnitGap;
            }
            set
            {
                EditModeArrowController.EditModeIndicatorUnitGap = value;
            }
        }

        private int FindIndexByComponentID(uint id)
        {
            // Scans the items in order and returns the first whose component has the given ID,
            // skipping null items and items without a component; an empty list gives -1.
            for (int i = 0; i < MAIN.NItems.Count; i++)
            {
                NListItem item = MAIN.NItems[i];
                if (item != null && item.comp != null && item.comp.ID == id)
                {
                    FluxExLogger.DebugP("RET: INDEX:%d1", i);
                    return i;
                }
            }
            // When there is no scrollable view, UInt64.MaxValue is logged in place of its ID, and
            // the bridge is logged as 1 or 0.
            FluxExLogger.ErrorP("Index Error!! [%s1][%d1][%d2] Items.Count:%d3  HasBridge?:%d4 param UID:%d5", (long)this.ID, (long)(scrollableView == null ? global::System.UInt64.MaxValue : scrollableView.ID), MAIN.NItems.Count, ownBridge == null ? 0 : 1, id, this.Name);
            return -1;
        }

        private int FindIndexByUID(int uid)
        {
            // Same scan as FindIndexByComponentID but matches the item's uid; returns -1 with an
            // error log when none matches.
            for (int i = 0; i < MAIN.NItems.Count; i++)
            {
                NListItem item = MAIN.NItems[i];
                if (item != null && item.uid == uid)
                {
                    FluxExLogger.DebugP("RET: INDEX:%d1", i);
                    return i;
                }
            }
            FluxExLogger.ErrorP("Index Error!! [%s1][%d1][%d2] Items.Count:%d3  HasBridge?:%d4 param UID:%d5", (long)this.ID, (long)(scrollableView == null ? global::System.UInt64.MaxValue : scrollableView.ID), MAIN.NItems.Count, ownBridge == null ? 0 : 1, uid, this.Name);
            return -1;
        }

        private bool OnWindowInterceptTouchEvent(object source, Window.TouchEventArgs e)
        {
            // Always returns false, so the touch is never consumed; the handler only acts when
            // edit mode is on, the primary button is used and the arrow controller exists.
            if (editModeEnabled == false) return false;
            if (e.Touch.GetMouseButton(0) != MouseButton.Primary)
            {
                return false;
            }

            if (editModeArrowController == null) return false;

            if (e.Touch.GetState(0) == PointStateType.Down)
            {
                View view = e.Touch.GetHitView(0);
                if (view != null)
                {
                    // Pressing either edit arrow leaves edit mode on so the arrow can handle the
                    // touch.
                    if (view == editModeArrowController.EditModeArrowPrev || view == editModeArrowController.EditModeArrowNext)
                    {
                        return false;
                    }
                    // ElementAtOrDefault gives null for an out-of-range focus index, so a hit view
                    // never matches and edit mode is exited.
                    Component target = MAIN.NItems.ElementAtOrDefault(scrollableView.CurrentFocusIndex)?.comp;
                    if (view == target)
                    {
                        return false;
                    }
                }
                //save &exit editmode
                ExitEditModePrivate(true);
                // The exit call may leave edit mode enabled; the TouchEditExit event is raised
                // only if the flag was actually cleared.
                if (editModeEnabled == false)
                {
                    FluxExLogger.FatalP("edit-mode save & exit", 9999999, 9999999, 9999999, 9999999, 9999999);
                    ListEvent?.Invoke(this, new ListEventArgs() { EventType = ListEventType.TouchEditExit, param = new int[4]{0,0,0,0} });
                }
            }
            return false;
        }

        private bool OnWheelEvent(object source, View.WheelEventArgs e)
        {
            // A null key name means the wheel event has no horizontal key mapping, so it is not
            // consumed.
            string convQualifiedKeyName = GestureDetector.Instance.ConvertWheelEventToHorizontal(e, false);
            if (convQualifiedKeyName == null) return false;
            // The converted name becomes a Down key press, and OnKey's result decides whether the
            // wheel event is consumed.
            Key convKeyObj = new Key() { KeyPressedName = convQualifiedKeyName, State = Key.StateType.Down };
            return OnKey(convKeyObj);
        }

        private void ClearDragTimers()
        {
            // Stops, unsubscribes, disposes and clears the timer, so a second call finds null and
            // does nothing.
            if (dragIdleCheckTimer != null)
            {
                StopDragTimers();
                dragIdleCheckTimer.Tick -= OnDragIdleCheckTimerTick;
                dragIdleCheckTimer.Dispose();
                dragIdleCheckTimer = null;
            }
        }

        private void StopDragTimers()
        {
            if (dragIdleCheckTimer != null) dragIdleCheckTimer.Stop();
        }

        bool IGraphicZoomGeometryUpdater.WriteGeometryInfo()
        {
            // Returns false only when graphic zoom is disabled; every other path reports the
            // geometry as handled.
            if (GraphicZoomManager.IsGraphicZoomEnabled == false)
            {
                return false;
            }

            ulong now = SteadyClock.GetNanoseconds();
            if (isFirstFocusIn)
            {
                isFirstFocusIn = false;

                // The first focus-in forces an update and passes delayedInvoke, so geometry is
                // written from the timer tick rather than now.
                UpdateGraphicZoomGeometryInfo(scrollableView.CurrentFocusIndex, true, true);
                return true;
            }
            // With fixed focus nothing is written here, though true is still returned.
            if (scrollableView.FixedFocus)
            {
                return true;
            }

            if (needGraphicZoomGeometryUpdate)
            {
                // A pending update is written immediately, then the flag is cleared and the time
                // stamped.
                UpdateGraphicZoomGeometryInfo(scrollableView.CurrentFocusIndex);
                needGraphicZoomGeometryUpdate = false;
                lastGraphicZoomGeometryUpdateTime = now;
            }
            else
            {
                if (graphicZoomUpdateTimer == null)
                {
                    // Without a pending flag the timer is created if needed and started, so its
                    // tick later writes a forced update.
                    CreateGraphicZoomUpdateTimer();
                }
                graphicZoomUpdateTimer.Start();

                //Update geometry info at least once every 300ms
                if (now - lastGraphicZoomGeometryUpdateTime >= 300000000)
                {
                    // With the last update at 1,000,000,000 ns and now at 1,350,000,000 ns, the
                    // 350,000,000 ns gap passes the check and geometry is written now as well.
                    UpdateGraphicZoomGeometryInfo(scrollableView.CurrentFocusIndex);
                    lastGraphicZoomGeometryUpdateTime = now;
                }
            }
            return true;
        }

        private bool OnGraphicZoomTimerTick(object source, Timer.TickEventArgs e)
        {
            // A tick after focus is lost clears the pending flag and writes nothing.
            if (HasFocus() == false)
            {
                needGraphicZoomGeometryUpdate = false;
                return false;
            }

            // The tick writes at once with force set, so fixed focus does not block it, then
            // records the time; returning false stops the timer after this tick.
            UpdateGraphicZoomGeometryInfo(scrollableView.CurrentFocusIndex, true);
            lastGraphicZoomGeometryUpdateTime = SteadyClock.GetNanoseconds();
            return false;
        }

        private void UpdateGraphicZoomGeometryInfo(int focusIndex, bool force = false, bool delayedInvoke = false)
        {
            // Checks run in order: zoom disabled, fixed focus unless forced, no focus, an index
            // that cannot be converted to group and item or lies outside the items, or no bridge;
            // any of these returns without writing.
            if (GraphicZoomManager.IsGraphicZoomEnabled == false)
            {
                return;
            }
            if (force == false && scrollableView.FixedFocus)
            {
                return;
            }
            if (HasFocus() == false)
            {
                return;
            }
            // ConvertMultigroupIndex must succeed to fill groupIdx and itemIdx before they are
            // passed to SetBaseGeometry.
            if (!(ConvertMultigroupIndex(focusIndex, out int groupIdx, out int itemIdx) && focusIndex >= 0 && focusIndex < MAIN.NItems.Count && MAIN.NItems.Count != 0) || ownBridge == null)
            {
                return;
            }
            if (delayedInvoke)
            {
                // Delayed mode only starts the timer; OnGraphicZoomTimerTick then calls back here
                // with delayedInvoke false.
                CreateGraphicZoomUpdateTimer();
                graphicZoomUpdateTimer.Start();
            }
            else
            {
                // ElementAtOrDefault returns null if the index is out of range, and that null
                // would be passed on to SetBaseGeometry.
                Component focusedComponent = MAIN.NItems.ElementAtOrDefault(focusIndex)?.comp;
                SetBaseGeometry(focusedComponent, groupIdx, itemIdx);
            }
        }

        private void CreateGraphicZoomUpdateTimer()
        {
            // Creates the timer only once, so the Tick handler is attached a single time however
            // often this is called.
            if (graphicZoomUpdateTimer == null)
            {
                graphicZoomUpdateTimer = new Timer(geometryUpdateTimterIntervalMS);
                graphicZoomUpdateTimer.Tick += OnGraphicZoomTimerTick;
            }
        }

        private void DestroyGraphicZoomUpdateTimer()
        {
            if (graphicZoomUpdateTimer != null)
            {
                // Tears down in the reverse order of creation and clears the field, so a later
                // CreateGraphicZoomUpdateTimer builds a new timer.
                graphicZoomUpdateTimer.Stop();
                graphicZoomUpdateTimer.Tick -= OnGraphicZoomTimerTick;
                graphicZoomUpdateTimer.Dispose();
                graphicZoomUpdateTimer = null;
            }
        }
    }
} //end namespace
