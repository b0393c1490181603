/*
 * Keeps the list's layout mirrored for right-to-left direction, keeps its arrow and divider images
 * in step with the system high-contrast setting, and handles the end of each of its animations. A
 * direction change first re-lays out the contents, then reloads the images if the cached
 * high-contrast flag no longer matches SystemProperty. LayoutContents moves the scroll area, the
 * item group and every group's dividers, titles and items, then stores the new direction before
 * re-running MoveRightItems, so the position helpers read the new side. The animation-finished
 * handlers clear their animation and, depending on focus and state, restart reminder timers, chain
 * the floating animation, reload data or send list events.
 */
using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.System;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// TV LinearView
    /// </summary>
    public partial class LinearView : Control
    {
        /// <summary>
        /// Direction last applied by LayoutContents; GetViewPositionX and GetElementPositionX read
        /// it to decide whether to mirror an X position.
        /// </summary>
        private bool IsRTL { get; set; } = false;

        /// <summary>
        /// Cached high-contrast state, compared with SystemProperty so images are reloaded only
        /// when the setting has actually changed.
        /// </summary>
        private bool IsHighContrast { get; set; } = false;

        private void OnUIDirectionChangedEvent(object sender, ControlBase.DirectionChangedEventArgs e)
        {
            TNLog.I($"[Name : {Name}]");
            // Passes true only for an RTL parent direction; LayoutContents returns at once when
            // this equals the stored IsRTL, so repeated events with the same direction do no work.
            LayoutContents(e.ParentUIDirection == UIDirection.RTL);

            TNLog.I($"[Name : {Name} IsHighContrast : {IsHighContrast}  IsHighConstrastEnable : {SystemProperty.Instance.HighContrast}]");

            // High contrast is rechecked on every direction event, after the layout pass.
            if (IsHighContrast != SystemProperty.Instance.HighContrast)
            {
                HighContrastChanged();
            }
        }

        private void HighContrastChanged()
        {
            TNLog.I($"[Name : {Name} IsHighConstrastEnable : {SystemProperty.Instance.HighContrast}]");
            // The cache is updated first so every URL choice below uses the new value.
            IsHighContrast = SystemProperty.Instance.HighContrast;

            if (leftArrow != null)
            {
                // Arrows fall back to their normal URL when the high-contrast URL is an empty
                // string; the divider choices below instead test the high-contrast URL against
                // null.
                leftArrow.ResourceUrl = IsHighContrast && highContrastLeftArrowURL != "" ?
                    highContrastLeftArrowURL : leftArrowURL;
            }

            if (rightArrow != null)
            {
                rightArrow.ResourceUrl = IsHighContrast && highContrastRightArrowURL != "" ?
                    highContrastRightArrowURL : rightArrowURL;
            }

            foreach (Group group in groupList)
            {
                if (group != null && group.dividerContent != null)
                {
                    group.dividerContent.ResourceUrl = IsHighContrast && highContrastGroupDividerURL != null ?
                        highContrastGroupDividerURL : groupDividerURL;
                }
            }

            // Only items in loadedItemSet are updated here.
            foreach (Item item in loadedItemSet)
            {
                if (item != null && item.dividerContent != null)
                {
                    item.dividerContent.ResourceUrl = IsHighContrast && highContrastItemDividerURL != null ?
                        highContrastItemDividerURL : itemDividerURL;
                }
            }
        }

        private void LayoutContents(bool isRTL)
        {
            TNLog.I($"[Name : {Name}] isRTL : {isRTL} orginal :{IsRTL}");
            if (isRTL == IsRTL)
            {
                return;
            }

            // With a fixed area whose divider sits on the right, only half the group space
            // separates it from the scroll area; for example, groupSpace 40 gives 20.
            float divideSpace = hasFixArea && IsGroupDividerRight(0) ? groupSpace / 2f : groupSpace;
            // Example: Size.Width 1920, scroll width 1500, group 0 EndPos 300, divideSpace 20
            // gives 320 in LTR and 1920 - 1500 - 320 = 100 in RTL; without a fixed area it is 0 or
            // 420.
            scrollArea.PositionX = hasFixArea ? (isRTL ? Size.Width - scrollArea.Size.Width - (GetGroup(0).EndPos + divideSpace) : GetGroup(0).EndPos + divideSpace) :
                (isRTL ? Size.Width - scrollArea.Size.Width - 0f : 0f);
            // Mirrors the item group inside the scroll area; scroll width 1500, itemGroupRect
            // width 1000 and X 50 give 450 in RTL.
            itemGroup.PositionX = isRTL ? scrollArea.Size.Width - itemGroupRect.Width - itemGroupRect.X : itemGroupRect.X;

            foreach (Group group in groupList)
            {
                // Each group recomputes its divider, title and item positions from the new
                // direction.
                group.ResetDividerPosition(0, false, isRTL);
                group.ResetTitlePosition(0, false, isRTL);
                group.ResetItemsPosition(0, false, -1, isRTL);
            }

            Group fixGroup = GetGroup(0);
            if (hasFixArea && fixGroup?.dividerContent != null && IsGroupDividerRight(0))
            {
                // The fixed group's right-hand divider is flipped by a 180 degree turn around the
                // Y axis in RTL and set back to 0 degrees in LTR.
                fixGroup.divider.Orientation = isRTL ? new Rotation(new Radian(new Degree(180.0f)), new Vector3(0.0f, 1.0f, 0.0f)) : new Rotation(new Radian(new Degree(0.0f)), new Vector3(0.0f, 1.0f, 0.0f));
            }

            // IsRTL must be stored before MoveRightItems and GetViewPositionX run, because both
            // paths depend on the current direction.
            IsRTL = isRTL;
            MoveRightItems(curFocusGroupIndex, curFocusItemIndex, GetPositionMoveOffset(curFocusGroupIndex, curFocusItemIndex), false, false);

            if (CurrentState == States.Moving && movingIndicator != null)
            {
                Item curFocusItem = GetItem(curFocusGroupIndex, curFocusItemIndex);
                if (curFocusItem != null)
                {
                    // While moving, the indicator is placed over the focused item's X, mirrored in
                    // RTL.
                    movingIndicator.PositionX = GetViewPositionX(movingIndicator, curFocusItem.rect.X);
                }
            }

            UpdateMovingIndicator();
        }

        /// <summary>
        /// Converts a left-based X into a position inside the view's parent; in RTL, parent width
        /// 1000, view width 200 and posX 100 give 700. In RTL with a null view or parent it logs
        /// and returns 0.
        /// </summary>
        private float GetViewPositionX(View view, float posX)
        {
            float positionX = 0;
            if (!IsRTL)
            {
                positionX = posX;
            }
            else
            {
                View parent;
                if (view != null && (parent = view.GetParent() as View) != null)
                {
                    positionX = parent.SizeWidth - view.SizeWidth - posX;
                }
                else
                {
                    TNLog.E($"[Name : {Name}] parent or view is null");
                }
            }

            return positionX;
        }

        /// <summary>
        /// Instead of using the parent's width, RTL anchors the view at its parent's top-right and
        /// returns a negative offset: width 200 and posX 100 give -300. LTR resets the anchor to
        /// top-left, so each call sets both origin and X for the current direction; a null view
        /// returns posX in LTR and 0 in RTL.
        /// </summary>
        private float GetElementPositionX(View view, float posX)
        {
            float positionX = 0;
            if (!IsRTL)
            {
                if (view != null)
                {
                    view.ParentOrigin = ParentOrigin.TopLeft;
                }
                positionX = posX;
            }
            else
            {
                if (view != null)
                {
                    view.ParentOrigin = ParentOrigin.TopRight;
                    positionX = -view.SizeWidth - posX;
                }
                else
                {
                    TNLog.E($"[Name : {Name}] parent or view is null");
                }
            }

            return positionX;
        }


        private bool OnReminderTimer(object obj, Timer.TickEventArgs e)
        {
            PlayRemindAni(curFocusItem);
            // Returning false stops the timer after this single tick.
            return false;//once
        }
        private void OnScrollAniFinished(object source, EventArgs e)
        {
            TNLog.I($"[Name : {Name}] X = {itemGroupRect.X} , Y = {itemGroupRect.Y}, W = {itemGroupRect.Width}, H = {itemGroupRect.Height}");
        }

        private void OnItemAniFinished(object source, EventArgs e)
        {
            TNLog.I($"[Name : {Name}] item ani finished.");
            itemAni.Clear();
        }

        private void OnBounceAniFinished(object source, EventArgs e)
        {
            // The reminder timer is restarted only if the list still has focus once the bounce
            // ends.
            if (HasFocused())
            {
                ResetRemindTimer();
            }
            bounceAni.Clear();
        }


        private bool OnLoopReminderTimer(object obj, Timer.TickEventArgs e)
        {
            PlayRemindAni(curFocusItem);
            // Returning true keeps the timer running, so the reminder replays on each interval.
            return true;
        }

        private void OnRemindAniFinished(object source, EventArgs e)
        {
            remindAni.Clear();

            // The loop timer restarts only while the list is still in the Focused state.
            if (CurrentState == States.Focused)
            {
                loopRemindTimer.Start();
            }
        }

        private void OnLeadFloatingAniFinished(object source, EventArgs e)
        {
            TNLog.I($"[Name : {Name}] Lead floating animation finished");

            // The lead floating animation hands over to the looping floating animation only while
            // the control has focus.
            if (HasFocus() && floatingAni != null)
            {
                floatingAni.Play();
                TNLog.I($"[Name : {Name}] ===============");
            }

            leadFloatingAni.Clear();
        }

        private void OnFloatingAniFinished(object source, EventArgs e)
        {
            floatingAni.Clear();
        }

        private void OnScrollBarOpacityAniFinished(object source, EventArgs e)
        {
            scrollBarOpacityAni.Clear();
        }

        private void OnJumpFocusAniFinished(object source, EventArgs e)
        {
            TNLog.I($"[Name : {Name}] Move focus to opacity animation finished.");
            jumpFocusAni.Clear();
            // Clearing isPageMoved ends the page-move cycle; with focus kept, the new focus item
            // is scaled up and the items after it shifted, otherwise the jump target is dropped.
            isPageMoved = false;
            if (HasFocused())
            {
                ScaleItem(curFocusGroupIndex, curFocusItemIndex, true, isAnimationEnable);
                MoveRightItems(curFocusGroupIndex, curFocusItemIndex, GetPositionMoveOffset(curFocusGroupIndex, curFocusItemIndex), isAnimationEnable);
            }
            else
            {
                jumpToItem = null;
            }
        }

        private void OnAppearAnimationFinished(object source, EventArgs e)
        {
            TNLog.I($"[Name : {Name}] appear animation finished {isAppearAnimationPlayed}.");

            // The flag makes AppearFinished fire once per appear play; IsNeedPageMove also reads
            // it to block page moves until it is cleared here.
            if (isAppearAnimationPlayed)
            {
                SendListEvent(ListEventType.AppearFinished, 0, 0, 0, 0);
                isAppearAnimationPlayed = false;
            }

            appearAnimation?.Clear();

            if (ambientAppearAnimation != null)
            {
                ambientAppearAnimation.Clear();
            }
        }

        private void OnCancelMovingAniFinished(object source, EventArgs e)
        {
            cancelMovingAni.Clear();
            // Listeners learn of the cancel only after its animation ends, with the current focus
            // indices.
            SendListEvent(ListEventType.MoveModeCanceled, curFocusGroupIndex, curFocusItemIndex, 0, 0);
        }

        private void OnDeleteAnimationFinished(object source, EventArgs e)
        {
            // Raises a Load data change for the focused group through OnDataChange, before the
            // animated view is detached and handed back to itemBridge under deleteViewType.
            LinearBridge.DataChangeEventArgs args = new LinearBridge.DataChangeEventArgs();
            args.param[0] = curFocusGroupIndex;
            args.param[3] = 0;
            args.ChangeType = LinearBridge.DataChangeEventType.Load;
            OnDataChange(this, args);

            deleteAnimation.Clear();

            if (deleteAniView != null)
            {
                Container parent = deleteAniView.GetParent();
                if (parent != null)
                {
                    parent.Remove(deleteAniView);
                }

                itemBridge?.UnloadItemByViewType(deleteViewType, deleteAniView);
            }

            deleteAniView = null;
        }

        private void OnToHomeAnimationFinished(object source, EventArgs e)
        {
            //Do nothing.
        }
    }
}
