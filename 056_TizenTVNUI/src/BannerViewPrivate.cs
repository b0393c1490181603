/*
 * Lays out, scrolls and animates the banner's items: itemList holds one BannerItem per bridge
 * entry, with its index, its logical rectangle and a lazily fetched view. Every view sits inside
 * itemGroup, which is scrolled as a whole. ResetItemsPosX computes item X positions around a focus
 * index, and SetFocus moves itemGroupRect.X by one slot and animates the group there. ChangeFocus
 * then rescales the old and new items, tells the bridge and raises FocusChange. Bridge
 * notifications arrive in OnDataChange and go to AddItem, AddAll, InsertItem or DeleteItem, each
 * of which re-runs the layout. Item views exist only once both attributes and a bridge are present
 * (Load). While the banner is focused, two timers drive a breathing remind animation on the
 * focused item.
 */
using System;
using Tizen.NUI.BaseComponents;
using System.Collections.Generic;
using System.Linq;
using Tizen.NUI;
using Tizen.TV.Security;

namespace Tizen.TV.NUI
{
    public partial class BannerView : Control
    {
        /// <summary>
        /// Moving only this view's PositionX scrolls every item at once; item rectangles are
        /// relative to it.
        /// </summary>
        private Tizen.NUI.BaseComponents.View itemGroup; // All view items are children of this ItemGroup.

        // Event args
        private EventHandler<BannerView.BannerEventArgs> bannerEventHandlers;

        /// <summary>
        /// Press feedback played by Select; OnFocusLost cancels it if it is still running.
        /// </summary>
        private AnimationPlayer selectedAni;
        /// <summary>
        /// Countdown to the first reminder. OnReminderTimer returns false, so it fires once per
        /// ResetRemindTimer call.
        /// </summary>
        private Tizen.NUI.Timer remindTimer;
        /// <summary>
        /// Repeating reminder timer (its handler returns true), created only after the first remind
        /// animation finishes.
        /// </summary>
        private Tizen.NUI.Timer loopRemindTimer;
        /// <summary>
        /// Reused breathing animation; its Finished handler arms loopRemindTimer.
        /// </summary>
        private AnimationPlayer remindAni;

        /// <summary>
        /// Copied from Attributes.Margin in OnUpdate; margin[0] is the resting X of itemGroup
        /// whenever ResetItemsPosX resets the group.
        /// </summary>
        private Vector4 margin = Vector4.Zero;
        /// <summary>
        /// Horizontal gap between neighbouring items, added once per step in every layout
        /// computation.
        /// </summary>
        private int spacing = 0;
        /// <summary>
        /// Logical LTR position of itemGroup. X accumulates the scroll offset and is negated when
        /// applied in RTL.
        /// </summary>
        private Rect itemGroupRect = new Rect(0.0f, 0.0f, 0.0f, 0.0f);

        /// <summary>
        /// Supplies item count, sizes and views, and receives focus and unload callbacks; stays
        /// null until SetBridge.
        /// </summary>
        private BannerBridge bridge = null;

        // Item list
        private List<BannerItem> itemList = new List<BannerItem>();

        /// <summary>
        /// Index whose focus state is shown. ChangeFocus updates it only after handlers have run,
        /// and DeleteItem shifts or clamps it.
        /// </summary>
        private int focusedItemIndex = 0;
        /// <summary>
        /// Target of the latest accepted SetFocus. MoveFocus steps from it, and
        /// OnFocusMoveAniFinished lays out around it.
        /// </summary>
        private int toFocusItemIndex = 0;

        private int itemGroupScrollDuration = 500;
        /// <summary>
        /// Created once in Initialize and reused for every directional scroll.
        /// </summary>
        private AnimationPlayer itemGroupScrollAni = null;
        /// <summary>
        /// Exists only when ScrollTimeInterval is non-zero, so auto-scroll does nothing without
        /// one.
        /// </summary>
        private Tizen.NUI.Timer scrollTimer = null;
        /// <summary>
        /// Loop mode lays items out around the focus with wrap-around and lets MoveFocus jump
        /// between the ends.
        /// </summary>
        private bool flagLoop = true;
        /// <summary>
        /// Gates the scroll timer start calls in Load, SetFocus and EnableAutoScroll.
        /// </summary>
        private bool flagAutoScroll = true;

        /// <summary>
        /// Per-item record. rect is in LTR coordinates relative to itemGroup, and its X is written
        /// only by ResetItemsPosX. itemView is null until LoadItem and again after UnloadItem.
        /// </summary>
        private class BannerItem
        {
            public int index;
            public Tizen.NUI.BaseComponents.View itemView;
            public Rect rect = new Rect(0.0f, 0.0f, 0.0f, 0.0f);
            /// <summary>
            /// Created on first ScaleItem and reused, so each item has at most one scale animation.
            /// </summary>
            private AnimationPlayer scaleAni = null;

            /// <summary>
            /// This should be called to dispose.
            /// </summary>
            public void Dispose()
            {
                // Releases only the scale animation; the item's view is detached separately by
                // UnloadItem.
                if (scaleAni != null)
                {
                    scaleAni.Stop(AnimationPlayer.EndActions.Cancel);
                    scaleAni.Dispose();
                    scaleAni = null;
                }
            }

            /// <summary>
            /// Returns without any change when the view, target or attributes are null. With no
            /// FocusOut attributes, an old item therefore keeps its enlarged scale.
            /// </summary>
            public void ScaleItem(Vector3 scaleFactor, AnimationAttributes aniAttrs)
            {
                if (itemView == null || scaleFactor == null || aniAttrs == null) return;

                if (scaleAni == null)
                {
                    scaleAni = new AnimationPlayer(AnimatorType.NUIAnimator);
                }

                // A running scale is stopped and cleared first, so the new target replaces it
                // instead of competing with it.
                if (scaleAni.State == AnimationPlayer.States.Playing)
                {
                    scaleAni.Stop(AnimationPlayer.EndActions.StopFinal);
                }
                scaleAni.Clear();

                // Timing defaults: with StartTime and EndTime unset and Duration 300, the scale
                // runs from 0 to 300 ms.
                int startTime = aniAttrs.StartTime.HasValue ? aniAttrs.StartTime.Value : 0;
                int endTime = aniAttrs.EndTime.HasValue ? aniAttrs.EndTime.Value : startTime + aniAttrs.Duration;
                // The curve is overridden only when given. Because the player is reused, an
                // earlier curve otherwise stays in effect.
                if (aniAttrs.CurveType.HasValue)
                {
                    scaleAni.DefaultAnimationCurve = aniAttrs.CurveType.Value;
                }
                scaleAni.AnimateTo(itemView, "Scale", scaleFactor, startTime, endTime);
                scaleAni.Play();
            }
            /// <summary>
            /// Select calls this with the default Cancel before it sets the item's scale directly.
            /// </summary>
            public void StopScaleAni(AnimationPlayer.EndActions action = AnimationPlayer.EndActions.Cancel)
            {
                if (scaleAni != null)
                {
                    if (scaleAni.State == AnimationPlayer.States.Playing)
                    {
                        scaleAni.Stop(action);
                    }
                }
            }
        }

        /// <summary>
        /// Shared by both constructors. Clipping hides items that are laid out or scrolled beyond
        /// the banner's bounds.
        /// </summary>
        private void Initialize()
        {
            this.ClippingMode = ClippingModeType.ClipToBoundingBox;
            // Init and add item group
            itemGroup = new Tizen.NUI.BaseComponents.View()
            {
                Name = "ItemGroup",
                PositionUsesPivotPoint = true,
            };
            // In RTL the group hangs from the top-right corner, and positions are applied negated
            // (see SetPosX).
            if (SystemProperty.Instance.UIDirection == UIDirection.RTL)
            {
                itemGroup.ParentOrigin = ParentOrigin.TopRight;
                itemGroup.PivotPoint = Tizen.NUI.PivotPoint.TopRight;
            }
            else
            {
                itemGroup.ParentOrigin = ParentOrigin.TopLeft;
                itemGroup.PivotPoint = Tizen.NUI.PivotPoint.TopLeft;
            }
            this.Add(itemGroup);

            // Init animation to move focus for scroll
            itemGroupScrollAni = new AnimationPlayer(AnimatorType.NUIAnimator);
            // After each scroll, loop mode re-lays out the items around the new target.
            itemGroupScrollAni.Finished += OnFocusMoveAniFinished;

            // Re-anchors the group and its items when the layout direction changes at runtime.
            this.UIDirectionChangedEvent += OnUIDirectionChagned;
        }

        /// <summary>
        /// Add controller support
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public override bool OnKey(Tizen.NUI.Key key)
        {
            // Only key-down events act. The method returns false in every case, so no key is
            // reported as consumed.
            if (key.State != Tizen.NUI.Key.StateType.Down)
                return false;

            switch (key.KeyPressedName)
            {
                // Home and End go through FocusItemIndex, which moves visually only while focused
                // and otherwise just stores the index.
                case "XF86ListHome":
                    FocusItemIndex = 0;
                    break;
                // On an empty list this gives -1, which FocusItemIndex rejects.
                case "XF86ListEnd":
                    FocusItemIndex = itemList.Count - 1;
                    break;
                // The page keys are matched but trigger nothing.
                case "XF86UpPage":
                    break;
                case "XF86DownPage":
                    break;
                case "Return":
                    Select();
                    break;
            }
            // Checked after the switch, so one key event can trigger both paths.
            if (key.IsCtrlModifier())
            {
                // Key codes 10 to 18 map to indexes 0 to 8; for example, code 12 selects index 2.
                // Indexes past the end are rejected by FocusItemIndex.
                if (key.KeyCode >= 10 && key.KeyCode <= 18)
                {
                    int keyValue = key.KeyCode - 10;
                    FocusItemIndex = keyValue;
                }
            }
            return false;
        }

        /// <summary>
        /// Every index is invalid while the list is empty.
        /// </summary>
        private bool IsValidItemIndex(int index)
        {
            return index >= 0 && index < itemList.Count;
        }

        /// <summary>
        /// Runs after an insertion or removal so that stored indexes and voice indexes match list
        /// positions again. Earlier entries are left untouched.
        /// </summary>
        private void ReindexItems(int from)
        {
            for (int i = from; i < itemList.Count; ++i)
            {
                itemList[i].index = i;
                Control container = itemList[i].itemView as Control;
                if (container != null)
                {
                    container.VoiceIndex.IndexOfXAxis = i;
                }
            }
        }

        /// <summary>
        /// Attributes and bridge are set, will load items.
        /// </summary>
        private void Load()
        {
            // Callers reach this only with a bridge set. Nothing loads until both attributes and
            // at least one bridge item exist.
            if (attrs == null || bridge.GetCount() == 0) return;

            for (int i = 0; i < itemList.Count; ++i)
            {
                LoadItem(itemList[i]);
            }

            // A focused banner goes through SetFocus, which also restarts the scroll timer. An
            // unfocused one only starts auto-scroll.
            if (IsFocused)
            {
                SetFocus(focusedItemIndex);
            }
            else if (flagAutoScroll)
            {
                if (scrollTimer != null) scrollTimer.Start();
            }
        }

        /// <summary>
        /// Requests the view from the bridge only once per item, but re-applies position and size
        /// on every call.
        /// </summary>
        private void LoadItem(BannerItem item)
        {
            TNLog.D($"[{Name}] item.index: {item.index}");
            // Create item content view
            if (item.itemView == null)
            {
                item.itemView = bridge.GetItemView(item.index);

                // add concept of voice index
                Control container = item.itemView as Control;
                if (container != null)
                {
                    container.VoiceIndex.TargetControl = this;
                    container.VoiceIndex.IndexOfXAxis = item.index;
                }
                else
                {
                    TNLog.I($"[Name : " + Name + "] Item view is not Control class");
                }

                itemGroup.Add(item.itemView);
                if (SystemProperty.Instance.UIDirection == UIDirection.RTL)
                {
                    item.itemView.ParentOrigin = ParentOrigin.TopRight;
                }
                else
                {
                    item.itemView.ParentOrigin = ParentOrigin.TopLeft;
                }
                // Scaling happens about the item's centre. Because PositionUsesPivotPoint is
                // false, Position still refers to the top-left corner.
                item.itemView.PivotPoint = Tizen.NUI.PivotPoint.Center;
                item.itemView.PositionUsesPivotPoint = false;
            }

            // Place
            if (SystemProperty.Instance.UIDirection == UIDirection.RTL)
            {
                // RTL mirror: with width 300 and rect X 100, the position is -400 from the right
                // edge, so the item's right edge sits 100 from the right.
                item.itemView.Position = new Position(-item.rect.Width - item.rect.X, item.rect.Y, 0.0f);
            }
            else
            {
                item.itemView.Position = new Position(item.rect.X, item.rect.Y, 0.0f);
            }
            item.itemView.Size = new Size(item.rect.Width, item.rect.Height, 0.0f);
        }

        /// <summary>
        /// Does nothing for an item that has no view.
        /// </summary>
        private void UnloadItem(BannerItem item)
        {
            TNLog.D($"[{Name}] item.index: {item.index}");
            if (item.itemView == null) return;

            if (itemGroup != null)
            {
                itemGroup.Remove(item.itemView);
            }

            // User could do some clean up in this
            bridge.UnloadItem(item.index, item.itemView);

            // Dropping the reference makes a later LoadItem request a fresh view from the bridge.
            item.itemView = null;
        }

        /// <summary>
        /// Changes the index of focused view can cause the banner to change appearance and
        /// notify the user of index changed event.
        /// </summary>
        private void ChangeFocus(int itemIndex)
        {
            // Without banner attributes, nothing changes and no event is raised.
            BannerView.Attributes attrs = this.attrs as BannerView.Attributes;
            if (attrs == null) return;

            // Change appearance
            if (IsFocused)
            {
                // The old item is shrunk only when focus actually moves, so refocusing the same
                // item does not shrink it and regrow it.
                if (IsValidItemIndex(this.focusedItemIndex) && this.focusedItemIndex != itemIndex)
                {
                    // Decrease old focused item's scale
                    BannerItem item = itemList[this.focusedItemIndex];
                    if (item.itemView != null)
                    {
                        item.ScaleItem(new Vector3(1.0f, 1.0f, 1.0f), attrs.FocusOutScaleAnimationAttrs);
                        bridge.FocusChange(this.focusedItemIndex, item.itemView, false);
                    }
                }

                if (IsValidItemIndex(itemIndex))
                {
                    BannerItem item = itemList[itemIndex];
                    if (item.itemView != null)
                    {
                        AudioFeedback.Instance.Play(AudioFeedback.Pattern.MoveNavigation);
                        item.ScaleItem(new Vector3(attrs.FocusInScaleFactor, attrs.FocusInScaleFactor, 1.0f), attrs.FocusInScaleAnimationAttrs);
                        // Every arrival of focus on an item restarts the reminder countdown.
                        ResetRemindTimer();
                        bridge.FocusChange(itemIndex, item.itemView, true);
                        // Raising the item keeps the enlarged item drawn above its neighbours.
                        item.itemView.RaiseToTop();
                    }
                }
            }
            // Notify user
            TNLog.D($"[{Name}] Notify focus changed. from:{focusedItemIndex} to: {itemIndex}");
            // Raised whether or not the banner is focused. param[0] holds the old index and
            // param[1] the new one, and handlers still see the old FocusItemIndex.
            BannerView.BannerEventArgs e = new BannerView.BannerEventArgs();
            e.EventType = BannerView.BannerEventType.FocusChange;
            e.param[0] = focusedItemIndex;
            e.param[1] = itemIndex;
            bannerEventHandlers?.Invoke(this, e);
            this.focusedItemIndex = itemIndex;
        }


        /// <summary>
        /// Set focus to given item index.
        /// </summary>
        /// <param name="itemIndex">index of the item which is going to focus.</param>
        /// <param name="flagResetTimer">If flagResetTimer is true, this action will reset the scroll timer.</param>
        /// <since_tizen> 3 </since_tizen>
        private void SetFocus(int itemIndex, Direction? direction = null, bool flagResetTimer = true)
        {
            TNLog.D($"[{Name}] Set focus from {focusedItemIndex} to {itemIndex}, direction: {direction} flagResetTimer: {flagResetTimer}");

            // Before banner attributes exist, the index is only recorded, without validation, for
            // use once layout can run.
            BannerView.Attributes attrs = this.attrs as BannerView.Attributes;
            if (attrs == null)
            {
                focusedItemIndex = itemIndex;
                return;
            }

            if (!IsValidItemIndex(itemIndex))
            {
                return;
            }

            // All current callers keep flagResetTimer true, so every accepted focus change calls
            // Start on the scroll timer.
            if (flagAutoScroll && flagResetTimer)
            {
                TNLog.D("Start/Reset scrollTimer.. ");
                if (scrollTimer != null) scrollTimer.Start();
            }

            toFocusItemIndex = itemIndex;

            bool bPlaying = false;
            // A direction means a slide by one slot. Without one, the layout jumps directly to the
            // target.
            if (direction != null)
            {
                if (direction == Direction.Right)
                {
                    // In loop mode, if the item after the target has wrapped to the left of the
                    // current focus, the layout is rebuilt around the current focus first. For
                    // example, with four items and focus 1, item 3 may sit left; the rebuild puts
                    // 0 on the left and 2 and 3 on the right.
                    if (flagLoop && itemList[(itemIndex+1)% itemList.Count].rect.X < itemList[focusedItemIndex].rect.X)
                    {
                        ResetItemsPosX(this.focusedItemIndex, direction, false);
                    }
                    // Moving right shifts the group left by the target's width plus spacing.
                    itemGroupRect.X -= itemList[itemIndex].rect.Width + spacing;
                }
                else
                {
                    if (flagLoop && itemList[(itemIndex - 1 + itemList.Count) % itemList.Count].rect.X > itemList[focusedItemIndex].rect.X)
                    {
                        ResetItemsPosX(this.focusedItemIndex, direction, false);
                    }
                    itemGroupRect.X += itemList[itemIndex].rect.Width + spacing;
                }

                TNLog.D($"** itemGroupDest itemGroupRect.X: {itemGroupRect.X} itemGroup.PositionX: {itemGroup.PositionX}");

                bPlaying = false;
                // A scroll still in progress is cancelled. Its replacement runs 105 ms linear
                // instead of 500 ms, so rapid presses keep up.
                if (itemGroupScrollAni.State == AnimationPlayer.States.Playing)
                {
                    bPlaying = true;
                    itemGroupScrollAni.Stop(AnimationPlayer.EndActions.Cancel);
                }

                itemGroupScrollAni.Clear();
                TNLog.D($"============================== bPlaying: {bPlaying}");
                if (bPlaying)
                {
                    itemGroupScrollAni.Duration = 105; // 100 + 5
                    itemGroupScrollAni.DefaultAnimationCurve = AnimationCurve.Linear;
                }
                else
                {
                    itemGroupScrollAni.Duration = 500; // 400 + 100
                    itemGroupScrollAni.DefaultAnimationCurve = AnimationCurve.Basic;
                }

                if (SystemProperty.Instance.UIDirection == UIDirection.RTL)
                {
                    // The target is the accumulated itemGroupRect.X, so consecutive moves add up.
                    itemGroupScrollAni.AnimateTo(itemGroup, "PositionX", -itemGroupRect.X);
                }
                else
                {
                    itemGroupScrollAni.AnimateTo(itemGroup, "PositionX", itemGroupRect.X);
                }
                itemGroupScrollAni.Play();

                // Focus state and the FocusChange event update immediately, before the slide
                // finishes.
                ChangeFocus(itemIndex);
            }
            else
            {
                if (itemGroupScrollAni.State == AnimationPlayer.States.Playing)
                {
                    StopScrollAni();
                }

                // The jump re-centres the target and returns the group to margin[0].
                ResetItemsPosX(itemIndex, null, true);

                ChangeFocus(itemIndex);
            }
        }

        /// <summary>
        /// Applied before list changes. After stopping, the group is written to its logical target
        /// so that layout starts from a known position.
        /// </summary>
        private void StopScrollAni()
        {
            if (itemGroupScrollAni == null || itemGroupScrollAni.State != AnimationPlayer.States.Playing) return;

            itemGroupScrollAni.Stop(AnimationPlayer.EndActions.StopFinal);
            if (SystemProperty.Instance.UIDirection == UIDirection.RTL)
            {
                itemGroup.PositionX = -itemGroupRect.X;
            }
            else
            {
                itemGroup.PositionX = itemGroupRect.X;
            }
        }

        /// <summary>
        /// Converts a logical LTR X into the view's actual PositionX, using the same mirroring as
        /// LoadItem.
        /// </summary>
        private void SetPosX(Tizen.NUI.BaseComponents.View view, float x)
        {
            if (view == null) return;

            if (SystemProperty.Instance.UIDirection == UIDirection.RTL)
            {
                view.PositionX = -view.SizeWidth - x;
            }
            else
            {
                view.PositionX = x;
            }
        }

        /// <summary>
        /// Reset focus item positionX and its siblings'.
        /// </summary>
        private void ResetItemsPosX(int focusIndex, Direction? hintDir = null, bool resetItemGroup = true)
        {
            // An invalid index, including any index on an empty list, leaves the layout unchanged.
            if (!IsValidItemIndex(focusIndex)) return;

            if (attrs == null) return;

            TNLog.D($"[{Name}] resetItemGroup: {resetItemGroup} focusIndex: {focusIndex} itemGroup.PositionX: {itemGroup.PositionX} itemGroupRect.X: {itemGroupRect.X} flagLoop: {flagLoop}");
            BannerItem item = itemList[focusIndex];
            // A reset puts the group back at margin[0] and places the focus at (SizeWidth - width)
            // / 2. For example, 1920 and 400 give 760. Without a reset, the focus keeps its
            // current X and only its neighbours move.
            if (resetItemGroup)
            {
                itemGroupRect.X = margin[0];
                itemGroup.PositionX = itemGroupRect.X;

                item.rect.X = (SizeWidth - item.rect.Width) / 2;
                SetPosX(item.itemView, item.rect.X);
            }
            TNLog.D($"item {focusIndex} x position : {item.rect.X}");

            int numOfItems = itemList.Count;

            float currectPosX = item.rect.X;
            float rightPosX = item.rect.X;
            BannerItem item1 = item;
            BannerItem item2 = item;

            // Non-loop: items before the focus are placed leftwards in descending index order, and
            // items after it rightwards.
            if (!flagLoop)
            {
                for (int i = focusIndex - 1; i >= 0; --i)
                {
                    item1 = itemList[i];
                    currectPosX = currectPosX - spacing - item1.rect.Width;
                    item1.rect.X = currectPosX;
                    TNLog.D($"item {i} x position : {item1.rect.X}");

                    SetPosX(item1.itemView, item1.rect.X);
                }

                for (int i = focusIndex + 1; i < numOfItems; i++)
                {
                    // The step uses the width of the previously placed item. For example, focus at
                    // 760 with width 400 and spacing 20 puts the next item at 1180.
                    rightPosX = rightPosX + item2.rect.Width + spacing;
                    item2 = itemList[i];
                    item2.rect.X = rightPosX;
                    TNLog.D($"item {i} x position : {item2.rect.X}");

                    SetPosX(item2.itemView, item2.rect.X);
                }
            }
            else
            {
                // Loop: (n-1)/2 neighbours go on each side with wrap-around. Five items give two
                // per side; four items give one per side plus one left over.
                for (int i = 1; i <= (numOfItems-1) / 2; ++i)
                {
                    int leftIndex = (focusIndex - i + numOfItems) % numOfItems;
                    item1 = itemList[leftIndex];
                    currectPosX = currectPosX - spacing - item1.rect.Width;
                    item1.rect.X = currectPosX;
                    TNLog.D($"item {leftIndex} x position : {item1.rect.X}");
                    SetPosX(item1.itemView, item1.rect.X);

                    rightPosX = rightPosX + item2.rect.Width + spacing;
                    int rightIndex = (focusIndex + i) % numOfItems;
                    item2 = itemList[rightIndex];
                    item2.rect.X = rightPosX;
                    TNLog.D($"item {rightIndex} x position : {item2.rect.X}");
                    SetPosX(item2.itemView, item2.rect.X);
                }

                // With an even count, the item at focus+n/2 is left over. It goes right unless the
                // hint is Left or, with no hint, its index is below focusIndex. For example, four
                // items with focus 3 put item 1 on the left.
                if (numOfItems > 0 && numOfItems % 2 == 0)
                {
                    int lastIndex = (focusIndex + numOfItems / 2) % numOfItems;
                    item = itemList[lastIndex];
                    bool flagRight = true;
                    if (hintDir != null)
                    {
                        if (hintDir == Direction.Left)
                        {
                            flagRight = false;
                        }
                    }
                    else
                    {
                        if (lastIndex < focusIndex)
                        {
                            flagRight = false;
                        }
                    }
                    if (flagRight)
                    {
                        rightPosX = rightPosX + item2.rect.Width + spacing;
                        item.rect.X = rightPosX;
                    }
                    else
                    {
                        currectPosX = currectPosX - spacing - item.rect.Width;
                        item.rect.X = currectPosX;
                    }
                    TNLog.D($"item {lastIndex} x position : {item.rect.X}");

                    SetPosX(item.itemView, item.rect.X);
                }
            }
        }

        /// <summary>
        /// Will be called when scrolling animation stop.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        private void OnFocusMoveAniFinished(object source, EventArgs e)
        {
            // In non-loop mode the accumulated group offset is kept. In loop mode the layout is
            // rebuilt around the target, and the group returns to margin[0].
            TNLog.D("------------- " + toFocusItemIndex.ToString() + " ------------------");
            if (flagLoop)
            {
                ResetItemsPosX(toFocusItemIndex);
            }
        }

        /// <summary>
        /// Timer handler, changes the focus item index with interval when
        /// banner has no key input (no focused).
        /// </summary>
        /// <param name="source">The source of the event.</param>
        /// <param name="e">Event argument.</param>
        /// <returns>True if the event was processed successfully, or false otherwise.</returns>
        /// <since_tizen> 3 </since_tizen>
        private bool OnScrollTimerTick(object source, EventArgs e)
        {
            TNLog.D($"[{Name}] ------------- {focusedItemIndex} ------------------");
            // Returning true keeps the timer repeating. A non-looping banner returns false at its
            // last item, which stops auto-scroll there.
            if (IsValidItemIndex(this.focusedItemIndex + 1) || flagLoop)
            {
                if (SystemProperty.Instance.UIDirection == UIDirection.RTL)
                {
                    // MoveFocus swaps Left back to Right under RTL, so auto-scroll always advances
                    // to the next higher index.
                    MoveFocus(Direction.Left);
                }
                else
                {
                    MoveFocus(Direction.Right);
                }
                return true;
            }
            return false;
        }

        private void OnUIDirectionChagned(object sender, ControlBase.DirectionChangedEventArgs e)
        {
            TNLog.D($"[{Name}] e.ParentUIDirection: {e.ParentUIDirection} e.OwnUIDirection: {e.OwnUIDirection}");

            // Items have no layout before attributes exist, so the direction change is ignored
            // until then.
            if (attrs == null) return;

            if (e.ParentUIDirection == UIDirection.RTL)
            {
                itemGroup.ParentOrigin = ParentOrigin.TopRight;
                itemGroup.PivotPoint = Tizen.NUI.PivotPoint.TopRight;
                // The stored LTR rectangles are re-applied in mirrored form; no layout is
                // recomputed.
                itemGroup.PositionX = -itemGroupRect.X;

                // Update item position
                foreach (BannerItem item in itemList)
                {
                    item.itemView.ParentOrigin = ParentOrigin.TopRight;
                    item.itemView.Position = new Tizen.NUI.Position(-item.rect.Width- item.rect.X, item.rect.Y, 0.0f);
                }
            }
            else if (e.ParentUIDirection == UIDirection.LTR)
            {
                itemGroup.ParentOrigin = ParentOrigin.TopLeft;
                itemGroup.PivotPoint = Tizen.NUI.PivotPoint.TopLeft;
                itemGroup.PositionX = itemGroupRect.X;

                // Update item position
                foreach (BannerItem item in itemList)
                {
                    item.itemView.ParentOrigin = ParentOrigin.TopLeft;
                    item.itemView.Position = new Tizen.NUI.Position(item.rect.X, item.rect.Y, 0.0f);
                }
            }
        }

        /// <summary>
        /// Adds a item, This item will be set one by one.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        private void AddItem(bool resetPos = true)
        {
            // Settling any scroll first means the new layout starts from the group's logical
            // position.
            StopScrollAni();

            int itemCount = itemList.Count;
            TNLog.D($"[{Name}] ...itemList.Count: {itemList.Count}");

            BannerItem item = new BannerItem();
            // Appended at the end, so its index equals the previous count.
            item.index = itemList.Count;
            itemList.Add(item);
            item.rect.Y = 0;

            Size normalSize = bridge.GetNormalSize(item.index);
            item.rect.Width = normalSize.Width;
            item.rect.Height = normalSize.Height;

            // If attrs is null, will set items after attribute is set.
            BannerView.Attributes attrs = this.attrs as BannerView.Attributes;
            // Without banner attributes, only the size is recorded; Load creates the view later.
            if (attrs != null)
            {
                LoadItem(item);
                if (resetPos)
                {
                    ResetItemsPosX(focusedItemIndex);
                }
            }
        }
        /// <summary>
        /// Adds all items.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        private void AddAll(int count)
        {
            TNLog.D($"[{Name}] count: {count} focusedItemIndex: {focusedItemIndex}");

            for (int i = 0; i < count; ++i)
            {
                AddItem(false);
            }
            // Runs the layout once after all items are appended, instead of once per item; the
            // count comes from the data list size.
            ResetItemsPosX(focusedItemIndex);
        }

        /// <summary>
        /// Deletes items from given index.
        /// It means delete deleteItemNum items from fromItemIndex.
        /// It will reset the position of items, and will change focus item.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        private void DeleteItem(int fromItemIndex, int deleteItemNum)
        {
            TNLog.D($"[{Name}] fromItemIndex: {fromItemIndex} deleteItemNum: {deleteItemNum} itemList.Count: {itemList.Count}");

            // Ranges that extend past the end are rejected with no change.
            if (fromItemIndex < 0 || fromItemIndex + deleteItemNum > itemList.Count)
            {
                return;
            }

            StopScrollAni();

            // Views are unloaded before removal, so the bridge receives each item's old index.
            int lastIndex = fromItemIndex + deleteItemNum - 1;
            for (int i = fromItemIndex; i <= lastIndex; ++i)
            {
                BannerItem item = itemList[i];
                UnloadItem(item);
            }
            itemList.RemoveRange(fromItemIndex, deleteItemNum);
            ReindexItems(fromItemIndex);

            // For example, with focus 7, removing two items from index 3 moves focus to 5, the
            // same item. Focus inside the removed range keeps its number unless that is past the
            // new end, then it clamps to the last item, or to 0 if the list is empty.
            if (this.focusedItemIndex > lastIndex)
            {
                this.focusedItemIndex -= deleteItemNum;
            }
            else if (this.focusedItemIndex >= itemList.Count)
            {
                this.focusedItemIndex = itemList.Count - 1;
            }
            if (this.focusedItemIndex < 0)
            {
                this.focusedItemIndex = 0;
            }
            // No FocusChange event is raised for the adjusted focus.
            ResetItemsPosX(focusedItemIndex);
        }

        /// <summary>
        /// Inserts an item to the given index.
        /// </summary>
        /// <param name="index">Index of the item, will be inserted.</param>
        private void InsertItem(int index)
        {
            TNLog.D($"[{Name}] index:{index} / {itemList.Count}");
            StopScrollAni();

            BannerItem item = new BannerItem();
            item.index = index;
            itemList.Insert(index, item);
            // The new item takes `index`, so renumbering starts at the next position.
            ReindexItems(index + 1);

            // Without banner attributes, the inserted item keeps a zero-size rectangle and gets no
            // view.
            BannerView.Attributes attrs = this.attrs as BannerView.Attributes;
            if (attrs != null)
            {
                item.rect.Y = 0;

                Size normalSize = bridge.GetNormalSize(item.index);
                item.rect.Width = normalSize.Width;
                item.rect.Height = normalSize.Height;

                LoadItem(item);
                ResetItemsPosX(focusedItemIndex);
            }
        }

        /// <summary>
        /// Restart the remindTimer with remindInterval.
        /// </summary>
        private void ResetRemindTimer()
        {
            TNLog.D("[" + Name + "] Reset remind timer !");
            BannerView.Attributes attrs = this.attrs as BannerView.Attributes;
            // An interval of zero turns reminders off completely.
            if (attrs == null || attrs.RemindTimerInterval == 0) return;

            // Stopping the loop timer makes reminders restart from the longer first delay after
            // each focus move.
            if (loopRemindTimer != null)
            {
                loopRemindTimer.Stop();
            }
            if (remindTimer == null)
            {
                remindTimer = new Tizen.NUI.Timer(attrs.RemindTimerInterval);
                remindTimer.Tick += OnReminderTimer;
            }
            remindTimer.Start();
        }

        /// <summary>
        /// Will be called when remind timer timeout.
        /// </summary>
        /// <param name="obj">The source of the event.</param>
        /// <param name="e">Event argument.</param>
        /// <returns>True if the event was processed successfully, or false otherwise.</returns>
        private bool OnReminderTimer(object obj, Tizen.NUI.Timer.TickEventArgs e)
        {
            TNLog.D("[" + Name + "] Remind timer time out !");
            // Returning false makes this a one-shot timer, restarted only by ResetRemindTimer.
            if (IsFocused && IsValidItemIndex(focusedItemIndex))
            {
                PlayRemindAni(itemList.ElementAt(focusedItemIndex));
            }
            return false;
        }

        /// <summary>
        /// Will be called when loop remind timer timeout.
        /// </summary>
        /// <param name="obj">The source of the event.</param>
        /// <param name="e">Event argument.</param>
        /// <returns>True if the event was processed successfully, or false otherwise.</returns>
        private bool OnLoopReminderTimer(object obj, Tizen.NUI.Timer.TickEventArgs e)
        {
            // Keeps repeating until OnFocusLost or Dispose stops it; while unfocused, ticks do
            // nothing.
            if (IsFocused && IsValidItemIndex(focusedItemIndex))
            {
                PlayRemindAni(itemList.ElementAt(focusedItemIndex));
            }
            return true;
        }

        /// <summary>
        /// Will be called when remind animation stopped.
        /// </summary>
        /// <param name="source">The source of the event.</param>
        /// <param name="e">Argument.</param>
        /// <since_tizen> 3 </since_tizen>
        private void OnRemindAniFinished(object source, EventArgs e)
        {
            // The loop timer is armed only while the banner still has focus when the animation
            // ends.
            remindAni.Clear();
            if (IsFocused)
            {
                if (loopRemindTimer == null)
                {
                    BannerView.Attributes attrs = this.attrs as BannerView.Attributes;
                    if (attrs != null)
                    {
                        loopRemindTimer = new Tizen.NUI.Timer(attrs.LoopRemindTimerInterval);
                        loopRemindTimer.Tick += OnLoopReminderTimer;
                    }
                }
                if (loopRemindTimer != null)
                {
                    loopRemindTimer.Start();
                }
            }
        }

        /// <summary>
        /// Plays animation to give a remind that item is prepared to be selected.
        /// </summary>
        private void PlayRemindAni(BannerItem item)
        {
            // Does nothing for an item without a view.
            if (item == null || item.itemView == null)
            {
                TNLog.W("[" + Name + "] Item or item view is null");
                return;
            }

            if (remindAni==null)
            {
                remindAni = new AnimationPlayer(AnimatorType.NUIAnimator);
                remindAni.Finished += OnRemindAniFinished;
            }

            remindAni.Clear();

            BannerView.Attributes attrs = this.attrs as BannerView.Attributes;
            if (attrs != null)
            {
                Vector3 normalScale = new Vector3(attrs.FocusInScaleFactor, attrs.FocusInScaleFactor, 1.0f);
                Vector3 smallScale = new Vector3(attrs.FocusInScaleFactor * 0.95f, attrs.FocusInScaleFactor * 0.95f, 1.0f);

                // Two breaths. With the defaults of 500, 668 and 83 ms: shrink to 95% over 0–500,
                // restore over 500–1168, shrink over 1251–1751 and restore over 1751–2419.
                int start = 0;
                remindAni.AnimateTo(item.itemView, "Scale", smallScale, start, start + attrs.RemindBreathInDuration);
                start += attrs.RemindBreathInDuration;
                remindAni.AnimateTo(item.itemView, "Scale", normalScale, start, start + attrs.RemindBreathOutDuration);
                start = start + attrs.RemindBreathOutDuration + attrs.RemindIntervalDuration;
                remindAni.AnimateTo(item.itemView, "Scale", smallScale, start, start + attrs.RemindBreathInDuration);
                start += attrs.RemindBreathInDuration;
                remindAni.AnimateTo(item.itemView, "Scale", normalScale, start, start+ attrs.RemindBreathOutDuration);

                remindAni.Play();
            }
        }

        /// <summary>
        /// Called when bridge sent notification.
        /// </summary>
        private void OnDataChange(object o, BannerBridge.DataChangeEventArgs e)
        {
            // Routes bridge notifications to list changes. Load notifications cause no change.
            switch (e.ChangeType)
            {
                case BannerBridge.DataChangeEventType.Add:
                    AddItem();
                    break;
                case BannerBridge.DataChangeEventType.AddAll:
                    // Only the size of the list is used, and only when the data is a List<object>.
                    List<object> dataList = e.data as List<object>;
                    if (dataList != null)
                    {
                        AddAll(dataList.Count);
                    }
                    break;
                case BannerBridge.DataChangeEventType.Insert:
                    // param[0] is the insertion index. For Remove, param[0] is the first index and
                    // param[1] the count.
                    InsertItem(e.param[0]);
                    break;
                case BannerBridge.DataChangeEventType.Remove:
                    DeleteItem(e.param[0], e.param[1]);
                    break;
                case BannerBridge.DataChangeEventType.Load:
                    //Not supported
                    break;
            }
        }
    }
}
