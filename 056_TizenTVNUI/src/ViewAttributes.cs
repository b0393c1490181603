/*
 * Holds view layout and look settings as nullable or reference fields. A copy constructor copies
 * them, and a virtual Clone is overridden by subclasses to return their own type.
 */
using Tizen.NUI;

namespace Tizen.TV.NUI
{
    /// <summary>The attributes of a view of a widget; a field left null leaves the view's property as it is.</summary>
    public class ViewAttributes
    {
        public Position Position;
        public Size Size;
        public Size2D MinimumSize;
        public Position ParentOrigin;
        public Position AnchorPoint;
        /// <summary>
        /// Nullable value types, so false and 0 are real settings, distinct from null for unset.
        /// </summary>
        public bool? PositionUsesAnchorPoint;
        public bool? PositionUsesPivotPoint;
        public float? Opacity;
        public ResizePolicyType? WidthResizePolicy;
        public ResizePolicyType? HeightResizePolicy;
        public Color BackgroundColor;

        public ViewAttributes()
        {
        }

        public ViewAttributes(ViewAttributes attrs)
        {
            // A null source returns at once and leaves every field null, meaning nothing is set.
            if (attrs == null)
            {
                return;
            }
            Position = attrs.Position;
            Size = attrs.Size;
            MinimumSize = attrs.MinimumSize;
            ParentOrigin = attrs.ParentOrigin;
            AnchorPoint = attrs.AnchorPoint;
            PositionUsesAnchorPoint = attrs.PositionUsesAnchorPoint;
            PositionUsesPivotPoint = attrs.PositionUsesPivotPoint;
            Opacity = attrs.Opacity;
            WidthResizePolicy = attrs.WidthResizePolicy;
            HeightResizePolicy = attrs.HeightResizePolicy;
            BackgroundColor = attrs.BackgroundColor;
        }

        /// <summary>
        /// Copies by plain field assignment through the copy constructor.
        /// </summary>
        public virtual ViewAttributes Clone()
        {
            return new ViewAttributes(this);
        }
    }
}
