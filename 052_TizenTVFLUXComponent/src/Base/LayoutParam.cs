using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// How a component is sized and placed by the layout that holds it, and how it places its own children.
    /// </summary>
    public class LayoutParam
    {
        private Padding padding = new Padding();

        /// <summary>How the width is taken (its own unit width until set).</summary>
        public ResizePolicyTypes WidthResizePolicy { get; set; } = ResizePolicyTypes.Fixed;

        /// <summary>How the height is taken (its own unit height until set).</summary>
        public ResizePolicyTypes HeightResizePolicy { get; set; } = ResizePolicyTypes.Fixed;

        /// <summary>The space kept free inside the edges, in units.</summary>
        public Padding Padding
        {
            get => padding;
            set => padding = value ?? new Padding();
        }

        /// <summary>The share of the space left by the siblings that a <see cref="ResizePolicyTypes.Shared"/> item takes.</summary>
        public float Weight { get; set; } = 1.0f;

        /// <summary>Where the children sit in the area.</summary>
        public Aligns Align { get; set; } = Aligns.TopLeft;

        /// <summary>The gap between two children in a row or column, in units.</summary>
        public int ItemGap { get; set; }

        /// <summary>Whether the width reaches out to the UI area's edges.</summary>
        public bool ExpandWidthToUIArea { get; set; }

        /// <summary>Where this item sits in the layout that holds it (the layout's <see cref="Align"/> until set).</summary>
        public Aligns ItemAlign
        {
            get => itemAlign ?? Align;
            set => itemAlign = value;
        }

        /// <summary>Whether <see cref="ItemAlign"/> was set.</summary>
        internal bool HasItemAlign => itemAlign.HasValue;

        /// <summary>Whether the children are mirrored in a right-to-left UI.</summary>
        public bool EnableRTL { get; set; } = true;

        /// <summary>Which children take a place: all of them (Off) or only the shown ones.</summary>
        public RearrangeRules Rearrange { get; set; } = RearrangeRules.Off;

        /// <summary>How the layout that takes these parameters places its children (its own type when not given).</summary>
        public LayoutTypes? type { get; set; }

        private Aligns? itemAlign;

        /// <summary>How the margin area is sized (kept).</summary>
        public MarginAreaPolicy MarginAreaPolicy { get; set; } = MarginAreaPolicy.None;

        /// <summary>How what does not fit is omitted (kept).</summary>
        public OmissionRules Omission { get; set; } = OmissionRules.None;
        /// <summary>The space kept free outside the edges, in units (made when first asked).</summary>
        internal NativeMargin Margin => margin ??= new NativeMargin();

        private NativeMargin margin;

        /// <summary>The item's priority among its siblings (kept: no layout here ranks items by it).</summary>
        public int Priority { get; set; }

        /// <summary>The rows and columns of a table layout (kept).</summary>
        public TableLayoutInfo TableLayoutInfo { get; } = new TableLayoutInfo();

        /// <summary>The item's cell in a table layout (kept).</summary>
        public TableLayoutItemInfo TableLayoutItemInfo { get; } = new TableLayoutItemInfo();
    }
}
