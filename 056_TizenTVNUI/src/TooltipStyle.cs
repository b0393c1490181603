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

        internal override Control.Attributes GetAttr(string style, Size newSize, bool enlargeState, EnlargeType enlargeType, bool highContrastState = false)
        {
            return new Tooltip.Attributes();
        }
    }
}
