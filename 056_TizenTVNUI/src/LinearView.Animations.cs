/*
 * Drives LinearView's per-item and list-wide motion: pooled focus and position animations, press
 * feedback, delete shove, return-to-home, title focus, parallax appear/disappear, and stopping of
 * floating effects, plus index arithmetic across groups. Most methods read the shared focus
 * position (curFocusGroupIndex, curFocusItemIndex) and rebuild a single long-lived animation
 * player by stopping, clearing, adding AnimateTo steps and playing it. Item animations move
 * between items through animationQueue: CreateItemAnimation takes from it and DeleteItemAnimation
 * returns to it. Parallax motion must start through PlayParallaxMotion, which records
 * animationType so OnParallaxAnimationFinished can report which motion ended.
 */
using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Animation = Tizen.NUI.Animation;

namespace Tizen.TV.NUI
{
    public partial class LinearView : Control
    {
        /// <summary>
        /// Payload for list events: a type, an untyped data object and a fixed four-element integer
        /// array for extra values.
        /// </summary>
        public class ListEventArgs : EventArgs
        {
            private ListEventType eventType;
            private Object eventData;

            public Object EventData
            {
                get { return eventData; }
                set { eventData = value; }
            }

            public ListEventType EventType
            {
                get { return eventType; }
                set { eventType = value; }
            }

            public Int32[] param = new Int32[4];
        }

        /// <summary>
        /// Sentinel for a count that has not been computed or is not available.
        /// </summary>
        protected static readonly Int32 INVALID_COUNT = -1;
        protected static readonly float EPSINON = 0.00001f;

        private static readonly UInt32 RemindLeadTime = 15000;
        /// <summary>
        /// Shared duration in milliseconds for item position moves, title opacity and the delete
        /// fade.
        /// </summary>
        private static readonly Int32 BASIC_DURATION = 333;
        private static readonly Int32 APPEAR_SCALE_DURATION = 1500;
        private static readonly Int32 APPEAR_OPACITY_DURATION = 500;
        private static readonly Int32 APPEAR_POSITION_DURATION = 1500;
        private static readonly Int32 APPEAR_DELAY = 33;
        private static readonly Int32 APPEAR_LEAD = 100;

        /// <summary>
        /// Delete timeline in ms, traced through PlayDeleteAnimation: the deleted view shrinks from
        /// 80 to 580 and fades from 80 to 413, the focus item rescales from 80 to 580, and the k-th
        /// shifted item moves from 80+33k to 580+33k (k=1 gives 113 to 613).
        /// </summary>
        private static readonly Int32 DELETE_DURATION = 500;
        private static readonly Int32 DELETE_INTERVAL = 80;
        private static readonly Int32 DELETE_DELAY = 33;
        private static readonly Int32 DELETE_LEAD = 80;

        /// <summary>
        /// Return-to-home timeline: the focus item rescales from 17 ms to 1417 ms.
        /// </summary>
        private static readonly Int32 TOHOME_DURATION = 1400;
        private static readonly Int32 TOHOME_DELAY = 17;
        private static readonly Int32 TOHOME_LEAD = 167;

        /// <summary>
        /// The same parallaxAnimation plays both motions, so animationType, set in
        /// PlayParallaxMotion, tells which one ended. After a disappear without real or fake focus,
        /// the focus item is rescaled with both ScaleItem flags false and the items to its right
        /// are moved back to offset 0. The event value is 2 for disappear and 1 for appear.
        /// </summary>
        private void OnParallaxAnimationFinished(object source, EventArgs e)
        {
            TNLog.I(string.Format("[Name : {0}], parallax animation {1} finished", Name, animationType));
            if (animationType == ParallaxMotionType.Disappear)
            {
                if (!HasFocused())
                {
                    ScaleItem(curFocusGroupIndex, curFocusItemIndex, false, false);
                    MoveRightItems(curFocusGroupIndex, curFocusItemIndex, 0);
                }
                SendListEvent(ListEventType.AppearFinished, 2);
            }
            else
            {
                SendListEvent(ListEventType.AppearFinished, 1);
            }
        }

        private bool IsGroupDividerRight(Int32 groupIndex)
        {
            return (LinearBridge.GroupDividerPosition.Right == itemBridge.GetGroupDividerPosition(groupIndex));
        }

        /// <summary>
        /// Must be paired with DeleteItemAnimation. Pooled animations come back with their handlers
        /// removed and their animators cleared, so handlers are not stacked on a reused object.
        /// Pooled objects may return in a different role (DeleteItemAnimation enqueues position,
        /// scale-up, scale-down, while this dequeues scale-up, scale-down, position), which is why
        /// duration and alpha function are set again on every one.
        /// </summary>
        private void CreateItemAnimation(Item item)
        {
            if (null == item)
                return;

            // Reuse a pooled Animation when one is available and allocate only when the queue is
            // empty.
            if (0 != animationQueue.Count)
            {
                item.scaleUpAni = animationQueue.Dequeue();
            }
            else
            {
                item.scaleUpAni = new Animation(focusInDuration);
            }
            if (null != item.scaleUpAni)
            {
                item.scaleUpAni.Duration = focusInDuration;
                item.scaleUpAni.DefaultAlphaFunction = focusInAlphaFunction;
                item.scaleUpAni.Finished += item.scaleUpHandler;
            }

            if (0 != animationQueue.Count)
            {
                item.scaleDnAni = animationQueue.Dequeue();
            }
            else
            {
                item.scaleDnAni = new Animation(focusOutDuration);
            }

            if (null != item.scaleDnAni)
            {
                item.scaleDnAni.Duration = focusOutDuration;
                item.scaleDnAni.DefaultAlphaFunction = focusOutAlphaFunction;
                item.scaleDnAni.Finished += item.scaleDnHandler;
            }

            if (0 != animationQueue.Count)
            {
                item.itemPosXAni = animationQueue.Dequeue();
            }
            else
            {
                item.itemPosXAni = new Animation(BASIC_DURATION);
            }
            if (null != item.itemPosXAni)
            {
                item.itemPosXAni.Duration = BASIC_DURATION;
                // Position moves always use the fixed 333 ms basic curve, unlike the configurable
                // focus-in and focus-out settings above.
                item.itemPosXAni.DefaultAlphaFunction = new AlphaFunction(Constants.CURVE_BASIC_V1, Constants.CURVE_BASIC_V2);
                item.itemPosXAni.Finished += item.itemPosXHandler;
            }
        }

        /// <summary>
        /// Returns the item's three animations to animationQueue and nulls the fields so the item
        /// cannot drive an animation another item now owns. Each handler is detached before the
        /// object is pooled, otherwise this item would still get Finished callbacks after the
        /// animation is handed to another item.
        /// </summary>
        private void DeleteItemAnimation(Item item)
        {
            if (null == item)
                return;

            if (null != item.itemPosXAni)
            {
                if (null != item.itemPosXHandler)
                {
                    item.itemPosXAni.Finished -= item.itemPosXHandler;
                }
                // StopFinal leaves the position at its end value, so a half-finished move does not
                // leave the view stranded.
                item.itemPosXAni.Stop(Animation.EndActions.StopFinal);
                item.itemPosXAni.Clear();

                animationQueue.Enqueue(item.itemPosXAni);
                item.itemPosXAni = null;
            }

            if (null != item.scaleUpAni)
            {
                if (null != item.scaleUpHandler)
                {
                    item.scaleUpAni.Finished -= item.scaleUpHandler;
                }
                // Scale-up uses Cancel, which keeps the scale reached so far instead of jumping to
                // the fully focused size.
                item.scaleUpAni.Stop(Animation.EndActions.Cancel);
                item.scaleUpAni.Clear();

                animationQueue.Enqueue(item.scaleUpAni);
                item.scaleUpAni = null;
            }

            if (null != item.scaleDnAni)
            {
                if (null != item.scaleDnHandler)
                {
                    item.scaleDnAni.Finished -= item.scaleDnHandler;
                }
                item.scaleDnAni.Stop(Animation.EndActions.StopFinal);
                item.scaleDnAni.Clear();

                animationQueue.Enqueue(item.scaleDnAni);

                item.scaleDnAni = null;
            }

        }

        /// <summary>
        /// Press feedback runs only with a valid, visible focus item and not in move mode. Remind
        /// and item scale animations are stopped first because they also drive Scale. The view goes
        /// to the select scale over 0–167 ms and back to the focus scale over 168–584 ms. A press
        /// that arrives while the feedback is still playing is ignored apart from those stops.
        /// </summary>
        private void PlayPressFeedbackAni()
        {
            if (StatePressFeedbackEnable && !StateMoveEnable && null != curFocusItem
                && null != curFocusItem.itemView && IsItemIndexValid(curFocusItem.groupIndex, curFocusItem.index))
            {
                StopRemindAni();
                curFocusItem.StopScaleAni();

                if (pressFeedbackAni.State != AnimationPlayer.States.Playing)
                {
                    pressFeedbackAni.Clear();

                    pressFeedbackAni.AnimateTo(curFocusItem.itemView, "Scale",
                                                GetSelectScale(curFocusItem.groupIndex, curFocusItem.index), 0, 167);
                    pressFeedbackAni.AnimateTo(curFocusItem.itemView, "Scale",
                                                GetFocusScale(curFocusItem.groupIndex, curFocusItem.index), 168, 584);
                    pressFeedbackAni.Play();
                }
            }
        }

        /// <summary>
        /// Cancel keeps the current scale. Clear runs only after a stop, so an idle player keeps
        /// its animators.
        /// </summary>
        private void StopPressFeedbackAni()
        {
            if (pressFeedbackAni.State == AnimationPlayer.States.Playing)
            {
                pressFeedbackAni.Stop(AnimationPlayer.EndActions.Cancel);
                pressFeedbackAni.Clear();
            }
        }

        /// <summary>
        /// Steps `number` items from the current focus, crossing group boundaries. In RTL, Left and
        /// Right are swapped first, and any direction other than Left walks forward. Example: focus
        /// (1,2), Left, number 4, group 0 holding 5 items visits (1,2),(1,1),(1,0),(0,4) and stops
        /// at (0,3). number 0 yields the focus itself. If the walk runs past either end, the
        /// outputs stay at the current focus and the log line below is reached.
        /// </summary>
        private void GetNextItemIndex(Direction direction, int number, out int destGroupIndex, out int destItemIndex)
        {
            destGroupIndex = curFocusGroupIndex;
            destItemIndex = curFocusItemIndex;

            if (IsRTL)
            {
                if (Direction.Left == direction)
                {
                    direction = Direction.Right;
                }
                else if (Direction.Right == direction)
                {
                    direction = Direction.Left;
                }
            }

            if (Direction.Left == direction)
            {
                for (int i = curFocusGroupIndex; i >= 0; --i)
                {
                    int startItem = ((i == curFocusGroupIndex) ? curFocusItemIndex : GetItemCount(i)-1);
                    for (int j = startItem; j >= 0; --j)
                    {
                        if (number == 0)
                        {
                            destGroupIndex = i;
                            destItemIndex = j;
                            return;
                        }
                        number--;
                    }
                }
            }
            else
            {
                for (int i = curFocusGroupIndex; i <= GetGroupCount() - 1; ++i)
                {
                    int startItem = ((i == curFocusGroupIndex) ? curFocusItemIndex : 0);
                    for (int j = startItem; j < GetItemCount(i); ++j)
                    {
                        if (number == 0)
                        {
                            destGroupIndex = i;
                            destItemIndex = j;
                            return;
                        }
                        number--;
                    }
                }
            }


            TNLog.D(string.Format("[Name : {0}] item ani finished {1}, {2}", Name, destGroupIndex, destItemIndex));
        }

        /// <summary>
        /// Finds the number-th item (1-based) inside the loaded range that covers the scroll area,
        /// counting across groups with the range's start and end items included. Example: range
        /// starting at (0,3), number 3 gives (0,5) when group 0 has at least six items. When number
        /// is below 1 or beyond the range, the outputs stay at the current focus.
        /// </summary>
        private void GetNthItemIndex(int number, out int destGroupIndex, out int destItemIndex)
        {
            Int32 count = 1;
            destGroupIndex = curFocusGroupIndex;
            destItemIndex = curFocusItemIndex;

            // The item group's position is negated so the scroll area becomes a rectangle in
            // item-group coordinates for the range lookup.
            Range nextRange = GetNextLoadedRange(new Rect(-itemGroupRect.X, -itemGroupRect.Y, scrollArea.SizeWidth, scrollArea.SizeHeight), true);

            TNLog.I(string.Format("[Name : {0}] item ani finished {1}, {2}, {3}, {4}", Name, nextRange.startGroupIndex, nextRange.startItemIndex, nextRange.endGroupIndex, nextRange.endItemIndex));


            for (Int32 i = nextRange.startGroupIndex; i <= nextRange.endGroupIndex; ++i)
            {
                var group = GetGroup(i);
                Int32 istart = (i == nextRange.startGroupIndex) ? nextRange.startItemIndex : 0;
                Int32 iend = (i == nextRange.endGroupIndex) ? nextRange.endItemIndex : GetItemCount(i) - 1;
                for (Int32 j = istart; j <= iend; ++j)
                {
                    if (count == number)
                    {
                        destGroupIndex = i;
                        destItemIndex = j;
                        return;
                    }
                    count++;
                }
            }
        }

        /// <summary>
        /// Fake focus counts as focused, so animations behave the same when focus is only
        /// simulated.
        /// </summary>
        private bool HasFocused()
        {
            return hasFakeFocus || HasFocus();
        }

        /// <summary>
        /// Opacity mode fades the group title out while the group is focused and back in over 333
        /// ms. Any other mode lifts the title by half the enlarged height of the group's first item
        /// (an enlarged height of 120 lifts it to -60), using the focus-in or focus-out curve but
        /// focusOutDuration in both directions.
        /// </summary>
        private void PlayTitleAnimation(int groupIndex, bool bFocused)
        {
            Group group = GetGroup(groupIndex);
            if (null != group && null != group.Title)
            {
                if (TitleAnimationType.Opacity == titleAnimationType)
                {
                    if (Animation.States.Playing == group.titleFocusAni.State)
                    {
                        group.titleFocusAni.Stop(Animation.EndActions.Cancel);
                    }
                    group.titleFocusAni.Duration = BASIC_DURATION;
                    group.titleFocusAni.Clear();

                    group.titleFocusAni.AnimateTo(group.Title, "Opacity", bFocused ? 0.0f : 1.0f,
                        new AlphaFunction(Constants.CURVE_BASIC_V1, Constants.CURVE_BASIC_V2));
                }
                else
                {
                    float distance = (float)GetEnlargeSize(groupIndex, 0)?.Height / 2.0f;
                    group.titleFocusAni.Duration = focusOutDuration;
                    group.titleFocusAni.Clear();

                    group.titleFocusAni.AnimateTo(group.Title, "PositionY", bFocused ? -distance : 0.0f,
                        bFocused ? focusInAlphaFunction : focusOutAlphaFunction);
                }

                group.titleFocusAni.Play();
            }
        }

        /// <summary>
        /// Total number of items over all groups in groupList.
        /// </summary>
        private Int32 GetCount()
        {
            Int32 count = 0;
            foreach (Group group in groupList)
            {
                count += GetItemCount(group.index);
            }
            return count;
        }

        /// <summary>
        /// Converts a (group, item) pair to a flat index by adding the item counts of all earlier
        /// groups. Example: groups of 5 and 3 items, (2,1) gives 5+3+1 = 9.
        /// </summary>
        private Int32 GetIndexOfItem(Int32 groupIndex, Int32 itemIndex)
        {
            if (groupIndex == 0)
                return itemIndex;

            Int32 index = itemIndex;
            for (Int32 i = 0; i < groupIndex; ++i)
            {
                index += GetItemCount(i);
            }
            return index;
        }

        /// <summary>
        /// Cancel leaves the floating offset wherever it was when stopped. So for each of the two
        /// floating players, if it is playing, the remind view (the view the bridge supplies, or
        /// the item view itself) is put back to the saved remindViewPosY.
        /// </summary>
        private void StopFloatingAni()
        {
            TNLog.I(string.Format("[Name : {0}]++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++", Name));

            if (null != leadFloatingAni)
            {
                if (leadFloatingAni.State == AnimationPlayer.States.Playing)
                {
                    leadFloatingAni.Stop(AnimationPlayer.EndActions.Cancel);
                    leadFloatingAni.Clear();

                    Item focusItem = GetItem(curFocusGroupIndex, curFocusItemIndex);
                    if (null != focusItem && null != focusItem.itemView)
                    {
                        View remindView = itemBridge.GetRemindView(curFocusGroupIndex, curFocusItemIndex, focusItem.itemView);
                        remindView = (null == remindView) ? focusItem.itemView : remindView;
                        remindView.PositionY = remindViewPosY;

                        TNLog.I(string.Format("[Name : {0}]remindView : {1} ", Name, remindView.PositionY));
                    }
                }
            }

            if (null != floatingAni)
            {
                if (floatingAni.State == AnimationPlayer.States.Playing)
                {
                    floatingAni.Stop(AnimationPlayer.EndActions.Cancel);

                    Item floatingItem = GetItem(curFocusGroupIndex, curFocusItemIndex);
                    if (null != floatingItem && null != floatingItem.itemView)
                    {
                        View remindView = itemBridge.GetRemindView(curFocusGroupIndex, curFocusItemIndex, floatingItem.itemView);
                        remindView = (null == remindView) ? floatingItem.itemView : remindView;
                        remindView.PositionY = remindViewPosY;

                        TNLog.I(string.Format("[Name : {0}]remindView : {1} ", Name, remindView.PositionY));
                    }

                    floatingAni.Clear();
                }
            }
        }

        /// <summary>
        /// Runs after an item removal. Any running delete animation is stopped with StopFinal
        /// first. Nothing plays unless deleteAniView exists. The deleted view shrinks and fades; if
        /// the list is focused, the new focus item rescales and the bridge is told of the focus
        /// change. Items from deleteNextGroupIndex/deleteNextItemIndex onward then slide, each
        /// starting 33 ms after the previous one.
        /// </summary>
        private void PlayDeleteAnimation()
        {
            TNLog.I(string.Format("[Name : {0}]Play delete item animation.", Name));

            StopDeleteAni();

            if (null != deleteAniView)
            {
                deleteAnimation.AnimateTo(deleteAniView, "Scale", new Vector3(0, 0, 0), DELETE_LEAD, DELETE_LEAD + DELETE_DURATION, AnimationCurve.Out);
                deleteAnimation.AnimateTo(deleteAniView, "Opacity", 0.0f, DELETE_LEAD, DELETE_LEAD + BASIC_DURATION, AnimationCurve.Basic);

                Item item = GetItem(curFocusGroupIndex, curFocusItemIndex);
                float offset = GetPositionMoveOffset(curFocusGroupIndex, curFocusItemIndex);
                if (null != item && null != item.itemView)
                {
                    if (HasFocused())
                    {
                        deleteAnimation.AnimateTo(item.itemView, "Scale", GetFocusScale(curFocusGroupIndex, curFocusItemIndex), DELETE_INTERVAL, DELETE_INTERVAL + DELETE_DURATION, AnimationCurve.Elastic);
                        itemBridge.FocusChange(curFocusGroupIndex, curFocusItemIndex, item.itemView, true, false);
                    }
                }

                Range nextRange = GetNextLoadedRange(new Rect(-itemGroupRect.X, -itemGroupRect.Y, scrollArea.SizeWidth, scrollArea.SizeHeight), true);
                Int32 indexValue = 1;
                for (Int32 groupIndex = deleteNextGroupIndex; groupIndex < GetGroupCount(); ++groupIndex)
                {
                    Int32 start = (groupIndex == deleteNextGroupIndex) ? deleteNextItemIndex : 0;
                    for (Int32 itemIndex = start; itemIndex < GetItemCount(groupIndex); ++itemIndex)
                    {
                        item = GetItem(groupIndex, itemIndex);
                        if (null != item && null != item.itemView)
                        {
                            // In the visible range's last group, items past its end index are not
                            // animated.
                            if (groupIndex == nextRange.endGroupIndex && itemIndex > nextRange.endItemIndex)
                                continue;

                            float newOffset = 0;
                            // The focus item moves half the offset, items after it the full
                            // offset, and items before it none.
                            if (groupIndex == curFocusGroupIndex && itemIndex == curFocusItemIndex)
                            {
                                newOffset = offset / 2;
                            }
                            else if (groupIndex > curFocusGroupIndex || (groupIndex == curFocusGroupIndex && itemIndex > curFocusItemIndex))
                            {
                                newOffset = offset;
                            }

                            // The item's own animations are settled at their end values so they do
                            // not fight the delete move on PositionX.
                            item.StopAllAni(Animation.EndActions.StopFinal);
                            var destX = GetElementPositionX(item.itemView, item.rect.X + newOffset);
                            deleteAnimation.AnimateTo(item.itemView, "PositionX", destX, DELETE_INTERVAL + DELETE_DELAY * indexValue, DELETE_INTERVAL + DELETE_DELAY * indexValue + DELETE_DURATION, AnimationCurve.Basic);
                            indexValue++;
                        }
                    }
                }

                deleteAnimation.Play();
            }
        }

        private void StopDeleteAni()
        {
            TNLog.I(string.Format("[Name : {0}]Stop delete item animation.", Name));

            if (null != deleteAnimation)
            {
                if (deleteAnimation.State == AnimationPlayer.States.Playing)
                {
                    deleteAnimation.Stop(AnimationPlayer.EndActions.StopFinal);
                }
            }
        }

        /// <summary>
        /// Restarts the return-to-home effect from a cleared player. The focus item scales to its
        /// focus scale with the AppearS curve, then the items right of the focus are moved by the
        /// move offset and those left of it back to 0, with the flags true and false, before the
        /// player starts.
        /// </summary>
        private void PlayToHomeAni()
        {
            if (toHomeAnimation.State == AnimationPlayer.States.Playing)
            {
                toHomeAnimation.Stop(AnimationPlayer.EndActions.StopFinal);
            }

            toHomeAnimation.Clear();

            Item item = GetItem(curFocusGroupIndex, curFocusItemIndex);
            if (null != item && null != item.itemView)
            {
                toHomeAnimation.AnimateTo(item.itemView, "Scale", GetFocusScale(curFocusGroupIndex, curFocusItemIndex), TOHOME_DELAY, TOHOME_DELAY + TOHOME_DURATION, AnimationCurve.AppearS);
            }

            float offset = GetPositionMoveOffset(curFocusGroupIndex, curFocusItemIndex);
            MoveRightItems(curFocusGroupIndex, curFocusItemIndex, offset, true, false);
            MoveLeftItems(curFocusGroupIndex, curFocusItemIndex, 0, true, false);

            toHomeAnimation.Play();
        }

        private void StopToHomeAni()
        {
            TNLog.I(string.Format("[Name : {0}]Stop to home animation.", Name));

            if (null != toHomeAnimation)
            {
                if (toHomeAnimation.State == AnimationPlayer.States.Playing)
                {
                    toHomeAnimation.Stop(AnimationPlayer.EndActions.StopFinal);
                }
            }
        }

        /// <summary>
        /// A single parallaxAnimation serves both motions, so the check needs both the recorded
        /// animationType and a playing state. Any type other than Appear is checked as Disappear.
        /// </summary>
        private bool IsParallaxMotionPlaying(ParallaxMotionType motionType)
        {
            bool ret = false;

            if (ParallaxMotionType.Appear == motionType)
            {
                if (ParallaxMotionType.Appear == animationType && parallaxAnimation.State == AnimationPlayer.States.Playing)
                {
                    ret = true;
                }
            }
            else
            {
                if (ParallaxMotionType.Disappear == animationType && parallaxAnimation.State == AnimationPlayer.States.Playing)
                {
                    ret = true;
                }
            }

            return ret;
        }

        /// <summary>
        /// Staggers PositionY moves 10 ms apart. Titles take offset as an absolute Y; items and
        /// dividers take their layout Y plus offset. When focused, the motion ripples outward from
        /// the focus item: it starts at 0 ms with 1.2 times the offset, while left and right
        /// neighbours share the same delays (10, 20, ...) because both counters start so that the
        /// first neighbour on each side gets slot 1. A divider also takes a delay slot.
        /// </summary>
        private void PlayParallaxMotionInternal(float offset, Range curRange)
        {
            var duration = Constants.DURATION_PARALLAX_MOTION;
            var interval = 10;
            int cnt = 0;

            for (int i = curRange.startGroupIndex; i <= curRange.endGroupIndex; ++i)
            {
                var group = GetGroup(i);
                if (null != group?.Title)
                {
                    parallaxAnimation.AnimateTo(group.Title, "PositionY", offset, cnt * interval, cnt * interval + duration, AnimationCurve.EaseInOUt);
                }
                cnt++;
            }

            if (HasFocus())
            {
                cnt = 0;
                for (int i = curFocusGroupIndex; i >= 0; --i)
                {
                    var startItemIndex = (curFocusGroupIndex == i) ? curFocusItemIndex : GetItemCount(i);
                    for (int j = startItemIndex; j >= 0; --j)
                    {
                        var item = GetItem(i, j);
                        float newOffset = offset;

                        if (i == curFocusGroupIndex && j == curFocusItemIndex)
                        {
                            newOffset = offset * 1.2f;
                        }

                        if (null != item?.itemView)
                        {
                            parallaxAnimation.AnimateTo(item.itemView, "PositionY", item.rect.Y + newOffset, cnt * interval, (cnt * interval + duration), AnimationCurve.EaseInOUt);
                            cnt++;
                        }
                    }

                    if (i > 0)
                    {
                        var group = GetGroup(i - 1);
                        if (null != group?.divider)
                        {
                            parallaxAnimation.AnimateTo(group.divider, "PositionY", group.rect.Y + offset, cnt * interval, cnt * interval + duration, AnimationCurve.EaseInOUt);
                            cnt++;
                        }
                    }
                }

                // Starts at 1 so the first item right of the focus lines up with the first item to
                // its left.
                cnt = 1;
                for (int i = curFocusGroupIndex; i <= curRange.endGroupIndex; ++i)
                {
                    var startItemIndex = curFocusGroupIndex == i ? curFocusItemIndex + 1 : 0;
                    for (int j = startItemIndex; j < GetItemCount(i); ++j)
                    {
                        var item = GetItem(i, j);
                        if (null != item?.itemView)
                        {
                            parallaxAnimation.AnimateTo(item.itemView, "PositionY", item.rect.Y + offset, cnt * interval, (cnt * interval + duration), AnimationCurve.EaseInOUt);
                            cnt++;
                        }
                    }

                    var group = GetGroup(i);
                    if (null != group?.divider)
                    {
                        parallaxAnimation.AnimateTo(group.divider, "PositionY", group.rect.Y + offset, cnt * interval, cnt * interval + duration, AnimationCurve.EaseInOUt);
                        cnt++;
                    }
                }
            }
            else
            {
                // cnt is not reset here, so without focus the item and divider delays continue
                // after the title delays.
                for (int i = curRange.startGroupIndex; i <= curRange.endGroupIndex; ++i)
                {
                    var group = GetGroup(i);
                    var istart = (i == curRange.startGroupIndex) ? curRange.startItemIndex : 0;
                    var iend = i == curRange.endGroupIndex ? curRange.endItemIndex : GetItemCount(i);
                    for (int j = istart; j <= iend; ++j)
                    {
                        var item = GetItem(i, j);
                        if (null != item?.itemView)
                        {
                            parallaxAnimation.AnimateTo(item.itemView, "PositionY", item.rect.Y + offset, cnt * interval, (cnt * interval + duration), AnimationCurve.EaseInOUt);
                            cnt++;
                        }
                    }

                    if (null != group?.divider)
                    {
                        parallaxAnimation.AnimateTo(group.divider, "PositionY", group.rect.Y + offset, cnt * interval, cnt * interval + duration, AnimationCurve.EaseInOUt);
                        cnt++;
                    }
                }
            }
            parallaxAnimation.Play();
        }

        /// <summary>
        /// Ignored while any parallax motion plays. Otherwise every loaded element is snapped to
        /// its start Y and PlayParallaxMotionInternal animates it by the difference. With offset
        /// 40, Appear snaps to +40 and animates to 0, while Disappear starts at 0 and animates to
        /// -40.
        /// </summary>
        private void PlayParallaxMotion(ParallaxMotionType motionType, float offset)
        {
            if (parallaxAnimation.State == AnimationPlayer.States.Playing)
            {
                TNLog.I("parallax animation is playing");
                return;
            }

            parallaxAnimation.Clear();
            // Stored for OnParallaxAnimationFinished and IsParallaxMotionPlaying.
            animationType = motionType;

            Range nextRange = GetNextLoadedRange(new Rect(-itemGroupRect.X, -itemGroupRect.Y, scrollArea.SizeWidth, scrollArea.SizeHeight), true);
            float startOffset = 0;
            if (ParallaxMotionType.Appear == motionType)
            {
                startOffset = offset;
            }
            else
            {
                startOffset = 0;
            }

            for (int i = nextRange.startGroupIndex; i <= nextRange.endGroupIndex; ++i)
            {
                var group = GetGroup(i);
                if (null != group?.Title)
                {
                    group.Title.PositionY = startOffset;
                }
                if (null != group?.divider)
                {
                    group.divider.PositionY = group.rect.Y + startOffset;
                }

                var start = i == nextRange.startGroupIndex ? nextRange.startItemIndex : 0;
                var end = i == nextRange.endGroupIndex ? nextRange.endItemIndex : GetItemCount(i);
                for (int j = start; j <= end; ++j)
                {
                    var item = GetItem(i, j);
                    if (null != item?.itemView)
                    {
                        item.itemView.PositionY = item.rect.Y + startOffset;
                    }
                }
            }

            offset = startOffset - offset;
            PlayParallaxMotionInternal(offset, nextRange);
        }

        /// <summary>
        /// Compares absolute X values against 1e-6. A destination at zero reports Head; otherwise a
        /// current position at zero reports Tail; in every other case no event is sent.
        /// </summary>
        private void NotifyScrollState(float itemGroupDestX)
        {
            TNLog.I(string.Format("itemGroupDestX {0}, itemGroupRectX {1} ", itemGroupDestX, itemGroupRect.X));
            var destX = Math.Abs(itemGroupDestX);
            var currentX = Math.Abs(itemGroupRect.X);

            if (destX < 0.000001f)
            {
                SendListEvent(ListEventType.ListScrolled, (Int32)ScrollPosition.Head);
            }
            else if (currentX < 0.000001f)
            {
                SendListEvent(ListEventType.ListScrolled, (Int32)ScrollPosition.Tail);
            }
        }
    }
}
