using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The page of a banner at an index: it holds a layouter that holds the item.</summary>
    internal class BannerItem : Component
    {
        internal BannerItem(int itemIndex, ComponentBase item)
        {
            ItemIndex = itemIndex;
            Focusable = false;
            Layouter = new Component { Focusable = false };
            Add(Layouter);
            Item = item;
            if (item != null)
            {
                item.Unparent();
                Layouter.Add(item);
            }
        }

        /// <summary>The index of the page in the banner.</summary>
        internal int ItemIndex { get; set; }

        /// <summary>The component the item is placed in.</summary>
        internal Component Layouter { get; }

        /// <summary>The banner's item.</summary>
        internal ComponentBase Item { get; }
    }
}
