using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>Reads an item's place along a list's scrolling axis: x and width in a horizontal list, y and
    /// height in a vertical one.</summary>
    internal class OrientationHelper
    {
        private readonly bool vertical;

        internal OrientationHelper(int orientation)
        {
            vertical = orientation == LinearLayoutManager.VERTICAL;
        }

        internal float GetItemStart(ScrollableItem item)
        {
            if (item == null)
            {
                return 0;
            }
            return vertical ? item.Rect.Y : item.Rect.X;
        }

        internal float GetItemEnd(ScrollableItem item)
        {
            if (item == null)
            {
                return 0;
            }
            return vertical ? item.Rect.Y + item.Rect.Height : item.Rect.X + item.Rect.Width;
        }

        internal float GetItemSize(ScrollableItem item)
        {
            return GetItemEnd(item) - GetItemStart(item);
        }

        /// <summary>Moves an item along the axis.</summary>
        internal void Offset(ScrollableItem item, float amount)
        {
            if (vertical)
            {
                item.Rect.Y += amount;
            }
            else
            {
                item.Rect.X += amount;
            }
        }
    }
}
