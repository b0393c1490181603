using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>Gives a banner its pages' items, in order, and the size each page takes.</summary>
    internal class BasicBannerBridge
    {
        private readonly List<ComponentBase> items = new List<ComponentBase>();

        /// <summary>The size of a page, in pixels.</summary>
        internal Size2D ItemSize2D { get; set; }

        internal int GetItemCount()
        {
            return items.Count;
        }

        /// <summary>The item at an index, or null.</summary>
        internal ComponentBase GetItem(int index)
        {
            return index >= 0 && index < items.Count ? items[index] : null;
        }

        internal void AddItem(ComponentBase item)
        {
            if (item != null)
            {
                items.Add(item);
            }
        }

        /// <summary>Inserts an item at an index (at the end when the index is the count).</summary>
        internal void InsertItem(int index, ComponentBase item)
        {
            if (item != null && index >= 0 && index <= items.Count)
            {
                items.Insert(index, item);
            }
        }

        internal void RemoveItem(ComponentBase item)
        {
            items.Remove(item);
        }
    }
}
