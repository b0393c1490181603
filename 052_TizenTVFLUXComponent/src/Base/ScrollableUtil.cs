using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>Helpers of the scrollable lists: the focus direction of a key and whether a list scrolls that way.</summary>
    internal static class ScrollableUtil
    {
        /// <summary>The focus direction of an arrow key's name ("Left", "Right", "Up", "Down"); Right otherwise.</summary>
        internal static View.FocusDirection GetFocusDirection(string keyPressedName)
        {
            switch (keyPressedName)
            {
                case "Left":
                    return View.FocusDirection.Left;
                case "Up":
                    return View.FocusDirection.Up;
                case "Down":
                    return View.FocusDirection.Down;
                default:
                    return View.FocusDirection.Right;
            }
        }

        /// <summary>Whether a list scrolls along a direction: a vertical one up and down, a horizontal one left and right.</summary>
        internal static bool IsScrollable(ScrollableLayoutManager layoutManager, View.FocusDirection direction)
        {
            if (layoutManager == null)
            {
                return false;
            }
            bool horizontalMove = direction == View.FocusDirection.Left || direction == View.FocusDirection.Right;
            return horizontalMove ? layoutManager.CanScrollHorizontally() : layoutManager.CanScrollVertically();
        }

        /// <summary>The position of a view relative to one of its ancestors (the sum of the positions between them),
        /// into a vector made when none is given; (0, 0) when the view is not under the ancestor.</summary>
        internal static void GetRelatePosition(ref Vector2 position, View ancestor, View child)
        {
            if (position == null)
            {
                position = new Vector2(0, 0);
            }
            float x = 0, y = 0;
            View view = child;
            while (view != null && view != ancestor)
            {
                x += view.PositionX;
                y += view.PositionY;
                view = view.GetParent() as View;
            }
            position.X = view == ancestor ? x : 0;
            position.Y = view == ancestor ? y : 0;
        }
    }
}
