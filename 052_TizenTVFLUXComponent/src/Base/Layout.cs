using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// A container component that places its children by its <see cref="LayoutType"/>: stacked in its area
    /// (<see cref="LayoutTypes.Frame"/>), in a row (<see cref="LayoutTypes.Linear"/>, <see cref="LayoutTypes.FlexH"/>),
    /// in a column (<see cref="LayoutTypes.FlexV"/>) or where they put themselves (<see cref="LayoutTypes.Absolute"/>), inside its padding, with <c>ItemGap</c> units between
    /// them, aligned by <c>Align</c>. Each child is sized by its own resize policies: its unit size (Fixed), the
    /// area (FillToParent), its own content (Wrap), as it is (Reserved) or a weighted share of what the fixed
    /// items leave along the row or column (Shared). Sizes are in units (<see cref="DisplayMetrics"/>).
    /// </summary>
    public partial class Layout : ComponentBase
    {
        public Layout() : this(LayoutTypes.Frame)
        {
        }

        public Layout(LayoutTypes layoutType)
        {
            LayoutType = layoutType;
        }

        /// <summary>How the children are placed (the type of the layout parameters, when they give one).</summary>
        public LayoutTypes LayoutType
        {
            get => LayoutParam.type ?? layoutType;
            set => layoutType = value;
        }

        private LayoutTypes layoutType;

        public override void Add(View child)
        {
            base.Add(child);
            // The layout's own placing; a subclass's update (and its update events) runs when it is asked for.
            LayoutChildren();
        }

        /// <summary>Adds the child at the place among the children (0 the first).</summary>
        public void Insert(int index, View child)
        {
            base.Add(child);
            child.SiblingOrder = index;
            UpdateLayout();
        }

        /// <summary>Adds the child before all others.</summary>
        public void AddToFirst(View child) => Insert(0, child);

        public override void UpdateLayout()
        {
            LayoutChildren();
        }

        private void LayoutChildren()
        {
            List<ComponentBase> items = new List<ComponentBase>(ChildComponents);
            if (LayoutParam.Rearrange == RearrangeRules.ShownOnly)
            {
                items.RemoveAll(item => !item.Visibility);
            }
            foreach (ComponentBase item in items)
            {
                // A wrapping child takes its size from its own children first.
                item.UpdateLayout();
            }

            Padding padding = LayoutParam.Padding;
            bool row = LayoutType == LayoutTypes.Linear || LayoutType == LayoutTypes.FlexH;
            bool column = LayoutType == LayoutTypes.FlexV;
            int gap = LayoutParam.ItemGap;

            if (LayoutParam.WidthResizePolicy == ResizePolicyTypes.Wrap || LayoutParam.HeightResizePolicy == ResizePolicyTypes.Wrap)
            {
                int contentWidth = 0, contentHeight = 0;
                bool wrapsWidth = false, wrapsHeight = false;
                foreach (ComponentBase item in items)
                {
                    int w = item.LayoutParam.WidthResizePolicy == ResizePolicyTypes.FillToParent ? 0 : item.UnitSizeWidth;
                    int h = item.LayoutParam.HeightResizePolicy == ResizePolicyTypes.FillToParent ? 0 : item.UnitSizeHeight;
                    wrapsWidth |= item.LayoutParam.WidthResizePolicy != ResizePolicyTypes.FillToParent;
                    wrapsHeight |= item.LayoutParam.HeightResizePolicy != ResizePolicyTypes.FillToParent;
                    contentWidth = row ? contentWidth + w : Math.Max(contentWidth, w);
                    contentHeight = column ? contentHeight + h : Math.Max(contentHeight, h);
                }
                if (items.Count > 1)
                {
                    contentWidth += row ? gap * (items.Count - 1) : 0;
                    contentHeight += column ? gap * (items.Count - 1) : 0;
                }
                // Items that all fill the layout give it nothing to wrap: it keeps the size it was given.
                if (LayoutParam.WidthResizePolicy == ResizePolicyTypes.Wrap && (wrapsWidth || items.Count == 0))
                {
                    UnitSizeWidth = contentWidth + padding.Left + padding.Right;
                }
                if (LayoutParam.HeightResizePolicy == ResizePolicyTypes.Wrap && (wrapsHeight || items.Count == 0))
                {
                    UnitSizeHeight = contentHeight + padding.Top + padding.Bottom;
                }
            }

            int areaWidth = Math.Max(0, UnitSizeWidth - padding.Left - padding.Right);
            int areaHeight = Math.Max(0, UnitSizeHeight - padding.Top - padding.Bottom);

            // Sizes: fixed and wrapped items keep theirs, filling ones take the area, shared ones split what is left.
            int used = 0;
            float weights = 0;
            int fillers = 0;
            foreach (ComponentBase item in items)
            {
                if (item.LayoutParam.WidthResizePolicy == ResizePolicyTypes.FillToParent)
                {
                    item.UnitSizeWidth = areaWidth;
                }
                if (item.LayoutParam.HeightResizePolicy == ResizePolicyTypes.FillToParent)
                {
                    item.UnitSizeHeight = areaHeight;
                }
                ResizePolicyTypes mainPolicy = column ? item.LayoutParam.HeightResizePolicy : item.LayoutParam.WidthResizePolicy;
                if (mainPolicy == ResizePolicyTypes.Shared)
                {
                    weights += item.LayoutParam.Weight;
                }
                else if ((row || column) && items.Count > 1 && mainPolicy == ResizePolicyTypes.FillToParent)
                {
                    // Items filling a row or column beside others split what the others leave, not the whole run.
                    fillers++;
                }
                else
                {
                    used += column ? item.UnitSizeHeight : item.UnitSizeWidth;
                }
                if (!row && !column)
                {
                    if (item.LayoutParam.WidthResizePolicy == ResizePolicyTypes.Shared)
                    {
                        item.UnitSizeWidth = areaWidth;
                    }
                    if (item.LayoutParam.HeightResizePolicy == ResizePolicyTypes.Shared)
                    {
                        item.UnitSizeHeight = areaHeight;
                    }
                }
            }
            if (row || column)
            {
                int free = Math.Max(0, (column ? areaHeight : areaWidth) - used - (items.Count > 1 ? gap * (items.Count - 1) : 0));
                int left = free;
                foreach (ComponentBase item in items)
                {
                    ResizePolicyTypes mainPolicy = column ? item.LayoutParam.HeightResizePolicy : item.LayoutParam.WidthResizePolicy;
                    if (mainPolicy == ResizePolicyTypes.Shared && weights > 0)
                    {
                        left -= (int)(free * item.LayoutParam.Weight / weights);
                    }
                }
                foreach (ComponentBase item in items)
                {
                    ResizePolicyTypes mainPolicy = column ? item.LayoutParam.HeightResizePolicy : item.LayoutParam.WidthResizePolicy;
                    if (fillers > 0 && mainPolicy == ResizePolicyTypes.FillToParent)
                    {
                        int part = Math.Max(0, left) / fillers;
                        if (column)
                        {
                            item.UnitSizeHeight = part;
                        }
                        else
                        {
                            item.UnitSizeWidth = part;
                        }
                        continue;
                    }
                    if (mainPolicy != ResizePolicyTypes.Shared || weights <= 0)
                    {
                        continue;
                    }
                    int share = (int)(free * item.LayoutParam.Weight / weights);
                    if (column)
                    {
                        item.UnitSizeHeight = share;
                    }
                    else
                    {
                        item.UnitSizeWidth = share;
                    }
                }
            }

            // Places: the row or column starts where the alignment puts the whole run; a frame aligns each item.
            int runLength = 0;
            foreach (ComponentBase item in items)
            {
                runLength += column ? item.UnitSizeHeight : item.UnitSizeWidth;
            }
            if (items.Count > 1)
            {
                runLength += gap * (items.Count - 1);
            }
            bool rtl = UIDirection == UIDirection.RTL && LayoutParam.EnableRTL;
            int cursor = 0;
            foreach (ComponentBase item in items)
            {
                if (LayoutType == LayoutTypes.Absolute)
                {
                    // Children of an absolute layout keep the places they were given.
                    break;
                }
                int x, y;
                if (row)
                {
                    x = AlignOffset(HorizontalPart(LayoutParam.Align), areaWidth, runLength) + cursor;
                    y = AlignOffset(VerticalPart(ItemAlignOf(item)), areaHeight, item.UnitSizeHeight);
                    cursor += item.UnitSizeWidth + gap;
                }
                else if (column)
                {
                    x = AlignOffset(HorizontalPart(ItemAlignOf(item)), areaWidth, item.UnitSizeWidth);
                    y = AlignOffset(VerticalPart(LayoutParam.Align), areaHeight, runLength) + cursor;
                    cursor += item.UnitSizeHeight + gap;
                }
                else
                {
                    x = AlignOffset(HorizontalPart(LayoutParam.Align), areaWidth, item.UnitSizeWidth);
                    y = AlignOffset(VerticalPart(ItemAlignOf(item)), areaHeight, item.UnitSizeHeight);
                }
                if (rtl)
                {
                    x = areaWidth - x - item.UnitSizeWidth;
                }
                item.UnitPositionX = padding.Left + x;
                item.UnitPositionY = padding.Top + y;
            }

            // Items this layout sized lay out their own children again in their new size.
            foreach (ComponentBase item in items)
            {
                if (item.LayoutParam.WidthResizePolicy == ResizePolicyTypes.FillToParent || item.LayoutParam.WidthResizePolicy == ResizePolicyTypes.Shared ||
                    item.LayoutParam.HeightResizePolicy == ResizePolicyTypes.FillToParent || item.LayoutParam.HeightResizePolicy == ResizePolicyTypes.Shared)
                {
                    item.UpdateLayout();
                }
            }
        }

        /// <summary>The colour chip of the layout's background (a key of the theme's colour table).</summary>
        public string ThemeBackgroundColorChip { get; set; }

        /// <summary>Where an item sits across the run (or in a frame): its own alignment, else the layout's.</summary>
        private Aligns ItemAlignOf(ComponentBase item)
        {
            return item.LayoutParam.HasItemAlign ? item.LayoutParam.ItemAlign : LayoutParam.Align;
        }

        /// <summary>0 start, 1 centre, 2 end of the horizontal part of an alignment.</summary>
        internal static int HorizontalPart(Aligns align)
        {
            switch (align)
            {
                case Aligns.TopCenter:
                case Aligns.Center:
                case Aligns.BottomCenter:
                    return 1;
                case Aligns.TopRight:
                case Aligns.RightCenter:
                case Aligns.BottomRight:
                    return 2;
                default:
                    return 0;
            }
        }

        /// <summary>0 top, 1 centre, 2 bottom of the vertical part of an alignment.</summary>
        internal static int VerticalPart(Aligns align)
        {
            switch (align)
            {
                case Aligns.LeftCenter:
                case Aligns.Center:
                case Aligns.RightCenter:
                    return 1;
                case Aligns.BottomLeft:
                case Aligns.BottomCenter:
                case Aligns.BottomRight:
                    return 2;
                default:
                    return 0;
            }
        }

        private static int AlignOffset(int part, int area, int size)
        {
            return part == 0 ? 0 : part == 1 ? (area - size) / 2 : area - size;
        }
    }
}
