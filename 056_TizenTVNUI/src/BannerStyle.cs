/*
 * Builds the attribute set for a Banner control from a style name, through one lazily created
 * shared instance. Only "C_Banner" is recognised; it gets item spacings, mask stroke colours and
 * widths picked by the high-contrast flag, fixed item scale factors and callout text attributes.
 */
using Tizen.NUI;
using Tizen.TV.UIFW.UIConfig;

namespace Tizen.TV.NUI
{
    internal class BannerStyle : Style
    {

        // Singleton for target style information
        private static BannerStyle instance;
        public static BannerStyle Instance
        {
            // auto initialize when instance is null
            get
            {
                // The instance is created on the first read of Instance and reused afterwards.
                if (instance == null)
                {
                    instance = new BannerStyle();
                }
                return instance;
            }
        }

        /// <summary>
        /// Returns Banner.Attributes through the Control.Attributes return type, or null for any
        /// style other than C_Banner.
        /// </summary>
        internal override Control.Attributes GetAttr(string style, Size newSize, bool enlargeState, EnlargeType enlargeType, bool highContrastState)
        {
            Banner.Attributes attributes = new Banner.Attributes();

            switch (style)
            {
                case "C_Banner":
                    attributes.NormalItemSpacing = 80;
                    attributes.FocusItemSpacing = 110;
                    // High contrast uses opaque white strokes, 4.0 wide when focused; otherwise
                    // the strokes are grey, at 0.4 alpha when normal and full alpha when focused,
                    // both 1.0 wide.
                    if (highContrastState)
                    {
                        attributes.NormalMaskStrokeColor = Utility.Hex2Color(0xFFFFFF, 1.0f);
                        attributes.NormalMaskStrokeWidth = 1.0f;
                        attributes.FocusMaskStrokeColor = Utility.Hex2Color(0xFFFFFF, 1.0f);
                        attributes.FocusMaskStrokeWidth = 4.0f;
                    }
                    else
                    {
                        attributes.NormalMaskStrokeColor = Utility.Hex2Color(0x828282, 0.4f);
                        attributes.NormalMaskStrokeWidth = 1.0f;
                        attributes.FocusMaskStrokeColor = Utility.Hex2Color(0x828282, 1.0f);
                        attributes.FocusMaskStrokeWidth = 1.0f;
                    }
                    break;
                default: return null;
            }

            // A focused item is drawn at 1.2 times its normal scale, so an item 100 wide becomes
            // 120 wide.
            attributes.FocusItemScaleFactor = 1.2f;
            attributes.NormalItemScaleFactor = 1.0f;

            // Text uses the "Normal" state of the callout font style, so the same text attributes
            // apply whether or not an item is focused.
            attributes.TextAttrs = FontStyle.GetAttribute("R_BLACKTEXT_CALLOUT1", "Normal", enlargeState, enlargeType, highContrastState);

            return attributes;
        }

        private BannerStyle()
        {
        }

    }

}
