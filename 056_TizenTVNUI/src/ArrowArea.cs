using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// The arrows a list shows for a pointer to page with: the previous arrow at the left edge, the next arrow at
    /// the right edge. A click, a double click or a long press on an arrow is raised with the arrow as sender.
    /// </summary>
    public class ArrowArea : View
    {
        public enum DirectionType
        {
            Left,
            Right,
        }

        public event EventHandler Click;
        public event EventHandler DoubleClick;
        public event EventHandler LongPress;

        private readonly TapGestureDetector tapDetector = new TapGestureDetector();
        private readonly TapGestureDetector doubleTapDetector = new TapGestureDetector(2);
        private readonly LongPressGestureDetector longPressDetector = new LongPressGestureDetector();

        public ArrowArea(string prevArrowURL, string nextArrowURL)
        {
            ArrowPrev = MakeArrow(prevArrowURL, ParentOrigin.CenterLeft, PivotPoint.CenterLeft);
            ArrowNext = MakeArrow(nextArrowURL, ParentOrigin.CenterRight, PivotPoint.CenterRight);
            tapDetector.Detected += (s, e) => Click?.Invoke(e.View, EventArgs.Empty);
            doubleTapDetector.Detected += (s, e) => DoubleClick?.Invoke(e.View, EventArgs.Empty);
            longPressDetector.Detected += (s, e) => LongPress?.Invoke(e.View, EventArgs.Empty);
        }

        /// <summary>The arrow to the previous page.</summary>
        public Control ArrowPrev { get; }

        /// <summary>The arrow to the next page.</summary>
        public Control ArrowNext { get; }

        private Control MakeArrow(string url, Position parentOrigin, Position pivotPoint)
        {
            Control arrow = new Control()
            {
                PositionUsesPivotPoint = true,
                ParentOrigin = parentOrigin,
                PivotPoint = pivotPoint,
                HeightResizePolicy = ResizePolicyType.FillToParent,
            };
            if (!string.IsNullOrEmpty(url))
            {
                arrow.Add(new ImageView(url) { PositionUsesPivotPoint = true, ParentOrigin = ParentOrigin.Center, PivotPoint = PivotPoint.Center });
            }
            Add(arrow);
            tapDetector.Attach(arrow);
            doubleTapDetector.Attach(arrow);
            longPressDetector.Attach(arrow);
            return arrow;
        }
    }
}
