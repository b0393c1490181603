using System;
using System.Collections;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Binding;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The base of the lists: items in a row or column that scroll with the focus, in the scrollable list
    /// of the component's preset.</summary>
    public partial class ListBase : Component
    {

        /// <summary>An item picked: by the OK key ("Execute").</summary>
        public class ItemClickEventArgs : EventArgs
        {
            public int GroupIndex { get; set; }

            public int ItemIndex { get; set; }

            public Component ItemView { get; set; }

            /// <summary>How the item was picked ("Execute": the OK key).</summary>
            public string Type { get; set; }
        }

        internal ListBasePresetBase listBasePreset;
        private bool textEnlargeEnabled = true;

        /// <summary>A list made from the preset registered under a key (a plain list preset when the key gives none).</summary>
        public ListBase(string preset) : base(preset)
        {
            listBasePreset = this.preset as ListBasePresetBase;
            if (listBasePreset == null)
            {
                listBasePreset = new ListBasePresetBase();
                InitializeComponent(listBasePreset);
            }
            if (listBasePreset.List != null)
            {
                listBasePreset.List.ItemExecuted += (sender, item) => ItemClickEvent?.Invoke(this, new ItemClickEventArgs
                {
                    GroupIndex = item.GroupIndex,
                    ItemIndex = item.ItemIndex,
                    ItemView = item.ItemView,
                    Type = "Execute"
                });
            }
            // The list given the focus (by the arrows' search or a caller) hands it on to its focused item, else its first.
            FocusGained += (sender, e) =>
            {
                GetFocusedItemIndex(out int groupIndex, out int itemIndex);
                SetFocusTo(Math.Max(groupIndex, 0), Math.Max(itemIndex, 0));
            };
        }

        /// <summary>How far the drawn area of the list reaches beyond its edges (so focused items can grow out of it).</summary>
        public class ClippingArea
        {
            /// <summary>How the area is given ("Fixed": by <see cref="ClippingUnitArea"/>).</summary>
            public string ExpandingType { get; set; }

            /// <summary>The units the area reaches beyond each edge (start, end, top, bottom).</summary>
            public Extents ClippingUnitArea { get; set; }
        }

        private ClippingArea expandingClippingArea;
        private int rowGap;
        private int groupGap;

        /// <summary>How far the drawn area reaches beyond the list's edges (none unless set).</summary>
        public ClippingArea ExpandingClippingArea
        {
            get => expandingClippingArea;
            set
            {
                expandingClippingArea = value;
                UpdateLayout();
            }
        }

        /// <summary>The gap between two items along the list, in units.</summary>
        public int RowGap
        {
            get => rowGap;
            set
            {
                rowGap = value;
                if (listBasePreset?.List?.GetLayoutManager() is LinearLayoutManager manager)
                {
                    manager.ItemGap = DisplayMetrics.Instance.UnitToPixel(value);
                    manager.RowGap = manager.ItemGap;
                }
                listBasePreset?.List?.UpdateLayout();
            }
        }

        /// <summary>The gap between two groups of items, in units.</summary>
        public int GroupGap
        {
            get => groupGap;
            set
            {
                groupGap = value;
                if (listBasePreset?.List?.GetLayoutManager() is LinearLayoutManager manager)
                {
                    manager.GroupGap = DisplayMetrics.Instance.UnitToPixel(value);
                }
                listBasePreset?.List?.UpdateLayout();
            }
        }

        /// <summary>Raised when an item is picked.</summary>
        public event EventHandler<ItemClickEventArgs> ItemClickEvent;

        /// <summary>Whether the texts of the items grow with the enlarged text setting.</summary>
        public bool TextEnlargeEnabled
        {
            get => textEnlargeEnabled;
            set
            {
                textEnlargeEnabled = value;
                ApplyTextEnlarge(listBasePreset?.List);
            }
        }

        /// <summary>The items of the list.</summary>
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IList), typeof(ListBase), null, propertyChanged: (bindable, oldValue, newValue) =>
        {
            ScrollableBase list = ((ListBase)bindable).listBasePreset?.List;
            if (list != null)
            {
                list.ItemsSource = (IList)newValue;
            }
        });

        /// <summary>The items of the list, shown by the bridge (a plain one when none is set).</summary>
        public IList ItemsSource
        {
            get => (IList)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        /// <summary>Makes the items' views (a template selector picks by the item's view type).</summary>
        public DataTemplate ItemTemplate
        {
            get => listBasePreset?.List?.ItemTemplate;
            set
            {
                if (listBasePreset?.List != null)
                {
                    listBasePreset.List.ItemTemplate = value;
                }
            }
        }

        /// <summary>Gives the list its data.</summary>
        public void SetBridge(BindableBridge bridge)
        {
            listBasePreset?.List?.SetBridge(bridge);
        }

        /// <summary>Gives the focus to an item of the first group.</summary>
        public void SetFocusTo(int itemIndex)
        {
            SetFocusTo(0, itemIndex);
        }

        /// <summary>Gives the focus to an item, scrolling the list to it.</summary>
        public void SetFocusTo(int groupIndex, int itemIndex)
        {
            listBasePreset?.List?.SetFocusTo(groupIndex, itemIndex);
        }

        /// <summary>The group and item index of the focused item.</summary>
        public void GetFocusedItemIndex(out int groupIndex, out int itemIndex)
        {
            ScrollableInfo info = listBasePreset?.List?.GetScrollableInfo();
            groupIndex = info?.FocusGroupIndex ?? ScrollableItem.NO_INDEX;
            itemIndex = info?.FocusItemIndex ?? ScrollableItem.NO_INDEX;
        }

        public override void UpdateLayout()
        {
            base.UpdateLayout();
            Layout clipRoot = listBasePreset?.ClipRoot;
            ScrollableBase list = listBasePreset?.List;
            Extents area = expandingClippingArea?.ClippingUnitArea;
            if (clipRoot != null && list != null && area != null)
            {
                // The clipping area grows by the given units; the list keeps its place and size inside it.
                int width = clipRoot.UnitSizeWidth;
                int height = clipRoot.UnitSizeHeight;
                clipRoot.UnitPositionX = -area.Start;
                clipRoot.UnitPositionY = -area.Top;
                clipRoot.UnitSizeWidth = width + area.Start + area.End;
                clipRoot.UnitSizeHeight = height + area.Top + area.Bottom;
                list.UnitPositionX = area.Start;
                list.UnitPositionY = area.Top;
                list.UnitSizeWidth = width;
                list.UnitSizeHeight = height;
            }
            list?.UpdateLayout();
        }

        private void ApplyTextEnlarge(View view)
        {
            if (view == null)
            {
                return;
            }
            foreach (View child in view.Children)
            {
                if (child is TextBox text)
                {
                    text.IsTextEnlarge = textEnlargeEnabled;
                }
                ApplyTextEnlarge(child);
            }
        }
    }
}
