/*
 * Implements part of a list control that lays items out along X. It covers cancelling item move
 * mode, querying and playing appear and disappear motions, key handling, reporting the visible
 * index range, teardown, and focus gain. The methods share the current focus indices
 * (curFocusGroupIndex, curFocusItemIndex), the scroll offset held in itemGroupRect, CurrentState,
 * the isAppearAnimationPlayed flag, and many animation and timer fields. When focus arrives, the
 * control scrolls if needed, places the items around the focused one, and then scales it. Explicit
 * disposal unhooks events and gestures first, then releases timers, animations and the remaining
 * views before the base class runs.
 */
#define TV_NUI_INFO

using System.Collections.Generic;
using System.Runtime.InteropServices;
using System;
using Tizen.NUI;
using NView = Tizen.NUI.BaseComponents.View;
using Tizen.TV.Application.Window;

namespace Tizen.TV.NUI
{
    public partial class LinearView : Control
    {
        /// <summary>
        /// Play cancel moving animation
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        public void CancelMoveMode()
        {
            // When move mode is not active, there is nothing to restore, so the call only logs and
            // returns.
            if (!isMoveEnabled)
            {
                TNLog.I(String.Format("[Name : " + Name + " Don't need cancel move mode When item is not moving.", global::System.Array.Empty<object>()));
                return;
            }

            // Clearing the flag first means a second call to CancelMoveMode stops at the guard
            // above.
            isMoveEnabled = false;

            RemoveMovingIndicator();

            StopFloatingAni();

            // Only the Moving state is turned back into Focused; any other state is left
            // unchanged.
            if (CurrentState == States.Moving)
            {
                CurrentState = States.Focused;
            }

            // The direction comes from the item's current index and originalItemIndex within the
            // same group. It picks the restore helper below and is also passed to IsNeedScroll.
            bool bLeft = IsFocusToLeft(curFocusGroupIndex, curFocusItemIndex, curFocusGroupIndex, originalItemIndex);

            Group group = GetGroup(curFocusGroupIndex);

            ResetRightItemDuration();

            if (bLeft)
            {
                // The group is passed by reference, so the helper may replace the local reference.
                CancelMoveModeForLeft(ref group);
            }
            else
            {
                CancelMoveModeForNotLeft(ref group);
            }

            // targetPos is only used when IsNeedScroll returns true. Items are reloaded for that
            // position before the scroll target is added to the animation.
            if (IsNeedScroll(bLeft, curFocusGroupIndex, originalItemIndex, out Position targetPos, true))
            {
                /* If item group need to scroll when there is not enough space for right items,
                 * item group will be scrolled and right items will be updated to correct contain box
                 */
                UpdateLoadedItems(targetPos, false, false);
                // If cancelMovingAni is null, no scroll is animated, but the move-mode state above
                // has already been reset.
                cancelMovingAni?.AnimateTo(itemGroup, "PositionX", GetViewPositionX(itemGroup, targetPos.X));
            }
            else
            {
                /* If item group don't need to scroll,
                 * just scroll item group left to the position of curFocusGroup and curFocusItem
                 */
                cancelMovingAni?.AnimateTo(itemGroup, "PositionX", GetViewPositionX(itemGroup, itemGroupRect.X));
            }

            /*Fix : Position of original item can't keep same when item groups have different item width*/
            MoveRightItems(curFocusGroupIndex, originalItemIndex, GetPositionMoveOffset(curFocusGroupIndex, originalItemIndex), isAnimationEnable, false);
            // Play comes last, after the scroll target for this run has been added.
            cancelMovingAni?.Play();
        }
        /// <summary>
        /// Get loaded item of ListView.
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        public object GetLoadedItemView(int groupIndex, int itemIndex)
        {
            // Indices out of range throw. An in-range item that GetItem does not return yields
            // null below instead.
            if (!IsItemIndexValid(groupIndex, itemIndex))
            {
                throw new ArgumentException("Group index or item index is invalid");
            }
            Item item = GetItem(groupIndex, itemIndex);
            // This is null when no item object exists for the index, or when the item has no view.
            return item != null ? item.itemView : null;
        }

        /// <summary>
        /// Get group divider view by group index.
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        public NView GetGroupDivider(int groupIndex)
        {
            // Invalid group indices throw rather than returning null.
            if (!IsGroupIndexValid(groupIndex))
            {
                throw new ArgumentException("Group index is invalid");
            }
            Group group = GetGroup(groupIndex);
            // This can be null; PlayAppearAni null-checks the same field before using it.
            return group.divider;
        }

        /// <summary>
        /// Query whether the appear animation is playing.
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        public bool IsAppearMotionPlaying()
        {
            bool playing = false;
            // For Basic and Ambient, the result is the flag PlayAppearAni sets when it starts an
            // animation, not the live animation state. Parallax asks its own motion, and other
            // types fall back to the generic show animation.
            switch (AppearAnimation)
            {
                case AppearAnimationType.Basic:
                case AppearAnimationType.Ambient:
                    playing = isAppearAnimationPlayed;
                    break;
                case AppearAnimationType.Parallax:
                    playing = IsParallaxMotionPlaying(ParallaxMotionType.Appear);
                    break;
                default:
                    playing = IsShowAnimationPlaying();
                    break;
            }
            return playing;
        }

        /// <summary>
        /// Query whether the disappear animation is playing.
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        public bool IsDisappearMotionPlaying()
        {
            bool playing = false;
            // Basic and Ambient have no disappear motion, so they always report false.
            switch (AppearAnimation)
            {
                case AppearAnimationType.Basic:
                case AppearAnimationType.Ambient:
                    break;
                case AppearAnimationType.Parallax:
                    playing = IsParallaxMotionPlaying(ParallaxMotionType.Disappear);
                    break;
                default:
                    playing = IsHideAnimationPlaying();
                    break;
            }
            return playing;
        }

        /// <summary>
        /// Play appear animation.
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        public void PlayAppearMotion(float offset = 0.0f)
        {
            // The offset argument is only used by the Parallax motion.
            switch (AppearAnimation)
            {
                case AppearAnimationType.Basic:
                case AppearAnimationType.Ambient:
                    PlayAppearAni();
                    break;
                case AppearAnimationType.Parallax:
                    PlayParallaxMotion(ParallaxMotionType.Appear, offset);
                    break;
                default:
                    // Types other than the three named use the control's generic show animation
                    // with fixed parameters.
                    ShowWithAnimation("Basic", 0, 700, 0.5f, 1.0f, "Elastic", 0, 700, 0.98f, 1.0f);
                    break;
            }
        }
        /// <summary>
        /// Play disappear animation.
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        public void PlayDisappearMotion(float offset = 0.0f)
        {
            // Basic and Ambient play nothing when disappearing.
            switch (AppearAnimation)
            {
                case AppearAnimationType.Basic:
                case AppearAnimationType.Ambient:
                    break;
                case AppearAnimationType.Parallax:
                    PlayParallaxMotion(ParallaxMotionType.Disappear, offset);
                    break;
                default:
                    HideWithAnimation("Basic", 0, 200, 1.0f, 0.0f, "Out", 0, 200, 1.0f, 0.99f, false);
                    break;
            }
        }

        /// <summary>
        /// Play appear animation.
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        public virtual void PlayAppearAni()
        {
            // The log is written before the guard, so it also appears for calls that do nothing.
            TNLog.I(String.Format(String.Format("[Name : {0}] appear animation start {1}.", Name, isAppearAnimationPlayed), global::System.Array.Empty<object>()));
            // Nothing plays when animations are disabled or an appear animation has already
            // started. A second call is ignored until the flag is cleared elsewhere.
            if (!isAnimationEnable || isAppearAnimationPlayed)
            {
                return;
            }
            switch (AppearAnimation)
            {
                case AppearAnimationType.Ambient:
                    {
                        // The visible window in item-group coordinates is the negated scroll
                        // offset plus the scroll area size. For example, with itemGroupRect.X =
                        // -300 the window starts at x = 300.
                        Range range = GetNextLoadedRange(new Rect(-itemGroupRect.X, -itemGroupRect.Y, scrollArea.SizeWidth, scrollArea.SizeHeight));
                        for (int i = range.startGroupIndex; i <= range.endGroupIndex; i++)
                        {
                            int startItemIndex = i == range.startGroupIndex ? range.startItemIndex : 0;
                            int itemCnt = GetItemCount(i);
                            int endItemIndex = (i == range.endGroupIndex) ? range.endItemIndex : (itemCnt);
                            for (int j = startItemIndex; j <= endItemIndex; j++)
                            {
                                Item item = GetItem(i, j);
                                if (item != null && item.itemView != null)
                                {
                                    item.itemView.Opacity = 0.0f;
                                    // The half-width test uses the item's on-screen X. With
                                    // SizeWidth 1920, an item at rect.X 500 and itemGroupRect.X
                                    // -200 sits at 300, which is below 960, so it takes this
                                    // branch. Each half starts shifted by appearOffset in opposite
                                    // directions, with the sign flipped for RTL, and animates back
                                    // to its laid-out X.
                                    if ((item.rect.X + itemGroupRect.X) < (base.SizeWidth / 2))
                                    {
                                        item.itemView.PositionX = item.itemView.PositionX + (IsRTL ? -appearOffset : appearOffset);
                                        float posX = GetElementPositionX(item.itemView, item.rect.X);
                                        ambientAppearAnimation.AnimateTo(item.itemView, "PositionX", posX);
                                    }
                                    else
                                    {
                                        item.itemView.PositionX = item.itemView.PositionX - (IsRTL ? -appearOffset : appearOffset);
                                        float posX = GetElementPositionX(item.itemView, item.rect.X);
                                        ambientAppearAnimation.AnimateTo(item.itemView, "PositionX", posX);
                                    }
                                    // Every item walked here fades in from 0, whichever side it
                                    // starts on.
                                    ambientAppearAnimation.AnimateTo(item.itemView, "Opacity", 1.0f);
                                }
                            }
                        }
                        // The flag is set before Play, so IsAppearMotionPlaying reports true as
                        // soon as the animation starts.
                        isAppearAnimationPlayed = true;
                        ambientAppearAnimation.Play();
                    }
                    break;
                case AppearAnimationType.Basic:
                    {
                        // Returning here leaves isAppearAnimationPlayed false, so a later call can
                        // still play the Basic appear once focus is present.
                        if (!HasFocused())
                        {
                            //Focus is not in this view now, do nothing.
                            return;
                        }

                        Range range = GetNextLoadedRange(new Rect(-itemGroupRect.X, -itemGroupRect.Y, scrollArea.SizeWidth, scrollArea.SizeHeight));
                        // This offset is how far the focus shifts the items right of the focused
                        // one. The second pass adds it to their target X.
                        float offset = GetPositionMoveOffset(curFocusGroupIndex, curFocusItemIndex);
                        int delayCount = 0;
                        // The first pass walks backwards from the focused item to item 0 of group
                        // 0. Each animated non-focused item raises delayCount, so items nearer the
                        // focus start sooner. The third item left of focus (delayCount 2) starts
                        // at APPEAR_LEAD + 2 * APPEAR_DELAY.
                        for (int groupIndex = curFocusGroupIndex; groupIndex >= 0; groupIndex--)
                        {
                            int startItemIndex = groupIndex == curFocusGroupIndex ? curFocusItemIndex : GetItemCount(groupIndex);
                            for (int itemIndex = startItemIndex; itemIndex >= 0; itemIndex--)
                            {
                                Item item = GetItem(groupIndex, itemIndex);
                                if (item != null && item.itemView != null)
                                {
                                    //Update item default states first
                                    //If items have position animation, also need stop them
                                    item.StopAllAni(Tizen.NUI.Animation.EndActions.StopFinal);
                                    item.itemView.Scale = new Vector3(0.0f, 0.0f, 1.0f);
                                    item.itemView.Opacity = 0.0f;
                                    // Non-focused items slide, fade and grow with a staggered
                                    // delay. The focused item skips to the two lines after this
                                    // block and animates from time 0 with no slide.
                                    if (curFocusGroupIndex != groupIndex || curFocusItemIndex != itemIndex)
                                    {
                                        item.itemView.PositionX = item.itemView.PositionX + (IsRTL ? -appearOffset : appearOffset);
                                        float posX = GetElementPositionX(item.itemView, item.rect.X);
                                        appearAnimation.AnimateTo(item.itemView, "PositionX", posX, APPEAR_LEAD + APPEAR_DELAY * delayCount, APPEAR_LEAD + APPEAR_DELAY * delayCount + APPEAR_POSITION_DURATION, AnimationCurve.AppearP);
                                        appearAnimation.AnimateTo(item.itemView, "Opacity", 1.0f, APPEAR_LEAD + (delayCount * APPEAR_DELAY), APPEAR_LEAD + (delayCount * APPEAR_DELAY) + APPEAR_OPACITY_DURATION, AnimationCurve.Basic);
                                        appearAnimation.AnimateTo(item.itemView, "Scale", new Vector3(1.0f, 1.0f, 1.0f), APPEAR_LEAD + (delayCount * APPEAR_DELAY), APPEAR_LEAD + (delayCount * APPEAR_DELAY) + APPEAR_SCALE_DURATION, AnimationCurve.AppearS);
                                        ++delayCount;
                                        continue;
                                    }
                                    // The focused item grows to its focus scale rather than 1.0.
                                    appearAnimation.AnimateTo(item.itemView, "Scale", GetFocusScale(groupIndex, itemIndex), 0, APPEAR_SCALE_DURATION, AnimationCurve.AppearS);
                                    appearAnimation.AnimateTo(item.itemView, "Opacity", 1.0f, 0, APPEAR_OPACITY_DURATION, AnimationCurve.Basic);
                                }
                            }
                            // The divider of the previous group fades in using the delay reached
                            // after this group's items. It therefore appears between the staggered
                            // items on either side.
                            if (groupIndex > 0)
                            {
                                Group group = GetGroup(groupIndex - 1);
                                if (group?.divider != null)
                                {
                                    group.divider.Opacity = 0.0f;
                                    // The divider is made transparent before its fade-in is added,
                                    // so it starts hidden like the items.
                                    appearAnimation.AnimateTo(group.divider, "Opacity", 1.0f, APPEAR_LEAD + (delayCount * APPEAR_DELAY), APPEAR_LEAD + (delayCount * APPEAR_DELAY) + APPEAR_OPACITY_DURATION, AnimationCurve.Basic);
                                }
                            }
                        }

                        // The delay restarts at 0, so the right-hand stagger runs alongside the
                        // left-hand one instead of after it.
                        delayCount = 0;
                        for (int groupIndex = curFocusGroupIndex; groupIndex < GetGroupCount(); groupIndex++)
                        {
                            // The focused item was handled in the first pass, so this side starts
                            // one past it.
                            int startItemIndex = (groupIndex == curFocusGroupIndex) ? curFocusItemIndex + 1 : 0;
                            for (int itemIndex = startItemIndex; itemIndex < GetItemCount(groupIndex); itemIndex++)
                            {
                                Item item = GetItem(groupIndex, itemIndex);
                                if (item != null && item.itemView != null)
                                {
                                    // Only items past range.endItemIndex in range.endGroupIndex
                                    // are skipped by this check.
                                    if (groupIndex == range.endGroupIndex && itemIndex > range.endItemIndex)
                                    {
                                        //Skip items not loaded
                                        continue;
                                    }
                                    item.StopAllAni(Tizen.NUI.Animation.EndActions.StopFinal);
                                    item.itemView.Opacity = 0.0f;
                                    // Right-side items start shifted opposite to the left-side
                                    // ones, with the sign flipped for RTL.
                                    item.itemView.PositionX = item.itemView.PositionX - (IsRTL ? -appearOffset : appearOffset);
                                    item.itemView.Scale = new Vector3(0.0f, 0.0f, 1.0f);
                                    // The target includes the focus offset so these items end
                                    // where the focus pushes them.
                                    float posX = GetElementPositionX(item.itemView, item.rect.X + offset);
                                    appearAnimation.AnimateTo(item.itemView, "Opacity", 1.0f, APPEAR_LEAD + (delayCount * APPEAR_DELAY), APPEAR_LEAD + (delayCount * APPEAR_DELAY) + APPEAR_OPACITY_DURATION, AnimationCurve.Basic);
                                    appearAnimation.AnimateTo(item.itemView, "PositionX", posX, APPEAR_LEAD + (delayCount * APPEAR_DELAY), APPEAR_LEAD + (delayCount * APPEAR_DELAY) + APPEAR_POSITION_DURATION, AnimationCurve.AppearP);
                                    appearAnimation.AnimateTo(item.itemView, "Scale", new Vector3(1.0f, 1.0f, 1.0f), APPEAR_LEAD + (delayCount * APPEAR_DELAY), APPEAR_LEAD + (delayCount * APPEAR_DELAY) + APPEAR_SCALE_DURATION, AnimationCurve.AppearS);
                                    ++delayCount;
                                }
                            }
                        }
                        // The flag is set before Play, as in the Ambient branch.
                        isAppearAnimationPlayed = true;
                        appearAnimation.Play();
                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Stop appear animation.
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        public virtual void StopAppearAni()
        {
            // Each animation is stopped only if it is playing. StopFinal leaves the views at their
            // end values rather than mid-motion.
            if (appearAnimation != null && (appearAnimation.State == AnimationPlayer.States.Playing))
            {
                appearAnimation.Stop(AnimationPlayer.EndActions.StopFinal);
            }
            if (ambientAppearAnimation != null && (ambientAppearAnimation.State == AnimationPlayer.States.Playing))
            {
                ambientAppearAnimation.Stop(AnimationPlayer.EndActions.StopFinal);
            }
            if (parallaxAnimation != null && (parallaxAnimation.State == AnimationPlayer.States.Playing))
            {
                parallaxAnimation.Stop(AnimationPlayer.EndActions.StopFinal);
            }
        }

        /// <summary>
        /// Show first group item.
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        public void ShowFirst()
        {
            // This is refused while focused; the log points callers to SetFocusTo instead.
            if (HasFocused())
            {
                TNLog.I(String.Format("[Name : " + Name + "] Don't support ResetLinearView when it has focus, please use SetFocusTo", global::System.Array.Empty<object>()));
                return;
            }
            // The scroll offset is reset to 0 and the view moved there before items are reloaded
            // for that position.
            itemGroupRect.X = 0;
            itemGroup.PositionX = GetViewPositionX(itemGroup, itemGroupRect.X);
            UpdateLoadedItems(new Position(itemGroupRect.X, itemGroupRect.Y));
            // Both the current and tag focus indices go to the first item, so a later focus gain
            // starts from it.
            curFocusGroupIndex = 0;
            curFocusItemIndex = 0;
            tagFocusGroupIndex = 0;
            tagFocusItemIndex = 0;
        }

        /// <summary>
        /// play selected feedback.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        public void Select()
        {
            // The press feedback plays first, then ItemSelected is sent with the current focus
            // indices.
            PlayPressFeedbackAni();
            SendListEvent(ListEventType.ItemSelected, curFocusGroupIndex, curFocusItemIndex);
        }

        /// <since_tizen> 6 </since_tizen>
        public override bool OnKey(Key key)
        {
            // Key-up clears the bounce flag and press counter. Every path of OnKey returns false,
            // so no key is reported as consumed.
            if (key.State == Key.StateType.Up)
            {
                isBouncePlaying = false;
                pressCount = 0;
                return false;
            }

            // Any key-down stops a pending long press and hides both arrows before the key is
            // handled.
            longPressTimer?.Stop();
            arrowArea?.ArrowPrev?.HideWithAnimation();
            arrowArea?.ArrowNext?.HideWithAnimation();

            // The select sound only plays in the Focused state, but the Return case below calls
            // Select in any state.
            if (key.KeyPressedName == "Return" && CurrentState == States.Focused)
            {
                AudioFeedback.Instance.Play(AudioFeedback.Pattern.Select);
            }

            switch (key.KeyPressedName)
            {
                case "XF86ListHome":
                    MoveToFirst();
                    break;
                case "XF86ListEnd":
                    MoveToLast();
                    break;
                case "XF86UpPage":
                    PageMove(false);
                    break;
                case "XF86DownPage":
                    PageMove(true);
                    break;
                case "Return":
                    Select();
                    break;
            }

            if (key.IsCtrlModifier())
            {
                /* Support FastMove: digit keys 1-9 move focus to the nth item in the whole list */
                if ((key.KeyCode >= 10) && (key.KeyCode <= 18))
                {
                    // Key codes 10 to 18 map to n = 1 to 9 by subtracting 9; KeyCode 12 gives the
                    // third item. The found indices are passed to SetFocusTo with true.
                    GetNthItemIndex(key.KeyCode - 9, out int groupIndex, out int itemIndex);
                    SetFocusTo(groupIndex, itemIndex, true);
                }
            }
            return false;
        }

        /// <since_tizen> 6 </since_tizen>
        public void GetOnScreenRange(out int startGroupIndex, out int startItemIndex, out int endGroupIndex, out int endItemIndex)
        {
            // This uses the same visible window as PlayAppearAni, so both agree on what is on
            // screen.
            Range range = GetNextLoadedRange(new Rect(-itemGroupRect.X, -itemGroupRect.Y, scrollArea.SizeWidth, scrollArea.SizeHeight));
            startGroupIndex = range.startGroupIndex;
            startItemIndex = range.startItemIndex;
            endGroupIndex = range.endGroupIndex;
            endItemIndex = range.endItemIndex;
        }

        /// \cond
        protected override void OnUpdate(Control.Attributes attrs)
        {
            // If attrs is not this control's Attributes type, the as cast gives null to
            // ApplyAttributes.
            ApplyAttributes(attrs as Attributes);
        }
        /// <summary>
        /// Each timer is unhooked from its Tick handler, stopped, disposed and set to null. A
        /// repeated call skips timers already released. scrollBarTimer has no handler removed here.
        /// </summary>
        private void DisposeTimer()
        {
            if (loopRemindTimer != null)
            {
                loopRemindTimer.Tick -= OnLoopReminderTimer;
                loopRemindTimer.Stop();
                loopRemindTimer.Dispose();
                loopRemindTimer = null;
            }

            if (remindTimer != null)
            {
                remindTimer.Tick -= OnReminderTimer;
                remindTimer.Stop();
                remindTimer.Dispose();
                remindTimer = null;
            }

            if (scrollBarTimer != null)
            {
                scrollBarTimer.Stop();
                scrollBarTimer.Dispose();
                scrollBarTimer = null;
            }

            if (longPressTimer != null)
            {
                longPressTimer.Tick -= OnLongPressTimerTick;
                longPressTimer.Stop();
                longPressTimer.Dispose();
                longPressTimer = null;
            }
        }

        /// <summary>
        /// The Finished handlers are removed before disposal so they are not invoked during
        /// teardown. appearAnimation and ambientAppearAnimation share OnAppearAnimationFinished.
        /// Fields are set to null, so a second call skips them.
        /// </summary>
        private void DisposeAni()
        {
            if (itemAni != null)
            {
                itemAni.Finished -= OnItemAniFinished;
                DisposeAnimation(itemAni);
                itemAni = null;
            }

            if (remindAni != null)
            {
                remindAni.Finished -= OnRemindAniFinished;
                DisposeAnimation(remindAni);
                remindAni = null;
            }

            if (bounceAni != null)
            {
                bounceAni.Finished -= OnBounceAniFinished;
                DisposeAnimation(bounceAni);
                bounceAni = null;
            }

            if (leadFloatingAni != null)
            {
                leadFloatingAni.Finished -= OnLeadFloatingAniFinished;
                DisposeAnimation(leadFloatingAni);
                leadFloatingAni = null;
            }

            if (floatingAni != null)
            {
                floatingAni.Finished -= OnFloatingAniFinished;
                DisposeAnimation(floatingAni);
                floatingAni = null;
            }

            if (scrollBarOpacityAni != null)
            {
                scrollBarOpacityAni.Finished -= OnScrollBarOpacityAniFinished;
                DisposeAnimation(scrollBarOpacityAni);
                scrollBarOpacityAni = null;
            }

            if (jumpFocusAni != null)
            {
                jumpFocusAni.Finished -= OnJumpFocusAniFinished;
                DisposeAnimation(jumpFocusAni);
                jumpFocusAni = null;
            }

            if (appearAnimation != null)
            {
                appearAnimation.Finished -= OnAppearAnimationFinished;
                DisposeAnimation(appearAnimation);
                appearAnimation = null;
            }

            if (parallaxAnimation != null)
            {
                parallaxAnimation.Finished -= OnParallaxAnimationFinished;
                DisposeAnimation(parallaxAnimation);
                parallaxAnimation = null;
            }

            if (deleteAnimation != null)
            {
                deleteAnimation.Finished -= OnDeleteAnimationFinished;
                DisposeAnimation(deleteAnimation);
                deleteAnimation = null;
            }

            if (addItemAnimation != null)
            {
                DisposeAnimation(addItemAnimation);
                addItemAnimation = null;
            }

            if (toHomeAnimation != null)
            {
                toHomeAnimation.Finished -= OnToHomeAnimationFinished;
                DisposeAnimation(toHomeAnimation);
                toHomeAnimation = null;
            }

            if (ambientAppearAnimation != null)
            {
                ambientAppearAnimation.Finished -= OnAppearAnimationFinished;
                DisposeAnimation(ambientAppearAnimation);
                ambientAppearAnimation = null;
            }

            if (pressFeedbackAni != null)
            {
                DisposeAnimation(pressFeedbackAni);
                pressFeedbackAni = null;
            }

            if (indicatorAni != null)
            {
                DisposeAnimation(indicatorAni);
                indicatorAni = null;
            }

            if (cancelMovingAni != null)
            {
                cancelMovingAni.Finished -= OnCancelMovingAniFinished;
                DisposeAnimation(cancelMovingAni);
                cancelMovingAni = null;
            }

            if (scrollAni != null)
            {
                scrollAni.Finished -= OnScrollAniFinished;
                DisposeAnimation(scrollAni);
                scrollAni = null;
            }
        }

        /// <summary>
        /// Data change notifications are detached before items are unloaded. Queued animations are
        /// disposed and the queue cleared. The scroll bar is removed from this control, and the
        /// arrow and scroll areas are destroyed after their handlers are removed.
        /// </summary>
        private void DisposeOthers()
        {
            if (itemBridge != null)
            {
                itemBridge.DataChangeEvent -= OnDataChange;
            }
            UnloadAllItem();

            foreach (var ani in animationQueue)
            {
                ani?.Dispose();
            }
            animationQueue.Clear();

            if (scrollBar != null)
            {
                this.Remove(scrollBar);
                scrollBar = null;
            }

            if (arrowArea != null)
            {
                // The handler is registered on a shared Instance. Leaving it attached would keep
                // this control reachable through that object's event.
                CursorMgrUtilExtension.Instance.PointerStateChange -= OnPointerStateChange;
                arrowArea.Click -= OnArrowClick;
                arrowArea.DoubleClick -= OnArrowDoubleClick;
                arrowArea.LongPress -= OnArrowLongPress;
                // DestroyView takes the field by reference.
                DestroyUtility.DestroyView(ref arrowArea);
            }

            if (scrollArea != null)
            {
                scrollArea.HoverEvent -= OnScrollAreaHoverEvent;
                DestroyUtility.DestroyView(ref scrollArea);
            }
        }

        /// <summary>
        /// The disposed flag ends every repeat call. Teardown of events, gestures, timers,
        /// animations and views only runs for explicit disposal, guarded again by isDisposed; other
        /// dispose types go straight to the base.
        /// </summary>
        protected override void Dispose(DisposeTypes type)
        {
            if (disposed)
            {
                return;
            }

            if (type == DisposeTypes.Explicit)
            {
                TNLog.I(String.Format("[Name : " + Name + "] Initiative dispose.", global::System.Array.Empty<object>()));
                if (isDisposed)
                {
                    // A repeat explicit call returns here without reaching base.Dispose.
                    return;
                }
                isDisposed = true;

                FocusGained -= OnFocusGained;
                FocusLost -= OnFocusLost;
                UIDirectionChangedEvent -= OnUIDirectionChangedEvent;
                Relayout -= OnListRelayout;

                // The detector is unhooked and detached from itemGroup before it is disposed.
                panGestureDetector.Detected -= OnPanGestureDetected;
                panGestureDetector.Detach(itemGroup);
                panGestureDetector.Dispose();

                itemTapDetector.Detected -= OnItemTapGestureDetected;
                itemTapDetector.Dispose();

                DisposeTimer();
                DisposeAni();
                DisposeOthers();
            }

            base.Dispose(type);
        }

        /// <summary>
        /// Respond to an on focus in event.
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        protected virtual void OnFocusGained(object sourceObj, EventArgs args)
        {
            // Focus gain ends early in three cases: with no bound data or an invalid focus index,
            // in the Normal state with pending select feedback cleared; when the view is already
            // Focused or Moving; or when the focus item cannot be found.
            TNLog.I(String.Format("[Name : " + Name + "] ++++++++++++++++On focus in+++++++++++++++++", global::System.Array.Empty<object>()));
            if (itemBridge == null || !IsItemIndexValid(curFocusGroupIndex, curFocusItemIndex))
            {
                TNLog.I(String.Format("[Name : " + Name + "] No data bind to this list.", global::System.Array.Empty<object>()));
                CurrentState = States.Normal;
                StateSelectEnable = false;
                return;
            }
            else if (CurrentState == States.Focused || CurrentState == States.Moving)
            {
                TNLog.I(String.Format("[Name : " + Name + "] Already focused in.", global::System.Array.Empty<object>()));
                return;
            }
            Item focusItem = GetItem(curFocusGroupIndex, curFocusItemIndex);
            if (focusItem == null)
            {
                TNLog.I(String.Format("[Name : " + Name + "] Focus item is null, do nothing.", global::System.Array.Empty<object>()));
                return;
            }

            if (curFocusGroupIndex == -1)
            {
                curFocusGroupIndex = 0;
                curFocusItemIndex = 0;
            }

            CurrentState = States.Focused;

            // The direction from the previous focus to the current one decides which side
            // IsNeedScroll checks.
            bool toLeft = IsFocusToLeft(oldFocusGroupIndex, oldFocusItemIndex, curFocusGroupIndex, curFocusItemIndex);
            /* If this view is last, and focus move to last which come from previous(like from arrow key), not auto move to next;
                * next stage will send SendListEvent when press key in last state */
            if (toLeft && IsLast(curFocusGroupIndex, curFocusItemIndex))
            {
                // When focus arrives on the last item moving leftward, the direction is treated as
                // not left, so the view does not scroll on past the end.
                toLeft = false;
            }

            // This scroll is immediate: the offset and view position are set directly and items
            // reloaded, with no animation.
            if (IsNeedScroll(toLeft, curFocusGroupIndex, curFocusItemIndex, out Position targetPos, true))
            {
                itemGroupRect.X = targetPos.X;
                itemGroup.PositionX = GetViewPositionX(itemGroup, targetPos.X);
                UpdateLoadedItems(new Position(itemGroupRect.X, itemGroupRect.Y));
            }

            // With move mode enabled, OnMoveStateChange places the items. Otherwise the focus
            // item's position animation is retuned and its neighbours are moved here.
            if (StateMoveEnable)
            {
                /* Move right items strategy when move list view: Move right items and border,   then await focus move, update item1(focus item) pos, and right items pos; */
                OnMoveStateChange();
            }
            else
            {
                /* Move right items strategy when focus move: Update item1(focus item) and right items pos, then await focus move */
                if (focusItem != null && focusItem.itemPosXAni != null && (!hasFixArea || curFocusGroupIndex != 0))
                {
                    // The focus-in timing is applied to the focused item's position animation,
                    // except for group 0 when a fixed area exists.
                    focusItem.itemPosXAni.Duration = focusInDuration;
                    focusItem.itemPosXAni.DefaultAlphaFunction = focusInAlphaFunction;
                }
                // Items right of focus shift by the focus offset, while items on the left are
                // moved with offset 0.
                float offset = GetPositionMoveOffset(curFocusGroupIndex, curFocusItemIndex);
                MoveRightItems(curFocusGroupIndex, curFocusItemIndex, offset, isAnimationEnable);
                MoveLeftItems(curFocusGroupIndex, curFocusItemIndex, 0, isAnimationEnable);
            }

            // The focused item is scaled after its neighbours have been placed.
            ScaleItem(curFocusGroupIndex, curFocusItemIndex, true, isAnimationEnable);

            SetCurFocusIndex(curFocusGroupIndex, curFocusItemIndex);
            // The tag indices are synced to the current focus, as ShowFirst does.
            tagFocusGroupIndex = curFocusGroupIndex;
            tagFocusItemIndex = curFocusItemIndex;
            ResetRemindTimer();
            UpdateMovingIndicator();
            // Pending select feedback is one-shot: it plays once on this focus gain and is then
            // cleared.
            if (StateSelectEnable)
            {
                /*Play the click animation when switching!*/
                PlaySelectAni(false);
                StateSelectEnable = false;
            }

            if (isFlagFocusInScrollBarEnable)
            {
                ShowScrollBar();
            }

            // The press counter is reset on each successful focus gain, as on key-up in OnKey.
            pressCount = 0;
        }
        /// \endcond
    }
}
