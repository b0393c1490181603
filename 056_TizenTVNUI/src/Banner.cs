/*
 * Shows a horizontal, optionally looping carousel of bridge-supplied items and animates focus
 * moves through them. SetBridge flattens the bridge's groups into itemList in group-then-item
 * order, and InitializeLayout builds an odd number of LayoutItem slots, centre first and then
 * left/right pairs, enough to span the control. Layout, loading and the entry animation run once
 * both the bridge and attrs exist, triggered by whichever arrives second. A focus change fills
 * every slot's buffer view with the new neighbourhood, plays each slot's flip and swaps buffer and
 * current when it ends. Keys, taps, pans, timers and bridge data events all lead into these focus
 * and item-list methods.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
namespace Tizen.TV.NUI
{
    /// \~english
    /// <summary>
    /// The Banner view.
    /// </summary>
    /// \~korean
    /// <summary>
    /// 배너 뷰 입니다.
    /// </summary>
    public class Banner : Control
    {
        #region TV-Customized methods

        /// <summary>
        /// Vertical offset of the row of items. It is kept in topPadding and applied to itemGroup,
        /// which Initialize creates in every constructor, so it is non-null until Dispose clears
        /// it.
        /// </summary>
        public float ListPositionY
        {
            get
            {
                return topPadding;
            }
            set
            {
                TNLog.I($"[{Name}] value: {value}");
                topPadding = value;

                if (itemGroup != null)
                {
                    itemGroup.PositionY = value;
                }
            }
        }

        /// <summary>
        /// Gap between an item and its caption. Each TextLabel has its top centre pinned to the
        /// slot's bottom centre, so this value becomes the label's PositionY. Slots built later
        /// pick it up in InitLayoutItem.
        /// </summary>
        public float TextSpacing
        {
            get
            {
                return textSpacing;
            }
            set
            {
                TNLog.I($"[{Name}] value: {value}");
                textSpacing = value;

                // Both labels of each slot are set because they swap roles after every flip.
                foreach (LayoutItem layoutItem in layoutItemList)
                {
                    layoutItem.currentText.PositionY = value;
                    layoutItem.bufferText.PositionY = value;
                }
            }
        }

        /// \~english
        /// <summary>
        /// Gets or sets the spacing of Item in normal status.
        /// </summary>
        /// \~korean
        /// <summary>
        /// Normal status에서 아이템 간격을 가져오거나 설정합니다.
        /// </summary>
        public int NormalItemSpacing
        {
            get
            {
                // Unset reads as 0, the same fallback InitializeLayout and PlayFocusInOutAni use.
                return normalItemSpacing ?? default(int);
            }
            set
            {
                TNLog.I($"[{Name}] value: {value}");
                // Only stored; the new gap takes effect at the next focus-in or focus-out
                // animation, which recomputes every side slot's rect.X. A value set here before
                // attrs arrive wins over the attrs value, because OnUpdateForNoCurrentAttrs fills
                // only fields that are still null.
                normalItemSpacing = value;
            }
        }

        /// \~english
        /// <summary>
        /// Gets or sets the spacing of selected item.
        /// </summary>
        /// \~korean
        /// <summary>
        /// 선택된 아이템 간격을 가져오거나 설정합니다.
        /// </summary>
        public int FocusItemSpacing
        {
            get
            {
                return focusItemSpacing ?? default(int);
            }
            set
            {
                TNLog.I($"[{Name}] value: {value}");
                // Only stored; used for side-slot positions while the banner is focused, at layout
                // time and in the focus-in animation.
                focusItemSpacing = value;
            }
        }

        /// \~english
        /// <summary>
        /// Gets or sets the scale of the focused item.
        /// </summary>
        /// \~korean
        /// <summary>
        /// 포커스된 아이템의 배율을 가져오거나 설정합니다.
        /// </summary>
        public float FocusItemScaleFactor
        {
            get
            {
                // Unset reads as 1.0, meaning the focused slot is not enlarged.
                return focusItemScaleFactor ?? 1.0f;
            }
            set
            {
                TNLog.I($"[{Name}] value: {value}");
                // Only stored; read when focus enters, when the layout is built while focused, and
                // by the press, select, return and remind animations.
                focusItemScaleFactor = value;
            }
        }

        /// \~english
        /// <summary>
        /// Gets or sets the scale of Item in normal status.
        /// </summary>
        /// \~korean
        /// <summary>
        /// Normal status에서 아이템 배율을 가져오거나 설정합니다.
        /// </summary>
        public float NormalItemScaleFactor
        {
            get
            {
                return normalItemScaleFactor ?? 1.0f;
            }
            set
            {
                TNLog.I($"[{Name}] value: {value}");
                // Only stored; read by the focus-in, appear and return animations for side slots,
                // and in the offset that keeps a scaled side slot clear of the centre.
                normalItemScaleFactor = value;
            }
        }

        /// \~english
        /// <summary>
        /// Gets or sets enable display the mask or not.
        /// </summary>
        /// \~korean
        /// <summary>
        /// 마스크 표시 여부를 가져오거나 설정합니다.
        /// </summary>
        public bool EnableMask
        {
            get
            {
                return flagMask;
            }
            set
            {
                TNLog.I($"[{Name}] value: {value}");
                flagMask = value;
                // Only visibility changes here; the mask image itself is chosen in InitLayoutItem
                // and the focus in/out helpers, and InitLayoutItem skips both the image and Show
                // while this flag is off.
                for (var i = 0; i < layoutItemList.Count; i++)
                {
                    var item = layoutItemList[i];
                    if (item != null)
                    {
                        if (value)
                        {
                            item.maskBG.Show();
                        }
                        else
                        {
                            item.maskBG.Hide();
                        }
                    }
                }
            }
        }

        /// \~english
        /// <summary>
        /// Gets or sets the status if display Press Feedback motion meets pressing.
        /// </summary>
        /// \~korean
        /// <summary>
        /// 누를 때 누르는 피드백 동작 표시 여부를 가져오거나 설정합니다.
        /// </summary>
        public bool EnableSelectMotion
        {
            get
            {
                return flagPressFeedback;
            }
            set
            {
                TNLog.I($"[{Name}] value: {value}");
                // Checked by OnKey and PlayPressFeedbackAni; when false, a Return key still raises
                // ItemSelected but plays no sound or press motion.
                flagPressFeedback = value;
            }
        }

        /// \~english
        /// <summary>
        /// Gets or sets the status if remind.
        /// </summary>
        /// \~korean
        /// <summary>
        /// 리마인드 상태 여부를 가져오거나 설정합니다.
        /// </summary>
        public bool EnableRemind
        {
            get
            {
                return flagRemind;
            }
            set
            {
                TNLog.I($"[{Name}] value: {value}");
                // Read by ResetRemindTimer at the next focus gain or focus change; turning it off
                // does not stop a remind timer or breath animation that is already running.
                flagRemind = value;
            }
        }

        /// \~english
        /// <summary>
        /// Gets or sets the status if item could be focused automatically.
        /// </summary>
        /// \~korean
        /// <summary>
        /// 아이템이 자동으로 포커스를 받을 수 있는지 설정합니다.
        /// </summary>
        public bool EnableAutoScroll
        {
            get
            {
                return flagAutoScroll;
            }
            set
            {
                TNLog.I($"[{Name}] value: {value}");
                flagAutoScroll = value;
                // scrollTimer exists only after ScrollTimeInterval has been given a non-zero
                // value, so before that the flag is only remembered and ScrollTimeInterval starts
                // the timer later.
                if (scrollTimer != null)
                {
                    if (value)
                    {
                        scrollTimer.Start();
                    }
                    else
                    {
                        scrollTimer.Stop();
                    }
                }
            }
        }

        /// \~english
        /// <summary>
        /// Set the interval of automatic roll.
        /// </summary>
        /// \~korean
        /// <summary>
        /// 자동 롤의 간격을 설정합니다.
        /// </summary>
        public uint ScrollTimeInterval
        {
            set
            {
                TNLog.I($"[{Name}] value: {value}");
                // Zero is ignored, leaving any existing timer and its interval unchanged.
                if (value == 0)
                {
                    return;
                }

                if (scrollTimer == null)
                {
                    // Created on first use; OnScrollTimerTick advances the focus on each tick
                    // until it returns false.
                    scrollTimer = new Timer(value);
                    scrollTimer.Tick += this.OnScrollTimerTick;
                }
                else
                {
                    if (scrollTimer.Interval != value)
                    {
                        scrollTimer.Interval = value;
                    }
                }

                // Start is called even if the timer is already running; SetFocus makes the same
                // call after each focus change.
                if (flagAutoScroll)
                {
                    scrollTimer.Start();
                }
            }
        }

        /// \~english
        /// <summary>
        /// Gets or sets if the items are looping.
        /// </summary>
        /// \~korean
        /// <summary>
        /// 아이템을 루프할지 설정 및 가져옵니다.
        /// </summary>
        public bool EnableLoop
        {
            get
            {
                return flagLoop;
            }
            set
            {
                TNLog.I($"[{Name}] value: {value}");
                // Read by MoveFocus, OnScrollTimerTick and both slot loaders; the loaders never
                // loop a list of exactly one item, whatever this flag says.
                flagLoop = value;
            }
        }

        /// \~english
        /// <summary>
        /// Sets the FocusItemIndex on this banner.
        /// </summary>
        /// \~korean
        /// <summary>
        /// 배너 위치에 포커스 아이템 인덱스를 설정합니다.
        /// </summary>
        public void SetFoucsItemIndex(int itemIndex, int groupIndex = 0)
        {
            TNLog.I($"Set Focus to item {itemIndex} of group {groupIndex}, IsFocused: {IsFocused}");

            // The request is dropped unless the bridge currently has this group and item.
            if (!IsItemIndexValid(groupIndex, itemIndex))
            {
                TNLog.W($"Invalid item index {itemIndex} group index {groupIndex}");
                return;
            }

            if (groupIndex == focusGroupIndex && itemIndex == focusItemIndex)
            {
                TNLog.W("Already focused");
                return;
            }

            // The flip direction comes from comparing (group, item) pairs in order: with focus at
            // (1,0), target (0,5) has a smaller group and flips leftwards, while target (1,3)
            // flips rightwards.
            bool rightDir = true;
            if (groupIndex < focusGroupIndex)
            {
                rightDir = false;
            }
            else if (groupIndex == focusGroupIndex)
            {
                if (itemIndex < focusItemIndex)
                {
                    rightDir = false;
                }
            }

            // SetFocus only records the indexes while attrs is null; with attrs it loads buffers
            // and plays every slot's flip.
            SetFocus(groupIndex, itemIndex, rightDir);
        }

        /// \~english
        /// <summary>
        /// Gets the currently focused item index number.
        /// </summary>
        /// \~korean
        /// <summary>
        /// 현재 포커스된 아이템 번호가져온다.
        /// </summary>
        public void GetFocusItemIndex(out int groupIndex, out int itemIndex)
        {
            // Both are -1 until a first focus is set, and again after the last item is deleted.
            groupIndex = focusGroupIndex;
            itemIndex = focusItemIndex;
        }

        public float TextFontSize
        {
            set
            {
                TNLog.I($"[{Name}] value: {value}");

                // Stored so that InitLayoutItem and OnUpdateForHasCurrentAttrs overwrite the
                // PointSize in TextAttrs with it, keeping this setter in charge of the size.
                textFontSize = value;

                for (var i = 0; i < layoutItemList.Count; i++)
                {
                    var item = layoutItemList[i];
                    if (item != null)
                    {
                        if (item.currentText != null)
                        {
                            item.currentText.PointSize = value;
                        }

                        if (item.bufferText != null)
                        {
                            item.bufferText.PointSize = value;
                        }
                    }
                }
            }
        }

        /// \~english
        /// <summary>
        /// Gets or sets the status if display item text when normal.
        /// </summary>
        /// \~korean
        /// <summary>
        /// Normal 상태에서 아이템 텍스트 표시 여부를 가져오거나 설정합니다.
        /// </summary>
        public bool EnableNormalItemText
        {
            get
            {
                return flagNormalText;
            }
            set
            {
                TNLog.I($"[{Name}] value: {value}");
                flagNormalText = value;

                // Starts at 1 because slot 0 is the centred, focused slot, whose caption is
                // governed by EnableFocusItemText instead.
                for (var i = 1; i < layoutItemList.Count; i++)
                {
                    var item = layoutItemList[i];
                    if (item != null)
                    {
                        item.EnableText = value;

                        // Voice touch follows the caption flag for item views that are Controls;
                        // LoadItem and LoadBufferItem apply the same rule when they bind views
                        // later.
                        var control = item.currentView as Control;
                        if(control != null)
                            control.StateVoiceTouchEnable = value;
                    }
                }
            }
        }

        /// \~english
        /// <summary>
        /// Gets or sets the status if display item text when selected.
        /// </summary>
        /// \~korean
        /// <summary>
        /// 선택된 아이템 텍스트 표시 여부를 가져오거나 설정합니다.
        /// </summary>
        public bool EnableFocusItemText
        {
            get
            {
                return flagFocusText;
            }
            set
            {
                TNLog.I($"[{Name}] value: {value}");
                flagFocusText = value;

                // Slot 0 exists only after InitializeLayout has run; before that the flag is only
                // kept, and InitializeLayout applies it to the centre slot.
                if (layoutItemList.Count == 0)
                {
                    return;
                }

                var item = layoutItemList[0];
                if (item != null)
                {
                    item.EnableText = value;
                }
            }
        }

        /// \~english
        /// <summary>
        /// Trigger Press Feedback motion play.
        /// </summary>
        /// \~korean
        /// <summary>
        /// 누르는 피드백 동작을 재생합니다.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [global::System.Obsolete("Please do not use! This will be deprecated! Please use PlayMotion() instead!")]
        public void Select()
        {
        }

        /// \~english
        /// <summary>
        /// Trigger the animation.
        /// </summary>
        /// \~korean
        /// <summary>
        /// 애니메이션을 재생합니다.
        /// </summary>
        public void PlayAnimation(BannerMotionType motionType)
        {
            TNLog.I($"isFocused:{this.IsFocused} motionType:{motionType} itemIndex: {focusItemIndex} groupIndex: {focusGroupIndex}");

            // Only the press motion checks EnableSelectMotion; SELECT and RETURN play regardless
            // of that flag.
            if (motionType == BannerMotionType.PRESS_FEEDBACK)
            {
                PlayPressFeedbackAni();
            }
            else if (motionType == BannerMotionType.SELECT)
            {
                PlaySelectAni();
            }
            else if (motionType == BannerMotionType.RETURN)
            {
                PlayReturnAni();
            }
        }

        /// \~english
        /// <summary>
        /// Updates an Item.
        /// </summary>
        /// \~korean
        /// <summary>
        /// 아이템 업뎃하기.
        /// </summary>
        public void UpdateItem(int itemIndex, int groupIndex = 0)
        {
            TNLog.I($"Update item {itemIndex} of group {groupIndex}");

            if (!IsItemIndexValid(groupIndex, itemIndex))
            {
                TNLog.W($"Invalid item index {itemIndex} in group {groupIndex}");
                return;
            }

            // Every slot showing this item is refreshed, which can be several slots when looping
            // repeats a short list; buffer views are not refreshed here.
            foreach (LayoutItem layoutItem in layoutItemList)
            {
                if (layoutItem.attachedItem != null)
                {
                    if (layoutItem.attachedItem.groupIndex == groupIndex &&
                        layoutItem.attachedItem.itemIndex == itemIndex)
                    {
                        // The bridge rebinds the existing view to the item's data rather than a
                        // new view being created.
                        bridge.UpdateItem(groupIndex, itemIndex, layoutItem.currentView);
                    }
                }
            }
        }

        /// \~english
        /// <summary>
        /// This event occurs when the banner has selected or it focused item changed.
        /// </summary>
        /// \~korean
        /// <summary>
        /// 이 이벤트는 배너가 선택하거나 초점을 맞춘 항목을 변경할 때 발생합니다.
        /// </summary>
        public event EventHandler<BannerEventArgs> BannerEvent
        {
            add
            {
                // Handlers go to a private event, raised for focus changes by ChangeFocus and for
                // selections by OnKey and taps.
                bannerEventHandlers += value;
            }
            remove
            {
                bannerEventHandlers -= value;
            }
        }

        /// \~english
        /// <summary>
        /// Sets the bridge which provides the banner data.
        /// </summary>
        /// <param name="bridge">The bridge object.</param>
        /// <since_tizen> 5 </since_tizen>
        /// \~korean
        /// <summary>
        /// 배너 데이터를 제공하는 브리지를 설정합니다.
        /// </summary>
        /// <param name="bridge">브리지 객체</param>
        /// <since_tizen> 5 </since_tizen>
        public void SetBridge(BannerViewBridge bridge)
        {
            // A null bridge is ignored and the current one stays in place.
            if (bridge == null)
            {
                return;
            }

            if (this.bridge != null)
            {
                // Unsubscribe from the previous bridge so its data changes no longer edit this
                // banner's item list.
                this.bridge.DataChangeEvent -= OnDataChange;
            }

            this.bridge = bridge;
            // itemList is rebuilt in group-then-item order, the order GetItemIndexInList relies
            // on; for item counts [3,2] it becomes (0,0), (0,1), (0,2), (1,0), (1,1).
            this.itemList.Clear();

            //Init itemList with data sets
            int groupCount = bridge.GetGroupCount();
            for (int i = 0; i < groupCount; i++)
            {
                int itemCount = bridge.GetItemCount(i);
                BannerItem item = null;
                for (int j = 0; j < itemCount; j++)
                {
                    item = new BannerItem();
                    item.groupIndex = i;
                    item.itemIndex = j;

                    this.itemList.Add(item);
                }

            }

            // attrs being set means OnUpdate has already run; otherwise OnUpdateForNoCurrentAttrs
            // builds the layout when attrs arrive.
            if (attrs != null)
            {
                InitializeLayout();
                Load();
                // flagAppearAni is true only when an earlier Appear found no slots, so the entry
                // animation is played now instead of being lost.
                Appear(flagAppearAni);
            }

            // The subscription is made after the item list and slots are in place.
            bridge.DataChangeEvent += OnDataChange;
        }

        /// \~english
        /// <summary>
        /// Gets the banner bridge.
        /// </summary>
        /// <returns>The banner bridge object</returns>
        /// <since_tizen> 5 </since_tizen>
        /// \~korean
        /// <summary>
        /// 배너 브리지를 가져옵니다.
        /// </summary>
        /// <returns>배너 브리지 객체</returns>
        /// <since_tizen> 5 </since_tizen>
        public BannerViewBridge GetBridge()
        {
            return bridge;
        }

        /// \~english
        /// <summary>
        /// This Moving the focus in the banner view. Focus changes by directions.
        /// </summary>
        /// <param name="direction">The direction to move the focus to. Accepted values are Direction.Left or Direction.Right.</param>
        /// <since_tizen> 5 </since_tizen>
        /// \~korean
        /// <summary>
        /// 이 방법은 배너보기의 초점을 이동합니다. 포커스는 방향에 따라 변경됩니다.
        /// </summary>
        /// <param name="direction">초점을 맞출 방향입니다. 허용되는 값은 Direction.Left 또는 Direction.Right 입니다.</param>
        /// <since_tizen> 5 </since_tizen>
        public void MoveFocus(Direction direction)
        {
            TNLog.I($"[{Name}] direction: {direction}");

            // With zero or one item there is nowhere to move.
            if (itemList.Count <= 1)
            {
                TNLog.W($"[{Name}] Don't support move focus, items count: {itemList.Count}");
                return;
            }

            // In right-to-left UI the directions are swapped so Left and Right keep their
            // on-screen meaning against the mirrored layout.
            if (SystemProperty.Instance.UIDirection == UIDirection.RTL)
            {
                if (direction == Direction.Left)
                {
                    direction = Direction.Right;
                }
                else if (direction == Direction.Right)
                {
                    direction = Direction.Left;
                }
            }

            // -1 means the current focus is not in itemList, such as the initial -1,-1, so focus
            // jumps to the first item.
            int focusIndex = GetItemIndexInList(focusGroupIndex, focusItemIndex);
            if (focusIndex == -1)
            {
                SetFocus(0, 0);
                return;
            }
            if (Direction.Left == direction)
            {
                // Without looping the move stops at either end; with looping, index 0 moving left
                // wraps to the last item: for 5 items, (0 - 1 + 5) % 5 = 4.
                if (focusIndex - 1 >= 0 || flagLoop)
                {
                    focusIndex = (focusIndex - 1 + itemList.Count) % itemList.Count;
                    // false plays each slot's flip as a leftward move.
                    SetFocus(itemList[focusIndex].groupIndex, itemList[focusIndex].itemIndex, false);
                }
            }
            else if (Direction.Right == direction)
            {
                // Likewise index 4 moving right on 5 items wraps to (4 + 1) % 5 = 0 when looping.
                if (focusIndex + 1 < itemList.Count || flagLoop)
                {
                    focusIndex = (focusIndex + 1) % itemList.Count;
                    SetFocus(itemList[focusIndex].groupIndex, itemList[focusIndex].itemIndex, true);
                }
            }
        }

        /// \~english
        /// <summary>
        /// Get a specified layout view. Layout view maybe null if the banner is not on screen.
        /// </summary>
        /// <param name="index">The way we count view:  focused view is layouts[0], layouts[1] is the next one to it on right, layouts[-1] is the next one of layouts[0] on left, otherwise on.</param>
        /// <since_tizen> 6 </since_tizen>
        /// \~korean
        /// <summary>
        /// 지정된 레이아웃뷰를 얻습니다. 배너가 화면에 표시되지 않으면 레이아웃 뷰가 null 일 수 있습니다.
        /// </summary>
        /// <param name="index">view를 카운팅 하는 방법 : 포커스가 된 view는 layouts[0], layouts[1]은 오른쪽에 다음으로 포커스가 된 view이며 layouts[-1]은 왼쪽에 layouts[0]의 다음 view 입니다, 그렇지 않은 경우.</param>
        /// <since_tizen> 6 </since_tizen>
        public View GetLayoutView(int index)
        {
            TNLog.I($"[{Name}] index: {index}");
            // Slots are stored as centre, L1, R1, L2, R2, and so on, so index 0 maps to 0, a
            // positive n to 2n and a negative -n to 2n - 1: index 1 gives slot 2 (R1), index -2
            // gives slot 3 (L2). An index beyond the built slots returns null.
            int realIndex = index >= 0 ? 2 * index : 2 * (-index) - 1;
            if (realIndex < layoutItemList.Count)
            {
                var layoutItem = layoutItemList[realIndex];
                if (layoutItem != null)
                {
                    // content holds the slot's item views; it is not the item view itself.
                    return layoutItem.content;
                }
            }

            return null;
        }

        public override void ShowWithAnimation(string opacityMotionCurve = "SinInOut70", int opacityStartTime = 0, int opacityDuration = 1000, float opacityStart = 0, float opacityEnd = 1.0f, string scaleMotionCurve = "SinInOut70", int scaleStartTime = 0, int scaleDuration = 1000, float scaleStart = 0.96f, float scaleEnd = 1f)
        {
            TNLog.I($"[{Name}] opacityStart: {opacityStart} opacityEnd: {opacityEnd} scaleStart: {scaleStart} scaleEnd: {scaleEnd}");
            // The caller's curves and times are not passed on: the base call uses fixed values
            // with start and end both 1, and only the opacity and scale start/end values reach
            // Appear, which animates the slots.
            base.ShowWithAnimation("Basic", 0, 700, 1f, 1f, "Elastic", 0, 700, 1f, 1f);
            Appear(true, opacityStart, opacityEnd, scaleStart, scaleEnd);
        }

        public override void HideWithAnimation(string opacityMotionCurve = "Basic", int opacityStartTime = 0, int opacityDuration = 1000, float opacityStart = 1f, float opacityEnd = 0f, string scaleMotionCurve = "Out", int scaleStartTime = 0, int scaleDuration = 1000, float scaleStart = 1f, float scaleEnd = 0.96f, bool autoDestroy = false)
        {
            // An entry animation still playing is stopped before the hide begins.
            if (appearAni != null && appearAni.State == AnimationPlayer.States.Playing)
            {
                appearAni.Stop(AnimationPlayer.EndActions.StopFinal);
            }
            base.HideWithAnimation(opacityMotionCurve, opacityStartTime, opacityDuration, opacityStart, opacityEnd, scaleMotionCurve, scaleStartTime, scaleDuration, scaleStart, scaleEnd, autoDestroy);
        }

        /// \~english
        /// <summary>
        /// Sets the banner to focused state.
        /// </summary>
        /// \~korean
        /// <summary>
        /// 배너에 포커스가 맞춰집니다.
        /// </summary>
        public override void OnFocusGained()
        {
            TNLog.I($">>>>>>>>> [{Name}] focusedItem: {focusGroupIndex},{focusItemIndex}");

            // Unfinished flips are completed first, so every slot's current and buffer views are
            // swapped before the centre is rescaled.
            foreach (LayoutItem layoutItem in layoutItemList)
            {
                layoutItem.StopFocusChangeAni();
            }

            // Scales the centre up, applies the focus mask and spreads the side slots with the
            // focus spacing.
            PlayFocusInOutAni(true);

            // The bridge is told which view gained focus; focusItemView is the view ChangeFocus
            // last recorded, which can still be null before any item is loaded.
            if (IsItemIndexValid(focusGroupIndex, focusItemIndex))
            {
                if (bridge != null)
                {
                    if (focusItemView != null)
                    {
                        bridge.FocusChange(focusGroupIndex, focusItemIndex, focusItemView, true, false);
                    }
                }
            }

            // Starts the one-shot remind countdown when reminders are enabled.
            ResetRemindTimer();
        }

        /// \~english
        /// <summary>
        /// Clears this banner from focus state.
        /// </summary>
        /// \~korean
        /// <summary>
        /// 배너의 포커스상태를 해제합니다.
        /// </summary>
        public override void OnFocusLost()
        {
            TNLog.I($"[{Name}] <<<<<<<<<");

            // Timers and animations tied to the focused look are stopped, so no breath, select or
            // return motion keeps running on an unfocused banner.
            if (remindTimer != null)
            {
                remindTimer.Stop();
            }

            if (loopRemindTimer != null)
            {
                loopRemindTimer.Stop();
            }

            if (remindAni != null)
            {
                if (remindAni.State == AnimationPlayer.States.Playing)
                {
                    remindAni.Stop(AnimationPlayer.EndActions.Cancel);
                }
            }

            if (selectedAni != null)
            {
                if (selectedAni.State == AnimationPlayer.States.Playing)
                {
                    selectedAni.Stop(AnimationPlayer.EndActions.StopFinal);
                }
            }

            if (returnedAni != null)
            {
                if (returnedAni.State == AnimationPlayer.States.Playing)
                {
                    returnedAni.Stop(AnimationPlayer.EndActions.StopFinal);
                }
            }

            // Flips are completed before the focus-out animation, as in OnFocusGained.
            foreach (LayoutItem layoutItem in layoutItemList)
            {
                layoutItem.StopFocusChangeAni();
            }

            // Restores the normal mask, scale 1 on the centre and the normal spacing for side
            // slots.
            PlayFocusInOutAni(false);

            if (IsItemIndexValid(focusGroupIndex, focusItemIndex))
            {
                if (bridge != null)
                {
                    if (focusItemView != null)
                    {
                        bridge.FocusChange(focusGroupIndex, focusItemIndex, focusItemView, false, false);
                    }
                }
            }
        }

        protected override void Dispose(DisposeTypes type)
        {
            // Managed members are released only for explicit disposal; the base class handles the
            // rest in both cases.
            if (disposed)
                return;
            if (type == DisposeTypes.Explicit)
            {
                if (bridge != null)
                {
                    // Event handlers are detached before anything is released, so none of them
                    // runs on a half-released banner.
                    bridge.DataChangeEvent -= OnDataChange;
                }

                this.UIDirectionChangedEvent -= OnUIDirectionChagned;

                if (panGestureDetector != null)
                {
                    panGestureDetector.Detected -= this.OnPanGestureDetected;
                    panGestureDetector.Dispose();
                    panGestureDetector = null;
                }

                if (tapGestureDetector != null)
                {
                    tapGestureDetector.Detected -= this.OnTapGestureDetected;
                    tapGestureDetector.Dispose();
                    tapGestureDetector = null;
                }

                if (loopRemindTimer != null)
                {
                    loopRemindTimer.Tick -= this.OnLoopReminderTimer;
                    loopRemindTimer.Stop();
                    loopRemindTimer.Dispose();
                    loopRemindTimer = null;
                }

                if (remindTimer != null)
                {
                    remindTimer.Tick -= this.OnReminderTimer;
                    remindTimer.Stop();
                    remindTimer.Dispose();
                    remindTimer = null;
                }

                if (remindAni != null)
                {
                    remindAni.Finished -= this.OnRemindAniFinished;
                    remindAni.Stop(AnimationPlayer.EndActions.Cancel);
                    remindAni.Dispose();
                    remindAni = null;
                }

                if (selectedAni != null)
                {
                    selectedAni.Stop(AnimationPlayer.EndActions.Cancel);
                    selectedAni.Dispose();
                    selectedAni = null;
                }

                if (returnedAni != null)
                {
                    returnedAni.Stop(AnimationPlayer.EndActions.Cancel);
                    returnedAni.Dispose();
                    returnedAni = null;
                }

                if (scrollTimer != null)
                {
                    scrollTimer.Tick -= this.OnScrollTimerTick;
                    scrollTimer.Stop();
                    scrollTimer.Dispose();
                    scrollTimer = null;
                }

                if (focusInOutAni != null)
                {
                    focusInOutAni.Stop(AnimationPlayer.EndActions.Cancel);
                    focusInOutAni.Dispose();
                    focusInOutAni = null;
                }

                if (appearAni != null)
                {
                    appearAni.Stop(AnimationPlayer.EndActions.Cancel);
                    appearAni.Dispose();
                    appearAni = null;
                }

                // Each slot's current and buffer views are handed back through UnloadItem and
                // UnloadBufferItem before the slot is removed and disposed.
                foreach(var layout in layoutItemList)
                {
                    UnloadItem(layout);
                    UnloadBufferItem(layout);
                    if (itemGroup != null)
                    {
                        itemGroup.Remove(layout);
                    }
                    layout.Dispose();
                }
                // Cleared so any later call sees an empty slot list.
                layoutItemList.Clear();

                if (itemGroup != null)
                {
                    Remove(itemGroup);
                    itemGroup.Dispose();
                    itemGroup = null;
                }
            }

            base.Dispose(type);
        }

        #endregion TV-Customized methods

        #region private member variables

        // Image attributes
        private int? normalItemSpacing;
        /// <summary>
        /// Nullable fields mean "not set yet": OnUpdateForNoCurrentAttrs copies an attrs value only
        /// into a field that is still null, so property setters called earlier take priority.
        /// </summary>
        private int? focusItemSpacing;
        private float? normalItemScaleFactor;
        private float? focusItemScaleFactor;
        private Color normalMaskStrokeColor;
        private float? normalMaskStrokeWidth;
        private Color focusMaskStrokeColor;
        private float? focusMaskStrokeWidth;
        /// <summary>
        /// Mask sources are tried in the order image attrs, then URL with border, then stroke
        /// colour and width; only the first one present is applied.
        /// </summary>
        private string normalMaskImageURL;
        private Rectangle normalMaskImageBorder;
        private string focusMaskImageURL;
        private Rectangle focusMaskImageBorder;
        private ImageAttributes normalMaskImageAttrs;
        private ImageAttributes focusMaskImageAttrs;
        private float? textFontSize;
        private View itemGroup;
        /// <summary>
        /// Vertical offset applied to itemGroup through ListPositionY.
        /// </summary>
        private float topPadding = 0;
        private float textSpacing = 0;

        private BannerViewBridge bridge = null;
        /// <summary>
        /// One entry per bridge item in group-then-item order; entries are edited in place by
        /// ResetData, InsertItem and DeleteItem.
        /// </summary>
        private List<BannerItem> itemList = new List<BannerItem>();
        /// <summary>
        /// Slots in the order centre, L1, R1, L2, R2 and so on; the count is always odd, so loops
        /// handle slot 0 and then walk Count / 2 left/right pairs.
        /// </summary>
        private List<LayoutItem> layoutItemList = new List<LayoutItem>();
        private event EventHandler<BannerEventArgs> bannerEventHandlers;

        /// <summary>
        /// -1 means no focus; these change only in ChangeFocus, in SetFocus before attrs exist, and
        /// in the item edit methods.
        /// </summary>
        private int focusGroupIndex = -1;
        private int focusItemIndex = -1;
        /// <summary>
        /// View of the focused item as last passed to ChangeFocus; the bridge is told when it gains
        /// or loses focus.
        /// </summary>
        private View focusItemView = null;

        /**
         * There is focus change motion while selecting motion playing!
         * These two animation players have done tasks which are supposed
         * to be done by one animation player, but which can't because the
         * Cancel action doesn't help.
         * The focus changing waiting for tiny selecting motion is not what
         * we want.
         */
        private AnimationPlayer selectedAni;
        private AnimationPlayer returnedAni;
        private AnimationPlayer focusInOutAni = null;
        private AnimationPlayer appearAni = null;
        /// <summary>
        /// Set when Appear is requested before any slot exists, so the next Appear after layout
        /// plays the entry animation.
        /// </summary>
        private bool flagAppearAni = false;

        private Timer scrollTimer = null;
        /// <summary>
        /// Looping is on by default.
        /// </summary>
        private bool flagLoop = true;
        /// <summary>
        /// Auto-scroll is on by default but has no effect until ScrollTimeInterval creates the
        /// timer.
        /// </summary>
        private bool flagAutoScroll = true;

        /// <summary>
        /// One-shot countdown restarted on each focus change and focus gain; when it fires, the
        /// breath animation plays once.
        /// </summary>
        private Timer remindTimer;
        /// <summary>
        /// Repeating timer started after each breath animation ends, replaying the breath while the
        /// banner stays focused.
        /// </summary>
        private Timer loopRemindTimer;
        private AnimationPlayer remindAni;
        private bool flagRemind = false;

        private bool flagMask = true;
        private bool flagNormalText = true;
        private bool flagFocusText = true;

        private bool flagPressFeedback = true;
        /// <summary>
        /// The pan detector is attached to itemGroup in Initialize; the tap detector is attached to
        /// each slot as InitializeLayout creates it.
        /// </summary>
        private PanGestureDetector panGestureDetector;
        private TapGestureDetector tapGestureDetector;

        #endregion private member variables

        #region constructor

        /// <summary>
        /// Create a banner view which arranges all images in layout. Applies default banner style.
        /// </summary>
        /// <param name="attrs">Attributes to customize the banner.</param>
        /// <since_tizen>3</since_tizen>
        public Banner(Attributes attrs = null) : base(attrs, typeof(Banner).Name)
        {
            // Initialize creates itemGroup and the gesture detectors; slots are built only after
            // both attrs and a bridge are present.
            Initialize();
        }

        public Banner(string style) : base(style, typeof(Banner).Name)
        {
            Initialize();
        }
        #endregion constructor
        #region public nested classes

        /// <summary> The Attributes of Banner. </summary>
        /// <since_tizen> 5 </since_tizen>
        public class Attributes : Control.Attributes
        {
            public int? NormalItemSpacing;
            public int? FocusItemSpacing;

            public Color NormalMaskStrokeColor;
            public float? NormalMaskStrokeWidth;
            [EditorBrowsable(EditorBrowsableState.Never)]
            [Obsolete("Please do not use! This will be deprecated! Please use NormalMaskImageAttrs instead!")]
            public string NormalMaskImageURL;
            [EditorBrowsable(EditorBrowsableState.Never)]
            [Obsolete("Please do not use! This will be deprecated! Please use NormalMaskImageAttrs instead!")]

            public Rectangle NormalMaskImageBorder;
            public ImageAttributes NormalMaskImageAttrs;

            public Color FocusMaskStrokeColor;
            public float? FocusMaskStrokeWidth;
            [EditorBrowsable(EditorBrowsableState.Never)]
            [Obsolete("Please do not use! This will be deprecated! Please use FocusMaskImageAttrs instead!")]
            public string FocusMaskImageURL;
            [EditorBrowsable(EditorBrowsableState.Never)]
            [Obsolete("Please do not use! This will be deprecated! Please use FocusMaskImageAttrs instead!")]
            public Rectangle FocusMaskImageBorder;
            public ImageAttributes FocusMaskImageAttrs;

            public float? FocusItemScaleFactor;
            public float? NormalItemScaleFactor;

            public TextAttributes TextAttrs;

            // Remind timer interval
            public uint RemindTimerInterval;
            // Loop remind timer interval
            public uint LoopRemindTimerInterval;

            // Remind animation style
            public int RemindBreathOutDuration;
            /// <summary>
            /// Timings used by PlayRemindAni, in the same unit as the other animation start and end
            /// times: a breath shrinks the focused item over BreathIn, grows it back over
            /// BreathOut, and Interval is the pause before the second breath.
            /// </summary>
            public int RemindBreathInDuration;
            public int RemindIntervalDuration;

            /// <summary> Create banner with Attribute default parameters. </summary>
            /// <since_tizen> 5 </since_tizen>
            public Attributes() : base()
            {
                // Defaults: reminders start 15000 ms after a focus change and repeat every 5000
                // ms; one breath cycle is 500 in, 668 out and 83 pause.
                RemindTimerInterval = 15000;
                LoopRemindTimerInterval = 5000;
                RemindBreathInDuration = 500;
                RemindBreathOutDuration = 668;
                RemindIntervalDuration = 83;
            }

            /// <summary> Create banner with Attribute parameters. </summary>
            /// <param name="attrs"> Attributes to customize the banner. </param>
            /// <since_tizen> 5 </since_tizen>
            public Attributes(Attributes attrs) : base(attrs)
            {
                // A null source leaves every field at its type default, so RemindTimerInterval is
                // 0, which ResetRemindTimer treats as reminders off.
                if (attrs == null)
                {
                    return;
                }

                NormalItemSpacing = attrs.NormalItemSpacing;
                FocusItemSpacing = attrs.FocusItemSpacing;

                if (attrs.NormalMaskStrokeColor != null)
                {
                    // Colours, rectangles, image and text attributes are copied into new objects
                    // so the copy can be changed without touching the source.
                    NormalMaskStrokeColor = new Color(attrs.NormalMaskStrokeColor.R, attrs.NormalMaskStrokeColor.G, attrs.NormalMaskStrokeColor.B, attrs.NormalMaskStrokeColor.A);
                }
                NormalMaskStrokeWidth = attrs.NormalMaskStrokeWidth;
                NormalMaskImageURL = attrs.NormalMaskImageURL;
                if (attrs.NormalMaskImageBorder != null)
                {
                    NormalMaskImageBorder = new Rectangle(attrs.NormalMaskImageBorder.X, attrs.NormalMaskImageBorder.Y, attrs.NormalMaskImageBorder.Width, attrs.NormalMaskImageBorder.Height);
                }
                if (attrs.NormalMaskImageAttrs != null)
                {
                    NormalMaskImageAttrs = attrs.NormalMaskImageAttrs.Clone() as ImageAttributes;
                }

                if (attrs.FocusMaskStrokeColor != null)
                {
                    FocusMaskStrokeColor = new Color(attrs.FocusMaskStrokeColor.R, attrs.FocusMaskStrokeColor.G, attrs.FocusMaskStrokeColor.B, attrs.FocusMaskStrokeColor.A);
                }
                FocusMaskStrokeWidth = attrs.FocusMaskStrokeWidth;
                FocusMaskImageURL = attrs.FocusMaskImageURL;
                if (attrs.FocusMaskImageBorder != null)
                {
                    FocusMaskImageBorder = new Rectangle(attrs.FocusMaskImageBorder.X, attrs.FocusMaskImageBorder.Y, attrs.FocusMaskImageBorder.Width, attrs.FocusMaskImageBorder.Height);
                }
                if (attrs.FocusMaskImageAttrs != null)
                {
                    FocusMaskImageAttrs = attrs.FocusMaskImageAttrs.Clone() as ImageAttributes;
                }

                FocusItemScaleFactor = attrs.FocusItemScaleFactor;
                NormalItemScaleFactor = attrs.NormalItemScaleFactor;

                if (attrs.TextAttrs != null)
                {
                    TextAttrs = attrs.TextAttrs.Clone() as TextAttributes;
                }

                RemindTimerInterval = attrs.RemindTimerInterval;
                LoopRemindTimerInterval = attrs.LoopRemindTimerInterval;
                RemindBreathOutDuration = attrs.RemindBreathOutDuration;
                RemindBreathInDuration = attrs.RemindBreathInDuration;
                RemindIntervalDuration = attrs.RemindIntervalDuration;
            }

            /// <summary> Create a clone. </summary>
            /// <since_tizen> 5 </since_tizen>
            public override Control.Attributes Clone()
            {
                return new Attributes(this);
            }
        }
        #endregion public nested classes
        #region TV-Customized methods
        /// <summary>
        /// Motions accepted by PlayAnimation.
        /// </summary>
        public enum BannerMotionType
        {
            PRESS_FEEDBACK,
            SELECT,
            RETURN,
        }

        /// <summary>
        /// param carries [old group, old item, new group, new item] for FocusChange and [group,
        /// item] for ItemSelected; unused entries stay 0.
        /// </summary>
        public class BannerEventArgs : EventArgs
        {
            public BannerEventType EventType { get; set; }

            //Event params
            public int[] param = new int[4];
        }

        /// <summary>
        /// FocusChange is raised by ChangeFocus; ItemSelected by the Return key and by taps.
        /// </summary>
        public enum BannerEventType
        {
            FocusChange,
            ItemSelected
        }
        #endregion TV-Customized methods
        #region private nested classes
        /// <summary>
        /// One on-screen position of the carousel with a current view and a buffer view. A focus
        /// change loads the next item into the buffer, PlayFlipAni slides the current out and the
        /// buffer in, and OnFlipAniFinished swaps the two views, the two captions and the two item
        /// references.
        /// </summary>
        private class LayoutItem : Control
        {
            // Only the current currentView is added to `content'.
            public View content;
            public ImageView maskBG;

            /// <summary>
            /// currentView sits inside content; bufferView is added by LoadBufferItem and detached
            /// again when a flip ends.
            /// </summary>
            public View currentView;
            public View bufferView;

            public TextLabel currentText;
            public TextLabel bufferText;
            /// <summary>
            /// Item types reported by the bridge; when a new item's type differs, the old view is
            /// unloaded so the bridge supplies a view of the matching type.
            /// </summary>
            public int currentViewType = 0;
            public int bufferViewType = 0;

            /// <summary>
            /// Bridge entries whose views are current and buffered; compared by reference to skip
            /// reloading the same entry.
            /// </summary>
            public BannerItem attachedItem;
            public BannerItem bufferedItem;

            /// <summary>
            /// Signed position: 0 for the centre, -n for the n-th slot on the left, +n on the
            /// right; tap handling adds it to the focused list index.
            /// </summary>
            public int layoutIndex;
            /// <summary>
            /// Resting geometry: X is the offset from the centre in left-to-right terms and is
            /// multiplied by -1 in right-to-left UI before it becomes PositionX.
            /// </summary>
            public Rect rect = new Rect(0, 0, 0, 0);

            private AnimationPlayer flipAni;
            private AnimationPlayer textOpacityAni;
            /// <summary>
            /// Whether captions are shown; a flip fades in the incoming caption only when this is
            /// true.
            /// </summary>
            private bool flagTextEnabled = true;

            public LayoutItem()
            {
                ParentOrigin = ParentOrigin.Center;
                PivotPoint = PivotPoint.Center;
                PositionUsesPivotPoint = true;
                // Slots start invisible; Appear, or a flip bringing a view into an empty slot,
                // makes them visible.
                Opacity = 0;

                // content fills the slot and clips to it, so item views made larger than the slot
                // are cropped at its edges.
                content = new View()
                {
                    Name = "Content",
                    ParentOrigin = ParentOrigin.Center,
                    PivotPoint = PivotPoint.Center,
                    PositionUsesPivotPoint = true,
                    WidthResizePolicy = ResizePolicyType.FillToParent,
                    HeightResizePolicy = ResizePolicyType.FillToParent,
                    ClippingMode = ClippingModeType.ClipToBoundingBox
                };
                Add(content);

                maskBG = new ImageView()
                {
                    Name = "Mask",
                    ParentOrigin = ParentOrigin.Center,
                    PivotPoint = PivotPoint.Center,
                    PositionUsesPivotPoint = true,
                    WidthResizePolicy = ResizePolicyType.FillToParent,
                    HeightResizePolicy = ResizePolicyType.FillToParent,
                };
                Add(maskBG);
                // The mask starts hidden; InitLayoutItem shows it when masks are enabled.
                maskBG.Hide();

                // Captions hang below the slot: the label's top centre is pinned to the slot's
                // bottom centre, and PositionY later adds the text spacing.
                currentText = new TextLabel()
                {
                    Name = "CenterText",
                    ParentOrigin = ParentOrigin.BottomCenter,
                    PivotPoint = PivotPoint.TopCenter,
                    PositionUsesPivotPoint = true,
                    WidthResizePolicy = ResizePolicyType.SizeFixedOffsetFromParent,
                    HeightResizePolicy = ResizePolicyType.UseNaturalSize,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    Opacity = 0,
                    MatchSystemLanguageDirection = true
                };
                Add(currentText);

                // Second caption used during flips; it swaps with currentText when each flip ends.
                bufferText = new TextLabel()
                {
                    Name = "CenterText",
                    ParentOrigin = ParentOrigin.BottomCenter,
                    PivotPoint = PivotPoint.TopCenter,
                    PositionUsesPivotPoint = true,
                    WidthResizePolicy = ResizePolicyType.SizeFixedOffsetFromParent,
                    HeightResizePolicy = ResizePolicyType.UseNaturalSize,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    Opacity = 0,
                    MatchSystemLanguageDirection = true
                };
                Add(bufferText);
            }

            protected override void Dispose(DisposeTypes type)
            {
                TNLog.I($"[{Name}] Dispose type {type}");
                if (disposed)
                    return;
                // Only explicit disposal releases the children; Banner.Dispose hands the item
                // views back through the bridge before disposing the slot.
                if (type == DisposeTypes.Explicit)
                {
                    if (flipAni != null)
                    {
                        flipAni.Finished -= OnFlipAniFinished;
                        flipAni.Stop(AnimationPlayer.EndActions.Cancel);
                        flipAni.Dispose();
                        flipAni = null;
                    }

                    if (textOpacityAni != null)
                    {
                        textOpacityAni.Stop(AnimationPlayer.EndActions.Cancel);
                        textOpacityAni.Dispose();
                        textOpacityAni = null;
                    }

                    if (maskBG != null)
                    {
                        Remove(maskBG);
                        maskBG.Dispose();
                        maskBG = null;
                    }

                    if (currentText != null)
                    {
                        Remove(currentText);
                        currentText.Dispose();
                        currentText = null;
                    }

                    if (bufferText != null)
                    {
                        Remove(bufferText);
                        bufferText.Dispose();
                        bufferText = null;
                    }

                    if (content != null)
                    {
                        Remove(content);
                        content.Dispose();
                        content = null;
                    }
                }
                base.Dispose(type);
            }

            public void PlayFlipAni(bool rightDir)
            {
                // Nothing to animate when the slot holds neither a current nor a buffer view.
                if (currentView == null && bufferView == null)
                {
                    return;
                }

                if (flipAni == null)
                {
                    flipAni = new AnimationPlayer(AnimatorType.NUIAnimator)
                    {
                        DefaultAnimationCurve = AnimationCurve.SinInOut
                    };
                    flipAni.Finished += OnFlipAniFinished;
                }

                // A flip still running is completed first, so the views are swapped before the new
                // timeline is built.
                StopFocusChangeAni();

                TNLog.D($"[{Name}] +++++++++++++ currentView: [{currentView}] bufferView: [{bufferView}] Opacity: {Opacity}");
                // The mask stays above both views during the slide.
                maskBG.RaiseToTop();
                // Moving right sends the current view 30 units left and brings the buffer in from
                // 30 units right; moving left mirrors this, and scale mirrors both again in
                // right-to-left UI.
                float aniPositionX = rightDir ? -30.0f : 30.0f;
                float scale = SystemProperty.Instance.UIDirection == UIDirection.LTR ? 1 : -1;
                flipAni.Clear();
                if (currentView != null)
                {
                    flipAni.AnimateTo(currentView, "PositionX", aniPositionX * scale, startTime: 0, endTime: 833);
                    // With both views present they cross-fade; with only a current view the whole
                    // slot fades out, since nothing replaces it.
                    if (bufferView != null)
                    {
                        flipAni.AnimateTo(currentView, "Opacity", 0.0f, startTime: 0, endTime: 500);
                    }
                    else
                    {
                        flipAni.AnimateTo(this, "Opacity", 0.0f, startTime: 0, endTime: 833);
                    }
                }

                if (currentText != null)
                {
                    currentText.RaiseToTop();
                    flipAni.AnimateTo(currentText, "PositionX", aniPositionX * scale, startTime: 0, endTime: 833);
                    flipAni.AnimateTo(currentText, "Opacity", 0.0f, startTime: 0, endTime: 500);
                }

                if (bufferView != null)
                {
                    bufferView.LowerToBottom();
                    // The buffer starts on the side opposite to where the current view leaves, for
                    // example +30 on a rightward move, and slides to 0 between 67 and 900.
                    bufferView.PositionX = -aniPositionX * scale;
                    flipAni.AnimateTo(bufferView, "PositionX", 0.0f, startTime: 67, endTime: 900);
                    // When the slot was empty the buffer view is made opaque at once and the slot
                    // itself fades in instead.
                    if (currentView != null)
                    {
                        flipAni.AnimateTo(bufferView, "Opacity", 1.0f, startTime: 67, endTime: 900);
                    }
                    else
                    {
                        bufferView.Opacity = 1.0f;
                        flipAni.AnimateTo(this, "Opacity", 1.0f, startTime: 67, endTime: 900);
                    }
                }

                if (bufferText != null)
                {
                    // A disabled caption is only recentred, so it stays hidden.
                    if (flagTextEnabled == true)
                    {
                        bufferText.PositionX = -aniPositionX * scale;
                        flipAni.AnimateTo(bufferText, "PositionX", 0.0f, startTime: 67, endTime: 900);
                        flipAni.AnimateTo(bufferText, "Opacity", 1.0f, startTime: 67, endTime: 900);
                    }
                    else
                    {
                        bufferText.PositionX = 0;
                    }
                }

                flipAni.Play();
            }

            /// <summary>
            /// After stopping, the swap handler is called directly, so views, captions and items
            /// are exchanged immediately rather than waiting for the Finished event.
            /// </summary>
            public void StopFocusChangeAni()
            {
                if (flipAni != null)
                {
                    if (flipAni.State == AnimationPlayer.States.Playing)
                    {
                        flipAni.Stop(AnimationPlayer.EndActions.StopFinal);
                        flipAni.Clear();
                        OnFlipAniFinished(flipAni, new EventArgs());
                    }
                }
            }

            /// <summary>
            /// After the swap the outgoing view becomes bufferView and is detached from content; it
            /// stays in bufferView so LoadBufferItem can reuse it or UnloadBufferItem can return it
            /// to the bridge.
            /// </summary>
            private void OnFlipAniFinished(object sender, EventArgs e)
            {
                View tmp = currentView;
                currentView = bufferView;
                bufferView = tmp;

                if (bufferView != null)
                {
                    content.Remove(bufferView);
                }

                TextLabel tmpText = currentText;
                currentText = bufferText;
                bufferText = tmpText;

                // Item references swap too, so attachedItem names the entry whose view is now
                // current.
                BannerItem tmpAttachedItem = attachedItem;
                attachedItem = bufferedItem;
                bufferedItem = tmpAttachedItem;

                TNLog.D($"[{Name}] ------- currentView: [{currentView}] bufferView: [{bufferView}]");
            }

            public bool EnableText
            {
                set
                {
                    TNLog.D($"[{Name}] value: {value}");

                    // Repeating the same value is ignored, so the fade is not restarted.
                    if (flagTextEnabled == value)
                    {
                        return;
                    }

                    flagTextEnabled = value;

                    // Only the current caption fades; the buffer caption follows flagTextEnabled
                    // at the next flip.
                    if (currentText != null)
                    {
                        if (textOpacityAni == null)
                        {
                            textOpacityAni = new AnimationPlayer(500, AnimatorType.NUIAnimator)
                            {
                                DefaultAnimationCurve = AnimationCurve.SinInOut
                            };
                        }
                        else if (textOpacityAni.State == AnimationPlayer.States.Playing)
                        {
                            textOpacityAni.Stop(AnimationPlayer.EndActions.Cancel);
                        }

                        textOpacityAni.Clear();
                        textOpacityAni.AnimateTo(currentText, "Opacity", value ? 1.0f : 0.0f);
                        textOpacityAni.Play();
                    }
                }
            }
        }

        /// <summary>
        /// Position of one bridge item; slots hold references to these objects, and the list edit
        /// methods renumber them in place.
        /// </summary>
        private class BannerItem
        {
            public int groupIndex;
            public int itemIndex;
        }

        #endregion private nested classes
        #region Private member methods

        /// \~english
        /// <summary>
        /// Update the member variables of this instance from the passed-in attributes.
        /// </summary>
        /// <param name="attrs">Attributes to customize this instance.</param>
        /// <since_tizen> 5 </since_tizen>
        /// \~korean
        /// <summary>
        /// 전달된 속성에서 이 인스턴스의 멤버 변수를 업데이트합니다.
        /// </summary>
        /// <param name="attrs">이 인스턴스를 사용자 정의하는 속성입니다.</param>
        /// <since_tizen> 5 </since_tizen>
        protected override void OnUpdate(Control.Attributes attrs)
        {
            TNLog.D($"[{Name}] Width: {SizeWidth} Height: {SizeHeight}");
            // The first update stores attrs and applies them; later updates merge only changed
            // mask and text settings, and only when both old and new attributes are
            // Banner.Attributes.
            if (this.attrs == null)
            {
                this.attrs = attrs;
                OnUpdateForNoCurrentAttrs(attrs);
            }
            else
            {
                Attributes currentAttrs = this.attrs as Attributes;
                if (currentAttrs != null)
                {
                    Attributes newAttrs = attrs as Attributes;
                    if (newAttrs != null)
                    {
                        OnUpdateForHasCurrentAttrs(currentAttrs, ref newAttrs);
                    }
                }
            }
        }

        private void OnUpdateForNoCurrentAttrs(Control.Attributes attrs)
        {
            Attributes newAttrs = attrs as Attributes;
            if (newAttrs != null)
            {
                // Each nullable value is taken from attrs only if a property setter has not
                // already set it.
                if (!normalItemSpacing.HasValue && newAttrs.NormalItemSpacing.HasValue)
                {
                    normalItemSpacing = newAttrs.NormalItemSpacing.Value;
                }

                if (!focusItemSpacing.HasValue && newAttrs.FocusItemSpacing.HasValue)
                {
                    focusItemSpacing = newAttrs.FocusItemSpacing.Value;
                }

                if (!normalItemScaleFactor.HasValue && newAttrs.NormalItemScaleFactor.HasValue)
                {
                    normalItemScaleFactor = newAttrs.NormalItemScaleFactor.Value;
                }

                if (!focusItemScaleFactor.HasValue && newAttrs.FocusItemScaleFactor.HasValue)
                {
                    focusItemScaleFactor = newAttrs.FocusItemScaleFactor.Value;
                }

                if (normalMaskStrokeColor == null && newAttrs.NormalMaskStrokeColor != null)
                {
                    normalMaskStrokeColor = newAttrs.NormalMaskStrokeColor;
                }

                if (!normalMaskStrokeWidth.HasValue && newAttrs.NormalMaskStrokeWidth.HasValue)
                {
                    normalMaskStrokeWidth = newAttrs.NormalMaskStrokeWidth.Value;
                }

                // Mask image URL, border and image attrs are taken as given, replacing earlier
                // values.
                normalMaskImageURL = newAttrs.NormalMaskImageURL;
                normalMaskImageBorder = newAttrs.NormalMaskImageBorder;
                normalMaskImageAttrs = newAttrs.NormalMaskImageAttrs;

                if (focusMaskStrokeColor == null && newAttrs.FocusMaskStrokeColor != null)
                {
                    focusMaskStrokeColor = newAttrs.FocusMaskStrokeColor;
                }

                if (!focusMaskStrokeWidth.HasValue && newAttrs.FocusMaskStrokeWidth.HasValue)
                {
                    focusMaskStrokeWidth = newAttrs.FocusMaskStrokeWidth.Value;
                }

                focusMaskImageURL = newAttrs.FocusMaskImageURL;
                focusMaskImageBorder = newAttrs.FocusMaskImageBorder;
                focusMaskImageAttrs = newAttrs.FocusMaskImageAttrs;

                // The font size in TextAttrs is used only if TextFontSize was not set first.
                if (!textFontSize.HasValue)
                {
                    if (newAttrs.TextAttrs != null)
                    {
                        textFontSize = newAttrs.TextAttrs.PointSize;
                    }
                }

                // With a bridge already present, attrs arriving second triggers layout, load and
                // appear, mirroring SetBridge.
                if (bridge != null)
                {
                    InitializeLayout();
                    Load();
                    Appear(flagAppearAni);
                }
            }
        }

        private void OnUpdateForHasCurrentAttrs(Attributes currentAttrs, ref Attributes newAttrs)
        {
            // Update mask
            if (flagMask && layoutItemList.Count > 0)
            {
                // Focus mask sources are tried in order: image attrs with a URL, then a changed
                // URL with its border, then a changed stroke colour or width. Only the first match
                // is applied, and it reaches slot 0 only while the banner is focused.
                if (newAttrs.FocusMaskImageAttrs != null
                    && newAttrs.FocusMaskImageAttrs.ResourceURL != null)
                {
                    TNLog.D($"Update focusMaskImageAttrs.ResourceURL: {newAttrs.FocusMaskImageAttrs.ResourceURL}" +
                        $" Opacity: {newAttrs.FocusMaskImageAttrs.Opacity}");
                    // The new value goes into both the stored attrs, so later comparisons see it,
                    // and the field the slots read.
                    currentAttrs.FocusMaskImageAttrs = focusMaskImageAttrs = newAttrs.FocusMaskImageAttrs;
                    if (IsFocused)
                    {
                        ApplyAttributes(layoutItemList[0].maskBG, focusMaskImageAttrs);
                    }
                }
                else if (newAttrs.FocusMaskImageURL != null
                    && !newAttrs.FocusMaskImageURL.Equals(currentAttrs.FocusMaskImageURL))
                {
                    TNLog.D("Update FocusMaskImageURL: " + newAttrs.FocusMaskImageURL);
                    currentAttrs.FocusMaskImageURL = focusMaskImageURL = newAttrs.FocusMaskImageURL;
                    currentAttrs.FocusMaskImageBorder = focusMaskImageBorder = newAttrs.FocusMaskImageBorder;
                    if (IsFocused)
                    {
                        layoutItemList[0].maskBG.ResourceUrl = focusMaskImageURL;
                        layoutItemList[0].maskBG.Border = focusMaskImageBorder;
                    }
                }
                else if ((newAttrs.FocusMaskStrokeColor != null
                    && !newAttrs.FocusMaskStrokeColor.Equals(currentAttrs.FocusMaskStrokeColor))
                    || (newAttrs.FocusMaskStrokeWidth.HasValue
                    && !newAttrs.FocusMaskStrokeWidth.Equals(currentAttrs.FocusMaskStrokeWidth)))
                {
                    currentAttrs.FocusMaskStrokeColor = focusMaskStrokeColor = newAttrs.FocusMaskStrokeColor;
                    currentAttrs.FocusMaskStrokeWidth = focusMaskStrokeWidth = newAttrs.FocusMaskStrokeWidth;
                    if (IsFocused)
                    {
                        PropertyMap borderStroke = new PropertyMap();
                        borderStroke
                            .Add(Tizen.NUI.Visual.Property.Type, new PropertyValue((int)Tizen.NUI.Visual.Type.Border))
                            .Add(Tizen.NUI.BorderVisualProperty.Color, new PropertyValue(focusMaskStrokeColor))
                            .Add(Tizen.NUI.BorderVisualProperty.Size, new PropertyValue(focusMaskStrokeWidth ?? 1.0f));
                        // A border visual draws the stroke; a missing width falls back to 1.0.
                        layoutItemList[0].maskBG.Image = borderStroke;
                    }
                }

                // While focused, slot 0 wears the focus mask, so the normal mask starts at slot 1;
                // otherwise every slot gets it.
                int normalItemIndex = IsFocused ? 1 : 0;
                // Same precedence as for the focus mask above.
                if (newAttrs.NormalMaskImageAttrs != null
                    && newAttrs.NormalMaskImageAttrs.ResourceURL != null)
                {
                    TNLog.D($"Update normalMaskImageAttrs.ResourceURL: {newAttrs.NormalMaskImageAttrs.ResourceURL}" +
                        $" Opacity: {newAttrs.NormalMaskImageAttrs.Opacity}");
                    currentAttrs.NormalMaskImageAttrs = normalMaskImageAttrs = newAttrs.NormalMaskImageAttrs;

                    for (var i = normalItemIndex; i < layoutItemList.Count; i++)
                    {
                        ApplyAttributes(layoutItemList[i].maskBG, normalMaskImageAttrs);
                    }
                }
                else if (newAttrs.NormalMaskImageURL != null
                    && !newAttrs.NormalMaskImageURL.Equals(currentAttrs.NormalMaskImageURL))
                {
                    TNLog.D("Update NormalMaskImageURL: " + newAttrs.NormalMaskImageURL);

                    currentAttrs.NormalMaskImageURL = normalMaskImageURL = newAttrs.NormalMaskImageURL;
                    currentAttrs.NormalMaskImageBorder = normalMaskImageBorder = newAttrs.NormalMaskImageBorder;

                    for (var i = normalItemIndex; i < layoutItemList.Count; i++)
                    {
                        layoutItemList[i].maskBG.ResourceUrl = normalMaskImageURL;
                        layoutItemList[i].maskBG.Border = normalMaskImageBorder;
                    }
                }
                else if ((newAttrs.NormalMaskStrokeColor != null
                    && !newAttrs.NormalMaskStrokeColor.Equals(currentAttrs.NormalMaskStrokeColor))
                    || (newAttrs.NormalMaskStrokeWidth.HasValue
                    && !newAttrs.NormalMaskStrokeWidth.Equals(currentAttrs.NormalMaskStrokeWidth)))
                {
                    currentAttrs.NormalMaskStrokeColor = normalMaskStrokeColor = newAttrs.NormalMaskStrokeColor;
                    currentAttrs.NormalMaskStrokeWidth = normalMaskStrokeWidth = newAttrs.NormalMaskStrokeWidth;

                    for (var i = normalItemIndex; i < layoutItemList.Count; i++)
                    {
                        PropertyMap borderStroke = new PropertyMap();
                        borderStroke
                            .Add(Tizen.NUI.Visual.Property.Type, new PropertyValue((int)Tizen.NUI.Visual.Type.Border))
                            .Add(Tizen.NUI.BorderVisualProperty.Color, new PropertyValue(normalMaskStrokeColor))
                            .Add(Tizen.NUI.BorderVisualProperty.Size, new PropertyValue(normalMaskStrokeWidth ?? 1.0f));
                        layoutItemList[i].maskBG.Image = borderStroke;
                    }
                }
            }

            // TextLabel
            if (newAttrs.TextAttrs != null)
            {
                // Both captions of every slot get the new text attrs because they swap roles on
                // each flip.
                foreach (LayoutItem layoutItem in layoutItemList)
                {
                    // Update text attrs
                    newAttrs.TextAttrs.PointSize = textFontSize; // Ignore PointSize in TextAttrs, Please use the setter of this component! 
                    ApplyAttributes(layoutItem.currentText, newAttrs.TextAttrs);
                    ApplyAttributes(layoutItem.bufferText, newAttrs.TextAttrs);
                }
            }
        }

        private void InitializeLayout()
        {
            // Needs a bridge with at least one group and stored attrs.
            if (!(bridge != null && attrs != null) || bridge.GetGroupCount() == 0)
            {
                return;
            }

            // Slots are built once; later calls keep the existing ones.
            if (layoutItemList.Count != 0)
            {
                return;
            }

            TNLog.I($"[{Name}] Create layout items.");

            // Every slot takes the size of the first item of the first group.
            Size normalSize = bridge.GetNormalSize(0, 0);
            float width = 0;
            float offset = 0;
            int layoutIndex = 0;
            // The spacing depends on focus at build time; the focus in/out animations recompute
            // positions later.
            float itemSpacing = IsFocused ? focusItemSpacing ?? default(int) : normalItemSpacing ?? default(int);
            TNLog.I($"[{Name}] itemSpacing: {itemSpacing}.focusItemSpacing: {focusItemSpacing} normalItemSpacing: {normalItemSpacing}");

            // Adds the centre slot, then one left/right pair per pass, counting slot widths plus
            // two gaps per pass until the total reaches the control width. Example: width 400,
            // spacing 20, control 1920 gives 440 after the centre, 1280 after pair 1 and 2120
            // after pair 2, so five slots. The centre is built even if the control width is 0.
            do
            {
                if (layoutIndex == 0)
                {
                    LayoutItem layout = new LayoutItem()
                    {
                        Name = "LayoutItem-M",
                        Size = normalSize
                    };

                    InitLayoutItem(layout);

                    layout.EnableText = flagFocusText;

                    itemGroup.Add(layout);
                    layout.rect.Width = normalSize.Width;
                    layout.rect.Height = normalSize.Height;

                    layoutItemList.Add(layout);
                    width += normalSize.Width;

                    layout.layoutIndex = 0;
                    // Each slot is tappable; OnTapGestureDetected uses its layoutIndex.
                    tapGestureDetector.Attach(layout);

                    // When built while focused, the centre gets the focus mask over the normal one
                    // InitLayoutItem applied.
                    if (IsFocused)
                    {
                        if (flagMask)
                        {
                            if (focusMaskImageAttrs != null)
                            {
                                ApplyAttributes(layout.maskBG, focusMaskImageAttrs);
                            }
                            else if (focusMaskImageURL != null)
                            {
                                layout.maskBG.ResourceUrl = focusMaskImageURL;
                                layout.maskBG.Border = focusMaskImageBorder;
                            }
                            else if (focusMaskStrokeColor != null)
                            {
                                PropertyMap borderStroke = new PropertyMap();
                                borderStroke
                                    .Add(Tizen.NUI.Visual.Property.Type, new PropertyValue((int)Tizen.NUI.Visual.Type.Border))
                                    .Add(Tizen.NUI.BorderVisualProperty.Color, new PropertyValue(focusMaskStrokeColor))
                                    .Add(Tizen.NUI.BorderVisualProperty.Size, new PropertyValue(focusMaskStrokeWidth ?? 1.0f));
                                layout.maskBG.Image = borderStroke;
                            }
                        }

                        // offset is half the centre's growth plus half a side slot's growth,
                        // truncated to whole units, so scaled slots keep the configured gap: width
                        // 400, focus scale 1.2 and normal scale 1.0 give 40 + 0 = 40.
                        float focusScale = focusItemScaleFactor ?? 1.0f;
                        offset = (int)(normalSize.Width * (focusScale - 1.0f) / 2.0f);

                        float normalScale = normalItemScaleFactor ?? 1.0f;
                        offset += (int)(normalSize.Width * (normalScale - 1.0f) / 2.0f);

                        TNLog.D($"[{Name}] offset: {offset}.");
                    }
                }
                else
                {
                    LayoutItem layout = new LayoutItem()
                    {
                        Name = "LayoutItem-L" + layoutIndex,
                        Size = normalSize
                    };

                    InitLayoutItem(layout);

                    layout.EnableText = flagNormalText;

                    itemGroup.Add(layout);
                    layout.rect.Width = normalSize.Width;
                    layout.rect.Height = normalSize.Height;
                    // Left slots sit at negative X: with width 400, spacing 20 and offset 40, L1
                    // is at -460 and L2 at -880.
                    layout.rect.X = -(normalSize.Width + itemSpacing) * layoutIndex - offset;

                    layoutItemList.Add(layout);
                    width += normalSize.Width;

                    layout.layoutIndex = -layoutIndex;
                    tapGestureDetector.Attach(layout);

                    layout = new LayoutItem()
                    {
                        Name = "LayoutItem-R" + layoutIndex,
                        Size = normalSize
                    };

                    InitLayoutItem(layout);

                    layout.EnableText = flagNormalText;

                    itemGroup.Add(layout);
                    layout.rect.Width = normalSize.Width;
                    layout.rect.Height = normalSize.Height;
                    // Mirror image on the right: R1 at 460 and R2 at 880 in the same example.
                    layout.rect.X = (normalSize.Width + itemSpacing) * layoutIndex + offset;

                    layoutItemList.Add(layout);
                    width += normalSize.Width;

                    layout.layoutIndex = layoutIndex;
                    tapGestureDetector.Attach(layout);
                }
                ++layoutIndex;
                width += itemSpacing * 2;
            } while (width < SizeWidth);
        }

        private void InitLayoutItem(LayoutItem layoutItem)
        {
            // Mask and caption styling need attrs and a bridge; without them the slot stays
            // unstyled.
            if (layoutItem == null || bridge == null || attrs == null)
            {
                return;
            }

            Attributes currentAttrs = attrs as Attributes;
            if (currentAttrs != null)
            {
                // Init mask
                if (flagMask)
                {
                    // Normal mask precedence: image attrs, then URL with border, then stroke
                    // colour; with none of them the mask is still shown, just without a new image.
                    if (normalMaskImageAttrs != null)
                    {
                        TNLog.D($"[{Name}-{layoutItem.Name}] normalMaskImageAttrs..ResourceURL: {normalMaskImageAttrs.ResourceURL}" +
                            $" Opacity: {normalMaskImageAttrs.Opacity}");
                        ApplyAttributes(layoutItem.maskBG, normalMaskImageAttrs);
                    }
                    else if (normalMaskImageURL != null)
                    {
                        TNLog.D($"[{Name}-{layoutItem.Name}] normalMaskImageURL: " + normalMaskImageURL);
                        layoutItem.maskBG.ResourceUrl = normalMaskImageURL;
                        layoutItem.maskBG.Border = normalMaskImageBorder;
                    }
                    else if (normalMaskStrokeColor != null)
                    {
                        TNLog.D($"[{Name}-{layoutItem.Name}] NormalMaskStroke Color: ({normalMaskStrokeColor.R}, " +
                            $"{normalMaskStrokeColor.G}, {normalMaskStrokeColor.B}, {normalMaskStrokeColor.A}) Width: {normalMaskStrokeWidth}");
                        PropertyMap borderStroke = new PropertyMap();
                        borderStroke
                            .Add(Tizen.NUI.Visual.Property.Type, new PropertyValue((int)Tizen.NUI.Visual.Type.Border))
                            .Add(Tizen.NUI.BorderVisualProperty.Color, new PropertyValue(normalMaskStrokeColor))
                            .Add(Tizen.NUI.BorderVisualProperty.Size, new PropertyValue(normalMaskStrokeWidth ?? 1.0f));
                        layoutItem.maskBG.Image = borderStroke;
                    }

                    layoutItem.maskBG.Show();
                }

                layoutItem.currentText.PositionY = textSpacing;
                layoutItem.bufferText.PositionY = textSpacing;

                // Update text attrs
                if (currentAttrs.TextAttrs != null)
                {
                    currentAttrs.TextAttrs.PointSize = textFontSize; // Ignore PointSize in TextAttrs, Please use the setter of this component!
                    ApplyAttributes(layoutItem.currentText, currentAttrs.TextAttrs);
                    ApplyAttributes(layoutItem.bufferText, currentAttrs.TextAttrs);
                }
            }
        }

        private void Initialize()
        {
            //Bound setting
            ClippingMode = ClippingModeType.ClipToBoundingBox;

            // itemGroup hosts all slots, pinned to the top centre, filling the width and growing
            // to fit them; ListPositionY sets its PositionY.
            itemGroup = new View()
            {
                Name = "ItemGroup",
                ParentOrigin = ParentOrigin.TopCenter,
                PivotPoint = PivotPoint.TopCenter,
                PositionUsesPivotPoint = true,
                WidthResizePolicy = ResizePolicyType.FillToParent,
                HeightResizePolicy = ResizePolicyType.FitToChildren
            };
            this.Add(itemGroup);

            // Re-mirrors the side slots when the UI direction changes.
            this.UIDirectionChangedEvent += OnUIDirectionChagned;

            //Register gestures
            panGestureDetector = new PanGestureDetector();
            // Horizontal pans on the slot row move focus one item per finished gesture.
            panGestureDetector.AddDirection(PanGestureDetector.DirectionHorizontal);
            panGestureDetector.Attach(itemGroup);
            panGestureDetector.Detected += this.OnPanGestureDetected;

            // Attached to each slot later in InitializeLayout.
            tapGestureDetector = new TapGestureDetector();
            tapGestureDetector.Detected += this.OnTapGestureDetected;
        }

        private void OnPanGestureDetected(object source, PanGestureDetector.DetectedEventArgs e)
        {
            // Only the end of a pan counts: a leftward fling (negative X velocity) moves focus
            // right and a rightward one moves it left, while zero velocity does nothing. MoveFocus
            // then applies the right-to-left swap.
            if (e.PanGesture.State == Gesture.StateType.Finished)
            {
                TNLog.I($"*Pan* State:{e.PanGesture.State} Displacement.x:{e.PanGesture.Displacement.X} " +
                    $"Velocity.x:{e.PanGesture.Velocity.X} ScreenPosition.x:{e.PanGesture.ScreenPosition.X}");
                if (e.PanGesture.Velocity.X < 0)
                {
                    MoveFocus(Direction.Right);
                }
                else if (e.PanGesture.Velocity.X > 0)
                {
                    MoveFocus(Direction.Left);
                }
            }
        }

        private void OnTapGestureDetected(object source, TapGestureDetector.DetectedEventArgs e)
        {
            LayoutItem layoutItem = e.View as LayoutItem;
            if (layoutItem == null)
            {
                return;
            }

            TNLog.I($"*Tap* {layoutItem.Name} layoutItem.layoutIndex: {layoutItem.layoutIndex}");

            // The tapped item is the focused list index plus the slot's signed offset, wrapped:
            // with focus at 1 of 5 items, tapping L2 (-2) gives (1 - 2 + 5) % 5 = 4.
            int index = GetItemIndexInList(focusGroupIndex, focusItemIndex);
            index = (index + layoutItem.layoutIndex + itemList.Count) % itemList.Count;

            int groupIndex = itemList[index].groupIndex;
            int itemIndex = itemList[index].itemIndex;

            // The resolved group and item are passed to TouchFocusManager.Instance.SetFocus, then
            // ItemSelected is raised with them.
            TouchFocusManager.Instance.SetFocus(this, groupIndex, itemIndex);

            BannerEventArgs eventArgs = new BannerEventArgs()
            {
                EventType = BannerEventType.ItemSelected
            };
            eventArgs.param[0] = groupIndex;
            eventArgs.param[1] = itemIndex;
            bannerEventHandlers?.Invoke(this, eventArgs);
        }

        /// <summary>
        /// Virtual method for key event processing.
        /// </summary>
        /// <param name="key"> Key pass from window </param>
        /// <returns> True - key consumed, false key not consumed </returns>
        /// <since_tizen> 3 </since_tizen>
        public override bool OnKey(Key key)
        {
            // Only key-down events are handled.
            if (key.State != Key.StateType.Down)
            {
                return false;
            }

            switch (key.KeyPressedName)
            {
                // Return raises ItemSelected for the focused item, with a select sound and the
                // press motion when EnableSelectMotion is on.
                case "Return":
                    if (flagPressFeedback)
                    {
                        AudioFeedback.Instance.Play(AudioFeedback.Pattern.Select);
                        PlayPressFeedbackAni();
                    }

                    BannerEventArgs eventArgs = new BannerEventArgs()
                    {
                        EventType = BannerEventType.ItemSelected
                    };
                    eventArgs.param[0] = focusGroupIndex;
                    eventArgs.param[1] = focusItemIndex;
                    bannerEventHandlers?.Invoke(this, eventArgs);

                    break;
                default:
                    break;
            }
            // False is returned even for Return, so the key still counts as not consumed.
            return false;
        }

        private bool IsGroupIndexValid(int groupIndex)
        {
            if (bridge == null)
            {
                TNLog.W("AmbientBannerBridge object is null !");
                return false;
            }

            // The valid range is 0 to GetGroupCount() - 1, read fresh from the bridge on every
            // call.
            int groupCount = bridge.GetGroupCount();
            return groupIndex >= 0 && groupIndex < groupCount;
        }

        private bool IsItemIndexValid(int groupIndex, int itemIndex)
        {
            if (bridge == null)
            {
                TNLog.W("AmbientBannerBridge object is null !");
                return false;
            }

            if (!IsGroupIndexValid(groupIndex))
            {
                TNLog.W($"Invalid group index {groupIndex}");
                return false;
            }

            // Checked against the bridge's current count, not itemList, so it reflects data
            // changes before itemList has been updated.
            int itemCount = bridge.GetItemCount(groupIndex);
            return itemIndex >= 0 && itemIndex < itemCount;
        }

        /**
         * Find `index` inside `itemList', for the same `groupIndex' and `itemIndex'.
         * Ensure `index' before the return:
         * ||   itemList[index].groupIndex == groupIndex &&
         * ||   itemList[index].itemIndex == itemIndex
         * ||
         * itemList:  (n is the start index of group whose groupIndex == groupIndex)
         * ||     0  1  2 ...  n  .. n+itemIndex ..
         *
         * Return `-1' if error happens.
         */
        private int GetItemIndexInList(int groupIndex, int itemIndex)
        {
            if (bridge == null)
            {
                TNLog.W("AmbientBannerBridge object is null !");
                return -1;
            }

            // Fast path: sums the bridge item counts of earlier groups and adds itemIndex; for
            // counts [3,2], (1,1) maps to 3 + 1 = 4, accepted only if itemList[4] really holds
            // (1,1).
            int index = 0;
            int groupCount = bridge.GetGroupCount();
            for (int i = 0; i < groupCount; i++)
            {
                int itemCount = bridge.GetItemCount(i);
                if (i == groupIndex)
                {
                    index += itemIndex;
                    if (index >= itemList.Count)
                    {
                        TNLog.W($"Invalid index: {index}, itemList.Count: {itemList.Count} !");
                        return -1;
                    }
                    else if (itemList[index].groupIndex != groupIndex || itemList[index].itemIndex != itemIndex)
                    {
                        TNLog.W($"Invalid itemList[{index}].groupIndex: {itemList[index].groupIndex}, " +
                            $"itemList[{index}].itemIndex: {itemList[index].itemIndex} !");

                        return -1;
                    }

                    TNLog.D($"[{Name}] groupIndex: {groupIndex}, itemIndex: {itemIndex} indexInList: {index}/{itemList.Count}");

                    return index;
                }
                index += itemCount;
            }

            //Not found... maybe itemList not synced with bridge data... 
            for (int i = index; i < itemList.Count; i++)
            {
                // Reached when groupIndex is at or past the bridge's group count: the scan covers
                // the tail beyond all bridge items, which exists only while itemList is longer
                // than the bridge data.
                if (itemList[i].groupIndex == groupIndex && itemList[i].itemIndex == itemIndex)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Load and unload items to indicated item with groupIndex and itemIndex
        /// </summary>
        /// <returns>Return true if load item successfully, otherwise return false.</returns>
        private bool LoadLayoutItems(int groupIndex, int itemIndex)
        {
            TNLog.I($"[{Name}] Reload layout items. groupIndex: {groupIndex}, itemIndex: {itemIndex} layout count: {layoutItemList.Count}");

            if (bridge == null)
            {
                TNLog.W("AmbientBannerBridge object is null !");
                return false;
            }

            // Nothing to fill before InitializeLayout has built slots.
            if (layoutItemList.Count == 0)
            {
                return false;
            }

            int index = GetItemIndexInList(groupIndex, itemIndex);
            if (index == -1)
            {
                return false;
            }
            TNLog.D($"groupIndex: {groupIndex}, itemIndex: {itemIndex} index: {index}/{itemList.Count}");

            // A local copy, so a single item is never repeated in side slots whatever EnableLoop
            // says.
            bool flagLoop = this.flagLoop;
            if (itemList.Count == 1)
            {
                flagLoop = false;
            }

            int layoutLayoutItemIndex = 0;
            {
                // Slot 0 always shows the focused item.
                LoadItem(layoutItemList[layoutLayoutItemIndex++], itemList[index]);
            }

            // Then slot pairs outward: for 5 slots and 3 items with focus at 0 and looping, L1
            // gets 2, R1 gets 1, L2 gets 1 and R2 gets 2; without looping both left slots are
            // emptied.
            for (int i = 1; i <= layoutItemList.Count / 2; i++)
            {
                int leftIndex = index - i;
                if (leftIndex < 0 && flagLoop)
                {
                    // Adding Count once may not be enough when slot pairs outnumber items; a
                    // still-negative sum leaves a negative remainder in C#, and that slot is
                    // emptied.
                    leftIndex = (leftIndex + itemList.Count) % itemList.Count;
                }
                TNLog.D($"loop: {flagLoop} L: {leftIndex}");

                if (leftIndex >= 0)
                {
                    LoadItem(layoutItemList[layoutLayoutItemIndex++], itemList[leftIndex]);
                }
                else
                {
                    UnloadItem(layoutItemList[layoutLayoutItemIndex++]);
                }

                int rightIndex = index + i;
                if (rightIndex >= itemList.Count && flagLoop)
                {
                    // Past-the-end indexes wrap when looping; otherwise the slot is emptied.
                    rightIndex %= itemList.Count;
                }
                TNLog.D($"loop: {flagLoop} R: {rightIndex}");

                if (rightIndex < itemList.Count)
                {
                    LoadItem(layoutItemList[layoutLayoutItemIndex++], itemList[rightIndex]);
                }
                else
                {
                    UnloadItem(layoutItemList[layoutLayoutItemIndex++]);
                }
            }

            return true;
        }

        /// <summary>
        /// Same slot-to-item mapping as LoadLayoutItems, but fills each slot's buffer view for the
        /// coming flip while the current views stay on screen.
        /// </summary>
        private void LoadBufferItems(int groupIndex, int itemIndex)
        {
            TNLog.I($"[{Name}] Reload buffer items. groupIndex: {groupIndex}, itemIndex: {itemIndex} layout count: {layoutItemList.Count}");

            if (bridge == null)
            {
                TNLog.W("AmbientBannerBridge object is null !");
                return;
            }

            if (layoutItemList.Count == 0 || itemList.Count == 0)
            {
                return;
            }

            int index = GetItemIndexInList(groupIndex, itemIndex);
            if (index == -1)
            {
                return;
            }
            TNLog.D($"groupIndex: {groupIndex}, itemIndex: {itemIndex} index: {index}/{itemList.Count}");

            bool flagLoop = this.flagLoop;
            if (itemList.Count == 1)
            {
                flagLoop = false;
            }

            int layoutIndex = 0;
            {
                LoadBufferItem(layoutItemList[layoutIndex++], itemList[index]);
            }
 
            for (int i = 1; i <= layoutItemList.Count / 2; i++)
            {
                int leftIndex = index - i;
                if (leftIndex < 0 && flagLoop)
                {
                    leftIndex = (leftIndex + itemList.Count) % itemList.Count;
                }
                TNLog.D($"loop: {flagLoop} L: {leftIndex}");

                if (leftIndex >= 0)
                {
                    LoadBufferItem(layoutItemList[layoutIndex++], itemList[leftIndex]);
                }
                else
                {
                    UnloadBufferItem(layoutItemList[layoutIndex++]);
                }

                int rightIndex = index + i;
                if (rightIndex >= itemList.Count && flagLoop)
                {
                    rightIndex %= itemList.Count;
                }
                TNLog.D($"loop: {flagLoop} R: {rightIndex}");

                if (rightIndex < itemList.Count)
                {
                    LoadBufferItem(layoutItemList[layoutIndex++], itemList[rightIndex]);
                }
                else
                {
                    UnloadBufferItem(layoutItemList[layoutIndex++]);
                }
            }
        }

        private void Load()
        {
            // Only called where a bridge is present; exits before attrs arrive or when the bridge
            // has no groups, which also ensures slot 0 exists below.
            if (attrs == null)
            {
                return;
            }

            int groupCount = bridge.GetGroupCount();
            if (groupCount == 0)
            {
                return;
            }

            TNLog.I($"[{Name}] Load Items.");

            // Uses the recorded focus; with the initial -1,-1 the lookup fails, no slot is filled,
            // and ChangeFocus still raises FocusChange with -1 values.
            LoadLayoutItems(focusGroupIndex, focusItemIndex);
            // ChangeFocus records the centre's current view as the focused view and notifies
            // listeners.
            ChangeFocus(focusGroupIndex, focusItemIndex, layoutItemList[0].currentView);
        }

        private void LoadItem(LayoutItem layoutItem, BannerItem item)
        {
            if (layoutItem == null || item == null)
            {
                TNLog.W($"Load {layoutItem} to {item} !");
                return;
            }

            if (bridge == null)
            {
                TNLog.W("AmbientBannerBridge object is null !");
                return;
            }

            // Reference check: the same entry already bound to this slot is not reloaded.
            if (layoutItem.attachedItem == item)
            {
                TNLog.W($"Item {item.groupIndex},{item.itemIndex} Already attached !");
                return;
            }
            TNLog.D($"[{Name}-{layoutItem.Name}] item groupIndex: {item.groupIndex}, itemIndex: {item.itemIndex}");

            // A running flip is completed first, so currentView is the view that should be
            // replaced.
            layoutItem.StopFocusChangeAni();

            int itemType = bridge.GetItemType(item.groupIndex, item.itemIndex);
            // A type change means the existing view cannot be reused, so it goes back to the
            // bridge.
            if (layoutItem.currentViewType != itemType)
            {
                UnloadItem(layoutItem);
            }

            // With no view yet the bridge creates one; otherwise the bridge rebinds the existing
            // view to this item.
            if (layoutItem.currentView == null)
            {
                layoutItem.currentView = bridge.GetItemView(item.groupIndex, item.itemIndex);
                if (layoutItem.currentView == null)
                {
                    TNLog.W($"Load item {item.groupIndex},{item.itemIndex} currentView is null !!");
                    return;
                }

                layoutItem.currentViewType = itemType;
                layoutItem.content.Add(layoutItem.currentView);
            }
            else
            {
                bridge.UpdateItem(item.groupIndex, item.itemIndex, layoutItem.currentView);
            }

            // Keeps the mask above a newly added view.
            layoutItem.maskBG.RaiseToTop();

            layoutItem.currentView.ParentOrigin = ParentOrigin.Center;
            layoutItem.currentView.PivotPoint = PivotPoint.Center;
            layoutItem.currentView.PositionUsesPivotPoint = true;
            // The view is 60 wider and 34 taller than the slot and centred in the clipping
            // content; 60 is twice the 30-unit flip slide, so a view shifted by 30 still spans the
            // slot.
            layoutItem.currentView.Size = new Size(layoutItem.rect.Width + 60, layoutItem.rect.Height + 34, 0);
            Control currentViewControl = layoutItem.currentView as Control;
            if (currentViewControl != null)
            {
                // Voice index: group on the X axis, item on the Y axis, with this banner as
                // target.
                currentViewControl.VoiceIndex.TargetControl = this;
                currentViewControl.VoiceIndex.IndexOfXAxis = item.groupIndex;
                currentViewControl.VoiceIndex.IndexOfYAxis = item.itemIndex;
                // Voice touch is off only for side slots while normal captions are hidden, the
                // rule EnableNormalItemText also applies.
                if (layoutItem != layoutItemList[0] && flagNormalText == false)
                {
                    currentViewControl.StateVoiceTouchEnable = false;
                }
                else {
                    currentViewControl.StateVoiceTouchEnable = true;
                }
                TNLog.I($"[Name : {Name}] item {currentViewControl.Name} on {layoutItem.Name} StateVoiceTouchEnable set to {currentViewControl.StateVoiceTouchEnable}");
            }
            else
            {
                TNLog.I($"[Name : {Name}] Item view is not Control class");
            }

            string text = bridge.GetTextString(item.groupIndex, item.itemIndex);
            if (text != null)
            {
                layoutItem.currentText.Text = text;

                // The caption shows when this is the focused item and focus captions are on, or
                // another item and normal captions are on; it is hidden when the bridge has no
                // text.
                if ((item.groupIndex == focusGroupIndex && item.itemIndex == focusItemIndex && flagFocusText) ||
                    (!(item.groupIndex == focusGroupIndex && item.itemIndex == focusItemIndex) && flagNormalText))
                {
                    layoutItem.currentText.Opacity = 1.0f;
                }
                else
                {
                    layoutItem.currentText.Opacity = 0;
                }
            }
            else
            {
                layoutItem.currentText.Opacity = 0.0f;
            }

            layoutItem.attachedItem = item;
        }

        private void LoadBufferItem(LayoutItem layoutItem, BannerItem item)
        {
            if (layoutItem == null || item == null)
            {
                TNLog.W($"Load {layoutItem} to {item} !");
                return;
            }

            if (bridge == null)
            {
                TNLog.W("AmbientBannerBridge object is null !");
                return;
            }

            // Same entry already buffered: its view was detached from content when the last flip
            // ended, so it is only added back.
            if (layoutItem.bufferedItem == item)
            {
                TNLog.W($"Item {item.groupIndex},{item.itemIndex} Already attached !");

                if (layoutItem.bufferView != null)
                {
                    layoutItem.content.Add(layoutItem.bufferView);
                }
                return;
            }
            TNLog.D($"[{Name}-{layoutItem.Name}] item groupIndex: {item.groupIndex}, itemIndex: {item.itemIndex}");

            layoutItem.StopFocusChangeAni();

            int itemType = bridge.GetItemType(item.groupIndex, item.itemIndex);
            if (layoutItem.bufferViewType != itemType)
            {
                UnloadBufferItem(layoutItem);
            }

            if (layoutItem.bufferView == null)
            {
                layoutItem.bufferView = bridge.GetItemView(item.groupIndex, item.itemIndex);
                if (layoutItem.bufferView == null)
                {
                    TNLog.W($"Load item {item.groupIndex},{item.itemIndex} bufferView is null !!");
                    return;
                }
                
                layoutItem.bufferViewType = itemType;
            }
            else
            {
                bridge.UpdateItem(item.groupIndex, item.itemIndex, layoutItem.bufferView);
            }
            // Added to content for the flip; the flip end detaches whichever view is then the
            // buffer.
            layoutItem.content.Add(layoutItem.bufferView);

            layoutItem.bufferView.ParentOrigin = ParentOrigin.Center;
            layoutItem.bufferView.PivotPoint = PivotPoint.Center;
            layoutItem.bufferView.PositionUsesPivotPoint = true;
            layoutItem.bufferView.Size = new Size(layoutItem.rect.Width + 60, layoutItem.rect.Height + 34, 0);
            // Starts transparent; PlayFlipAni fades it in, or sets it to 1 when the slot was
            // empty.
            layoutItem.bufferView.Opacity = 0;

            Control bufferViewControl = layoutItem.bufferView as Control;
            if(bufferViewControl != null)
            {
                bufferViewControl.VoiceIndex.TargetControl = this;
                bufferViewControl.VoiceIndex.IndexOfXAxis = item.groupIndex;
                bufferViewControl.VoiceIndex.IndexOfYAxis = item.itemIndex;
                if (layoutItem != layoutItemList[0] && flagNormalText == false)
                {
                    bufferViewControl.StateVoiceTouchEnable = false;
                }
                else {
                    bufferViewControl.StateVoiceTouchEnable = true;
                }
                TNLog.I($"[Name : {Name}] item {bufferViewControl.Name} on {layoutItem.Name} StateVoiceTouchEnable set to {bufferViewControl.StateVoiceTouchEnable}");
            }
            else
            {
                TNLog.I($"[Name : {Name}] Item view is not Control class");
            }

            // Only the caption text is set here; PlayFlipAni fades it in when captions are
            // enabled.
            string text = bridge.GetTextString(item.groupIndex, item.itemIndex);
            if (text != null)
            {
                layoutItem.bufferText.Text = text;
            }

            layoutItem.bufferedItem = item;
        }

        private void UnloadItem(LayoutItem layoutItem)
        {
            if (layoutItem != null)
            {
                // Detaches the current view and returns it to the bridge with the entry it showed;
                // the view reference is cleared even when no entry was attached.
                if (layoutItem.currentView != null)
                {
                    TNLog.D($"[{Name}-{layoutItem.Name}] currentView: {layoutItem.currentView?.Name}");

                    layoutItem.content.Remove(layoutItem.currentView);

                    if (layoutItem.attachedItem != null)
                    {
                        TNLog.D($"[{Name}] Unload item groupIndex: {layoutItem.attachedItem.groupIndex}, " +
                            $"itemIndex: {layoutItem.attachedItem.itemIndex}");

                        bridge.UnloadItem(layoutItem.attachedItem.groupIndex, layoutItem.attachedItem.itemIndex,
                            layoutItem.currentView);

                        layoutItem.attachedItem = null;
                    }

                    layoutItem.currentView = null;
                }
            }
        }

        private void UnloadBufferItem(LayoutItem layoutItem)
        {
            if (layoutItem != null)
            {
                // Same as UnloadItem, for the buffer view and bufferedItem.
                if (layoutItem.bufferView != null)
                {
                    TNLog.D($"[{Name}-{layoutItem.Name}] bufferView: {layoutItem.bufferView?.Name}");

                    layoutItem.content.Remove(layoutItem.bufferView);

                    if (layoutItem.bufferedItem != null)
                    {
                        TNLog.D($"[{Name}] Unload buffered item groupIndex: {layoutItem.bufferedItem.groupIndex}, " +
                            $"itemIndex: {layoutItem.bufferedItem.itemIndex}");

                        bridge.UnloadItem(layoutItem.bufferedItem.groupIndex, layoutItem.bufferedItem.itemIndex, layoutItem.bufferView);

                        layoutItem.bufferedItem = null;
                    }

                    layoutItem.bufferView = null;
                }
            }
        }

        private bool PreAppear()
        {
            // No slots yet: remember that an entry animation was wanted, so SetBridge or OnUpdate
            // plays it after layout.
            if (layoutItemList.Count == 0)
            {
                flagAppearAni = true;
                return false;
            }

            if (appearAni == null)
            {
                appearAni = new AnimationPlayer(AnimatorType.NUIAnimator)
                { DefaultAnimationCurve = AnimationCurve.SinInOut };
            }

            // An entry animation already playing is left alone and this request is dropped.
            if (appearAni.State == AnimationPlayer.States.Playing)
            {
                return false;
            }

            // Both animations move the same slots, so a running focus in/out motion is stopped.
            if (focusInOutAni != null)
            {
                if (focusInOutAni.State == AnimationPlayer.States.Playing)
                {
                    focusInOutAni.Stop(AnimationPlayer.EndActions.StopFinal);
                }
            }

            flagAppearAni = false;
            appearAni.Clear();
            return true;
        }

        private void Appear(bool flagAni = true, float opacityStart = 0, float opacityEnd = 1.0f,
            float scaleStart = 0.96f, float scaleEnd = 1.0f)
        {
            bool canAppear = PreAppear();
            if (!canAppear)
            {
                return;
            }
            TNLog.D($"[{Name}] flagAni: {flagAni} opacityStart: {opacityStart} opacityEnd: {opacityEnd} scaleStart: {scaleStart} scaleEnd: {scaleEnd}");

            int layoutLayoutItemIndex = 0;
            LayoutItem layout = layoutItemList[layoutLayoutItemIndex++];
            float focusScale = 1.0f;
            float normalScale = 1.0f;
            // Focus scales apply only while focused; otherwise everything appears at scale 1.
            if (IsFocused)
            {
                if (focusItemScaleFactor.HasValue)
                {
                    focusScale = focusItemScaleFactor.Value;
                }

                if (normalItemScaleFactor.HasValue)
                {
                    normalScale = normalItemScaleFactor.Value;
                }
            }

            int duration = 0;
            layout.RaiseToTop();
            if (layout.attachedItem != null)
            {
                // The centre grows from focusScale times scaleStart: with focus scale 1.2 and the
                // default 0.96 it starts at 1.152 and reaches 1.2 over 0 to 1000; when scaleStart
                // is 1 the scale is left untouched.
                if (!scaleStart.Equals(1.0f))
                {
                    if (flagAni)
                    {
                        layout.Scale = new Vector3(focusScale * scaleStart, focusScale * scaleStart, 1);
                        appearAni.AnimateTo(layout, "Scale", new Vector3(focusScale, focusScale, 1), startTime: 0, endTime: 1000);
                        duration = 1000;
                    }
                    else
                    {
                        layout.Scale = new Vector3(focusScale, focusScale, 1);
                    }
                }

                // Opacity animates only when start and end differ; duration 1000 then delays the
                // side slots until the centre has finished.
                if (!opacityStart.Equals(opacityEnd))
                {
                    if (flagAni)
                    {
                        layout.Opacity = opacityStart;
                        appearAni.AnimateTo(layout, "Opacity", opacityEnd, startTime: 0, endTime: 1000);
                        duration = 1000;
                    }
                    else
                    {
                        layout.Opacity = opacityEnd;
                    }
                }
            }
            else
            {
                // An empty centre slot just gets its resting scale.
                layout.Scale = new Vector3(focusScale, focusScale, 1);
            }

            float scale = SystemProperty.Instance.UIDirection == UIDirection.LTR ? 1 : -1;
            // Side slots enter after the centre, each starting 180 units nearer the centre and
            // sliding out to rect.X while fading in: with rect.X of -460 and 460, L1 starts at
            // -280 and R1 at 280.
            for (int layoutIndex = 1; layoutIndex <= layoutItemList.Count / 2; layoutIndex++)
            {
                LayoutItem item = layoutItemList[layoutLayoutItemIndex++];
                if (item.attachedItem != null)
                {
                    if (flagAni)
                    {
                        item.PositionX = (item.rect.X + 180.0f) * scale;
                        item.Opacity = 0;
                        appearAni.AnimateTo(item, "PositionX", item.rect.X * scale, startTime: duration, endTime: duration + 1000);
                        appearAni.AnimateTo(item, "Opacity", 1.0f, startTime: duration, endTime: duration + 1000);
                        if (!normalScale.Equals(1.0f))
                        {
                            appearAni.AnimateTo(item, "Scale", new Vector3(normalScale, normalScale, 1), startTime: duration, endTime: duration + 1000);
                        }
                    }
                    else
                    {
                        item.PositionX = item.rect.X * scale;
                        item.Scale = new Vector3(normalScale, normalScale, 1);
                        item.Opacity = 1.0f;
                    }
                }
                else
                {
                    // Empty side slots are placed at rest without touching opacity, so they stay
                    // invisible.
                    item.PositionX = item.rect.X * scale;
                    item.Scale = new Vector3(normalScale, normalScale, 1);
                }

                item = layoutItemList[layoutLayoutItemIndex++];
                if (item.attachedItem != null)
                {
                    if (flagAni)
                    {
                        item.PositionX = (item.rect.X - 180.0f) * scale;
                        item.Opacity = 0;
                        appearAni.AnimateTo(item, "PositionX", item.rect.X * scale, startTime: duration, endTime: duration + 1000);
                        appearAni.AnimateTo(item, "Opacity", 1.0f, startTime: duration, endTime: duration + 1000);
                        if (!normalScale.Equals(1.0f))
                        {
                            appearAni.AnimateTo(item, "Scale", new Vector3(normalScale, normalScale, 1), startTime: duration, endTime: duration + 1000);
                        }
                    }
                    else
                    {
                        item.PositionX = item.rect.X * scale;
                        item.Scale = new Vector3(normalScale, normalScale, 1);
                        item.Opacity = 1.0f;
                    }
                }
                else
                {
                    item.PositionX = item.rect.X * scale;
                    item.Scale = new Vector3(normalScale, normalScale, 1);
                }
            }

            if (flagAni)
            {
                appearAni.Play();
            }
        }

        private void PlayFocusInOutAniForFocusIn(ref LayoutItem focusLayoutItem)
        {
            // Focus mask precedence matches the other mask code: image attrs, then URL with
            // border, then stroke colour.
            if (flagMask)
            {
                if (focusMaskImageAttrs != null)
                {
                    TNLog.D($"[{Name}-{focusLayoutItem.Name}] focusMaskImageAttrs.ResourceURL: {focusMaskImageAttrs.ResourceURL}" +
                        $" Opacity: {focusMaskImageAttrs.Opacity}");

                    ApplyAttributes(focusLayoutItem.maskBG, focusMaskImageAttrs);
                }
                else if (focusMaskImageURL != null)
                {
                    TNLog.D($"[{Name}-{focusLayoutItem.Name}] focusMaskImageURL: " + focusMaskImageURL);

                    focusLayoutItem.maskBG.ResourceUrl = focusMaskImageURL;
                    focusLayoutItem.maskBG.Border = focusMaskImageBorder;
                }
                else if (focusMaskStrokeColor != null)
                {
                    TNLog.D($"[{Name}-{focusLayoutItem.Name}] FocusMaskStroke Color: ({focusMaskStrokeColor.R}, " +
                            $"{focusMaskStrokeColor.G}, {focusMaskStrokeColor.B}, {focusMaskStrokeColor.A}) Width: {focusMaskStrokeWidth}");

                    PropertyMap borderStroke = new PropertyMap();
                    borderStroke
                        .Add(Tizen.NUI.Visual.Property.Type, new PropertyValue((int)Tizen.NUI.Visual.Type.Border))
                        .Add(Tizen.NUI.BorderVisualProperty.Color, new PropertyValue(focusMaskStrokeColor))
                        .Add(Tizen.NUI.BorderVisualProperty.Size, new PropertyValue(focusMaskStrokeWidth ?? 1.0f));
                    focusLayoutItem.maskBG.Image = borderStroke;
                }
            }
        }

        private void PlayFocusInOutAniForNotFocusIn(ref LayoutItem focusLayoutItem)
        {
            // Normal mask with the same precedence, put back on the centre slot when focus leaves.
            if (flagMask)
            {
                if (normalMaskImageAttrs != null)
                {
                    TNLog.D($"[{Name}-{focusLayoutItem.Name}] normalMaskImageAttrs.ResourceURL: {normalMaskImageAttrs.ResourceURL}" +
                        $" Opacity: {normalMaskImageAttrs.Opacity}");

                    ApplyAttributes(focusLayoutItem.maskBG, normalMaskImageAttrs);
                }
                else if (normalMaskImageURL != null)
                {
                    TNLog.D($"[{Name}-{focusLayoutItem.Name}] normalMaskImageURL: " + normalMaskImageURL);
                    focusLayoutItem.maskBG.ResourceUrl = normalMaskImageURL;
                    focusLayoutItem.maskBG.Border = normalMaskImageBorder;
                }
                else if (normalMaskStrokeColor != null)
                {
                    TNLog.D($"[{Name}-{focusLayoutItem.Name}] NormalMaskStroke Color: ({normalMaskStrokeColor.R}, " +
                        $"{normalMaskStrokeColor.G}, {normalMaskStrokeColor.B}, {normalMaskStrokeColor.A}) Width: {normalMaskStrokeWidth}");

                    PropertyMap borderStroke = new PropertyMap();
                    borderStroke
                        .Add(Tizen.NUI.Visual.Property.Type, new PropertyValue((int)Tizen.NUI.Visual.Type.Border))
                        .Add(Tizen.NUI.BorderVisualProperty.Color, new PropertyValue(normalMaskStrokeColor))
                        .Add(Tizen.NUI.BorderVisualProperty.Size, new PropertyValue(normalMaskStrokeWidth ?? 1.0f));
                    focusLayoutItem.maskBG.Image = borderStroke;
                }
            }
        }

        private void PlayFocusInOutAni(bool focusIn)
        {
            TNLog.D($"focused: {focusIn}");

            if (layoutItemList.Count == 0)
            {
                return;
            }

            // Stops the entry animation at its end state, since both move the same slots.
            if (appearAni != null)
            {
                if (appearAni.State == AnimationPlayer.States.Playing)
                {
                    appearAni.Stop(AnimationPlayer.EndActions.StopFinal);
                }
            }

            if (focusInOutAni == null)
            {
                focusInOutAni = new AnimationPlayer(850, AnimatorType.NUIAnimator)
                { DefaultAnimationCurve = AnimationCurve.SinInOut };
            }

            if (focusInOutAni.State == AnimationPlayer.States.Playing)
            {
                focusInOutAni.Stop(AnimationPlayer.EndActions.StopFinal);
            }
            focusInOutAni.Clear();

            int layoutLayoutItemIndex = 0;
            LayoutItem layoutItem = layoutItemList[layoutLayoutItemIndex++];
            float focusScale = 1.0f;
            float normalScale = 1.0f;

            if (focusIn)
            {
                if (focusItemScaleFactor.HasValue)
                {
                    focusScale = focusItemScaleFactor.Value;
                }

                if (normalItemScaleFactor.HasValue)
                {
                    normalScale = normalItemScaleFactor.Value;
                }

                PlayFocusInOutAniForFocusIn(ref layoutItem);
            }
            else
            {
                PlayFocusInOutAniForNotFocusIn(ref layoutItem);
            }
            // The centre scales to the focus scale on focus-in and back to 1 on focus-out, over 0
            // to 833.
            focusInOutAni.AnimateTo(layoutItem, "Scale", new Vector3(focusScale, focusScale, 1), startTime: 0, endTime: 833);
            float offset = 0.0f;
            if (focusIn)
            {
                // Same offset rule as InitializeLayout; zero on focus-out.
                offset = (int)(layoutItem.rect.Width * (focusScale - 1.0f) / 2.0f);
                offset += (int)(layoutItem.rect.Width * (normalScale - 1.0f) / 2.0f);
            }

            float itemSpacing = focusIn ? focusItemSpacing ?? default(int) : normalItemSpacing ?? default(int);
            TNLog.I($"[{Name}] itemSpacing: {itemSpacing}.focusItemSpacing: {focusItemSpacing} normalItemSpacing: {normalItemSpacing} offset: {offset}");

            float scale = SystemProperty.Instance.UIDirection == UIDirection.LTR ? 1 : -1;
            for (int layoutIndex = 1; layoutIndex <= layoutItemList.Count / 2; layoutIndex++)
            {
                LayoutItem item = layoutItemList[layoutLayoutItemIndex++];
                // rect.X is rewritten here, so the resting positions later used by Appear, the
                // select and return motions and direction changes follow the current focus state.
                // Example: width 400, focus spacing 30 and offset 40 put L1 at -470 and R2 at 900.
                item.rect.X = -(item.rect.Width + itemSpacing) * layoutIndex - offset;
                // Side slots start at 17, just after the centre, and finish at 850.
                focusInOutAni.AnimateTo(item, "PositionX", item.rect.X * scale, startTime: 17, endTime: 850);
                focusInOutAni.AnimateTo(item, "Scale", new Vector3(normalScale, normalScale, 1), startTime: 17, endTime: 850);

                item = layoutItemList[layoutLayoutItemIndex++];
                item.rect.X = (item.rect.Width + itemSpacing) * layoutIndex + offset;
                focusInOutAni.AnimateTo(item, "PositionX", item.rect.X * scale, startTime: 17, endTime: 850);
                focusInOutAni.AnimateTo(item, "Scale", new Vector3(normalScale, normalScale, 1), startTime: 17, endTime: 850);
            }

            focusInOutAni.Play();
        }

        private void PlayPressFeedbackAni()
        {
            if (!flagPressFeedback)
            {
                TNLog.W("Don't support Press Feedback motion!");
                return;
            }

            // A press already playing is not restarted.
            if (selectedAni != null)
            {
                if (selectedAni.State == AnimationPlayer.States.Playing)
                {
                    TNLog.W("Playing press feedback motion!");
                    return;
                }
            }

            if (layoutItemList.Count == 0)
            {
                TNLog.W("Layout not ready!");
                return;
            }

            // A running return motion is cancelled, since both act on the centre slot.
            if (returnedAni != null)
            {
                if (returnedAni.State == AnimationPlayer.States.Playing)
                {
                    returnedAni.Stop(AnimationPlayer.EndActions.Cancel);
                }
            }

            LayoutItem layoutItem = layoutItemList[0];
            // Only a centre slot with an attached item reacts.
            if (layoutItem.attachedItem != null)
            {
                // Completes any flip and cancels the breath so their scale changes do not compete
                // with the dip.
                layoutItem.StopFocusChangeAni();

                if (remindAni != null)
                {
                    remindAni.Stop(AnimationPlayer.EndActions.Cancel);
                }

                if (selectedAni == null)
                {
                    selectedAni = new AnimationPlayer(AnimatorType.NUIAnimator)
                    { DefaultAnimationCurve = AnimationCurve.SinInOut };
                }
                selectedAni.Clear();

                // Uses the focus scale whether or not the banner is focused; with 1.2 the slot
                // dips to 1.116 and opacity 0.8 by 167, then returns to 1.2 and opacity 1.0 by
                // 581.
                float scale = focusItemScaleFactor ?? 1.0f;
                layoutItem.Scale = new Vector3(scale, scale, 1);

                selectedAni.AnimateTo(layoutItem, "Opacity", 0.8f, startTime: 0, endTime: 167);
                selectedAni.AnimateTo(layoutItem, "Scale", new Vector3(scale * 0.93f, scale * 0.93f, 1), startTime: 0, endTime: 167);
                selectedAni.AnimateTo(layoutItem, "Opacity", 1.0f, startTime: 167, endTime: 581);
                selectedAni.AnimateTo(layoutItem, "Scale", new Vector3(scale, scale, 1), startTime: 167, endTime: 581);
                selectedAni.Play();
            }
        }

        private void PlaySelectAni()
        {
            // Shares selectedAni with the press motion, so neither starts while the other is
            // playing.
            if (selectedAni != null)
            {
                if (selectedAni.State == AnimationPlayer.States.Playing)
                {
                    TNLog.W("Playing press feedback motion!");
                    return;
                }
            }

            if (layoutItemList.Count == 0)
            {
                TNLog.W("Layout not ready!");
                return;
            }

            if (returnedAni != null)
            {
                if (returnedAni.State == AnimationPlayer.States.Playing)
                {
                    returnedAni.Stop(AnimationPlayer.EndActions.Cancel);
                }
            }

            LayoutItem layoutItem = layoutItemList[0];
            if (layoutItem.attachedItem != null)
            {
                layoutItem.StopFocusChangeAni();

                if (remindAni != null)
                {
                    remindAni.Stop(AnimationPlayer.EndActions.Cancel);
                }

                if (selectedAni == null)
                {
                    selectedAni = new AnimationPlayer(AnimatorType.NUIAnimator)
                    { DefaultAnimationCurve = AnimationCurve.SinInOut };
                }
                selectedAni.Clear();

                float focusScale = 1.0f;
                if (IsFocused)
                {
                    if (focusItemScaleFactor.HasValue)
                    {
                        focusScale = focusItemScaleFactor.Value;
                    }
                }

                // The centre fades out from 33 to 533 while growing to 1.3 times the focus scale
                // by 1866.
                layoutItem.Opacity = 1.0f;
                selectedAni.AnimateTo(layoutItem, "Opacity", 0.0f, startTime: 33, endTime: 533);
                layoutItem.Scale = new Vector3(focusScale, focusScale, 1);
                selectedAni.AnimateTo(layoutItem, "Scale", new Vector3(focusScale * 1.3f, focusScale * 1.3f, 1), startTime: 33, endTime: 1866);

                int layoutIndex = 1;
                float scale = SystemProperty.Instance.UIDirection == UIDirection.LTR ? 1 : -1;

                for (int i = 1; i <= layoutItemList.Count / 2; i++)
                {

                    LayoutItem item = layoutItemList[layoutIndex++];
                    if (item.attachedItem != null)
                    {
                        // Side slots slide 60 outward, left ones further left and right ones
                        // further right, and fade out within 500.
                        selectedAni.AnimateTo(item, "PositionX", (item.rect.X - 60.0f) * scale, startTime: 0, endTime: 1167);
                        selectedAni.AnimateTo(item, "Opacity", 0.0f, startTime: 0, endTime: 500);
                    }

                    item = layoutItemList[layoutIndex++];
                    if (item.attachedItem != null)
                    {
                        selectedAni.AnimateTo(item, "PositionX", (item.rect.X + 60.0f) * scale, startTime: 0, endTime: 1167);
                        selectedAni.AnimateTo(item, "Opacity", 0.0f, startTime: 0, endTime: 500);
                    }
                }
                selectedAni.Play();
            }
        }

        private void PlayReturnAni()
        {
            if (layoutItemList.Count == 0)
            {
                TNLog.W("Layout not ready!");
                return;
            }

            if (returnedAni != null)
            {
                if (returnedAni.State == AnimationPlayer.States.Playing)
                {
                    TNLog.W("Playing return motion!");
                    return;
                }
            }

            // Cancels a running select motion and completes focus in/out before the return starts.
            if (selectedAni != null)
            {
                if (selectedAni.State == AnimationPlayer.States.Playing)
                {
                    selectedAni.Stop(AnimationPlayer.EndActions.Cancel);
                }
            }

            if (focusInOutAni != null)
            {
                if (focusInOutAni.State == AnimationPlayer.States.Playing)
                {
                    focusInOutAni.Stop(AnimationPlayer.EndActions.StopFinal);
                }
            }

            if (returnedAni == null)
            {
                returnedAni = new AnimationPlayer(AnimatorType.NUIAnimator)
                { DefaultAnimationCurve = AnimationCurve.SinInOut };

            }
            returnedAni.Clear();

            int layerIndex = 0;
            LayoutItem layoutItem = layoutItemList[layerIndex++];
            if (layoutItem.attachedItem != null)
            {
                float focusScale = 1.0f;
                float normalScale = 1.0f;
                if (IsFocused)
                {
                    if (focusItemScaleFactor.HasValue)
                    {
                        focusScale = focusItemScaleFactor.Value;
                    }

                    if (normalItemScaleFactor.HasValue)
                    {
                        normalScale = normalItemScaleFactor.Value;
                    }
                }

                // Reverse of the select motion: the centre shrinks from 1.3 times the focus scale
                // back to it over 0 to 1667 and fades in from 500.
                layoutItem.Opacity = 0;
                returnedAni.AnimateTo(layoutItem, "Opacity", 1.0f, startTime: 500, endTime: 1667);
                layoutItem.Scale = new Vector3(focusScale * 1.3f, focusScale * 1.3f, 1);
                returnedAni.AnimateTo(layoutItem, "Scale", new Vector3(focusScale, focusScale, 1), startTime: 0, endTime: 1667);

                float scale = SystemProperty.Instance.UIDirection == UIDirection.LTR ? 1 : -1;
                for (int layoutIndx = 1; layoutIndx <= layoutItemList.Count / 2; layoutIndx++)
                {
                    LayoutItem item = layoutItemList[layerIndex++];
                    // Side slots are put back at rect.X at once, then scale up from 98% and fade
                    // in from 2250 to 3417, after the centre has settled.
                    item.PositionX = item.rect.X * scale;
                    if (item.attachedItem != null)
                    {
                        item.Scale = new Vector3(normalScale * 0.98f, normalScale * 0.98f, 1);
                        returnedAni.AnimateTo(item, "Scale", new Vector3(normalScale, normalScale, 1), startTime: 2250, endTime: 3417);
                        item.Opacity = 0;
                        returnedAni.AnimateTo(item, "Opacity", 1.0f, startTime: 2250, endTime: 3417);
                    }

                    item = layoutItemList[layerIndex++];
                    item.PositionX = item.rect.X * scale;
                    if (item.attachedItem != null)
                    {
                        item.Scale = new Vector3(normalScale * 0.98f, normalScale * 0.98f, 1);
                        returnedAni.AnimateTo(item, "Scale", new Vector3(normalScale, normalScale, 1), startTime: 2250, endTime: 3417);
                        item.Opacity = 0;
                        returnedAni.AnimateTo(item, "Opacity", 1.0f, startTime: 2250, endTime: 3417);
                    }
                }
                returnedAni.Play();
            }
        }

        private void ChangeFocus(int toGroupIndex, int toItemIndex, View toItemView)
        {
            // Every focus change restarts the remind countdown.
            ResetRemindTimer();

            // Without slots the focus indexes and view are left unchanged.
            if (layoutItemList.Count == 0)
            {
                return;
            }

            if (IsFocused)
            {
                // While focused, the bridge hears the old view lose focus, unless it is the same
                // view, and then the new view gain it.
                if (this.focusItemView != null && this.focusItemView != toItemView)
                {
                    bridge.FocusChange(focusGroupIndex, focusItemIndex, focusItemView, false, false);
                }

                if (toItemView != null)
                {
                    bridge.FocusChange(toGroupIndex, toItemIndex, toItemView, true, false);
                }
            }

            this.focusItemView = toItemView;

            TNLog.D($"[{Name}] Notify focus changed. from:{focusGroupIndex},{focusItemIndex} to: {toGroupIndex},{toItemIndex}");
            // The event is raised before the fields change, so handlers get old and new positions
            // in param while GetFocusItemIndex still returns the old ones.
            BannerEventArgs eventArgs = new BannerEventArgs()
            {
                EventType = BannerEventType.FocusChange
            };
            eventArgs.param[0] = focusGroupIndex;
            eventArgs.param[1] = focusItemIndex;
            eventArgs.param[2] = toGroupIndex;
            eventArgs.param[3] = toItemIndex;

            bannerEventHandlers?.Invoke(this, eventArgs);

            focusGroupIndex = toGroupIndex;
            focusItemIndex = toItemIndex;
        }

        private void SetFocus(int groupIndex, int itemIndex, bool rightDir = true, bool flagResetTimer = true)
        {
            TNLog.D($"[{Name}] Set focus from {focusGroupIndex},{focusItemIndex} to {groupIndex},{itemIndex}, " +
                $"rightDir: {rightDir} flagResetTimer: {flagResetTimer}");

            if (!IsItemIndexValid(groupIndex, itemIndex))
            {
                return;
            }

            if (groupIndex == focusGroupIndex && itemIndex == focusItemIndex)
            {
                return;
            }

            // Before attrs arrive there are no slots to animate, so only the target is recorded;
            // Load uses it later.
            Attributes currentAttrs = attrs as Attributes;
            if (currentAttrs == null)
            {
                focusGroupIndex = groupIndex;
                focusItemIndex = itemIndex;
            }
            else
            {
                // flagResetTimer lets a caller move focus without restarting the scroll timer.
                if (flagAutoScroll && flagResetTimer)
                {
                    TNLog.D("Start/Reset scrollTimer.. ");
                    if (scrollTimer != null)
                    {
                        scrollTimer.Start();
                    }
                }

                // Get buffer items
                foreach (LayoutItem layoutItem in layoutItemList)
                {
                    layoutItem.StopFocusChangeAni();
                }

                // Running flips were completed in the loop above, so each slot's buffer is free;
                // every slot now loads the target's neighbourhood into its buffer and flips.
                LoadBufferItems(groupIndex, itemIndex);
                foreach (LayoutItem layoutItem in layoutItemList)
                {
                    layoutItem.PlayFlipAni(rightDir);
                }

                // The centre's buffer view is passed as the focused view because it becomes the
                // current view when the flip ends.
                ChangeFocus(groupIndex, itemIndex, layoutItemList[0].bufferView);
            }
        }

        private bool OnScrollTimerTick(object source, EventArgs e)
        {
            TNLog.D($"[{Name}] ------------- {focusGroupIndex}, {focusItemIndex} ------------------");
            int focusIndex = GetItemIndexInList(focusGroupIndex, focusItemIndex);
            // Continues while a next item exists or looping is on; a -1 lookup also continues, and
            // MoveFocus then jumps to the first item.
            if (focusIndex + 1 < itemList.Count || flagLoop)
            {
                // MoveFocus swaps Left and Right in right-to-left UI, so passing Left here still
                // advances to the next list item.
                if (SystemProperty.Instance.UIDirection == UIDirection.RTL)
                {
                    MoveFocus(Direction.Left);
                }
                else
                {
                    MoveFocus(Direction.Right);
                }
                // Returning true keeps the timer ticking.
                return true;
            } else
                // Auto Scroll Automatically turn off when it stops rolling.
                return false;
        }

        private void OnUIDirectionChagned(object sender, DirectionChangedEventArgs e)
        {
            TNLog.D($"[{Name}] e.ParentUIDirection: {e.ParentUIDirection} e.OwnUIDirection: {e.OwnUIDirection}");
            // Only side slots move; the centre sits at 0 in either direction.
            if (layoutItemList.Count <= 1)
            {
                return;
            }

            int index = 1;
            // Uses the parent's direction to mirror each stored rect.X: R1 at 460 is placed at
            // -460 in right-to-left UI.
            float scale = e.ParentUIDirection == UIDirection.LTR ? 1 : -1;
            for (int i = 1; i <= layoutItemList.Count / 2; ++i)
            {
                LayoutItem layout = layoutItemList[index++];
                layout.PositionX = layout.rect.X * scale;
                layout = layoutItemList[index++];
                layout.PositionX = layout.rect.X * scale;
            }
        }

        private void ResetData()
        {
            TNLog.I($"[{Name}] ResetData...");
            // Rebuilds itemList from the bridge, reusing existing entries in order, appending when
            // the bridge has more items and trimming the tail when it has fewer.
            int groupCount = bridge.GetGroupCount();

            int lastIndex = 0;

            for (int groupIndex = 0; groupIndex < groupCount; groupIndex++)
            {
                int itemCount = bridge.GetItemCount(groupIndex);
                for (int itemIndex = 0; itemIndex < itemCount; itemIndex++)
                {
                    BannerItem item = null;
                    if (lastIndex < itemList.Count)
                    {
                        item = itemList[lastIndex];
                    }
                    else
                    {
                        item = new BannerItem();
                        itemList.Add(item);
                    }

                    item.groupIndex = groupIndex;
                    item.itemIndex = itemIndex;

                    lastIndex++;
                }
            }
            if (lastIndex < itemList.Count)
            {
                itemList.RemoveRange(lastIndex, itemList.Count - lastIndex);
            }

            TNLog.D($"[{Name}] Last index: {lastIndex}");

            // Clearing focus first lets SetFocus(0, 0) proceed even if 0,0 was focused; if the
            // bridge is empty, the target fails validation and focus stays -1.
            focusGroupIndex = -1;
            focusItemIndex = -1;

            SetFocus(0, 0, false);
        }

        private void AddItem(int groupIndex)
        {
            TNLog.D($"groupIndex: {groupIndex}");

            // The bridge count already includes the new item, which is taken to be the last of its
            // group.
            int itemCount = bridge.GetItemCount(groupIndex);
            InsertItem(groupIndex, itemCount - 1);
        }

        private void InsertItem(int groupIndex, int itemIndex)
        {
            TNLog.D($"[{Name}] groupIndex:{groupIndex} itemIndex:{itemIndex} / {itemList.Count}");

            BannerItem item = new BannerItem()
            {
                groupIndex = groupIndex
            };
            // This count already includes the new item.
            int itemCount = bridge.GetItemCount(groupIndex);

            // List position of the group's first entry, computed from the bridge counts of earlier
            // groups.
            int start = GetItemIndexInList(groupIndex, 0);
            TNLog.D($"Group {groupIndex} start index in list : {start}");

            if (start == -1)
            {
                // group not found! added in the end
                focusGroupIndex = 0;
                focusItemIndex = 0;
                item.itemIndex = itemCount - 1;
                itemList.Add(item);
            }
            else
            {
                // The entry is inserted at start + itemIndex, and the group's later entries shift
                // up and are renumbered. Example: a group at positions 3 to 5 with an insert at
                // item 1: the new entry takes position 4, and positions 5 and 6 become items 2 and
                // 3.
                int index = start + itemIndex;
                item.itemIndex = itemIndex;

                itemList.Insert(index, item);

                // Update index after item. 
                for (int i = index + 1; i < start + itemCount; i++)
                {
                    itemList[i].itemIndex++;
                }

                // Focus keeps pointing at the same data: a focused item at or after the insertion
                // point moves up by one.
                if (focusGroupIndex == groupIndex)
                {
                    if (focusItemIndex >= itemIndex)
                    {
                        focusItemIndex++;
                    }
                }
            }

            TNLog.D($"focusGroupIndex: {focusGroupIndex}, focusItemIndex: {focusItemIndex}");

            // Slots are refilled directly, with no flip animation.
            LoadLayoutItems(focusGroupIndex, focusItemIndex);
            ChangeFocus(focusGroupIndex, focusItemIndex, layoutItemList[0].currentView);

            // Slots without a view are hidden and the rest shown at once.
            foreach (LayoutItem layoutItem in layoutItemList)
            {
                if (layoutItem.currentView != null)
                {
                    layoutItem.Opacity = 1.0f;
                }
                else
                {
                    layoutItem.Opacity = 0f;
                }
            }
        }

        private void AddAll(int count)
        {
        }

        private void DeleteItem(int groupIndex, int fromItemIndex, int deleteItemNum)
        {
            TNLog.D($"groupIndex: {groupIndex}, fromItemIndex: {fromItemIndex}, deleteItemNum: {deleteItemNum}");
            if (fromItemIndex < 0 || (fromItemIndex + deleteItemNum) > itemList.Count)
            {
                return;
            }

            // List position of the first removed entry.
            int start = GetItemIndexInList(groupIndex, fromItemIndex);
            TNLog.D($"Group {groupIndex} start index in list : {start}");
            if (start == -1)
            {
                return;
            }

            int toItemIndex = fromItemIndex + deleteItemNum - 1;
            itemList.RemoveRange(start, deleteItemNum);

            // Modify index. 
            bool appearGroup = fromItemIndex > 0;
            // Renumbers entries after the removed range: remaining entries of the group continue
            // from fromItemIndex, and the loop stops at the next group. When the removal started
            // at item 0 and no entry of the group is left, every later entry has its group index
            // lowered by one instead.
            for (int i = start; i < itemList.Count; i++)
            {
                var item = itemList[i];
                if (item.groupIndex == groupIndex)
                {
                    appearGroup = true;
                    item.itemIndex = fromItemIndex + i - start;
                }
                else if (!appearGroup)
                {
                    item.groupIndex--;
                }
                else
                {
                    break;
                }
            }

            // Focus after the removed run shifts back by the count; focus inside it moves to
            // fromItemIndex. Removing 2 items from item 1: focus 4 becomes 2, focus 2 becomes 1.
            if (focusGroupIndex == groupIndex)
            {
                if (focusItemIndex > toItemIndex)
                {
                    focusItemIndex -= deleteItemNum;
                }
                else if (focusItemIndex >= fromItemIndex && focusItemIndex <= toItemIndex)
                {
                    focusItemIndex = fromItemIndex;
                }
            }

            // A focused group beyond the bridge's group count steps back one group, keeping its
            // item index.
            if (focusGroupIndex >= bridge.GetGroupCount())
            {
                focusGroupIndex--;
            }

            TNLog.D($"focusGroupIndex: {focusGroupIndex}, focusItemIndex: {focusItemIndex}");

            if (itemList.Count == 0)
            {
                //Empty banner
                focusGroupIndex = -1;
                focusItemIndex = -1;
            }

            // With no focus left every slot is emptied; otherwise slots are refilled around the
            // focus without a flip.
            if (focusGroupIndex < 0)
            {
                foreach (LayoutItem layoutItem in layoutItemList)
                {
                    this.UnloadItem(layoutItem);
                }
            }
            else
            {
                LoadLayoutItems(focusGroupIndex, focusItemIndex);
            }

            ChangeFocus(focusGroupIndex, focusItemIndex, layoutItemList[0].currentView);

            foreach (LayoutItem layoutItem in layoutItemList)
            {
                if (layoutItem.currentView != null)
                {
                    layoutItem.Opacity = 1.0f;
                }
                else
                {
                    layoutItem.Opacity = 0f;
                }
            }
        }

        private void ResetRemindTimer()
        {
            TNLog.D($"[{Name}] Reset remind timer !");

            Attributes currentAttrs = attrs as Attributes;
            // Reminders need EnableRemind, Banner.Attributes and a non-zero interval.
            if (!flagRemind || currentAttrs == null || currentAttrs.RemindTimerInterval == 0)
            {
                return;
            }

            // Any breath in progress and the repeat timer are stopped, so the countdown starts
            // over.
            if (remindAni != null)
            {
                remindAni.Stop(AnimationPlayer.EndActions.Cancel);
            }

            if (loopRemindTimer != null)
            {
                loopRemindTimer.Stop();
            }

            if (itemList.Count == 0)
            {
                return;
            }

            if (remindTimer == null)
            {
                // Created once, with the interval that attrs holds at that moment.
                remindTimer = new Timer(currentAttrs.RemindTimerInterval);
                remindTimer.Tick += OnReminderTimer;
            }
            remindTimer.Start();
        }

        private bool OnReminderTimer(object obj, Timer.TickEventArgs e)
        {
            TNLog.D($"[{Name}] Remind timer time out !");
            // Plays the breath once if still focused on a valid item; returning false ends this
            // one-shot timer.
            if (IsFocused && IsItemIndexValid(focusGroupIndex, focusItemIndex))
            {
                PlayRemindAni(layoutItemList[0]);
            }
            return false;
        }

        private bool OnLoopReminderTimer(object obj, Timer.TickEventArgs e)
        {
            // Repeats the breath on every tick while focused; returning true keeps the timer
            // ticking.
            if (IsFocused)
            {
                PlayRemindAni(layoutItemList[0]);
            }
            return true;
        }

        private void OnRemindAniFinished(object source, EventArgs e)
        {
            // After each breath, while focused, the repeat timer is started, created on first use
            // with LoopRemindTimerInterval.
            remindAni.Clear();
            if (IsFocused)
            {
                if (loopRemindTimer == null)
                {
                    Attributes currentAttrs = attrs as Attributes;
                    if (currentAttrs != null)
                    {
                        loopRemindTimer = new Timer(currentAttrs.LoopRemindTimerInterval);
                        loopRemindTimer.Tick += OnLoopReminderTimer;
                    }
                }

                if (loopRemindTimer != null)
                {
                    loopRemindTimer.Start();
                }
            }
        }

        private void PlayRemindAni(LayoutItem item)
        {
            // Only a slot with a current view breathes.
            if (item == null || item.currentView == null)
            {
                TNLog.W($"[{Name}] Item or item view is null");
                return;
            }

            if (remindAni == null)
            {
                remindAni = new AnimationPlayer(AnimatorType.NUIAnimator);
                remindAni.Finished += this.OnRemindAniFinished;
            }

            remindAni.Clear();

            Attributes currentAttrs = attrs as Attributes;
            if (currentAttrs != null)
            {
                // Two breaths on the slot's scale, from the focus scale down to 95% and back. With
                // the defaults 500, 668 and 83 and focus scale 1.2: 1.2 to 1.14 over 0 to 500,
                // back by 1168, pause to 1251, down by 1751, back by 2419.
                float scale = focusItemScaleFactor ?? 1.0f;
                Vector3 scaleStart = new Vector3(scale, scale, 1);
                Vector3 scaleEnd = new Vector3(scale * 0.95f, scale * 0.95f, 1);
                int duration = 0;

                remindAni.AnimateTo(item, "Scale", scaleEnd, startTime: duration, endTime: duration + currentAttrs.RemindBreathInDuration);
                duration += currentAttrs.RemindBreathInDuration;

                remindAni.AnimateTo(item, "Scale", scaleStart, startTime: duration, endTime: duration + currentAttrs.RemindBreathOutDuration);
                duration += (currentAttrs.RemindBreathOutDuration + currentAttrs.RemindIntervalDuration);

                remindAni.AnimateTo(item, "Scale", scaleEnd, startTime: duration, endTime: duration + currentAttrs.RemindBreathInDuration);
                duration += currentAttrs.RemindBreathInDuration;

                remindAni.AnimateTo(item, "Scale", scaleStart, startTime: duration, endTime: duration + currentAttrs.RemindBreathOutDuration);

                remindAni.Play();
            }
        }

        private void OnDataChange(object o, BannerViewBridge.DataChangeEventArgs e)
        {
            // Running flips are completed, so every slot's current and buffer views are swapped
            // into place before the list is edited.
            foreach(LayoutItem layoutItem in layoutItemList)
            {
                layoutItem.StopFocusChangeAni();
            }

            switch (e.ChangeType)
            {
                // param holds the group for Add; group and item for Insert; group, first item and
                // count for Remove.
                case BannerViewBridge.DataChangeEventType.Add:
                    AddItem(e.param[0]);
                    break;

                case BannerViewBridge.DataChangeEventType.Insert:
                    InsertItem(e.param[0], e.param[1]);
                    break;

                case BannerViewBridge.DataChangeEventType.Remove:
                    DeleteItem(e.param[0], e.param[1], e.param[2]);
                    break;

                case BannerViewBridge.DataChangeEventType.Reset:
                    ResetData();
                    break;
            }
        }

        #endregion Private member methods
    }
}
