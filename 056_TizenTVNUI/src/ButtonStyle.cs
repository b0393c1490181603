/*
 * Builds Button attributes for a style name and a target size, through one lazily created shared
 * instance. Every style first gets a tooltip from TooltipStyle and five per-state background
 * images sized from newSize, with larger highlight images for the two focus states. The style
 * switch then fills either five text attribute sets from FontStyle or five centred icon
 * placements. An unknown style returns null, and the backgrounds already built are discarded.
 */
using Tizen.NUI;
using Tizen.TV.UIFW.UIConfig;

namespace Tizen.TV.NUI
{
    internal class ButtonStyle : Style
    {
        // Singleton for target style information
        private static ButtonStyle instance;
        public static ButtonStyle Instance
        {
            // auto initialize when instance is null
            get
            {
                if (instance == null)
                {
                    instance = new ButtonStyle();
                }
                return instance;
            }
        }
        /// <summary>
        /// Writes state slots 0 to 4 of BGAttrsArry, TextAttrsArry and IconAttrsArry, so
        /// Button.Attributes must already hold arrays of at least five entries, or the indexing
        /// throws.
        /// </summary>
        internal override Control.Attributes GetAttr(string style, Size newSize, bool enlargeState, EnlargeType enlargeType, bool highContrastState)
        {
            TNLog.I("ButtonStyle Attributes ++++++++++++++++++++++++");
            Button.Attributes attributes = new Button.Attributes();

            // 0 - normal and down, 1 - focus, 2 - disable, 3 - disable focus, 4 - selected
            attributes.TooltipGapToButton = 8;
            TooltipStyle tooltipStyle = TooltipStyle.Instance;
            // The tooltip keeps the button width with a fixed height of 116; the "as" cast gives
            // null both when TooltipStyle returns null and when it returns another attributes
            // type.
            attributes.TooltipAttrs = tooltipStyle.GetAttr("C_Tooltip_White", new Size( newSize.Width, 116, 0), enlargeState, enlargeType, highContrastState) as Tooltip.Attributes;
            // Falls back to empty tooltip attributes, so TooltipAttrs is never null once this
            // method returns attributes.
            if (attributes.TooltipAttrs == null)
            {
                attributes.TooltipAttrs = new Tooltip.Attributes();
            }
            // Each state gets its own ImageAttributes object, so the overrides below change a
            // single state without affecting the others.
            for (int iSet = 0; iSet < 5; iSet++)
            {
                ImageAttributes imageAttributes = new ImageAttributes();
                imageAttributes.PositionUsesAnchorPoint = true;
                imageAttributes.ParentOrigin = ParentOrigin.Center;
                imageAttributes.AnchorPoint = PivotPoint.Center;
                imageAttributes.ResourceURL = ResourceUtility.GetCommonResourcePath(Utility.BasicButtonResourceDir + "c_basic_button_white_bg_normal.9.webp");
                // The background matches the requested size exactly.
                imageAttributes.Size = new Size(newSize.Width, newSize.Height, 0);

                TNLog.I("ButtonStyle BgAttr ++++++++++++++++++++++++" + (newSize.Width+8).ToString());
                attributes.BGAttrsArry[iSet] = imageAttributes;
            }
            // The focus and disabled-focus states use the highlight image instead, 14 wider and 24
            // taller; for example a 300x80 button gets a 314x104 highlight, centred so it extends
            // 7 past each side and 12 past the top and bottom.
            attributes.BGAttrsArry[1].ResourceURL = Utility.ButtonHighlightResource;
            attributes.BGAttrsArry[1].Size = new Size(newSize.Width + 14, newSize.Height + 24, 0);
            attributes.BGAttrsArry[3].ResourceURL = Utility.ButtonHighlightResource;
            attributes.BGAttrsArry[3].Size = new Size(newSize.Width + 14, newSize.Height + 24, 0);
            // High contrast replaces only the state-0 background; the focus slots keep the
            // highlight and slots 2 and 4 keep the white image.
            if (highContrastState)
            {
                attributes.BGAttrsArry[0].ResourceURL = ResourceUtility.GetCommonResourcePath(Utility.BasicButtonResourceDir + "c_basic_button_highcontrast_bg_normal.9.webp");
            }

            switch (style)
            {
                case "C_ButtonBasic_WhiteText":
                    TNLog.I("C_BUTTONBASIC_WHITETEXT   ++++++++++++++++++++++++");
                    // Slots 1, 3 and 4 take the Focused, DisableFocused and Selected font states,
                    // and slots 0 and 2 both take Normal.
                    for (int iSet = 0; iSet < 5; iSet++)
                    {
                        if (iSet == 1)
                        {
                            attributes.TextAttrsArry[iSet] = FontStyle.GetAttribute("R_BLACKTEXT_TITLE2", "Focused", enlargeState, enlargeType, highContrastState);
                        }
                        else if (iSet == 3)
                        {
                            attributes.TextAttrsArry[iSet] = FontStyle.GetAttribute("R_BLACKTEXT_TITLE2", "DisableFocused", enlargeState, enlargeType, highContrastState);
                        }
                        else if (iSet == 4)
                        {
                            attributes.TextAttrsArry[iSet] = FontStyle.GetAttribute("R_BLACKTEXT_TITLE2", "Selected", enlargeState, enlargeType, highContrastState);
                        }
                        else
                        {
                            attributes.TextAttrsArry[iSet] = FontStyle.GetAttribute("R_BLACKTEXT_TITLE2", "Normal", enlargeState, enlargeType, highContrastState);
                        }

                        // The point size is forced to 28 after the font style is read, so any
                        // point size from FontStyle, including an enlarged one, is replaced here.
                        attributes.TextAttrsArry[iSet].PointSize = 28;
                        attributes.TextAttrsArry[iSet].HorizontalAlignment = HorizontalAlignment.Center;
                        attributes.TextAttrsArry[iSet].VerticalAlignment = VerticalAlignment.Center;
                        attributes.TextAttrsArry[iSet].PositionUsesAnchorPoint = true;
                        attributes.TextAttrsArry[iSet].ParentOrigin = ParentOrigin.Center;

                        attributes.TextAttrsArry[iSet].AnchorPoint = PivotPoint.Center;

                        TNLog.I("C_BUTTONBASIC_WHITETEXT   ++++++++++++++++++++++++" + newSize.Width.ToString());

                        // The text box is 42 narrower than the button at a fixed height of 48; a
                        // 300-wide button gives a 258x48 text area.
                        attributes.TextAttrsArry[iSet].Size = new Size(newSize.Width - 42, 48, 0);
                    }
                    break;

                case "C_ButtonBasic_WhiteText_Expand":
                    TNLog.I("C_BUTTONBASIC_WHITETEXT_EXPAND   ++++++++++++++++++++++++");
                    for (int iSet = 0; iSet < 5; iSet++)
                    {
                        if (iSet == 1)
                        {
                            attributes.TextAttrsArry[iSet] = FontStyle.GetAttribute("R_BLACKTEXT_BODY2", "Focused", enlargeState, enlargeType, highContrastState);
                        }
                        else if (iSet == 3)
                        {
                            attributes.TextAttrsArry[iSet] = FontStyle.GetAttribute("R_BLACKTEXT_BODY2", "DisableFocused", enlargeState, enlargeType, highContrastState);
                        }
                        else if (iSet == 4)
                        {
                            attributes.TextAttrsArry[iSet] = FontStyle.GetAttribute("R_BLACKTEXT_BODY2", "Selected", enlargeState, enlargeType, highContrastState);
                        }
                        else
                        {
                            attributes.TextAttrsArry[iSet] = FontStyle.GetAttribute("R_BLACKTEXT_BODY2", "Normal", enlargeState, enlargeType, highContrastState);
                        }
                        attributes.TextAttrsArry[iSet].HorizontalAlignment = HorizontalAlignment.Center;
                        attributes.TextAttrsArry[iSet].VerticalAlignment = VerticalAlignment.Center;
                        attributes.TextAttrsArry[iSet].PositionUsesAnchorPoint = true;
                        attributes.TextAttrsArry[iSet].ParentOrigin = ParentOrigin.Center;
                        attributes.TextAttrsArry[iSet].AnchorPoint = PivotPoint.Center;

                        TNLog.I("C_BUTTONBASIC_WHITETEXT_EXPAND   ++++++++++++++++++++++++" + newSize.Width.ToString());
                        // Only text-only enlargement raises the text box height from 36 to 44; the
                        // width is still the button width minus 42. This style keeps the point
                        // size FontStyle returns.
                        if (enlargeState && enlargeType == EnlargeType.TextOnly)
                        {
                            attributes.TextAttrsArry[iSet].Size = new Size(newSize.Width - 42, 44, 0);
                        }
                        else
                        {
                            attributes.TextAttrsArry[iSet].Size = new Size(newSize.Width - 42, 36, 0);
                        }
                    }
                    break;

                case "C_ButtonBasic_WhiteIcon":
                    TNLog.I("C_BUTTONBASIC_WHITEICON   ++++++++++++++++++++++++");
                    // Icons get only a centred placement here, with no resource or size, and this
                    // style leaves the text slots unset.
                    for (int iSet = 0; iSet < 5; iSet++)
                    {
                        ImageAttributes iconAttributes = new ImageAttributes();
                        iconAttributes.PositionUsesAnchorPoint = true;
                        iconAttributes.ParentOrigin = ParentOrigin.Center;
                        iconAttributes.AnchorPoint = PivotPoint.Center;

                        attributes.IconAttrsArry[iSet] = iconAttributes;
                    }
                    break;

                default:
                    return null;
            }
            return attributes;
        }

        private ButtonStyle()
        {
        }
    }
}
