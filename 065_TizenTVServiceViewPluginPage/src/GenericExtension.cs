/*
 * Extension helpers for the page code: list scans that count matching items from the head or tail,
 * predicate searches over lists and linked lists, a dictionary lookup with a fallback, and view
 * geometry. The GetRelativePosition overloads walk up the parent chain summing each level's offset
 * in pixels or FLUX units, while IsOnScreen uses a simpler position sum to test vertical overlap
 * with a screen view. FocusToSelf moves NUI focus, and the window unit size is fetched once and
 * cached.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    public static class GenericExtension
    {
        private static UnitSize window_unit_size;

        // Perform accessor-based check for left/right trimming
        private static int FindCommonLengthImpl<T>(
            this IReadOnlyList<T> self,
            IReadOnlyList<T> that,
            Func<T, T, bool> equals,
            Func<IReadOnlyList<T>, int, T> listAccessor)
        {
            // Compares pairs through the accessor up to the shorter length and returns how many
            // matched before the first mismatch. Example: [a,b,c] against [a,b,x,y] returns 2; if
            // all pairs match it returns the shorter length.
            int minimumSequenceLength = Math.Min(self.Count, that.Count);

            for (int i = 0; i < minimumSequenceLength; i++)
            {
                var item = listAccessor(self, i);
                var otherItem = listAccessor(that, i);

                if (!equals(item, otherItem))
                    return i;
            }

            return minimumSequenceLength;
        }

        [SuppressMessage("Design", "CA1062:Validate arguments of public methods", Justification = "<Pending>")]
        internal static int FindCommonHeadLength<T>(
            this IReadOnlyList<T> self,
            IReadOnlyList<T> that,
            Func<T, T, bool> equals)
            => FindCommonLengthImpl(
                    self,
                    that,
                    equals,
                    (IReadOnlyList<T> list, int index) => list[index]);

        /// <summary>
        /// Index i is read as Count-i-1, so counting starts at the end: [a,b,c] against [x,b,c]
        /// compares c/c, b/b, then a/x and returns 2.
        /// </summary>
        [SuppressMessage("Design", "CA1062:Validate arguments of public methods", Justification = "<Pending>")]
        internal static int FindCommonTailLength<T>(
            this IReadOnlyList<T> self,
            IReadOnlyList<T> that,
            Func<T, T, bool> equals)
            => FindCommonLengthImpl(
                    self,
                    that,
                    equals,
                    (IReadOnlyList<T> list, int index) => list[list.Count - index - 1]);

        /// <summary>
        /// Returns -1 when nothing matches, including for an empty list.
        /// </summary>
        [SuppressMessage("Design", "CA1062:Validate arguments of public methods", Justification = "<Pending>")]
        internal static int FindIndex<T>(this IReadOnlyList<T> self, Predicate<T> predicate)
        {
            for (int i = 0; i < self.Count; i++)
            {
                if (predicate(self[i]))
                    return i;
            }
            return -1;
        }

        [SuppressMessage("Design", "CA1062:Validate arguments of public methods", Justification = "<Pending>")]
        public static V GetOrDefault<K, V>(this Dictionary<K, V> dictionary, K key, V defaultValue = default)
        {
            // A null key returns defaultValue without calling TryGetValue, which throws on null
            // keys; a missing key does the same.
            return (key != null && dictionary.TryGetValue(key, out var value)) ? value : defaultValue;
        }

        [SuppressMessage("Design", "CA1062:Validate arguments of public methods", Justification = "<Pending>")]
        internal static LinkedListNode<T> Find<T>(this LinkedList<T> list, Predicate<T> predicate)
        {
            for (var node = list.First; node != null; node = node.Next)
            {
                if (predicate(node.Value))
                    return node;
            }
            return null;
        }

        /// <summary>
        /// Sums, from self up to but not including parent, ParentOrigin times the parent's size
        /// plus Position2D minus PivotPoint times own size when PositionUsesPivotPoint is set.
        /// Example: origin 0.5 in a 200-wide parent, Position2D.X 10, pivot 0.5 on a 40-wide view
        /// gives 100+10-20 = 90. If parent is not an ancestor the walk runs to the top.
        /// </summary>
        public static Position2D GetRelativePosition(this View self, View parent)
        {
            var x = 0;
            var y = 0;

            var child = self;
            while (child != parent && child != null)
            {
                // A parent that is not a View makes the product null, which becomes 0; the int
                // cast truncates fractions.
                var originX = (int)(child.ParentOrigin.X * ((child.GetParent() as View)?.SizeWidth)).GetValueOrDefault();
                var originY = (int)(child.ParentOrigin.Y * ((child.GetParent() as View)?.SizeHeight)).GetValueOrDefault();
                var pivotX = child.PositionUsesPivotPoint ? (int)(child.PivotPoint.X * child.SizeWidth) : 0;
                var pivotY = child.PositionUsesPivotPoint ? (int)(child.PivotPoint.Y * child.SizeHeight) : 0;
                var childX = originX + child.Position2D.X - pivotX;
                var childY = originY + child.Position2D.Y - pivotY;
                x += childX;
                y += childY;

                child = child.GetParent() as View;
            }

            return new Position2D(x, y);
        }

        /// <summary>
        /// Same walk in FLUX units, using UnitSize and UnitPosition instead of pixel values.
        /// </summary>
        public static UnitPosition GetRelativePosition(this FluxView self, FluxView parent)
        {
            var x = 0;
            var y = 0;

            var child = self;
            while (child != parent && child != null)
            {
                var originX = (int)(child.ParentOrigin.X * ((float?)(child.GetParent() as FluxView)?.UnitSizeWidth)).GetValueOrDefault();
                var originY = (int)(child.ParentOrigin.Y * ((float?)(child.GetParent() as FluxView)?.UnitSizeHeight)).GetValueOrDefault();
                var pivotX = child.PositionUsesPivotPoint ? (int)(child.PivotPoint.X * child.UnitSizeWidth) : 0;
                var pivotY = child.PositionUsesPivotPoint ? (int)(child.PivotPoint.Y * child.UnitSizeHeight) : 0;
                var childX = originX + child.UnitPositionX - pivotX;
                var childY = originY + child.UnitPositionY - pivotY;
                x += childX;
                y += childY;

                child = child.GetParent() as FluxView;
            }
            return new UnitPosition(x, y);
        }

        /// <summary>
        /// Tile(self)가 Screen(주어진 화면)에서 벗어났는지 여부.
        /// </summary>
        /// <param name="self">Tile</param>
        /// <param name="screen">Tile이 위치하는 화면</param>
        /// <returns>Tile이 Screen에 완전히 벗어나지 않는 경우 true.</returns>
        public static bool IsOnScreen(this FluxView self, FluxView screen)
        {
            // A null screen, or a view not inside screen, counts as off screen.
            if (screen != null)
            {
                var relPos = GetRelatePosition(screen, self);

                if (relPos != null)
                {
                    // The summed position is in pixels, so Y is converted to units before
                    // comparing with unit heights.
                    var posY = DisplayMetrics.Instance.PixelToUnit((int)relPos.Y);
                    var bottomY = posY + self.UnitSizeHeight;
                    // The Vector2 from GetRelatePosition is released once Y has been read.
                    relPos.Dispose();
                    relPos = null;

                    // out of screen top
                    if (bottomY < 0)
                        return false;

                    // out of screen bottom
                    if (posY > screen.UnitSizeHeight)
                        return false;

                    // Only vertical bounds are tested; a bottom at 0 or a top at the screen height
                    // still counts as on screen.
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// child의 ancestor에서의 상대 좌표를 반환.
        /// 즉, 티젠과 달리 NUI는 화면 픽셀을 넘어서는 position 값이 존재할 수 있으며, ancestor 값은 padding, borderlin 값을 포함하지 않는다는 주의. 
        /// </summary>
        /// <param name="ancestor">기준이 되는 Container</param>
        /// <param name="child">기준 Container의 자식 </param>
        /// <returns>ancestor에서의 상대 좌표, 증명 불가시 null.</returns>
        private static Vector2 GetRelatePosition(View ancestor, View child)
        {
            if (ancestor == null || child == null)
                return null;

            // Adds each parent's PositionX and PositionY only, without ParentOrigin or pivot
            // terms.
            Vector2 relPos = new Vector2(child.PositionX, child.PositionY);
            View parent = child.GetParent() as View;

            while (parent != null && parent != ancestor)
            {
                relPos.X += parent.PositionX;
                relPos.Y += parent.PositionY;
                parent = parent.GetParent() as View;
            }

            // The loop also stops when the chain ends, so this tells whether ancestor was reached;
            // otherwise the vector is disposed and null returned.
            if (parent == ancestor)
            {
                return relPos;
            }

            relPos.Dispose();
            relPos = null;

            return null;
        }

        /// <summary>
        /// 해당 UI container에시 focus로 이동 시킨다.
        /// </summary>
        /// <param name="self"></param>
        public static void FocusToSelf(this View self)
        {
            // Skips the call when self already has focus.
            if (FocusManager.Instance.GetCurrentFocusView() != self)
            {
                FocusManager.Instance.SetCurrentFocusView(self);
            }
        }

        /// <summary>
        /// Read from the window on first use and cached, so later window size changes are not
        /// reflected.
        /// </summary>
        private static int WINDOW_UNIT_HEIGHT
        {
            get
            {
                if (window_unit_size == null)
                {
                    window_unit_size = TVWindow.GetWindowUnitSize(Tizen.NUI.Window.Instance);
                }
                return window_unit_size.Height;
            }
        }
    }
}
