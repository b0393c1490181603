/*
 * Drives the moving (reorder) mode and the focus-driven scrolling of a LinearView.
 * ConfigMovingMode switches the state to Moving, starts a vertical floating animation on the
 * focused item or its remind view, and builds the arrow indicator. UpdateMovingIndicator then
 * shows or hides each arrow for the focused position, and RemoveMovingIndicator tears the
 * indicator down. ScrollTo and MoveFocusTo move focus to a group/item pair, shifting itemGroup
 * horizontally when needed and rescaling the old and new items. The scroll-bar helpers size the
 * thumb from the content width, map the focused item's linear index onto the bar's range, and fade
 * the bar out on a timer after each show.
 */
using System;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// LinearView custom partial class
    /// </summary>
    /// <feature>http://tizen.org/feature/screen.size.all</feature>
    public partial class LinearView
    {
        /// <summary>
        /// Configure moving parameters, like floating animation, movingIndicator, originalItemGroupPosX, originalGroupIndex
        /// and originalItemIndex
        /// </summary>
        private void ConfigMovingMode(int delay = 0)
        {
            // The state switches to Moving first, so UpdateMovingIndicator and ScrollTo see the
            // new state.
            CurrentState = States.Moving;

            // Remind and delete animations, the remind timer and any right-item offset durations
            // are cleared first, so they cannot keep moving items while the floating animation
            // runs.
            StopRemindAni();
            StopRemindTimer();
            StopDeleteAni();
            ResetRightItemDuration(0, 0);

            Tizen.NUI.BaseComponents.View view = itemBridge.GetRemindView(curFocusGroupIndex, curFocusItemIndex, curFocusItem.itemView);
            // A remind view supplied by the bridge floats around 0, its own origin; otherwise the
            // item view floats around the item's row Y.
            remindViewPosY = view != null ? 0 : curFocusItem.rect.Y;
            TNLog.I($"[Name : {Name}] remindViewPosY : {remindViewPosY}");

            // Without a remind view the focused item's own view is animated instead.
            view = view ?? curFocusItem.itemView;

            // "premium" is the fallback theme type if the system-info lookup throws
            // ArgumentException, so only an explicit "lite" value turns the floating animation
            // off.
            string type = "premium";
            try
            {
                type = Tizen.TV.System.Config.system_info.GetCustomString("com.quavilor/featureconf/uifw.theme_type");
            }
            catch (ArgumentException e)
            {
                Tizen.Log.Error("TV.NUI", $"Failed to get FMS theme_type key:" + e.Message);
            }

            TNLog.I($"[Name : {Name}] type : {type}");

            if (view != null && type != "lite")
            {
                // Each phase is a fifth of floatingAniDuration. For example, 1000 gives first =
                // 200: the lead part rises to +offset between delay and delay+200, and the loop
                // part goes to -offset over 0..400 and back to +offset over 401..800.
                int first = floatingAniDuration / 5;
                StopFloatingAni();
                leadFloatingAni.Clear();
                // StopFinal leaves the view at its end value when the lead animation is stopped.
                leadFloatingAni.EndAction = AnimationPlayer.EndActions.StopFinal;
                leadFloatingAni.AnimateTo(view, "PositionY", remindViewPosY + FloatingOffset, delay, delay + first, null);

                // floatingAni is only filled here; this method plays only the lead animation.
                floatingAni.Clear();
                floatingAni.AnimateTo(view, "PositionY", remindViewPosY - FloatingOffset, 0, first * 2, AnimationCurve.Airy);
                floatingAni.AnimateTo(view, "PositionY", remindViewPosY + FloatingOffset, first * 2 + 1, first * 4, AnimationCurve.Airy);

                leadFloatingAni.Play();
            }

            // The indicator is built after the floating setup and before the original indices are
            // saved, using the current focus indices.
            CreateMovingIndicator(delay);

            // Save original group when move focus (used to support remind to moving mode)
            originalItemGroupPosX = itemGroupRect.X;
            originalGroupIndex = curFocusGroupIndex;
            originalItemIndex = curFocusItemIndex;
        }

        /// <summary>
        /// Create the moving indicator including two arrow.
        /// </summary>
        private void CreateMovingIndicator(int delay = 0)
        {
            // The indicator is sized from the focused item's rect plus its customized move offset,
            // so the two arrows sit just outside the item's edges.
            Group group = GetGroup(curFocusGroupIndex);
            Item item = group.GetItem(curFocusItemIndex);
            float moveOffsetCustomized = GetPositionMoveOffset(curFocusGroupIndex, curFocusItemIndex);
            movingIndicator = new Tizen.NUI.BaseComponents.View();
            // The indicator is parented to itemGroup, so it scrolls together with the items.
            itemGroup.Add(movingIndicator);

            movingIndicator.Size = new Tizen.NUI.Size(item.rect.Width + moveOffsetCustomized, item.rect.Height, 0);
            // GetViewPositionX converts the item's logical X into the view position actually used,
            // as for itemGroup in ScrollTo.
            movingIndicator.Position = new Tizen.NUI.Position(GetViewPositionX(movingIndicator, item.rect.X), item.rect.Y, 0);

            // Each side container is MoveOffset wide and pinned by pivot and parent origin to the
            // left or right middle edge of the indicator, so its position stays (0,0) whatever the
            // indicator width.
            leftIndicator = new Tizen.NUI.BaseComponents.View()
            {
                Size = new Tizen.NUI.Size(MoveOffset, item.rect.Height, 0),
                PositionUsesPivotPoint = true,
                ParentOrigin = Tizen.NUI.ParentOrigin.CenterLeft,
                PivotPoint = Tizen.NUI.PivotPoint.CenterLeft,
                Position = new Tizen.NUI.Position(0, 0, 0),
            };
            movingIndicator.Add(leftIndicator);

            rightIndicator = new Tizen.NUI.BaseComponents.View()
            {
                Size = new Tizen.NUI.Size(MoveOffset, item.rect.Height, 0),
                PositionUsesPivotPoint = true,
                ParentOrigin = Tizen.NUI.ParentOrigin.CenterRight,
                PivotPoint = Tizen.NUI.PivotPoint.CenterRight,
                Position = new Tizen.NUI.Position(0, 0, 0),
            };
            movingIndicator.Add(rightIndicator);

            // The high-contrast image is used only when high contrast is on and its URL is
            // non-empty; otherwise the normal arrow URL is used.
            string leftArrowUrl = (IsHighContrast == true && highContrastLeftArrowURL != "") ? highContrastLeftArrowURL : leftArrowURL;
            // Arrows keep their natural image size and are centered in their side containers.
            leftArrow = new Tizen.NUI.BaseComponents.ImageView(leftArrowUrl)
            {
                PositionUsesPivotPoint = true,
                ParentOrigin = Tizen.NUI.ParentOrigin.Center,
                PivotPoint = Tizen.NUI.PivotPoint.Center,
                WidthResizePolicy = Tizen.NUI.ResizePolicyType.UseNaturalSize,
                HeightResizePolicy = Tizen.NUI.ResizePolicyType.UseNaturalSize,
            };
            leftIndicator.Add(leftArrow);

            string rightArrowUrl = (IsHighContrast == true && highContrastRightArrowURL != "") ? highContrastRightArrowURL : rightArrowURL;
            rightArrow = new Tizen.NUI.BaseComponents.ImageView(rightArrowUrl)
            {
                PositionUsesPivotPoint = true,
                ParentOrigin = Tizen.NUI.ParentOrigin.Center,
                PivotPoint = Tizen.NUI.PivotPoint.Center,
                WidthResizePolicy = Tizen.NUI.ResizePolicyType.UseNaturalSize,
                HeightResizePolicy = Tizen.NUI.ResizePolicyType.UseNaturalSize,
            };
            rightIndicator.Add(rightArrow);

            // Without indicatorAni the arrows simply appear at their resting place with no slide
            // or fade.
            if (indicatorAni != null)
            {
                if (indicatorAni.State == AnimationPlayer.States.Playing)
                {
                    // A running indicator animation is cancelled and cleared so its old targets
                    // don't fight the new arrows.
                    indicatorAni.Stop(AnimationPlayer.EndActions.Cancel);
                    indicatorAni.Clear();
                }
                // Each arrow starts 22 pixels inward and transparent, then slides 22 pixels
                // outward back to its resting X while fading in. For example, a resting X of 0
                // gives left 22 to 0 and right -22 to 0, both over BASIC_DURATION after delay.
                leftArrow.PositionX = leftArrow.PositionX + 22;
                rightArrow.PositionX = rightArrow.PositionX - 22;
                leftArrow.Opacity = 0;
                rightArrow.Opacity = 0;
                indicatorAni.AnimateTo(leftArrow, "PositionX", leftArrow.PositionX - 22, delay, delay + BASIC_DURATION, null);
                indicatorAni.AnimateTo(leftArrow, "Opacity", 1, delay, delay + BASIC_DURATION, null);

                indicatorAni.AnimateTo(rightArrow, "PositionX", rightArrow.PositionX + 22, delay, delay + BASIC_DURATION, null);
                indicatorAni.AnimateTo(rightArrow, "Opacity", 1, delay, delay + BASIC_DURATION, null);

                indicatorAni.Play();
            }
        }

        /// <summary>
        /// Remove moving indicator.
        /// </summary>
        private void RemoveMovingIndicator()
        {
            // Animations are stopped and cleared before the views are disposed, so nothing keeps
            // animating a removed arrow.
            if (itemAni != null)
            {
                if (itemAni.State == Tizen.NUI.Animation.States.Playing)
                {
                    itemAni.Stop();
                }
                itemAni.Clear();
            }
            if (indicatorAni != null)
            {
                if (indicatorAni.State == AnimationPlayer.States.Playing)
                {
                    indicatorAni.Stop(AnimationPlayer.EndActions.Cancel);
                }
                indicatorAni.Clear();
            }

            // Teardown runs from the inside out: arrow out of its side container and disposed,
            // then the side container out of movingIndicator and disposed. Every step is
            // null-checked, so a call with no indicator only clears the animations.
            if (null != leftIndicator)
            {
                if (null != leftArrow)
                {
                    leftIndicator.Remove(leftArrow);
                    leftArrow.Dispose();
                    leftArrow = null;
                }
                if (null != movingIndicator)
                {
                    movingIndicator.Remove(leftIndicator);
                }
                leftIndicator.Dispose();
                leftIndicator = null;
            }

            if (null != rightIndicator)
            {
                if (null != rightArrow)
                {
                    rightIndicator.Remove(rightArrow);
                    rightArrow.Dispose();
                    rightArrow = null;
                }
                if (null != movingIndicator)
                {
                    movingIndicator.Remove(rightIndicator);
                }
                rightIndicator.Dispose();
                rightIndicator = null;
            }

            if (movingIndicator != null)
            {
                // The indicator is taken off whatever parent it has (itemGroup when built by
                // CreateMovingIndicator), and the field is nulled so a new one can be created.
                Tizen.NUI.Container parent = movingIndicator.GetParent();
                if (parent != null)
                {
                    parent.Remove(movingIndicator);
                }
                movingIndicator = null;
            }
        }

        /// <summary>
        /// Update moving indicator for language is RTL.
        /// </summary>
        private void UpdateMovingIndicatorForRTL(bool bLeftShow, bool bRightShow, Group curGroup)
        {
            // At the first item the left arrow is always hidden. The right arrow shows only if the
            // bridge allows it and the group has more than one item; in a one-item group index 0
            // is also the last index, so both arrows stay hidden.
            if (curFocusItemIndex == 0)
            {
                if (leftArrow != null)
                {
                    leftArrow.Hide();
                }

                if (rightArrow != null)
                {
                    if (bRightShow && (curGroup.LastItemIndex != curFocusItemIndex))
                    {
                        rightArrow.Show();
                    }
                    else
                    {
                        rightArrow.Hide();
                    }
                }
            }
            else if (curGroup.LastItemIndex == curFocusItemIndex)
            {
                if (leftArrow != null)
                {
                    if (bLeftShow)
                    {
                        leftArrow.Show();
                    }
                    else
                    {
                        leftArrow.Hide();
                    }
                }

                if (rightArrow != null)
                {
                    rightArrow.Hide();
                }
            }
            else
            {
                // For an item inside the group, each arrow follows its own flag: left by
                // bLeftShow, right by bRightShow.
                if (bLeftShow)
                {
                    if (leftArrow != null)
                    {
                        leftArrow.Show();
                    }
                }
                else
                {
                    if (leftArrow != null)
                    {
                        leftArrow.Hide();
                    }
                }
                if (bRightShow)
                {
                    if (rightArrow != null)
                    {
                        rightArrow.Show();
                    }
                }
                else
                {
                    if (rightArrow != null)
                    {
                        rightArrow.Hide();
                    }
                }
            }
        }

        /// <summary>
        /// Update moving indicator for language is not RTL.
        /// </summary>
        private void UpdateMovingIndicatorForNotRTL(bool bLeftShow, bool bRightShow, Group curGroup)
        {
            // This variant crosses the flags: at the first item the left arrow shows when
            // bRightShow holds and the group has more than one item, and the right arrow is
            // hidden.
            if (curFocusItemIndex == 0)
            {
                if (leftArrow != null)
                {
                    if (bRightShow && (curGroup.LastItemIndex != curFocusItemIndex))
                    {
                        leftArrow.Show();
                    }
                    else
                    {
                        leftArrow.Hide();
                    }
                }

                if (rightArrow != null)
                {
                    rightArrow.Hide();
                }
            }
            else if (curGroup.LastItemIndex == curFocusItemIndex)
            {
                if (leftArrow != null)
                {
                    leftArrow.Hide();
                }

                if (rightArrow != null)
                {
                    if (bLeftShow)
                    {
                        rightArrow.Show();
                    }
                    else
                    {
                        rightArrow.Hide();
                    }
                }
            }
            else
            {
                // For an item inside the group the flags are swapped again: the left arrow follows
                // bRightShow and the right arrow follows bLeftShow.
                if (bRightShow)
                {
                    if (leftArrow != null)
                    {
                        leftArrow.Show();
                    }
                }
                else
                {
                    if (leftArrow != null)
                    {
                        leftArrow.Hide();
                    }
                }
                if (bLeftShow)
                {
                    if (rightArrow != null)
                    {
                        rightArrow.Show();
                    }
                }
                else
                {
                    if (rightArrow != null)
                    {
                        rightArrow.Hide();
                    }
                }
            }
        }

        /// <summary>
        /// Update the state of moving indicator.
        /// </summary>
        private void UpdateMovingIndicator()
        {
            if (CurrentState == States.Moving)
            {
                // Both arrows default to visible when no itemBridge is set to override them.
                bool bLeftShow = true;
                bool bRightShow = true;

                if (itemBridge != null)
                {
                    itemBridge.GetMovingArrowState(curFocusGroupIndex, curFocusItemIndex, out bLeftShow, out bRightShow);
                }

                TNLog.I($"[Name : {Name}] curFocusGroupIndex: {curFocusGroupIndex}  curFocusItemIndex : {curFocusItemIndex} bLeftShow : {bLeftShow} bRightShow : {bRightShow}");

                Group curGroup = GetGroup(curFocusGroupIndex);
                // IsRTL false routes to UpdateMovingIndicatorForRTL and IsRTL true to
                // UpdateMovingIndicatorForNotRTL, so the flag-to-arrow mapping depends on which
                // helper runs.
                if (!IsRTL)
                {
                    UpdateMovingIndicatorForRTL(bLeftShow, bRightShow, curGroup);
                }
                else
                {
                    UpdateMovingIndicatorForNotRTL(bLeftShow, bRightShow, curGroup);
                }
            }
            else
            {
                // Outside moving mode both arrows are hidden but kept, since only
                // RemoveMovingIndicator disposes them.
                if (leftArrow != null)
                {
                    leftArrow.Hide();
                }
                if (rightArrow != null)
                {
                    rightArrow.Hide();
                }
            }
        }

        /// <summary>
        /// Initiates the scroll bar which is match the linear view.
        /// </summary>
        private void InitScrollBar()
        {
            if (scrollBar != null)
            {
                scrollBar.Hide();
                // The enlarged width of the last item is added because focusing it grows the
                // content past itemGroupRect.Width.
                float tailVisibleValue = 0;
                // Only the last group's last item is measured, since that item sits at the tail of
                // the content.
                Group group = GetGroup(GetGroupCount() - 1);
                if (group != null)
                {
                    Tizen.NUI.Size enlargeSize = GetEnlargeSize(group.index, group.LastItemIndex);
                    tailVisibleValue = enlargeSize.Width;
                }
                // The bar is attached only when the content is wider than the view; otherwise it
                // stays hidden and unattached.
                if (itemGroupRect.Width + tailVisibleValue > SizeWidth)
                {
                    TNLog.I($"[Name : {Name}] InitScrollBar");
                    // The thumb width is barWidth × barWidth / contentWidth. For example, a
                    // 400-wide bar with 1500 of content plus 100 of enlarged tail gives 400 × 400
                    // / 1600 = 100.
                    scrollBar.ThumbSize = new Tizen.NUI.Size(scrollBar.SizeWidth * scrollBar.SizeWidth / (itemGroupRect.Width + tailVisibleValue), scrollBar.SizeHeight, 0);
                    scrollBar.MinValue = 0;
                    // The value range equals the bar width in pixels, and SetScrollBar maps the
                    // focus ratio onto it.
                    scrollBar.MaxValue = (uint)scrollBar.SizeWidth;
                    scrollBar.CurrentValue = 0;
                    // The bar is attached fully transparent and becomes visible only when
                    // ShowScrollBar fades it in.
                    scrollBar.Opacity = 0;
                    this.Add(scrollBar);
                    scrollBar.Show();
                }
            }
        }

        /// <summary>
        /// Sets the scroll bar based on current focuesd item.
        /// </summary>
        private void SetScrollBar()
        {
            if (scrollBar == null)
            {
                TNLog.I($"[Name : {Name}] No scroll attached to linear view");
                return;
            }
            float valueMovement = 0.0f;
            // With a header, the header counts as item 0 and is left out of both the index and the
            // count. For example, itemCount 6 with focus at linear index 3 gives (3-1)/(6-2) =
            // 0.5. Without a header, index 4 of 5 gives 4/4 = 1.
            if (HeaderEnableState == true)
            {
                // remove header item
                if (itemCount > 2)
                {
                    // convert current group and item index to item index of linear view
                    // remove header item
                    valueMovement = (float)(GetIndexOfItem(curFocusGroupIndex, curFocusItemIndex) - 1) / (float)(itemCount - 2);
                }
            }
            else
            {
                if (itemCount > 1)
                {
                    // convert current group and item index to item index of linear view
                    valueMovement = (float)GetIndexOfItem(curFocusGroupIndex, curFocusItemIndex) / (float)(itemCount - 1);
                }
            }
            TNLog.I($"[Name : {Name}] curFocusGroupIndex = {curFocusGroupIndex}  curFocusItemIndex : {curFocusItemIndex} itemCount: {itemCount} ratio = {valueMovement}");
            // Ratios below EPSINON snap to 0 and ratios above 1 are capped, so the cast to uint
            // cannot go negative or pass MaxValue. For example, ratio 0.5 with range 0..400 gives
            // CurrentValue 200.
            valueMovement = (valueMovement < EPSINON ? 0.0f : valueMovement);
            valueMovement = (valueMovement > 1.0f ? 1.0f : valueMovement);
            scrollBar.CurrentValue = (uint)((float)(scrollBar.MaxValue - scrollBar.MinValue) * valueMovement);
        }


        /// <summary>
        /// Starts the alpha out timer for the scroll bar
        /// </summary>
        private void StartScrollBarAlphaOutTimer()
        {
            // A new timer starts only when none exists, so a second call while one runs does not
            // restart the countdown; ShowScrollBar disposes the old timer first to get a fresh
            // one.
            if (scrollBarTimer == null)
            {
                scrollBarTimer = new Tizen.NUI.Timer(scrollBarTimerInterval);
                scrollBarTimer.Tick += ScrollBarTimeOut;
                scrollBarTimer.Start();
            }
        }

        /// <summary>
        /// Stops the alpha out timer for the scroll bar
        /// </summary>
        private void StopScrollBarAlphaOutTimer()
        {
            if (scrollBarTimer != null)
            {
                scrollBarTimer.Stop();
                scrollBarTimer.Dispose();
                scrollBarTimer = null;
            }
        }

        /// <summary>
        /// Scroll Bar timeout function
        /// </summary>
        private bool ScrollBarTimeOut(object source, Tizen.NUI.Timer.TickEventArgs e)
        {
            // Returning false stops the NUI timer after this single tick. The timer object stays
            // assigned until StopScrollBarAlphaOutTimer disposes it.
            HideScrollBar(true);
            return false;
        }

        /// <summary>
        /// Show the scroll bar.
        /// </summary>
        private void ShowScrollBar(bool bAni = true)
        {
            TNLog.I($"[Name : {Name}] ShowScrollBar");
            if (scrollBar != null)
            {
                // The fade-out countdown is restarted on every show, so the bar stays visible for
                // a full interval after the latest focus move.
                StopScrollBarAlphaOutTimer();
                if (!bAni)
                {
                    scrollBar.Opacity = 1.0f;
                }
                else
                {
                    // The fade reuses the shared opacity animation, which HideScrollBar also
                    // drives toward 0.
                    scrollBarOpacityAni.AnimateTo(scrollBar, "Opacity", 1.0f, null);
                    scrollBarOpacityAni.Play();
                }
                StartScrollBarAlphaOutTimer();
            }
        }

        /// <summary>
        /// Hides the scroll bar
        /// </summary>
        private void HideScrollBar(bool bAni)
        {
            if (scrollBar != null)
            {
                if (!bAni)
                {
                    scrollBar.Opacity = 0.0f;
                }
                else
                {
                    scrollBarOpacityAni.AnimateTo(scrollBar, "Opacity", 0.0f, null);
                    scrollBarOpacityAni.Play();
                }
            }
        }

        /// <summary>
        /// Scrolls the linear view, with animation if it needs.
        ///
        /// This method is used for jump focus and scroll when remind mode set by group and item index.
        /// </summary>
        private void ScrollTo(int groupIndex, int itemIndex, bool bAni = true, bool isNeedScale = true, float itemGroupPosX = 1)
        {
            TNLog.I($"[Name : {Name}] groupIndex = {groupIndex}, itemIndex = {itemIndex}.");

            // Invalid indices throw before any other check, even while an animation or moving mode
            // would otherwise make the call a silent no-op.
            if (!IsItemIndexValid(groupIndex, itemIndex))
            {
                throw new ArgumentException("Group index or item index is invalid");
            }
            // Jumps are ignored during the appear, delete and to-home animations and in moving
            // mode, so item positions those animations control are not changed underneath them.
            if (isAppearAnimationPlayed)
            {
                TNLog.I($"[Name : {Name}] Ignore move focus when appearAnimation.");
                return;
            }
            if (deleteAnimation.State == AnimationPlayer.States.Playing)
            {
                TNLog.I($"[Name : {Name}] Ignore move focus when deleteAnimation.");
                return;
            }
            if (toHomeAnimation.State == AnimationPlayer.States.Playing)
            {
                TNLog.I($"[Name : {Name}] Ignore move focus when toHomeAnimation.");
                return;
            }
            if (CurrentState == States.Moving)
            {
                TNLog.I($"[Name : {Name}] Ignore jump focus when moving.");
                return;
            }

            if (groupIndex == curFocusGroupIndex && itemIndex == curFocusItemIndex)
            {
                TNLog.I($"[Name : {Name}] Ignore jump focus to same item.");
                return;
            }

            // Any pending deferred jump target from an earlier call is dropped before the new one
            // is worked out.
            jumpToItem = null;

            StopRemindAni();
            StopRemindTimer();

            bool bScroll = false;
            Tizen.NUI.Position itemGroupPos;

            // IsNeedScroll decides, from the direction of the move, whether the target lies
            // outside the visible span, and returns the itemGroup position that brings it in.
            bScroll = IsNeedScroll(IsFocusToLeft(curFocusGroupIndex, curFocusItemIndex, groupIndex, itemIndex), groupIndex, itemIndex, out itemGroupPos, true);

            TNLog.I($"[Name : {Name}] bScroll : {bScroll}");

            if (bScroll)
            {
                itemGroupRect.X = itemGroupPos.X;
            }

            // A caller-supplied itemGroupPosX overrides the computed position only when it is
            // below EPSINON and differs from the current X. For example, -300 against a current
            // -120 forces X to -300 and a scroll, while the default of 1 is ignored.
            if ((itemGroupPosX < EPSINON) && (Math.Abs(itemGroupPosX - itemGroupRect.X) > EPSINON))
            {
                itemGroupRect.X = itemGroupPosX;
                bScroll = true;
            }

            // The old item's right neighbours are reset and the old item takes focus-out timing
            // before the focus indices change, because those calls still address the previous
            // focus.
            ResetRightItemDuration(curFocusGroupIndex, curFocusItemIndex);

            if (curFocusItem != null && curFocusItem.itemPosXAni != null)
            {
                curFocusItem.itemPosXAni.Duration = focusOutDuration;
                curFocusItem.itemPosXAni.DefaultAlphaFunction = focusOutAlphaFunction;
            }

            if (!(groupIndex == curFocusGroupIndex && itemIndex == curFocusItemIndex))
            {
                // Items to the right of the old focus move back with offset 0 and the old item is
                // scaled down; then the focus indices switch to the target.
                MoveRightItems(curFocusGroupIndex, curFocusItemIndex, 0, bAni, false);
                if (isNeedScale)
                {
                    ScaleItem(curFocusGroupIndex, curFocusItemIndex, false, bAni, true);
                }
                SetCurFocusIndex(groupIndex, itemIndex);
            }

            // The current animation flag is saved for MoveFocusTo, which puts it back after the
            // non-animated path sets it to false.
            animationState = isAnimationEnable;

            if (bAni)
            {
                if (bScroll)
                {
                    Item item = GetItem(groupIndex, itemIndex);
                    if (item != null)
                    {
                        // While the view holds focus, the scroll is not animated here; the target
                        // is kept in jumpToItem instead.
                        if (HasFocused())
                        {
                            jumpToItem = GetItem(groupIndex, itemIndex);
                        }
                        else if (item.itemView != null)
                        {
                            TNLog.I($"[Name : {Name}] played scrolled animation");
                            // Items for the new position are loaded before the slide, so they
                            // already exist while itemGroup moves into view.
                            UpdateLoadedItems(new Tizen.NUI.Position(itemGroupRect.X, itemGroupRect.Y, 0.0f), false, false);

                            // A running scroll is cancelled and the animation is rebuilt, so two
                            // slides never target PositionX at once.
                            if (scrollAni.State == AnimationPlayer.States.Playing)
                            {
                                scrollAni.Stop(AnimationPlayer.EndActions.Cancel);
                            }
                            scrollAni.Clear();
                            scrollAni.Duration = scrollAniDuration;
                            scrollAni.DefaultAnimationCurve = AnimationCurve.Basic;

                            // need align pixel
                            scrollAni.AnimateTo(itemGroup, "PositionX",
                                                   GetViewPositionX(itemGroup, itemGroupPos.X), null);
                            scrollAni.Play();
                        }
                        else
                        {
                            // When the target's view has not been created yet, the group is
                            // hidden, items are loaded, the position is snapped, and the whole
                            // group then fades in instead of sliding.
                            itemGroup.Opacity = 0.0f;
                            UpdateLoadedItems(new Tizen.NUI.Position(itemGroupRect.X, itemGroupRect.Y, 0.0f), false, false);
                            // need align pixel
                            itemGroup.PositionX = GetViewPositionX(itemGroup, itemGroupRect.X);

                            jumpFocusAni.Duration = jumpFocusAniDuration;
                            if (jumpFocusAni.State == AnimationPlayer.States.Playing)
                            {
                                jumpFocusAni.Stop(AnimationPlayer.EndActions.Cancel);
                            }
                            jumpFocusAni.Clear();
                            jumpFocusAni.AnimateTo(itemGroup, "Opacity", 1.0f, null);
                            jumpFocusAni.Play();
                        }
                    }
                }
                else
                {
                    //scroll bar not needed to slide,just moveright items and scale item
                    MoveRightItems(groupIndex, itemIndex, GetPositionMoveOffset(groupIndex, itemIndex), true, false);
                    if (isNeedScale)
                    {
                        ScaleItem(groupIndex, itemIndex, true, true, false);
                    }
                    ResetRemindTimer();
                }
            }
            else
            {
                // The non-animated path snaps itemGroup, loads items, syncs the scroll bar, then
                // applies offset and scale without animation.
                if (bScroll)
                {
                    // need align pixel
                    itemGroup.PositionX = GetViewPositionX(itemGroup, itemGroupRect.X);
                    UpdateLoadedItems(new Tizen.NUI.Position(itemGroupRect.X, itemGroupRect.Y, 0.0f), false, false);
                    SetScrollBar();
                }
                MoveRightItems(groupIndex, itemIndex, GetPositionMoveOffset(groupIndex, itemIndex), false, false);
                if (isNeedScale)
                {
                    ScaleItem(groupIndex, itemIndex, true, bAni, false);
                }
                ResetRemindTimer();
                // Animation is turned off after an instant jump; MoveFocusTo restores the saved
                // value.
                isAnimationEnable = false;
            }
        }

        /// <summary>
        /// Moves focus of linear view to specified group and item index, with or without animation.
        /// </summary>
        /// <param name="groupIndex">Group Index</param>
        /// <param name="itemIndex">Item Index</param>
        /// <param name="bAni">Whether move with animation or not</param>
        private void MoveFocusTo(int groupIndex, int itemIndex, bool bAni = true, float itemGroupPosX = 1)
        {
            // The focus handling below runs even when ScrollTo returned early because of an
            // animation, moving mode or the same target.
            ScrollTo(groupIndex, itemIndex, bAni, true, itemGroupPosX);

            // If the view already has focus, the target indices are only recorded in the tag
            // fields.
            if (HasFocused())
            {
                tagFocusGroupIndex = groupIndex;
                tagFocusItemIndex = itemIndex;
            }
            else
            {
                // Without focus, fake-focus mode only sets the fake-focus state; otherwise the
                // view either takes real focus through FocusManager when the focus effect is on,
                // or is saved as the current focus view in InputDeviceManager.
                if (isFakeFocusEnable)
                {
                    StateFakeFocusEnable = true;
                }
                else
                {
                    if (InputDeviceManager.Instance.FocusEffectEnabled)
                    {
                        Tizen.NUI.FocusManager.Instance.SetCurrentFocusView(this);
                    }
                    else
                    {
                        InputDeviceManager.Instance.SaveCurrentFocusView(this);
                    }
                }
            }
            // This restores the animation flag saved by ScrollTo, undoing the false set on its
            // non-animated path.
            isAnimationEnable = animationState;
        }
    }
}
