using Tizen.NUI;

namespace Tizen.TV.NUI
{
    /// <summary>The tooltip's style table.</summary>
    internal class TooltipStyle : Style
    {
        private static TooltipStyle instance;

        public static TooltipStyle Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new TooltipStyle();
                }
                return instance;
            }
        }

        /// <summary>
        /// "C_Tooltip_White": a background of the size asked for (its height the tooltip's least height) and the
        /// tooltip font's text; null for another style.
        /// </summary>
        internal override Control.Attributes GetAttr(string style, Size newSize, bool enlargeState, EnlargeType enlargeType, bool highContrastState = false)
        {
            if (style != "C_Tooltip_White")
            {
                return null;
            }
            Tooltip.Attributes attrs = new Tooltip.Attributes();
            attrs.BackgroundAttrs = new ImageAttributes()
            {
                Size = new Size(newSize?.Width ?? 0, newSize?.Height ?? attrs.MinHeight, 0),
            };
            attrs.TextAttrs = FontStyle.GetAttribute(style, FontStyle.AttributeName.Normal, enlargeState, enlargeType, highContrastState);
            return attrs;
        }
    }
}
