using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.Application.Window;

namespace Tizen.TV.NUI
{
    public partial class LinearView : Control
    {
        /// <summary>Which end of the list a ListScrolled event reports the list reached.</summary>
        public enum ScrollPosition
        {
            Head,
            Tail,
        }

        /// <summary>
        /// Makes the list's views (the scroll area and the strip of items in it), its animations, timers and
        /// gesture detectors, and hooks its focus, direction and relayout handlers.
        /// </summary>
        private void Initialize()
        {
            Focusable = true;
            groupList = new List<Group>();
            loadedItemSet = new HashSet<Item>();
            viewItemMap = new Dictionary<View, Item>();
            recycledDividers = new List<View>();
            animationQueue = new Queue<Animation>();
            loadedItemsRange = new Range();
            itemGroupRect = new Rect(0, 0, 0, 0);

            scrollArea = new View()
            {
                Size = new Size(SizeWidth, SizeHeight + 2 * clipOffset, 0),
                Position = new Position(0, 0, 0),
                ClippingMode = isClippingEnable ? ClippingModeType.ClipToBoundingBox : ClippingModeType.Disabled,
            };
            itemGroup = new View()
            {
                Position = new Position(0, 0, 0),
            };
            scrollArea.Add(itemGroup);
            Add(scrollArea);
            scrollRange = new Rect(focusRangeWidth, 0, scrollArea.SizeWidth - focusRangeWidth * 2, scrollArea.SizeHeight);

            scrollAni = new AnimationPlayer(scrollAniDuration, AnimatorType.NUIAnimator);
            scrollAni.Finished += OnScrollAniFinished;
            itemAni = new Animation(itemAniDuration);
            itemAni.Finished += OnItemAniFinished;
            bounceAni = new AnimationPlayer(bounceAniDelay + bounceAniDuration, AnimatorType.NUIAnimator);
            bounceAni.Finished += OnBounceAniFinished;
            remindAni = new AnimationPlayer(remindBreathOutDuration + remindIntervalDuration + remindBreathInDuration, AnimatorType.NUIAnimator);
            remindAni.Finished += OnRemindAniFinished;
            leadFloatingAni = new AnimationPlayer(floatingAniDuration, AnimatorType.NUIAnimator);
            leadFloatingAni.Finished += OnLeadFloatingAniFinished;
            floatingAni = new AnimationPlayer(floatingAniDuration, AnimatorType.NUIAnimator);
            floatingAni.Finished += OnFloatingAniFinished;
            scrollBarOpacityAni = new AnimationPlayer(scrollBarOpacityAniDuration, AnimatorType.NUIAnimator);
            scrollBarOpacityAni.Finished += OnScrollBarOpacityAniFinished;
            jumpFocusAni = new AnimationPlayer(jumpFocusAniDuration, AnimatorType.NUIAnimator);
            jumpFocusAni.Finished += OnJumpFocusAniFinished;
            cancelMovingAni = new AnimationPlayer(cancelMovingAniDuration, AnimatorType.NUIAnimator);
            cancelMovingAni.Finished += OnCancelMovingAniFinished;
            appearAnimation = new AnimationPlayer();
            appearAnimation.Finished += OnAppearAnimationFinished;
            ambientAppearAnimation = new AnimationPlayer();
            ambientAppearAnimation.Finished += OnAppearAnimationFinished;
            pressFeedbackAni = new AnimationPlayer();
            indicatorAni = new AnimationPlayer();
            deleteAnimation = new AnimationPlayer();
            deleteAnimation.Finished += OnDeleteAnimationFinished;
            toHomeAnimation = new AnimationPlayer();
            toHomeAnimation.Finished += OnToHomeAnimationFinished;
            addItemAnimation = new AnimationPlayer();
            parallaxAnimation = new AnimationPlayer();
            parallaxAnimation.Finished += OnParallaxAnimationFinished;

            remindTimer = new Timer(remindTimerInterval);
            remindTimer.Tick += OnReminderTimer;
            loopRemindTimer = new Timer(RemindLeadTime);
            loopRemindTimer.Tick += OnLoopReminderTimer;

            panGestureDetector = new PanGestureDetector();
            panGestureDetector.AddDirection(PanGestureDetector.DirectionHorizontal);
            panGestureDetector.Attach(itemGroup);
            panGestureDetector.Detected += OnPanGestureDetected;
            itemTapDetector = new TapGestureDetector();
            itemTapDetector.Detected += OnItemTapGestureDetected;

            scrollArea.HoverEvent += OnScrollAreaHoverEvent;
            FocusGained += OnFocusGained;
            FocusLost += OnFocusLost;
            UIDirectionChangedEvent += OnUIDirectionChangedEvent;
            Relayout += OnListRelayout;
        }

        /// <summary>Takes the list's paddings, spacings, dividers, durations and switches from its attributes.</summary>
        private void ApplyAttributes(Attributes attrs)
        {
            if (attrs == null)
            {
                return;
            }
            this.attrs = attrs;
            listLeftPadding = attrs.ListLeftPadding;
            listRightPadding = attrs.ListRightPadding;
            groupSpace = attrs.GroupSpacing;
            itemSpace = attrs.ItemSpacing;
            itemTopPad = attrs.ItemTopPad;
            groupDividerSize = attrs.GroupDividerSize;
            groupDividerURL = attrs.GroupDividerURL;
            highContrastGroupDividerURL = attrs.HighContrastGroupDividerURL;
            groupDividerPosY = attrs.GroupDividerPosY;
            itemDividerSize = attrs.ItemDividerSize;
            itemDividerURL = attrs.ItemDividerURL;
            highContrastItemDividerURL = attrs.HighContrastItemDividerURL;
            itemDividerPosY = attrs.ItemDividerPosY;
            isLastItemdividerEnable = attrs.StateLastItemDividerEnable;
            PreloadFrontItemSize = attrs.PreloadFrontItemSize;
            PreloadBackItemSize = attrs.PreloadBackItemSize;
            scrollAniDuration = attrs.ScrollAniDuration;
            remindTimerInterval = attrs.RemindTimerInterval;
            remindBreathOutDuration = attrs.RemindBreathOutDuration;
            remindBreathInDuration = attrs.RemindBreathInDuration;
            remindIntervalDuration = attrs.RemindIntervalDuration;
            itemAniDuration = attrs.ItemPosXAniDuration;
            bounceAniDelay = attrs.BounceBackAniDelay;
            bounceAniDuration = attrs.BounceBackAniDuration;
            floatingAniDuration = attrs.FloatingAniDuration;
            BounceBackOffset = attrs.BounceBackOffset;
            MoveOffset = attrs.MoveOffset;
            FloatingOffset = attrs.FloatingOffset;
            focusOffset = attrs.FocusOffset;
            scrollBarOpacityAniDuration = attrs.ScrollBarOpacityAniDuration;
            scrollBarTimerInterval = attrs.ScrollBarTimerInterval;
            jumpFocusAniDuration = attrs.JumpFocusAniDuration;
            cancelMovingAniDuration = attrs.CancelMovingAniDuration;
            hasFixArea = attrs.HasFixArea;
            fixAreaItemSpace = attrs.FixAreaItemSpace;
            isFlagShoveItemEnable = attrs.FlagShoveItemEnable;
            clipOffset = attrs.ClipOffset;
            isFlagFocusInScrollBarEnable = attrs.FlagFocusInScrollBarEnable;
            isBreathAniEnable = attrs.BreathAniEnable;
            isBounceAniEnable = attrs.BounceAniEnable;
            isAnimationEnable = attrs.AnimationEnable;
            leftArrowURL = attrs.LeftArrowURL;
            rightArrowURL = attrs.RightArrowURL;
            highContrastLeftArrowURL = attrs.HighContrastLeftArrowURL;
            highContrastRightArrowURL = attrs.HighContrastRightArrowURL;
            isFakeFocusEnable = attrs.FakeFocusEnable;
            titleAnimationType = attrs.TitleAnimationType;
            appearOffset = attrs.AppearOffset;

            // The focus animation type gives the focus-in and focus-out motions of the items.
            focusInDuration = Constants.DURATION_FOCUS_IN;
            focusOutDuration = Constants.DURATION_FOCUS_OUT;
            focusInAlphaFunction = AnimationStyle.NUIAlphaFunction[attrs.FocusAnimationType == FocusAnimationType.Elastic ? AnimationCurve.Elastic : AnimationCurve.Basic];
            focusOutAlphaFunction = AnimationStyle.NUIAlphaFunction[AnimationCurve.Out];
        }

        /// <summary>
        /// Builds the groups and their items' places from the bridge (dropping the ones laid out before); a list
        /// without a valid focus takes its first item (of the first group with items, the one after the header
        /// group when the header is on) as the item to focus.
        /// </summary>
        private void RequestLayout()
        {
            if (itemBridge == null)
            {
                return;
            }
            if (groupList.Count > 0)
            {
                UnloadAllItem();
            }
            itemGroupRect = new Rect(itemGroupRect.X, itemGroupRect.Y, 0, SizeHeight);
            int groupCount = itemBridge.GetGroupCount();
            for (int i = 0; i < groupCount; i++)
            {
                AddItemListGroup(i);
            }
            if (!IsItemIndexValid(curFocusGroupIndex, curFocusItemIndex))
            {
                int first = NextGroupWithItems(isHeaderEnable && GetGroupCount() > 1 ? 0 : -1, 1);
                curFocusGroupIndex = first < 0 ? INVALID_COUNT : first;
                curFocusItemIndex = first < 0 ? INVALID_COUNT : 0;
                tagFocusGroupIndex = Math.Max(0, curFocusGroupIndex);
                tagFocusItemIndex = Math.Max(0, curFocusItemIndex);
                curFocusItem = GetItem(curFocusGroupIndex, curFocusItemIndex);
            }
        }

        /// <summary>
        /// Inserts a group at the index with the bridge's items at their normal sizes: it starts after the group
        /// before it and a group space (the first after the left padding); the groups after it move right by its width.
        /// </summary>
        private void AddItemListGroup(int groupIndex)
        {
            Group previous = GetGroup(groupIndex - 1);
            Group group = new Group() { index = groupIndex };
            group.rect = new Rect(previous == null ? listLeftPadding : previous.EndPos + groupSpace, 0, 0, SizeHeight);
            groupList.Insert(groupIndex, group);
            int itemCount = itemBridge.GetItemCount(groupIndex);
            for (int i = 0; i < itemCount; i++)
            {
                Size size = itemBridge.GetNormalSize(groupIndex, i);
                AddItemToLast(size?.Width ?? 0, size?.Height ?? 0, groupIndex);
            }
            AddGroupDivider(group);
        }

        /// <summary>Moves the focus by a key from a start item: Left and Right to the item before and after, across groups.</summary>
        private void MoveFocus(string keyName, int groupIndex, int itemIndex)
        {
            if (!IsItemIndexValid(groupIndex, itemIndex))
            {
                return;
            }
            int toGroupIndex = groupIndex;
            int toItemIndex = itemIndex;
            bool bRight;
            if (keyName == "Right")
            {
                bRight = true;
                if (itemIndex < GetItemCount(groupIndex) - 1)
                {
                    toItemIndex++;
                }
                else
                {
                    toGroupIndex = NextGroupWithItems(groupIndex, 1);
                    toItemIndex = 0;
                }
            }
            else if (keyName == "Left")
            {
                bRight = false;
                if (itemIndex > 0)
                {
                    toItemIndex--;
                }
                else
                {
                    toGroupIndex = NextGroupWithItems(groupIndex, -1);
                    toItemIndex = toGroupIndex < 0 ? 0 : GetItemCount(toGroupIndex) - 1;
                }
            }
            else
            {
                SendListEvent(ListEventType.FocusMoveOut, curFocusGroupIndex, curFocusItemIndex, keyName == "Up" ? (int)Direction.Up : (int)Direction.Down);
                return;
            }

            // Past an end the focus goes round when the list is circular on that side, else it leaves the list.
            if (toGroupIndex < 0)
            {
                if ((bRight && StateRightCircularEnable) || (!bRight && StateLeftCircularEnable))
                {
                    toGroupIndex = bRight ? NextGroupWithItems(-1, 1) : NextGroupWithItems(GetGroupCount(), -1);
                    toItemIndex = bRight ? 0 : GetItemCount(toGroupIndex) - 1;
                }
                else
                {
                    PlayBounceAni(bRight);
                    SendListEvent(ListEventType.FocusMoveOut, curFocusGroupIndex, curFocusItemIndex, bRight ? (int)Direction.Right : (int)Direction.Left);
                    return;
                }
            }
            // A moving item stays in its group.
            if (CurrentState == States.Moving && toGroupIndex != groupIndex)
            {
                return;
            }

            Position scrollPos;
            bool isToLeft = IsFocusToLeft(groupIndex, itemIndex, toGroupIndex, toItemIndex);
            tagFocusGroupIndex = toGroupIndex;
            tagFocusItemIndex = toItemIndex;
            if (IsNeedScroll(isToLeft, toGroupIndex, toItemIndex, out scrollPos, true))
            {
                itemGroupRect.X = scrollPos.X;
                UpdateLoadedItems(new Position(itemGroupRect.X, itemGroupRect.Y, 0));
                if (isAnimationEnable)
                {
                    if (scrollAni.State == AnimationPlayer.States.Playing)
                    {
                        scrollAni.Stop(AnimationPlayer.EndActions.Cancel);
                    }
                    scrollAni.Clear();
                    scrollAni.Duration = scrollAniDuration;
                    scrollAni.AnimateTo(itemGroup, "PositionX", GetViewPositionX(itemGroup, scrollPos.X), AnimationStyle.NUIAlphaFunction[AnimationCurve.Basic]);
                    scrollAni.Play();
                }
                else
                {
                    itemGroup.PositionX = GetViewPositionX(itemGroup, scrollPos.X);
                }
                NotifyScrollState(scrollPos.X);
            }
            HandleFocusChange(groupIndex, itemIndex, toGroupIndex, toItemIndex);
            SendListEvent(ListEventType.FocusChange, groupIndex, itemIndex, toGroupIndex, toItemIndex);
        }

        /// <summary>The next group (step 1) or the one before (step -1) that has items; -1 when there is none.</summary>
        private int NextGroupWithItems(int groupIndex, int step)
        {
            for (int i = groupIndex + step; i >= 0 && i < GetGroupCount(); i += step)
            {
                if (GetItemCount(i) > 0)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>Respond to a focus out event: the focused item goes back to its size and place, the reminder stops.</summary>
        protected virtual void OnFocusLost(object sourceObj, EventArgs args)
        {
            TNLog.I($"[Name : {Name}] ----------------On focus out-----------------");
            if (CurrentState == States.Normal)
            {
                return;
            }
            if (isMoveEnabled)
            {
                CancelMoveMode();
            }
            StopRemindAni();
            StopRemindTimer();
            StopFloatingAni();
            StopBounceAni();
            oldFocusGroupIndex = curFocusGroupIndex;
            oldFocusItemIndex = curFocusItemIndex;
            CurrentState = States.Normal;
            ScaleItem(curFocusGroupIndex, curFocusItemIndex, false, isAnimationEnable);
            MoveRightItems(curFocusGroupIndex, curFocusItemIndex, 0, isAnimationEnable);
            HideScrollBar(isAnimationEnable);
        }

        /// <summary>Whether focus going from one item to another goes left (to an item before it).</summary>
        private bool IsFocusToLeft(int fromGroupIndex, int fromItemIndex, int toGroupIndex, int toItemIndex)
        {
            return toGroupIndex < fromGroupIndex || (toGroupIndex == fromGroupIndex && toItemIndex < fromItemIndex);
        }

        /// <summary>
        /// Where the strip of items must go for an item (enlarged) to lie within the scroll range: out gives that
        /// position, the result whether it differs from the strip's. With bClamp the strip stays within its ends.
        /// </summary>
        private bool IsNeedScroll(bool isFocusToLeft, int groupIndex, int itemIndex, out Position itemGroupPos, bool bClamp)
        {
            itemGroupPos = new Position(itemGroupRect.X, itemGroupRect.Y, 0);
            Item item = GetItem(groupIndex, itemIndex);
            if (item == null || scrollArea == null || (hasFixArea && groupIndex == 0))
            {
                return false;
            }
            float moveOffset = GetPositionMoveOffset(groupIndex, itemIndex);
            float rangeLeft = scrollRange != null ? scrollRange.X : 0;
            float rangeRight = rangeLeft + (scrollRange != null ? scrollRange.Width : scrollArea.SizeWidth);
            float itemLeft = item.rect.X - (groupIndex == 0 && itemIndex == 0 ? listLeftPadding : 0);
            float itemRight = item.rect.X + item.rect.Width + moveOffset;
            float x = itemGroupRect.X;
            if (isFocusToLeft)
            {
                if (itemLeft + x < rangeLeft)
                {
                    x = rangeLeft - itemLeft;
                }
                else if (itemRight + x > rangeRight)
                {
                    x = rangeRight - itemRight;
                }
            }
            else
            {
                if (itemRight + x > rangeRight)
                {
                    x = rangeRight - itemRight;
                }
                else if (itemLeft + x < rangeLeft)
                {
                    x = rangeLeft - itemLeft;
                }
            }
            if (bClamp)
            {
                float min = Math.Min(0, scrollArea.SizeWidth - (itemGroupRect.Width + moveOffset));
                x = Math.Max(min, Math.Min(0, x));
            }
            itemGroupPos.X = x;
            return Math.Abs(x - itemGroupRect.X) > EPSINON;
        }

        /// <summary>How far an item's growth on focus pushes the items after it: its focused width less its width, plus the focus offset.</summary>
        private float GetPositionMoveOffset(int groupIndex, int itemIndex)
        {
            Item item = GetItem(groupIndex, itemIndex);
            Size size = GetEnlargeSize(groupIndex, itemIndex);
            if (item == null || size == null)
            {
                return 0;
            }
            return Math.Max(0, size.Width - item.rect.Width) + focusOffset;
        }

        /// <summary>The size of an item when focused (the bridge's); null for an item not in the list.</summary>
        private Size GetEnlargeSize(int groupIndex, int itemIndex)
        {
            if (itemBridge == null || !IsItemIndexValid(groupIndex, itemIndex))
            {
                return null;
            }
            return itemBridge.GetFocusedSize(groupIndex, itemIndex);
        }

        /// <summary>The scale of a focused item: its focused size over its normal size (1 when the bridge does not scale it).</summary>
        private Vector3 GetFocusScale(int groupIndex, int itemIndex)
        {
            Item item = GetItem(groupIndex, itemIndex);
            Size size = GetEnlargeSize(groupIndex, itemIndex);
            if (item == null || size == null || !itemBridge.IsNeedScale(groupIndex, itemIndex) || item.rect.Width < EPSINON || item.rect.Height < EPSINON)
            {
                return new Vector3(1, 1, 1);
            }
            return new Vector3(size.Width / item.rect.Width, size.Height / item.rect.Height, 1);
        }

        /// <summary>The scale a pressed item shrinks to: its normal size.</summary>
        private Vector3 GetSelectScale(int groupIndex, int itemIndex)
        {
            return new Vector3(1, 1, 1);
        }

        /// <summary>How far an item sits from its place: the items after the focused one are pushed by its growth.</summary>
        private float GetItemPositionOffset(Item item)
        {
            if (item == null || CurrentState == States.Normal || !IsItemIndexValid(curFocusGroupIndex, curFocusItemIndex))
            {
                return 0;
            }
            if (IsFocusToLeft(item.groupIndex, item.index, curFocusGroupIndex, curFocusItemIndex))
            {
                return GetPositionMoveOffset(curFocusGroupIndex, curFocusItemIndex);
            }
            return 0;
        }

        /// <summary>
        /// Scales an item to its focused scale (bFocus) or back to 1, animated or at once, and tells the bridge of
        /// the focus change. With bJump the end of a scale-down also ends a pending jump when nothing animates.
        /// </summary>
        private void ScaleItem(int groupIndex, int itemIndex, bool bFocus, bool bAni = true, bool bJump = false)
        {
            Item item = GetItem(groupIndex, itemIndex);
            if (item == null)
            {
                return;
            }
            item.IsScaled = bFocus;
            if (item.itemView == null)
            {
                if (bJump && !bFocus)
                {
                    item.scaleDnHandler?.Invoke(this, EventArgs.Empty);
                }
                return;
            }
            itemBridge?.FocusChange(groupIndex, itemIndex, item.itemView, bFocus, false);
            Vector3 scale = bFocus ? GetFocusScale(groupIndex, itemIndex) : new Vector3(1, 1, 1);
            if (bFocus)
            {
                item.itemView.RaiseToTop();
            }
            Animation ani = bFocus ? item.scaleUpAni : item.scaleDnAni;
            if (bAni && ani != null)
            {
                item.StopScaleAni();
                ani.Clear();
                ani.AnimateTo(item.itemView, "Scale", scale);
                ani.Play();
            }
            else
            {
                item.StopScaleAni();
                item.itemView.Scale = scale;
                (bFocus ? item.scaleUpHandler : item.scaleDnHandler)?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>Starts the reminder again: after its interval the focused item breathes, while the list is focused.</summary>
        private void ResetRemindTimer()
        {
            StopRemindTimer();
            if (isBreathAniEnable && CurrentState == States.Focused && remindTimer != null)
            {
                remindTimer.Interval = remindTimerInterval;
                remindTimer.Start();
            }
        }

        private void StopRemindTimer()
        {
            remindTimer?.Stop();
            loopRemindTimer?.Stop();
        }

        /// <summary>The focused item breathes: out to its normal size, a pause, back in to its focused size.</summary>
        private void PlayRemindAni(Item item)
        {
            if (item == null || item.itemView == null || CurrentState != States.Focused || remindAni == null)
            {
                return;
            }
            if (remindAni.State == AnimationPlayer.States.Playing)
            {
                return;
            }
            View remindView = itemBridge.GetRemindView(item.groupIndex, item.index, item.itemView) ?? item.itemView;
            Vector3 focusScale = GetFocusScale(item.groupIndex, item.index);
            remindAni.Clear();
            remindAni.Duration = remindBreathOutDuration + remindIntervalDuration + remindBreathInDuration;
            remindAni.AnimateTo(remindView, "Scale", GetSelectScale(item.groupIndex, item.index), 0, remindBreathOutDuration, AnimationCurve.Basic);
            remindAni.AnimateTo(remindView, "Scale", focusScale, remindBreathOutDuration + remindIntervalDuration, remindBreathOutDuration + remindIntervalDuration + remindBreathInDuration, AnimationCurve.Basic);
            remindAni.Play();
        }

        /// <summary>Stops the breathing; the focused item takes its focused scale again.</summary>
        private void StopRemindAni()
        {
            if (remindAni != null && remindAni.State == AnimationPlayer.States.Playing)
            {
                remindAni.Stop(AnimationPlayer.EndActions.Cancel);
                remindAni.Clear();
                Item item = GetItem(curFocusGroupIndex, curFocusItemIndex);
                if (item?.itemView != null)
                {
                    View remindView = itemBridge.GetRemindView(item.groupIndex, item.index, item.itemView) ?? item.itemView;
                    remindView.Scale = GetFocusScale(item.groupIndex, item.index);
                }
            }
        }

        /// <summary>At an end the strip bounces: it moves out by the bounce offset and back.</summary>
        private void PlayBounceAni(bool bRight)
        {
            if (!isBounceAniEnable || !StateBounceBackEnable || isBouncePlaying || bounceAni == null)
            {
                return;
            }
            isBouncePlaying = true;
            StopRemindTimer();
            float x = GetViewPositionX(itemGroup, itemGroupRect.X);
            float offset = (bRight ? -BounceBackOffset : BounceBackOffset) * (IsRTL ? -1 : 1);
            bounceAni.Clear();
            bounceAni.Duration = bounceAniDelay + bounceAniDuration;
            bounceAni.AnimateTo(itemGroup, "PositionX", x + offset, bounceAniDelay, bounceAniDelay + bounceAniDuration / 2, AnimationCurve.Basic);
            bounceAni.AnimateTo(itemGroup, "PositionX", x, bounceAniDelay + bounceAniDuration / 2, bounceAniDelay + bounceAniDuration, AnimationCurve.Basic);
            bounceAni.Play();
        }

        /// <summary>Stops a bounce; the strip is back at its place.</summary>
        private void StopBounceAni()
        {
            if (bounceAni != null && bounceAni.State == AnimationPlayer.States.Playing)
            {
                bounceAni.Stop(AnimationPlayer.EndActions.Cancel);
                bounceAni.Clear();
                itemGroup.PositionX = GetViewPositionX(itemGroup, itemGroupRect.X);
            }
        }

        /// <summary>Plays the select feedback on the focused item; with bNotify also tells the item was selected.</summary>
        private void PlaySelectAni(bool bNotify)
        {
            PlayPressFeedbackAni();
            if (bNotify)
            {
                SendListEvent(ListEventType.ItemSelected, curFocusGroupIndex, curFocusItemIndex);
            }
        }

        /// <summary>Raises the list's event to its handlers.</summary>
        protected virtual void OnListEvent(ListEventArgs args)
        {
            LinearEventHandlers?.Invoke(this, args);
        }

        /// <summary>Stops the list's own animations with the end action (the tag names which; all of them here).</summary>
        private void StopAnimation(int tag, Animation.EndActions action)
        {
            foreach (AnimationPlayer player in new[] { scrollAni, remindAni, leadFloatingAni, floatingAni, jumpFocusAni, cancelMovingAni, pressFeedbackAni, indicatorAni, addItemAnimation, parallaxAnimation })
            {
                if (player != null && player.State == AnimationPlayer.States.Playing)
                {
                    player.Stop(action);
                }
            }
            if (itemAni != null && itemAni.State == Animation.States.Playing)
            {
                itemAni.Stop(action);
            }
        }

        /// <summary>Makes the pointer's arrows (previous and next page) over the list.</summary>
        private void CreateArrow()
        {
            if (arrowArea != null)
            {
                return;
            }
            arrowArea = new ArrowArea(leftArrowURL, rightArrowURL)
            {
                Size = new Size(SizeWidth, SizeHeight, 0),
            };
            arrowArea.Click += OnArrowClick;
            arrowArea.DoubleClick += OnArrowDoubleClick;
            arrowArea.LongPress += OnArrowLongPress;
            Add(arrowArea);
            arrowArea.ArrowPrev.Hide();
            arrowArea.ArrowNext.Hide();
        }

        /// <summary>Shows the arrows where the list can page: previous when it is scrolled, next when items lie beyond.</summary>
        private void ShowArrow()
        {
            if (arrowArea == null)
            {
                return;
            }
            bool canPrev = itemGroupRect.X < -EPSINON;
            bool canNext = itemGroupRect.X + itemGroupRect.Width > scrollArea.SizeWidth + EPSINON;
            if (IsRTL)
            {
                bool swap = canPrev;
                canPrev = canNext;
                canNext = swap;
            }
            if (canPrev)
            {
                arrowArea.ArrowPrev.Show();
            }
            else
            {
                arrowArea.ArrowPrev.Hide();
            }
            if (canNext)
            {
                arrowArea.ArrowNext.Show();
            }
            else
            {
                arrowArea.ArrowNext.Hide();
            }
        }

        /// <summary>The pointer's state: 0 is hidden (as 052's mouse arrows read it), any other shows the arrows.</summary>
        private void OnPointerStateChange(int state)
        {
            if (state != 0)
            {
                ShowArrow();
            }
            else
            {
                arrowArea?.ArrowPrev?.Hide();
                arrowArea?.ArrowNext?.Hide();
            }
        }

        private ArrowArea.DirectionType ArrowDirectionOf(object sender)
        {
            return sender == arrowArea?.ArrowPrev ? ArrowArea.DirectionType.Left : ArrowArea.DirectionType.Right;
        }

        /// <summary>An arrow pages the list its way.</summary>
        private void OnArrowClick(object sender, EventArgs e)
        {
            PageMove(ArrowDirectionOf(sender) == ArrowArea.DirectionType.Right);
            ShowArrow();
        }

        /// <summary>A double click on an arrow jumps to that end of the list.</summary>
        private void OnArrowDoubleClick(object sender, EventArgs e)
        {
            if (ArrowDirectionOf(sender) == ArrowArea.DirectionType.Right)
            {
                MoveToLast();
            }
            else
            {
                MoveToFirst();
            }
            ShowArrow();
        }

        /// <summary>A long press on an arrow pages the list on each tick until a key or another press.</summary>
        private void OnArrowLongPress(object sender, EventArgs e)
        {
            longPressDirection = ArrowDirectionOf(sender);
            if (longPressTimer == null)
            {
                longPressTimer = new Timer((uint)scrollAniDuration);
                longPressTimer.Tick += OnLongPressTimerTick;
            }
            longPressTimer.Start();
        }

        private bool OnLongPressTimerTick(object source, Timer.TickEventArgs e)
        {
            PageMove(longPressDirection == ArrowArea.DirectionType.Right);
            ShowArrow();
            return true;
        }

        /// <summary>A pointer over the list shows its arrows.</summary>
        private bool OnScrollAreaHoverEvent(object source, HoverEventArgs e)
        {
            ShowArrow();
            return false;
        }

        /// <summary>A horizontal pan scrolls the strip within its ends and loads the items that come into sight.</summary>
        private void OnPanGestureDetected(object source, PanGestureDetector.DetectedEventArgs e)
        {
            if (e?.PanGesture == null || CurrentState == States.Moving)
            {
                return;
            }
            float dx = e.PanGesture.Displacement.X * (IsRTL ? -1 : 1);
            float min = Math.Min(0, scrollArea.SizeWidth - itemGroupRect.Width);
            float x = Math.Max(min, Math.Min(0, itemGroupRect.X + dx));
            if (Math.Abs(x - itemGroupRect.X) < EPSINON)
            {
                return;
            }
            itemGroupRect.X = x;
            itemGroup.PositionX = GetViewPositionX(itemGroup, x);
            UpdateLoadedItems(new Position(itemGroupRect.X, itemGroupRect.Y, 0));
            NotifyScrollState(x);
        }
    }
}
