/*
 * Handles focus movement and item rebinding for the list's scrollable view. UpdateFocus clamps a
 * requested linear index to the focusable range and item count, and records the previous and
 * current indices on scrollableView. It then toggles group-title focus through
 * UpdateGroupTitleFocus, raises a FocusChange ListEvent and moves SetFocus and KillFocus between
 * item components. Size changes of titles or items reach the view as RenderEvents, followed by a
 * rendering request. UpdateComponentUID rebinds the component behind a uid, either in place or by
 * recycling it and fetching one of the new type; GetComponent does the same fetch without binding.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Components;
using Tizen.TV.FLUX;

namespace Tizen.TV.FLUX.Component.Extension
{
    public partial class NList : Component, IGraphicZoomGeometryUpdater
    {
        /// <summary>
        /// Queues an UPDATE render event with a component's new size and morphing off. It marks the
        /// view dirty so the event is processed, then requests a rendering pass.
        /// </summary>
        private void SendUpdateEvent(uint id, int width, int height)
        {
            FluxExLogger.DebugP("[%s1] COMP.ID:%d1, WH:%d2/%d3", id, width, height, 9999999L, 9999999L, Name);
            RenderEvent req = new RenderEvent
            {
                requestType = RenderEvent.EType.UPDATE
            };
            req.update.compId = id;
            req.update.width = width;
            req.update.height = height;
            req.update.morphingOn = false;
            scrollableView.isDirty = true;
            scrollableView.PutRenderEvent(req);
            UpdateRendering(4000);

            return;
        }

        /// <summary>
        /// Gives or takes focus on one group's title and, only when that changes the title's unit
        /// size, tells the view the new size. Returns quietly when the group index is unknown or
        /// the group has no title. When render is true a rendering pass is requested first. The
        /// size event itself is posted as an idle event, so it is queued later rather than during
        /// this call.
        /// </summary>
        private void UpdateGroupTitleFocus(int groupIndex, bool setFocus, bool render = false)
        {
            NListGroupItem groupItem;
            if (!MAIN.GroupItems.TryGetValue(groupIndex, out groupItem))
            {
                return;
            }

            Component title = groupItem.groupTitle;

            if (title == null)
            {
                return;
            }

            // With fixed focus and more than one group, titles are never focused, so the call can
            // only clear focus.
            if (scrollableView.FixedFocus && MAIN.GroupItems.Count > 1)
            {
                setFocus = false;
            }

            // Sizes are captured before the focus change so that a resize caused by SetFocus or
            // KillFocus can be detected below.
            int oldWidth = title.UnitSizeWidth;
            int oldHeight = title.UnitSizeHeight;

            if (setFocus)
            {
                // Setting focus is further gated on the list having focus and the focus effect
                // being enabled. Otherwise the size is unchanged and no event is sent.
                if (HasFocus() && InputDeviceManager.Instance.FocusEffectEnabled)
                {
                    title.SetFocus();
                }
            }
            else
            {
                title.KillFocus();
            }

            int curWidth = title.UnitSizeWidth;
            int curHeight = title.UnitSizeHeight;
            if (oldHeight != curHeight || oldWidth != curWidth)
            {
                if (render)
                {
                    UpdateRendering(4000);
                }

                RenderEvent req = new RenderEvent
                {
                    requestType = RenderEvent.EType.UPDATE_GROUPNAME,
                    indexGroup = groupIndex
                };

                // The sizes put in the request are read here, right after the focus change, not
                // when the idle event runs.
                req.update.compId = title.ID;
                req.update.width = title.UnitSizeWidth;
                req.update.height = title.UnitSizeHeight;

                EventManager.SendIdleEvent(ID, () => {
                    if (this == null || scrollableView == null)
                    {
                        return;
                    }

                    scrollableView.isDirty = true;
                    scrollableView.PutRenderEvent(req);
                });
            }
        }

        /// <summary>
        /// Moves list focus to a linear item index. moveOut only records the current index as
        /// previous and clears its group title, leaving CurrentFocusIndex unchanged. moveIn, like
        /// bForceUpdate, prevents the skip when the index is unchanged. ignoreUpdateTitleFocus
        /// skips all group-title changes.
        /// </summary>
        private void UpdateFocus(int focusIndex, bool moveOut = false, bool moveIn = false, bool ignoreUpdateTitleFocus = false, bool bForceUpdate = false)
        {
            FluxExLogger.InfoP("[%s1] UpdateFocus focusIndex:%d1, ItemCount: %d2, moveOut:%d3, moveIn:%d4, TitleFocus:%d5 (%s2)",
                focusIndex, totalItemCount, moveOut ? 1 : 0, moveIn ? 1 : 0, ignoreUpdateTitleFocus? 1 : 0, Name, focusableFromIndex?.ToString());

            /* if focus is in the following range, change focus to "focusableFromIndex" */
            if (focusableFromIndex.HasValue && focusIndex < focusableFromIndex.GetValueOrDefault() && focusableFromIndex != null)
            {
                focusIndex = focusableFromIndex.Value;
            }
            else if (focusIndex < 0)
            {
                focusIndex = 0;
            }
            // Clamping runs the low bound first, then the high bound. With focusableFromIndex 2,
            // focusableToIndex 8 and 5 items, 0 becomes 2 and 10 becomes 8. The item-count limit
            // applies only when the upper bound does not catch the index. Without bounds, -3
            // becomes 0 and 7 becomes 4. With zero items the result is -1.
            if (focusableToIndex.HasValue && focusIndex > focusableToIndex.GetValueOrDefault() && focusableToIndex != null)
            {
                focusIndex = focusableToIndex.Value;
            }
            else if (focusIndex >= totalItemCount)
            {
                focusIndex = totalItemCount - 1;
            }

            // An unchanged index with neither move flag does nothing unless bForceUpdate is set.
            if (!bForceUpdate && focusIndex == scrollableView.CurrentFocusIndex && moveOut == false && moveIn == false)
            {
                FluxExLogger.InfoP("Skip update focus [%d1], [%d2], [%d3], [%d4]", scrollableView.CurrentFocusIndex, focusIndex, Convert.ToInt32(moveOut), Convert.ToInt32(moveIn));
                return;
            }
            else if (moveOut)
            {
                // Moving out keeps CurrentFocusIndex, so previous equals current, and the
                // KillFocus step below takes focus from the current item's component.
                scrollableView.PreviousFocusIndex = scrollableView.CurrentFocusIndex;
                scrollableView.FocusChanged = true;

                if (!ignoreUpdateTitleFocus)
                {
                    ConvertMultigroupIndex(scrollableView.CurrentFocusIndex, out int group, out int _);
                    UpdateGroupTitleFocus(group, false);
                }
            }
            else
            {
                // On first focus CurrentFocusIndex is -1, so the new index also becomes the
                // previous one. The KillFocus step then targets the same item that is given focus
                // right after.
                scrollableView.PreviousFocusIndex = (scrollableView.CurrentFocusIndex != -1) ? scrollableView.CurrentFocusIndex : focusIndex;
                scrollableView.CurrentFocusIndex = focusIndex;
                scrollableView.FocusChanged = true;

                // ConvertMultigroupIndex splits a linear index into group and item indices. A
                // previous group of -1 means there is no title to clear.
                ConvertMultigroupIndex(scrollableView.CurrentFocusIndex, out int curgroup, out int curitem);
                ConvertMultigroupIndex(scrollableView.PreviousFocusIndex, out int prevgroup, out int previtem);

                if (!ignoreUpdateTitleFocus)
                {
                    // set
                    if (scrollableView.FlagFocus == true)
                    {
                        UpdateGroupTitleFocus(curgroup, true);
                    }

                    // clear
                    if (prevgroup != -1 && prevgroup != curgroup)
                    {
                        UpdateGroupTitleFocus(prevgroup, false);
                    }
                }

                // FocusChange carries the previous and current group/item pairs. It is raised only
                // on this branch, never when moving out or skipping.
                ListEventArgs args = ListEventArgs.GetReusableInstance();

                args.EventType = ListEventType.FocusChange;
                args.SetParam(prevgroup, previtem, curgroup, curitem);

                ListEvent?.Invoke(this, args);

                // The newly focused item's component, if bound, is raised above its neighbours.
                // needToMoveInFocus is cleared because focus has now been placed.
                NListItem itemObject = MAIN.NItems.ElementAtOrDefault(scrollableView.CurrentFocusIndex);
                Component comp = itemObject?.comp;
                comp?.RaiseToTop();

                needToMoveInFocus = false;
            }

            // Component focus is changed when moving out, or otherwise only while the view's
            // FlagFocus is set.
            bool bFocus = true;
            if (moveOut == false && scrollableView.FlagFocus == false)
            {
                bFocus = false;
            }

            FluxExLogger.InfoP("[NList] Focus Index is changed current[%d1] ,  previous[%d2] , ItemCount [%d3] , focusIndex[%d4]",
                scrollableView.CurrentFocusIndex, scrollableView.PreviousFocusIndex, totalItemCount, focusIndex);

            if (bFocus == true)
            {
                // Killfocus.
                if (scrollableView.PreviousFocusIndex >= 0)
                {
                    NListItem prevItem = MAIN.NItems.ElementAtOrDefault(scrollableView.PreviousFocusIndex);
                    if(prevItem != null && prevItem.comp != null)
                    {
                        FluxExLogger.DebugP("[KILLFOCUS] KillFocus is called Comp ID [%d1]", prevItem.comp.ID);
                        prevItem.comp.KillFocus();
                        prevItem.needFocus = false;
                    }
                }

                if (scrollableView.FlagFocus == true && scrollableView.CurrentFocusIndex >= 0)
                {
                    NListItem curItem = MAIN.NItems.ElementAtOrDefault(scrollableView.CurrentFocusIndex);
                    if (curItem != null)
                    {
                        // An item without a component or with an incomplete bind cannot take focus
                        // yet. needFocus marks it so UpdateComponentUID gives it focus once a
                        // component is bound.
                        if (curItem.comp == null || curItem.completeBind == false)
                        {
                            curItem.needFocus = true;
                            FluxExLogger.ErrorP("[%d1] Make needFocus is true , Focus Index [%d2] item's completeBind [%s1]",
                                ID, scrollableView.CurrentFocusIndex, 9999999L, 9999999L, 9999999L, (curItem.completeBind == false) ?  "false" : "true");
                        }
                        else
                        {
                            if (curItem.comp.Focused == true)
                            {
                                FluxExLogger.ErrorP("[%d1] [%d2]-Component.Focused is true but trying SetFocus", ID, curItem.comp.ID);
                            }
                            else
                            {
                                FluxExLogger.DebugP("[SETFOCUS] SetFocus is called Comp ID [%d1]", curItem.comp.ID);
                                curItem.comp.SetFocus();
                                // After a successful SetFocus the zoom geometry for the focused
                                // index is refreshed.
                                UpdateGraphicZoomGeometryInfo(scrollableView.CurrentFocusIndex, false, true);
                            }
                        }
                    }
                }
            }

            //Redraw Component for focus & MorphingComponent Effect
            UpdateRendering(4000);
        }

        /// <summary>
        /// Returns the uid of the item at a linear index, or -1 when the index is out of range or
        /// the slot is null.
        /// </summary>
        private int UIDFromIndex(int index)
        {
            return MAIN.NItems.ElementAtOrDefault(index)?.uid ?? -1;
        }

        /// <summary>
        /// Rebinds the item with this uid to the bridge's current view type. When the type matches,
        /// the bridge first tries OnUpdateItemView, falling back to unbinding and rebinding the
        /// same component. When it differs, the old component is unbound, removed from the view and
        /// recycled. A component of the new type is then fetched, announced to the render side,
        /// bound and added to the view.
        /// </summary>
        private void UpdateComponentUID(int uid)
        {
            if (ownBridge == null)
            {
                FluxExLogger.ErrorP("RECYCLER ownBridge is null return");
                return;
            }

            int index = FindIndexByUID(uid);

            if (index < 0)
            {
                FluxExLogger.ErrorP("Cannot find UID[%d1]", uid);
                return;
            }

            Component c = MAIN.NItems.ElementAtOrDefault(index)?.comp;

            if (c == null)
            {
                return;
            }

            int groupIndex, itemIndex;

            // Returns without change if the linear index cannot be mapped to a group and item.
            if (!ConvertMultigroupIndex(index, out groupIndex, out itemIndex) )
            {
                return;
            }

            NListItem item = MAIN.NItems.ElementAtOrDefault(index);
            if (item == null)
            {
                return;
            }

            string type = ownBridge.GetItemViewType(groupIndex, itemIndex);

            if (type == item.type)
            {
                if (ownBridge.OnUpdateItemView(c, groupIndex, itemIndex) == false)
                {
                    ownBridge.OnUnBindComponent(type, c);
                    ownBridge.OnBindItemComponent(c, groupIndex, itemIndex);
                }

                if (item.completeBind == false)
                {
                    FluxExLogger.InfoP("item.completeBind is false but called UpdateComponentUID uid:%d1, index:%d2", uid, index);
                }

                item.completeBind = true;
                // A same-type rebind only flags the view for update and redraw. No bind event is
                // sent because the component is the same object.
                scrollableView.NeedUpdate = true;
                FluxExLogger.DebugP("isDirty = true");

                scrollableView.isDirty = true;
                return;
            }

            ownBridge.OnUnBindComponent(item.type, c);
            item.completeBind = false;
            scrollableView.Remove(c);
            // With the global recycler off, a component the local recycler refuses is destroyed
            // through the bridge.
            if (GlobalRecyclerEnabled)
            {
                Recycler.Instance.Push(item.type, c);
            }
            else
            {
                if (!localRecycler.LocalPush(item.type, c))
                {
                    ownBridge.OnDestroyItemComponent(c);
                }
            }

            c = null;
            ComponentBase componentBase = null;

            // The local recycler is tried before the global one. The bridge creates a new
            // component only when both have none of this type.
            if (localRecycler.LocalPop(type, ref componentBase) == false
                && Recycler.Instance.Pop(type, ref componentBase) == false)
            {
                FluxExLogger.DebugP("[%s1] CREATE NEW COMP!! After Pop FAILED %s2 Count : %d1", Recycler.Instance.Count(type), 9999999L, 9999999L, 9999999L, 9999999L, Name, type);
                componentBase = ownBridge.OnCreateItemComponent(type);
            }

            c = componentBase as Component;
            // If creation fails nothing is bound and the item stays with completeBind false.
            if (c == null)
            {
                FluxExLogger.ErrorP("ItemCreat Failed!!!!");
            }
            else
            {
                item.type = type;
                item.comp = c;

                if (ownBridge != null && !ownBridge.ListInfo.UseLocalRecycler)
                {
                    FluxExLogger.InfoP("%s1 SendEvent M2R COMPLETE_BIND_COMPONENT ################ ID:%d1 UID:%d2 linearIndex:%d3",
                        c.ID, uid, index, 9999999L, 9999999L, Name);
                }
                // The render side receives the new component id for this linear index and uid
                // before the bridge binds data into it.
                RenderEvent req = new RenderEvent
                {
                    requestType = RenderEvent.EType.COMPLETE_BIND_COMPONENT,
                    linearIndex = index,
                    uid = uid
                };
                req.connectComponent.componentId = c.ID;
                scrollableView.PutRenderEvent(req);

                FluxExLogger.DebugP("[%s1] BIND ITEM >>>>>> Name %s2 groupIndex:%d1 , itemIndex:%d2 compID:%d3", groupIndex, itemIndex, c.ID, 9999999L, 9999999L, Name, Name);
                ownBridge.OnBindItemComponent(c, groupIndex, itemIndex);
                item.completeBind = true;
                scrollableView.Add(c);

                FluxExLogger.DebugP("editModeEnabled [%s1] index [%d1] focusIndex {%d2}",
                    index, scrollableView.CurrentFocusIndex, 9999999L, 9999999L, 9999999L, (editModeEnabled ? "TRUE" : "FALSE"));
                // In edit mode the arrows are repositioned onto the focused item's new component.
                if (editModeEnabled && index == scrollableView.CurrentFocusIndex)
                {
                    editModeArrowController?.RePositionArrows(c, index);
                }

                // A pending needFocus set by UpdateFocus, or the item being current, gives the new
                // component focus and raises it. Other components are lowered so that focused
                // items draw above them.
                if (scrollableView.FlagFocus == true && (item.needFocus || index == scrollableView.CurrentFocusIndex))
                {
                    FluxExLogger.DebugP("[SETFOCUS] SetFocus is called Comp ID [%d1]", item.comp.ID);
                    item.comp.SetFocus();
                    item.comp.RaiseToTop();
                    item.needFocus = false;
                }
                else
                {
                    item.comp.LowerToBottom();
                }
                c.Show();
            }
        }

        /// <summary>
        /// Fetches a component of the given view type from the local recycler, then the global
        /// Recycler, then the bridge. Returns null if the result is not a Component. Unlike
        /// UpdateComponentUID, it neither binds the component nor adds it to the view.
        /// </summary>
        private Component GetComponent(string type)
        {
            ComponentBase componentBase = null;

            if (localRecycler.LocalPop(type, ref componentBase) == false
                && Recycler.Instance.Pop(type, ref componentBase) == false)
            {
                FluxExLogger.DebugP("[RECYCLER] BIND!! After Pop FAILED %s1 Count : %d1", Recycler.Instance.Count(type), 9999999L, 9999999L, 9999999L, 9999999L, type);
                componentBase = ownBridge.OnCreateItemComponent(type);
            }

            var c = componentBase as Component;

            if (c != null)
            {
                return c;
            }

            FluxExLogger.DebugP("ItemCreat Failed!!!!");

            return null;
        }
    }
}
