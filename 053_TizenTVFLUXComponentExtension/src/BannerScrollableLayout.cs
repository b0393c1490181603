/*
 * Lays out a single horizontal row of banner items from group 0, centers the focused item, and can
 * wrap the row into a loop. In looping mode FirstIndex and LastIndex mark the two ends of a ring
 * of items. UpdateFirstAndLastIndex moves items from one end to the other until the screen plus
 * BufferSize is covered, and the range, boundary and push methods read those indices. ChangeFocus
 * sets up motions for an ad text overlay and two arrows, each UpdateItemsPos call advances them,
 * and LandingFinished fades the ad text back in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tizen.NUI;
using Tizen.TV.FLUX;

namespace Tizen.TV.FLUX.Component.Extension
{
    internal class BannerScrollableLayout : LinearScrollableLayoutH
    {
        /// <summary>
        /// Duration given to SetDuration for the ad text fades and for the arrow show and hide
        /// motions.
        /// </summary>
        private const int OpacityDuration = 100;
        internal bool IsLooping = false;
        /// <summary>
        /// Ends of the ring in looping mode: MoveLastToFirst places the LastIndex item before the
        /// FirstIndex item, so in LTR FirstIndex is the leftmost item. Both stay -1 until
        /// RearrangeItems runs with IsLooping set.
        /// </summary>
        internal int FirstIndex, LastIndex;
        /// <summary>
        /// The ad text has only one ratio, so a motion set later in the same call replaces an
        /// earlier one. motionName chooses what the next update interpolates.
        /// </summary>
        SRatio ADTextMotionRatio, ArrowPrevMotionRatio, ArrowNextMotionRatio;
        /// <summary>
        /// Current, source and destination values that UpdateADTextProperty interpolates and pushes
        /// to the render core.
        /// </summary>
        internal SScale AdTextOpacity;
        internal SScale AdTextPositionX, AdTextPositionY;
        /// <summary>
        /// Render handles for the ad text and the arrows; while a handle is 0, the update methods
        /// skip that overlay.
        /// </summary>
        internal uint ADTextID = 0;
        internal uint ArrowPrevID = 0;
        internal uint ArrowNextID = 0;
        /// <summary>
        /// Scratch set reused by GetItemsInRange for the wrapped head of a range.
        /// </summary>
        HashSet<ScrollableLayout.Item> loopItems = new HashSet<Item>();

        /// <summary>
        /// Banners have no group divider, a 1.03 focus scale, and ad text that starts fully opaque.
        /// </summary>
        public BannerScrollableLayout() : base()
        {
            GroupDividerEnabled = false;
            FocusScaleFactor = 1.03f;
            ColUnitGap = 1;
            FirstIndex = LastIndex = -1;
            AdTextOpacity.curr = AdTextOpacity.sour = AdTextOpacity.dest = 1.0f;
        }

        protected override void RearrangeItems(int groupIndex, int itemStart, bool flagMotion)
        {
            base.RearrangeItems(groupIndex, itemStart, flagMotion);

            // The ring is reset to 0..count-1 before being rotated around the focused item, so
            // ends left over from an earlier item list are not reused.
            if (IsLooping)
            {
                FirstIndex = 0;
                LastIndex = groupList[0].Items.Count - 1;
                UpdateFirstAndLastIndex();
            }
        }

        protected override void GetVisibleBoundary(float currentPos, out int start, out int end)
        {
            // In looping mode no boundary is computed and start and end are always 0;
            // GetOnScreenRange works from the ring instead. This branch only rebases coordinates
            // once scrolling has run more than one full content length plus BufferSize to the
            // left.
            if (!IsLooping)
            {
                base.GetVisibleBoundary(currentPos, out start, out end);
            }
            else
            {
                start = end = 0;

                var totalSize = GetTotalSize();
                // Adding totalSize to the scroll position and subtracting it from every item
                // leaves item X plus scroll unchanged, so nothing moves on screen. Example:
                // totalSize 5000, BufferSize 200, position -5300 becomes -300, and an item at 5400
                // moves to 400, still drawn at 100.
                if (currentPos + totalSize < -BufferSize)
                {
                    renderCore.scrollPosition.curr += totalSize;
                    renderCore.scrollPosition.sour += totalSize;
                    renderCore.scrollPosition.dest += totalSize;

                    foreach (var item in groupList[0].Items)
                    {
                        if (item == null)
                            continue;
                        // All four X values move so that running animations keep their source and
                        // destination in the new frame.
                        item.ItemRect.X -= totalSize;
                        item.ItemRect.sour.X -= totalSize;
                        item.ItemRect.curr.X -= totalSize;
                        item.ItemRect.dest.X -= totalSize;
                    }
                }
            }
        }
        protected override void GetItemsInRange(Range range, ref HashSet<Item> itemSet)
        {
            // An end column before the start column means the range wraps past the end of the
            // list. It is split into start..last column of the last group and 0..end, and the two
            // results are merged.
            if (range.EndColumnIndex < range.StartColumnIndex)
            {
                Range range1 = new Range()
                {
                    StartGroupIndex = range.StartGroupIndex,
                    StartColumnIndex = range.StartColumnIndex,
                    EndGroupIndex = groupList.Count - 1,
                    EndColumnIndex = groupList.OptimizedLast().Columns.Count - 1,
                };

                base.GetItemsInRange(range1, ref itemSet);

                Range range2 = new Range()
                {
                    StartGroupIndex = 0,
                    StartColumnIndex = 0,
                    EndGroupIndex = range.EndGroupIndex,
                    EndColumnIndex = range.EndColumnIndex,
                };

                // The head run is collected into loopItems and then merged into itemSet. loopItems
                // is a field, which the base call clears first.
                base.GetItemsInRange(range2, ref loopItems);
                itemSet.UnionWith(loopItems);
            }
            else
            {
                base.GetItemsInRange(range, ref itemSet);
            }
        }

        /// <summary>
        /// Centers the item on its destination: half the container width, minus half the item
        /// width, minus dest.X. Example: container 1920, width 1200, dest.X 3000 gives -2640, which
        /// draws the item at 360..1560. An invalid index leaves the position unchanged.
        /// </summary>
        protected override float GetItemOnScreenScrollDestination(int groupIndex, int itemIndex, float currentPos)
        {
            if (IsValidItemIndex(groupIndex, itemIndex))
            {
                var item = groupList[groupIndex].Items[itemIndex];
                return containerPixelWidth / 2 - item.ItemRect.Width / 2.0f - item.ItemRect.dest.X;
            }
            else
                return currentPos;
        }

        protected override void GetOnScreenRange(int boundaryStart, int boundaryEnd, out int startGroupIndex, out int startColumnIndex, out int endGroupIndex, out int endColumnIndex)
        {
            if (!IsLooping)
            {
                base.GetOnScreenRange(boundaryStart, boundaryEnd, out startGroupIndex, out startColumnIndex, out endGroupIndex, out endColumnIndex);

            }
            else
            {
                // Walks the ring forward from FirstIndex to the first item whose right edge is
                // past -BufferSize, and backward from LastIndex to the last item whose left edge
                // is before the width plus BufferSize. The end can come out lower than the start,
                // which GetItemsInRange treats as a wrap.
                startGroupIndex = endGroupIndex = 0;
                startColumnIndex = FirstIndex;
                endColumnIndex = LastIndex;
                for (int i = 0; i < groupList[0].Items.Count; ++i)
                {
                    // The modulo keeps the walk inside the ring; with 5 items and FirstIndex 3 it
                    // visits 3, 4, 0, 1, 2.
                    var index = (FirstIndex + i) % groupList[0].Items.Count;
                    var item = groupList[0].Items[index];
                    if (item.ItemRect.Right() + renderCore.scrollPosition.curr > -BufferSize)
                    {
                        startColumnIndex = index;
                        break;
                    }
                }
                for (int i = 0; i < groupList[0].Items.Count; ++i)
                {
                    // Adding the count before the modulo keeps the index non-negative; with 5
                    // items and LastIndex 1 the walk visits 1, 0, 4, 3, 2.
                    var index = (LastIndex - i + groupList[0].Items.Count) % groupList[0].Items.Count;
                    var item = groupList[0].Items[index];
                    if (item.ItemRect.X + renderCore.scrollPosition.curr < containerPixelWidth + BufferSize)
                    {
                        endColumnIndex = index;
                        break;
                    }
                }
            }
        }

        protected override void UpdateItemsPushDestination(int prevFocusGroupIndex, int prevFocusItemIndex, int currFocusGroupIndex, int currFocusItemIndex)
        {
            if (focusMovedOut)
            {
                // When focus leaves the list, every item's destination goes back to its base X.
                UpdateItemsDestination(IsLooping ? FirstIndex : 0, IsLooping ? LastIndex : groupList[0].Items.Count - 1, 0);
            }
            else
            {
                Item focusedItem = groupList[0].Items.ElementAtOrDefault(currFocusItemIndex);

                if (focusedItem == null)
                    return;

                var count = groupList[0].Items.Count;
                float focusEffectSize = 0;
                if (isFocused)
                {
                    // The extra width the focused item gains. With a scale of 1 it is the dest
                    // width minus the sour width; otherwise it is the scaled dest width minus the
                    // sour width. Example: both widths 400 and scale 1.03 give 12, so the
                    // neighbors move 6 each way.
                    focusEffectSize = FocusScaleFactor.Equals(1) ? focusedItem.ItemRect.dest.Width - focusedItem.ItemRect.sour.Width :
                          focusedItem.ItemRect.dest.Width * FocusScaleFactor - focusedItem.ItemRect.sour.Width;
                }

                var prevStartPos = IsLooping ? FirstIndex : 0;
                // Items from the ring start up to just before the focus move back by half the
                // effect, and items after it move forward by half. At an end of the list the range
                // shrinks to a single item or, when looping, wraps through UpdateItemsDestination.
                var prevEndPos = ((currFocusItemIndex - 1) >= 0) ? (currFocusItemIndex - 1) : (IsLooping ? count - 1 : 0);
                UpdateItemsDestination(prevStartPos, prevEndPos, -(focusEffectSize / 2));

                var nextStartPos = ((currFocusItemIndex + 1) < count) ? (currFocusItemIndex + 1) : (IsLooping ? 0 : count - 1);
                var nextEndPos = IsLooping ? LastIndex : count - 1;
                UpdateItemsDestination(nextStartPos, nextEndPos, focusEffectSize / 2);
                // Restores the focused item's destination to its base X, because an end-of-list
                // range above can include the focused item itself.
                focusedItem.ItemRect.dest.X = focusedItem.ItemRect.X;
            }
        }

        private void UpdateADTextProperty()
        {
            if (ADTextID == 0)
                return;

            // Fades interpolate opacity, focus motions interpolate X and Y, and any other motion
            // name changes nothing.
            var progress = CurveFunction.CurrentProgress(ref ADTextMotionRatio);
            switch (ADTextMotionRatio.motionName)
            {
                case "FadeIn":
                case "FadeOut":
                    AdTextOpacity.curr = CurveFunction.CalculateCurrentFloatFixed(AdTextOpacity.sour, AdTextOpacity.dest, progress, ADTextMotionRatio.curveType);
                    renderCore.UpdateOpacity(ADTextID, AdTextOpacity.curr);
                    break;
                case "FocusIn":
                case "FocusOut":
                    AdTextPositionX.curr = CurveFunction.CalculateCurrentFloatFixed(AdTextPositionX.sour, AdTextPositionX.dest, progress, ADTextMotionRatio.curveType);
                    AdTextPositionY.curr = CurveFunction.CalculateCurrentFloatFixed(AdTextPositionY.sour, AdTextPositionY.dest, progress, ADTextMotionRatio.curveType);
                    renderCore.UpdatePosition(ADTextID, new Vector3(AdTextPositionX.curr, AdTextPositionY.curr, 0));
                    break;
                default:
                    break;
            }
        }

        private void UpdateArrowOpacity()
        {
            // Arrows are skipped in looping mode and unless both handles are set. ShowArrow goes
            // from 0 to 1, and any other named motion goes from 1 to 0.
            if (ArrowPrevID == 0 || ArrowNextID == 0 || IsLooping)
                return;

            if (ArrowPrevMotionRatio.motionName != null)
            {
                var prog1 = CurveFunction.CurrentProgress(ref ArrowPrevMotionRatio);
                var opacity1 = (ArrowPrevMotionRatio.motionName == "ShowArrow") ?
                    CurveFunction.CalculateCurrentFloatFixed(0, 1, prog1, ArrowPrevMotionRatio.curveType) :
                    CurveFunction.CalculateCurrentFloatFixed(1, 0, prog1, ArrowPrevMotionRatio.curveType);
                renderCore.UpdateOpacity(ArrowPrevID, opacity1);
            }

            if (ArrowNextMotionRatio.motionName != null)
            {
                var prog2 = CurveFunction.CurrentProgress(ref ArrowNextMotionRatio);
                var opacity2 = (ArrowNextMotionRatio.motionName == "ShowArrow") ?
                    CurveFunction.CalculateCurrentFloatFixed(0, 1, prog2, ArrowNextMotionRatio.curveType) :
                    CurveFunction.CalculateCurrentFloatFixed(1, 0, prog2, ArrowNextMotionRatio.curveType);
                renderCore.UpdateOpacity(ArrowNextID, opacity2);
            }
        }

        private void SetArrowMotion(int curFocusItemIndex)
        {
            // Nothing starts in looping mode or when the argument equals FocusedItemIndex.
            // ChangeFocus passes the previous focus index: an argument of 0 shows the previous
            // arrow and a FocusedItemIndex of 0 hides it, and the last index does the same for the
            // next arrow.
            if (IsLooping)
            {
                return;
            }

            if (FocusedItemIndex == curFocusItemIndex)
                return;

            if (curFocusItemIndex == 0)
            {
                ArrowPrevMotionRatio.motionName = "ShowArrow";
                ArrowPrevMotionRatio.SetDuration(OpacityDuration);
            }
            else if (curFocusItemIndex == groupList[0].Items.Count - 1)
            {
                ArrowNextMotionRatio.motionName = "ShowArrow";
                ArrowNextMotionRatio.SetDuration(OpacityDuration);
            }

            if (FocusedItemIndex == 0)
            {
                ArrowPrevMotionRatio.motionName = "HideArrow";
                ArrowPrevMotionRatio.SetDuration(OpacityDuration);
            }
            else if (FocusedItemIndex == groupList[0].Items.Count - 1)
            {
                ArrowNextMotionRatio.motionName = "HideArrow";
                ArrowNextMotionRatio.SetDuration(OpacityDuration);
            }

        }
        private void SetADTextMotion(int curFocusItemIndex, bool moveIn, bool moveOut)
        {
            // Each later assignment overwrites motionName, so focus-in wins over focus-out, which
            // wins over the fade-out that an index change starts.
            if (FocusedItemIndex != curFocusItemIndex)
            {
                AdTextOpacity.sour = AdTextOpacity.curr;
                AdTextOpacity.dest = 0;
                ADTextMotionRatio.motionName = "FadeOut";
                ADTextMotionRatio.SetDuration(OpacityDuration);
            }

            var focusedItem = GetItem(FocusedGroupIndex, FocusedItemIndex);
            if (moveOut && focusedItem != null)
            {
                AdTextPositionX.sour = AdTextPositionX.curr;
                // The focus-out target puts X at half of item width minus container width, with Y
                // at 0.
                AdTextPositionX.dest = (float)(focusedItem.ItemRect.Width - containerPixelWidth) / 2;
                AdTextPositionY.sour = AdTextPositionY.curr;
                AdTextPositionY.dest = 0;
                ADTextMotionRatio.motionName = "FocusOut";
                ADTextMotionRatio.SetDuration(ScrollableLayout.FocusOutDuration, CurveType.FocusOut);
            }
            if (isFocused)
            {
                if (moveIn && focusedItem != null)
                {
                    AdTextPositionX.sour = AdTextPositionX.curr;
                    // The focus-in target uses the scaled width and lowers Y by half the extra
                    // height. Example: width 1200, height 600, container 1920 and scale 1.03 give
                    // X about -342 and Y about 9.
                    AdTextPositionX.dest = (float)(focusedItem.ItemRect.Width * FocusScaleFactor - containerPixelWidth) / 2;
                    AdTextPositionY.sour = AdTextPositionY.curr;
                    AdTextPositionY.dest = (float)(focusedItem.ItemRect.Height * (FocusScaleFactor - 1)) / 2;
                    ADTextMotionRatio.motionName = "FocusIn";
                    ADTextMotionRatio.SetDuration(ScrollableLayout.FocusInDuration, CurveType.FocusIn);
                }
            }
        }

        protected override void ChangeFocus(int prevFocusGroupIndex, int prevFocusItemIndex, int currFocusGroupIndex, int currFocusItemIndex)
        {
            // The ring is rotated after the base call, reading FocusedItemIndex as it stands then;
            // the two motion setters are given the previous item index.
            base.ChangeFocus(prevFocusGroupIndex, prevFocusItemIndex, currFocusGroupIndex, currFocusItemIndex);
            if (IsLooping)
            {
                UpdateFirstAndLastIndex();
            }
            SetADTextMotion(prevFocusItemIndex, focusMovedIn, focusMovedOut);
            SetArrowMotion(prevFocusItemIndex);
        }

        protected override void UpdateItemsPos()
        {
            base.UpdateItemsPos();

            // The overlay motions are advanced only while they are unfinished, and only after the
            // base has positioned the items.
            if (!ADTextMotionRatio.FlagDone())
            {
                UpdateADTextProperty();
            }

            if (!ArrowPrevMotionRatio.FlagDone() || !ArrowNextMotionRatio.FlagDone())
            {
                UpdateArrowOpacity();
            }
        }

        protected override void LandingFinished()
        {
            // The fade-in starts from the current opacity, so a fade-out that is still running
            // reverses smoothly.
            AdTextOpacity.sour = AdTextOpacity.curr;
            AdTextOpacity.dest = 1;
            ADTextMotionRatio.motionName = "FadeIn";
            ADTextMotionRatio.SetDuration(OpacityDuration);
        }

        void UpdateItemsDestination(int startItemIndex, int endItemIndex, float offset)
        {
            var view = groupList[0];
            // Sets dest.X to base X plus offset (minus in RTL) for the items from start to end.
            // When start is greater than end the range wraps; for example, 5 items with 3..1 cover
            // 3, 4, 0, 1.
            if (startItemIndex <= endItemIndex)
            {
                for (var i = startItemIndex; i <= endItemIndex; ++i)
                {
                    var item = view.Items[i];
                    item.ItemRect.dest.X = UIDirection == UIDirection.RTL ? (item.ItemRect.X - offset) : (item.ItemRect.X + offset);
                }
            }
            else
            {
                for (var i = startItemIndex; i <= view.Items.Count - 1; ++i)
                {
                    var item = view.Items[i];
                    item.ItemRect.dest.X = UIDirection == UIDirection.RTL ? (item.ItemRect.X - offset) : (item.ItemRect.X + offset);
                }

                for (var i = 0; i <= endItemIndex; ++i)
                {
                    var item = view.Items[i];
                    item.ItemRect.dest.X = UIDirection == UIDirection.RTL ? (item.ItemRect.X - offset) : (item.ItemRect.X + offset);
                }
            }
        }

        void UpdateFirstAndLastIndex()
        {
            // Rotates the ring around the scroll position that would center the focused item. In
            // LTR, while the first item's left edge is still right of -BufferSize, the last item
            // moves to the front. While the last item's right edge falls short of the width plus
            // BufferSize, the first item moves to the back. RTL mirrors both tests.
            var destCenter = GetItemOnScreenScrollDestination(FocusedGroupIndex, FocusedItemIndex, renderCore.scrollPosition.curr);

            if (UIDirection == (UIDirection.RTL))
            {
                //Last <- First
                while (groupList[0].Items[FirstIndex].ItemRect.X + destCenter < containerPixelWidth + BufferSize)
                {
                    MoveLastToFirst();
                }

                while (groupList[0].Items[LastIndex].ItemRect.Right() + destCenter > -BufferSize)
                {
                    MoveFirstToLast();
                }
            }
            else
            {
                while (groupList[0].Items[FirstIndex].ItemRect.X + destCenter > -BufferSize)
                {
                    MoveLastToFirst();
                }

                while (groupList[0].Items[LastIndex].ItemRect.Right() + destCenter < containerPixelWidth + BufferSize)
                {
                    MoveFirstToLast();
                }
            }
        }

        void MoveFirstToLast()
        {
            // Moves the FirstIndex item to sit one ColGap after the LastIndex item and advances
            // the ring; with 5 items, first 2 and last 1 become first 3 and last 2.
            Item lastItem = groupList[0].Items.ElementAtOrDefault(LastIndex);
            Item firstItem = groupList[0].Items.ElementAtOrDefault(FirstIndex);

            LastIndex = FirstIndex;
            FirstIndex = (FirstIndex + 1) % groupList[0].Items.Count;

            float motionDiff = 0;
            // If the item being followed is the focused one and push-back is on, the moved item
            // also shifts by half the focus growth, computed from the moved item's own width.
            if (PushBackEnabled && lastItem.ItemIndex == FocusedItemIndex && isFocused)
            {
                motionDiff = firstItem.ItemRect.Width * (FocusScaleFactor - 1) / 2.0f;
            }

            if (firstItem != null && lastItem != null)
            {
                firstItem.ItemRect.X = UIDirection == UIDirection.LTR ? (lastItem.ItemRect.X + lastItem.ItemRect.Width + ColGap) : (lastItem.ItemRect.X - ColGap - firstItem.ItemRect.Width);
                // All three animation values are set at once, so the moved item jumps into place
                // without animating; they follow the neighbor's destination rather than its base
                // X.
                firstItem.ItemRect.sour.X = firstItem.ItemRect.curr.X = firstItem.ItemRect.dest.X =
                UIDirection == UIDirection.LTR ? (lastItem.ItemRect.dest.X + lastItem.ItemRect.Width + ColGap + motionDiff) : (lastItem.ItemRect.dest.X - firstItem.ItemRect.Width - ColGap - motionDiff);

                var col = GetColumn(groupList[0], firstItem.ItemIndex);
                // Keeps the item's column position in step with its new base X.
                col.Position = (int)firstItem.ItemRect.X;
            }
        }

        void MoveLastToFirst()
        {
            // Mirrors MoveFirstToLast: the LastIndex item goes in front of the FirstIndex item and
            // the ring steps back; with 5 items, first 3 and last 2 become first 2 and last 1.
            Item firstItem = groupList[0].Items.ElementAtOrDefault(FirstIndex);
            Item lastItem = groupList[0].Items.ElementAtOrDefault(LastIndex);

            FirstIndex = LastIndex;
            LastIndex = (LastIndex - 1 + groupList[0].Items.Count) % groupList[0].Items.Count;

            float motionDiff = 0;
            if (PushBackEnabled && firstItem.ItemIndex == FocusedItemIndex && isFocused)
            {
                motionDiff = lastItem.ItemRect.Width * (FocusScaleFactor - 1) / 2.0f;
            }

            if (lastItem != null && firstItem != null)
            {
                lastItem.ItemRect.X = UIDirection == UIDirection.LTR ? (firstItem.ItemRect.X - ColGap - lastItem.ItemRect.Width) : (firstItem.ItemRect.X + firstItem.ItemRect.Width + ColGap);
                lastItem.ItemRect.sour.X = lastItem.ItemRect.curr.X = lastItem.ItemRect.dest.X =
            UIDirection == UIDirection.LTR ? (firstItem.ItemRect.dest.X - lastItem.ItemRect.Width - ColGap - motionDiff) : (firstItem.ItemRect.dest.X + firstItem.ItemRect.Width + ColGap + motionDiff);

                var col = GetColumn(groupList[0], lastItem.ItemIndex);
                col.Position = (int)lastItem.ItemRect.X;
            }
        }
    }
}
