/*
 * Keeps a pair of previous/next arrow components beside the focused item in edit mode and turns
 * taps on them into direction key presses. Arrows are created on first use as default animated
 * image boxes, unless the caller supplies its own through the properties. AttachArrows moves both
 * arrows onto the focused component, places them on either side along the orientation axis, and
 * hides any arrow that would point past EditItemRangeStart or EditItemRangeEnd. DetachArrows
 * unparents the arrows and removes the tap handlers. A tap feeds a Left/Right or Up/Down key-down
 * to the window, so normal key handling performs the move.
 */
using Tizen.NUI;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.UIFW.UIConfig;

namespace Tizen.TV.FLUX.Component.Extension
{
    internal class EditModeArrowController : global::System.IDisposable
    {
        /// <summary>
        /// Left,Right,Up,Down
        /// </summary>
        private enum ArrowDirection
        { Left, Right, Up, Down };
        /// <summary>
        /// Only the exact string "Horizontal" selects side-by-side arrows and Left/Right keys; any
        /// other value places arrows above and below and feeds Up/Down.
        /// </summary>
        private readonly string orientation;

        private Component editArrowPrev = null;
        private Component editArrowNext = null;
        /// <summary>
        /// True only while the matching arrow was built by CreateDefaultArrow; the setters and
        /// Dispose use it to dispose just the arrows this class created, leaving caller-supplied
        /// arrows to the caller.
        /// </summary>
        private bool isDefaultEditArrowPrev = false;
        private bool isDefaultEditArrowNext = false;

        /// <summary>
        /// One Key reused by every FeedKeyEvent call, created on first tap and released in Dispose.
        /// </summary>
        private Key key;

        public global::System.Collections.Generic.Dictionary<string, object> EditArrowPrevPropertyMap { get; set; }
        public global::System.Collections.Generic.Dictionary<string, object> EditArrowNextPropertyMap { get; set; }

        public Component EditModeArrowNext
        {
            get
            {
                // Created on first read, so this getter never returns null and every method below
                // always has an arrow to work on; the next arrow points Right when horizontal,
                // Down otherwise.
                if (editArrowNext == null)
                {
                    editArrowNext = CreateDefaultArrow(orientation == "Horizontal" ?
                    ArrowDirection.Right : ArrowDirection.Down);
                    isDefaultEditArrowNext = true;
                }
                return editArrowNext;
            }
            set
            {
                // Only a default arrow is disposed, after its ResourcesLoaded handler is removed;
                // a previously assigned custom arrow is simply replaced.
                if (editArrowNext !=null && isDefaultEditArrowNext)
                {
                    editArrowNext.ResourcesLoaded -= Arrow_ResourcesLoaded;
                    editArrowNext.Dispose();
                    editArrowNext = null;
                }
                isDefaultEditArrowNext = false;
                editArrowNext = value;
            }
        }
        public Component EditModeArrowPrev
        {
            get
            {
                if (editArrowPrev == null)
                {
                    editArrowPrev = CreateDefaultArrow(orientation == "Horizontal" ?
                    ArrowDirection.Left : ArrowDirection.Up);
                    isDefaultEditArrowPrev = true;
                }
                return editArrowPrev;
            }
            set
            {
                if (editArrowPrev !=null && isDefaultEditArrowPrev)
                {
                    editArrowPrev.ResourcesLoaded -= Arrow_ResourcesLoaded;
                    editArrowPrev.Dispose();
                    editArrowPrev = null;
                }
                isDefaultEditArrowPrev = false;
                editArrowPrev = value;
            }
        }

        /// <summary>
        /// Linear index bounds read by UpdateVisiblity: an index at or below the start hides the
        /// backward arrow, and an index at or above the end hides the forward arrow.
        /// </summary>
        public int EditItemRangeStart { get; set; } = 0;
        public int EditItemRangeEnd { get; set; } = 0;
        public int EditModeFocusedItemUnitGap { get; set; } = 12;
        /// <summary>
        /// Gap in display units between the item edge and each arrow, converted to pixels in
        /// RePositionArrows; the default 0 places the arrows flush against the item.
        /// </summary>
        public int EditModeIndicatorUnitGap { get; set; } = 0;

        /// <summary>
        /// Only decides which arrow UpdateVisiblity treats as backward in horizontal layout; arrow
        /// positions are not mirrored.
        /// </summary>
        internal UIDirection UIDirection { get; set; } = UIDirection.LTR;

        public EditModeArrowController(string orientation)
        {
            this.orientation = orientation;
        }
        public void Dispose()
        {
            // Both references are cleared even for custom arrows, so a later getter read builds
            // fresh default arrows.
            if (editArrowNext != null && isDefaultEditArrowNext)
            {
                editArrowNext.ResourcesLoaded -= Arrow_ResourcesLoaded;
                editArrowNext.Dispose();
            }
            if (editArrowPrev != null && isDefaultEditArrowPrev)
            {
                editArrowPrev.ResourcesLoaded -= Arrow_ResourcesLoaded;
                editArrowPrev.Dispose();
            }
            editArrowNext = null;
            editArrowPrev = null;

            if (key != null)
            {
                key.Dispose();
                key = null;
            }

        }
        public void AttachArrows(Component focusedComp, int focusedLinearIndex)
        {
            // A null focus is ignored, leaving the arrows where they were.
            if (focusedComp == null) return;
            FluxExLogger.DebugP("Comp id [%d1] focusedLinearIndex [%d2]", focusedComp.ID, focusedLinearIndex);
            RePositionArrows(focusedComp, focusedLinearIndex);

            // Each call subscribes the Execute handlers again, and DetachArrows removes one
            // subscription each, so calls are expected to alternate.
            EditModeArrowPrev.InputEnabler["Touch"] = true;
            EditModeArrowPrev.InputEnabler["Tap"] = true;
            EditModeArrowPrev.Execute += EditArrowPrev_Execute;

            EditModeArrowNext.InputEnabler["Touch"] = true;
            EditModeArrowNext.InputEnabler["Tap"] = true;
            EditModeArrowNext.Execute += EditModeArrowNext_Execute;
        }
        public void RePositionArrows(Component focusedComp, int focusedLinearIndex)
        {
            // Unparenting first lets the same two arrows move from a previously focused item to
            // the newly focused one.
            EditModeArrowPrev.Unparent();
            EditModeArrowNext.Unparent();

            focusedComp.Attach(EditModeArrowPrev);
            focusedComp.Attach(EditModeArrowNext);

            int moveDistance = DisplayMetrics.Instance.UnitToPixel(EditModeIndicatorUnitGap);

            // Example: item 200x100, arrows 40x40, moveDistance 10 gives Prev at (-50, 30), just
            // left of the item, and Next at (210, 30), just right of it, both centred vertically.
            if (orientation == "Horizontal")
            {
                EditModeArrowPrev.PositionX = -EditModeArrowPrev.SizeWidth - moveDistance;
                EditModeArrowPrev.PositionY = (focusedComp.SizeHeight - EditModeArrowPrev.SizeHeight) / 2;

                EditModeArrowNext.PositionX = focusedComp.SizeWidth + moveDistance;
                EditModeArrowNext.PositionY = (focusedComp.SizeHeight - EditModeArrowNext.SizeHeight) / 2;
            }
            else
            {
                // Vertical layout centres both arrows horizontally, putting Prev above the top
                // edge by its height plus the gap and Next below the bottom edge plus the gap.
                EditModeArrowPrev.PositionX = (focusedComp.SizeWidth - EditModeArrowPrev.SizeWidth) / 2;
                EditModeArrowPrev.PositionY = -EditModeArrowPrev.SizeHeight - moveDistance;

                EditModeArrowNext.PositionX = (focusedComp.SizeWidth - EditModeArrowNext.SizeWidth) / 2;
                EditModeArrowNext.PositionY = focusedComp.SizeHeight + moveDistance;
            }
            FluxExLogger.DebugP("Comp ID [%d1] Comp Size [%d2,%d3] EditModeArrowPrev position [%f1,%f2]", focusedComp.ID, (int)focusedComp.SizeWidth, (int)focusedComp.SizeHeight, f1: EditModeArrowPrev.PositionX, f2: EditModeArrowPrev.PositionY);
            UpdateVisiblity(focusedLinearIndex);
        }
        private void EditArrowPrev_Execute(object sender, ExecuteEventArgs e)
        {
            if (orientation == "Horizontal")
                FeedKeyEvent("Left");
            else
                FeedKeyEvent("Up");
        }

        private void EditModeArrowNext_Execute(object sender, ExecuteEventArgs e)
        {
            if (orientation == "Horizontal")
                FeedKeyEvent("Right");
            else
                FeedKeyEvent("Down");
        }
        /// <summary>
        /// Sends only a key-down with the given key name through the window, so a tap is handled
        /// like pressing the matching direction key.
        /// </summary>
        private void FeedKeyEvent(string keyPressedName)
        {
            if (key == null)
            {
                key = new Key();
            }
            key.KeyPressedName = keyPressedName;
            key.State = Key.StateType.Down;
            Window.Instance.FeedKey(key);
        }

        /// <summary>
        /// Reverses AttachArrows: both arrows are unparented, touch and tap input is turned off and
        /// the Execute handlers are removed, while the arrow objects are kept for reuse.
        /// </summary>
        public void DetachArrows()
        {
            if (EditModeArrowPrev != null)
            {
                EditModeArrowPrev.Unparent();
                EditModeArrowPrev.InputEnabler["Touch"] = false;
                EditModeArrowPrev.InputEnabler["Tap"] = false;
                EditModeArrowPrev.Execute -= EditArrowPrev_Execute;
            }

            if (EditModeArrowNext != null)
            {
                EditModeArrowNext.Unparent();
                EditModeArrowNext.InputEnabler["Touch"] = false;
                EditModeArrowNext.InputEnabler["Tap"] = false;
                EditModeArrowNext.Execute -= EditModeArrowNext_Execute;
            }
        }

        public void UpdateVisiblity(int linearIndex)
        {
            Component comp1 = null;
            Component comp2 = null;

            // Example: start 0, end 4. In LTR at index 0, Prev is hidden and Next shown; at 4,
            // Prev is shown and Next hidden. In horizontal RTL the roles swap, so at index 0 the
            // left-hand Prev arrow is shown and the right-hand Next arrow hidden.
            if (UIDirection == UIDirection.LTR || orientation == "Vertical")
            {
                comp2 = EditModeArrowNext;
                comp1 = EditModeArrowPrev;
            }
            else
            {
                comp2 = EditModeArrowPrev;
                comp1 = EditModeArrowNext;
            }

            if (comp1 != null)
            {
                if (linearIndex > EditItemRangeStart)
                {
                    comp1.Show();
                }
                else
                {
                    comp1.Hide();
                }
            }
            if (comp2 != null)
            {
                if (linearIndex < EditItemRangeEnd)
                {
                    comp2.Show();
                }
                else
                {
                    comp2.Hide();
                }
            }
        }

        /// <summary>
        /// Builds a 6x6-unit animated frame image box from the common arrow resource folder. It
        /// loops without end (LoopCount -1) over a transparent background, with a themed plane
        /// colour and pressed opacity. One image serves all four directions by rotating it about Z
        /// by 0, 180, 90 or 270 degrees.
        /// </summary>
        private FrameImageBox CreateDefaultArrow(ArrowDirection arrowDirection)
        {
            FrameImageBox arrow = new FrameImageBox
            {
                Name = "MovingArrow" + arrowDirection.ToString(),
                UnitSizeWidth = 6,
                UnitSizeHeight = 6,
                SynchronousLoading = false,
                FolderPath = ResourceUtility.GetCommonResourcePath("i_icon_arrow_s"),
                BackgroundColor = Color.Transparent,
                LoopCount = -1,
            };

            // Removed again wherever a default arrow is disposed.
            arrow.ResourcesLoaded += Arrow_ResourcesLoaded;

            arrow.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_PlaneItem_Off";
            StateUtility.UpdatePressedOpacityValue(arrow, Constant.OPACITY_PRESSED);

            if (arrowDirection == ArrowDirection.Left)
            {
                arrow.Orientation = new Rotation(new Radian(new Degree(0f)), PositionAxis.Z);
            }
            else if (arrowDirection == ArrowDirection.Right)
            {
                arrow.Orientation = new Rotation(new Radian(new Degree(180)), PositionAxis.Z);
            }
            else if (arrowDirection == ArrowDirection.Up)
            {
                arrow.Orientation = new Rotation(new Radian(new Degree(90)), PositionAxis.Z);
            }
            else if (arrowDirection == ArrowDirection.Down)
            {
                arrow.Orientation = new Rotation(new Radian(new Degree(270)), PositionAxis.Z);
            }
            return arrow;
        }
        private void Arrow_ResourcesLoaded(object sender, global::System.EventArgs e)
        {
            // Once resources load, the animation jumps to its last frame, so the arrow shows its
            // final frame; senders that are not frame image boxes are ignored.
            var imageBox = sender as FrameImageBox;
            if (imageBox != null)
            {
                int lastFrameIndex = imageBox.LastFrameIndex;
                FluxExLogger.InfoP("LastFrameIndex [%d1]", lastFrameIndex);
                imageBox.CurrentFrameIndex = lastFrameIndex;
            }
        }
    }
}
