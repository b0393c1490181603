/*
 * Builds the layout and resource attributes for a dropdown button in one of seven named styles,
 * scaled to the size the caller passes. The one instance comes from the lazy Instance property,
 * and GetAttr is the only entry point. GetAttr first fills a fresh attribute object with the parts
 * common to every style: the tooltip, five background images and a default 14x14 arrow icon. It
 * then hands the rest to a private per-style method chosen by the style string. The helpers take
 * no attribute object as a parameter; they change the static attrs field that GetAttr has just
 * replaced, so they only work when called from GetAttr after that step.
 */
using Tizen.TV.UIFW.UIConfig;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// Styles are looked up by name through the GetAttr override. Each call rebuilds every value
    /// from the requested size and the enlarge and high-contrast flags, so no result is cached
    /// between calls.
    /// </summary>
    internal class DropdownButtonStyle : Style
    {
        /// <summary>
        /// Attribute object under construction, shared by GetAttr and the per-style helpers.
        /// GetAttr replaces it at the start of every call, so a result returned earlier is never
        /// changed by a later call.
        /// </summary>
        private static DropdownButton.Attributes attrs;
        /// <summary>
        /// Backing field for Instance; it stays null until the first read of Instance.
        /// </summary>
        private static DropdownButtonStyle instance;
        /// <summary>
        /// Creates the style on first read and returns the same object afterwards. No lock is
        /// taken.
        /// </summary>
        public static DropdownButtonStyle Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DropdownButtonStyle();
                }
                return instance;
            }
        }

        /// <summary>
        /// Private so that Instance is the only way to obtain the style.
        /// </summary>
        private DropdownButtonStyle()
        {
        }

        /// <summary>
        /// Returns a DropdownButton.Attributes for the known style names and null for any other
        /// name. Arrays on the result are indexed by button state. The text-font calls below fix
        /// this mapping: 0 Normal, 1 Focused, 2 Disabled, 3 DisableFocused, 4 Selected.
        /// </summary>
        internal override Control.Attributes GetAttr(string style, Tizen.NUI.Size newSize, bool enlargeState, EnlargeType enlargeType, bool highContrastState)
        {
            // Copies the system high-contrast setting into ResourceUtility before any resource
            // path is resolved. The highContrastState argument, not this setting, picks the
            // background images further down.
            ResourceUtility.IsHighContrast = SystemProperty.Instance.HighContrast;
            // A new object on every call keeps results from different calls independent. It must
            // exist before the helper in the switch runs, because the helpers write into it.
            attrs = new DropdownButton.Attributes();
            attrs.TooltipGapToButton = 8.0f;
            TooltipStyle tooltipStyle = TooltipStyle.Instance;
            // The tooltip takes the button's width and a fixed height of 116, for example 400x116
            // for a 400-wide button. The 'as' cast yields null if TooltipStyle returns something
            // that is not a Tooltip.Attributes.
            attrs.TooltipAttrs = (tooltipStyle.GetAttr("C_Tooltip_White", new Tizen.NUI.Size(newSize.Width, 116, 0), enlargeState, enlargeType, highContrastState)) as Tooltip.Attributes;
            // Falls back to default tooltip attributes, so TooltipAttrs is never null on the
            // result.
            if(null == attrs.TooltipAttrs)
            {
                attrs.TooltipAttrs = new Tooltip.Attributes();
            }

            // Fills one background per state index 0 to 4. Each image is centred in the button.
            for (int i = 0; i < 5; i++)
            {
                ImageAttributes imageAttributes = new ImageAttributes();
                imageAttributes.PositionUsesAnchorPoint = true;
                imageAttributes.ParentOrigin = Tizen.NUI.ParentOrigin.Center;
                imageAttributes.AnchorPoint = Tizen.NUI.PivotPoint.Center;
                // The two focused states (1 Focused, 3 DisableFocused) share the highlight image.
                // It is larger than the button by 14 wide and 24 high, so it spills 7 px past each
                // side and 12 px past top and bottom. Example: an 84-high button of width 400 gets
                // a 414x108 highlight.
                if (1 == i || 3 == i)
                {
                    imageAttributes.ResourceURL = Utility.ButtonHighlightResource;
                    imageAttributes.Size = new Tizen.NUI.Size(newSize.Width + 14.0f, newSize.Height + 24.0f, 0);
                }
                else
                {
                    // States 0, 2 and 4 use nine-patch images the size of the button. Index 4
                    // (Selected) takes the select image and the others take the normal one, with a
                    // separate high-contrast pair chosen by the highContrastState argument.
                    if (false == highContrastState)
                    {
                        if (4 == i)
                        {
                            imageAttributes.ResourceURL = ResourceUtility.GetCommonResourcePath(Utility.ButtonDropdownResourceDir + "c_button_dropdown_bg_select.9.webp");
                        }
                        else
                        {
                            imageAttributes.ResourceURL = ResourceUtility.GetCommonResourcePath(Utility.ButtonDropdownResourceDir + "c_button_dropdown_bg_normal.9.webp");
                        }
                        imageAttributes.Size = new Tizen.NUI.Size(newSize.Width, newSize.Height, 0);
                    }
                    else
                    {
                        if (4 == i)
                        {
                            imageAttributes.ResourceURL = ResourceUtility.GetCommonResourcePath(Utility.ButtonDropdownResourceDir + "c_button_dropdown_highcontrast_bg_select.9.webp");
                            imageAttributes.Size = new Tizen.NUI.Size(newSize.Width, newSize.Height, 0);
                        }
                        else
                        {
                            imageAttributes.ResourceURL = ResourceUtility.GetCommonResourcePath(Utility.ButtonDropdownResourceDir + "c_button_dropdown_highcontrast_bg_normal.9.webp");
                            imageAttributes.Size = new Tizen.NUI.Size(newSize.Width, newSize.Height, 0);
                        }
                    }
                }
                // Stores one background per state; the style helpers never touch BGAttrsArry, so
                // these hold for all seven styles.
                attrs.BGAttrsArry[i] = imageAttributes;
            }
            // Default arrow size. Only the two icon-only styles replace it, and they scale it with
            // the width.
            attrs.DropDownIconAttrs = new ImageAttributes();
            attrs.DropDownIconAttrs.Size = new Tizen.NUI.Size(14,14,0);

            // Unknown names fall to default and return null. The background and tooltip work above
            // has already been done by then, and attrs has already been replaced.
            switch (style)
            {
                case "C_ButtonDropdown_WhiteDown":
                    GetAttrForWhiteDown(newSize, enlargeState, enlargeType, highContrastState);
                    break;
                case "C_ButtonDropdown_WhiteUp":
                    GetAttrForWhiteUp(newSize, enlargeState, enlargeType, highContrastState);
                    break;
                case "C_ButtonDropdown_WhiteIconDown":
                    GetAttrForWhiteIconDown(newSize, enlargeState, enlargeType, highContrastState);
                    break;
                case "C_ButtonDropdown_WhiteIconUp":
                    GetAttrForWhiteIconUp(newSize, enlargeState, enlargeType, highContrastState);
                    break;
                case "C_ButtonDropdown_WhiteDown_Expand":
                    GetAttrForWhiteDown_Expand(newSize, enlargeState, enlargeType, highContrastState);
                    break;
                case "C_ButtonDropdown_WhiteUp_Expand":
                    GetAttrForWhiteUp_Expand(newSize, enlargeState, enlargeType, highContrastState);
                    break;
                case "C_ButtonDropdown_WhiteIcon":
                    GetAttrForWhiteIcon(newSize, enlargeState, enlargeType, highContrastState);
                    break;
                default:
                    return null;
            }
            // Returns the shared object after the helper has filled it in.
            return attrs;
        }

        /// <summary>
        /// Text-plus-arrow layout with the down arrow as default. From left to right the parts are
        /// text, a 2 px divider line and the arrow, all placed from the top-left corner of the
        /// button.
        /// </summary>
        private void GetAttrForWhiteDown(Tizen.NUI.Size newSize, bool enlargeState, EnlargeType enlargeType, bool highContrastState)
        {
            // Each state gets its own font attributes from the same font style. Only the state
            // name passed to FontStyle changes, in the same index order as the backgrounds.
            for (int i = 0; i < 5; ++i)
            {
                if (1 == i)
                {
                    attrs.TextAttrsArry[i] = FontStyle.GetAttribute("R_BLACKTEXT_TITLE2", "Focused", enlargeState, enlargeType, highContrastState);
                }
                else if(3 == i)
                {
                    attrs.TextAttrsArry[i] = FontStyle.GetAttribute("R_BLACKTEXT_TITLE2", "DisableFocused", enlargeState, enlargeType, highContrastState);
                }
                else if (4 == i)
                {
                    attrs.TextAttrsArry[i] = FontStyle.GetAttribute("R_BLACKTEXT_TITLE2", "Selected", enlargeState, enlargeType, highContrastState);
                }
                else if (2 == i)
                {
                    attrs.TextAttrsArry[i] = FontStyle.GetAttribute("R_BLACKTEXT_TITLE2", "Disabled", enlargeState, enlargeType, highContrastState);
                }
                else
                {
                    attrs.TextAttrsArry[i] = FontStyle.GetAttribute("R_BLACKTEXT_TITLE2", "Normal", enlargeState, enlargeType, highContrastState);
                }
                attrs.TextAttrsArry[i].PositionUsesAnchorPoint = true;
                attrs.TextAttrsArry[i].ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft;
                attrs.TextAttrsArry[i].AnchorPoint = Tizen.NUI.PivotPoint.TopLeft;
                // The text box is 48 high and sits at y = height/2 - 24, which centres it
                // vertically. Example: an 84-high button puts it at y 18 to 66, 25 px in from the
                // left.
                attrs.TextAttrsArry[i].Position = new Tizen.NUI.Position(25, newSize.Height / 2 - 24, 0);
                attrs.TextAttrsArry[i].HorizontalAlignment = Tizen.NUI.HorizontalAlignment.Center;
                attrs.TextAttrsArry[i].VerticalAlignment = Tizen.NUI.VerticalAlignment.Center;
                // A width of w - 126 ends the text at w - 101, leaving room for the divider and
                // arrow. Example: w = 400 gives 274 wide, ending at x 299.
                attrs.TextAttrsArry[i].Size = new Tizen.NUI.Size(newSize.Width - 126.0f, 48.0f, 0);

                // The arrow and line attributes below do not depend on i. Each pass writes the
                // same values again, and the line object is recreated on every pass, so only the
                // last one is kept.
                attrs.DropDownIconAttrs.ResourceURL = ResourceUtility.GetCommonResourcePath("component/c_buttondropdown/c_buttondropdown_arrow_down.png");
                attrs.DropDownIconAttrs.PositionUsesAnchorPoint = true;
                attrs.DropDownIconAttrs.ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft;
                attrs.DropDownIconAttrs.AnchorPoint = Tizen.NUI.PivotPoint.TopLeft;
                // The 14x14 arrow sits 44 px from the right edge and is centred vertically.
                // Example: w = 400 and h = 84 give (356, 35), so it spans x 356 to 370.
                attrs.DropDownIconAttrs.Position = new Tizen.NUI.Position(newSize.Width - 44, newSize.Height / 2 - 7, 0);
                // Sets the default arrow for every state. The two lines after the loop then
                // override states 1 and 4, so they must stay after it.
                attrs.DropdownIcons[i] = ResourceUtility.GetCommonResourcePath("component/c_buttondropdown/c_buttondropdown_arrow_down.png");

                // The divider is 2x64 at x = w - 76 and y = h/2 - 32, centred vertically. Example:
                // w = 400 and h = 84 give (324, 10), between the text end at 299 and the arrow at
                // 356.
                attrs.DropDownLineAttrs = new ImageAttributes();
                attrs.DropDownLineAttrs.Size = new Tizen.NUI.Size(2, 64, 0);
                attrs.DropDownLineAttrs.ResourceURL = ResourceUtility.GetCommonResourcePath("component/c_buttondropdown/c_buttondropdown_bar.png");
                attrs.DropDownLineAttrs.PositionUsesAnchorPoint = true;
                attrs.DropDownLineAttrs.ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft;
                attrs.DropDownLineAttrs.AnchorPoint = Tizen.NUI.PivotPoint.TopLeft;
                attrs.DropDownLineAttrs.Position = new Tizen.NUI.Position(newSize.Width - 76, newSize.Height / 2 - 32, 0);
            }

            // The Focused state uses the focus variant of the down arrow. Selected (4) shows the
            // opposite, up arrow.
            attrs.DropdownIcons[1] = ResourceUtility.GetCommonResourcePath("component/c_buttondropdown/c_buttondropdown_arrow_down_focus.png");
            attrs.DropdownIcons[4] = ResourceUtility.GetCommonResourcePath("component/c_buttondropdown/c_buttondropdown_arrow_up.png");
        }

        /// <summary>
        /// Same layout as GetAttrForWhiteDown, with the arrows reversed. Up is the default for
        /// every state, Focused uses the up focus arrow and Selected shows the down arrow.
        /// </summary>
        private void GetAttrForWhiteUp(Tizen.NUI.Size newSize, bool enlargeState, EnlargeType enlargeType, bool highContrastState)
        {
            for (int i = 0; i < 5; ++i)
            {
                if (1 == i)
                {
                    attrs.TextAttrsArry[i] = FontStyle.GetAttribute("R_BLACKTEXT_TITLE2", "Focused", enlargeState, enlargeType, highContrastState);
                }
                else if (3 == i)
                {
                    attrs.TextAttrsArry[i] = FontStyle.GetAttribute("R_BLACKTEXT_TITLE2", "DisableFocused", enlargeState, enlargeType, highContrastState);
                }
                else if (4 == i)
                {
                    attrs.TextAttrsArry[i] = FontStyle.GetAttribute("R_BLACKTEXT_TITLE2", "Selected", enlargeState, enlargeType, highContrastState);
                }
                else if (2 == i)
                {
                    attrs.TextAttrsArry[i] = FontStyle.GetAttribute("R_BLACKTEXT_TITLE2", "Disabled", enlargeState, enlargeType, highContrastState);
                }
                else
                {
                    attrs.TextAttrsArry[i] = FontStyle.GetAttribute("R_BLACKTEXT_TITLE2", "Normal", enlargeState, enlargeType, highContrastState);
                }
                attrs.TextAttrsArry[i].PositionUsesAnchorPoint = true;
                attrs.TextAttrsArry[i].ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft;
                attrs.TextAttrsArry[i].AnchorPoint = Tizen.NUI.PivotPoint.TopLeft;
                attrs.TextAttrsArry[i].Position = new Tizen.NUI.Position(25, newSize.Height / 2 - 24, 0);
                attrs.TextAttrsArry[i].HorizontalAlignment = Tizen.NUI.HorizontalAlignment.Center;
                attrs.TextAttrsArry[i].VerticalAlignment = Tizen.NUI.VerticalAlignment.Center;
                attrs.TextAttrsArry[i].Size = new Tizen.NUI.Size(newSize.Width - 126.0f, 48.0f, 0);

                // Here the arrow image is the up arrow; its position and the divider match the
                // down variant.
                attrs.DropDownIconAttrs.ResourceURL = ResourceUtility.GetCommonResourcePath("component/c_buttondropdown/c_buttondropdown_arrow_up.png");
                attrs.DropDownIconAttrs.PositionUsesAnchorPoint = true;
                attrs.DropDownIconAttrs.ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft;
                attrs.DropDownIconAttrs.AnchorPoint = Tizen.NUI.PivotPoint.TopLeft;
                attrs.DropDownIconAttrs.Position = new Tizen.NUI.Position(newSize.Width - 44, newSize.Height / 2 - 7, 0);
                attrs.DropdownIcons[i] = ResourceUtility.GetCommonResourcePath("component/c_buttondropdown/c_buttondropdown_arrow_up.png");

                attrs.DropDownLineAttrs = new ImageAttributes();
                attrs.DropDownLineAttrs.Size = new Tizen.NUI.Size(2, 64, 0);
                attrs.DropDownLineAttrs.ResourceURL = ResourceUtility.GetCommonResourcePath("component/c_buttondropdown/c_buttondropdown_bar.png");
                attrs.DropDownLineAttrs.PositionUsesAnchorPoint = true;
                attrs.DropDownLineAttrs.ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft;
                attrs.DropDownLineAttrs.AnchorPoint = Tizen.NUI.PivotPoint.TopLeft;
                attrs.DropDownLineAttrs.Position = new Tizen.NUI.Position(newSize.Width - 76, newSize.Height / 2 - 32, 0);
            }

            // Must follow the loop, because the loop writes the up arrow into index 1 and index 4
            // as well.
            attrs.DropdownIcons[1] = ResourceUtility.GetCommonResourcePath("component/c_buttondropdown/c_buttondropdown_arrow_up_focus.png");
            attrs.DropdownIcons[4] = ResourceUtility.GetCommonResourcePath("component/c_buttondropdown/c_buttondropdown_arrow_down.png");
        }

        /// <summary>
        /// Icon-only layout with a down arrow: a leading icon and the arrow, with no text and no
        /// divider line. TextAttrsArry and DropDownLineAttrs keep whatever the fresh Attributes
        /// object holds.
        /// </summary>
        private void GetAttrForWhiteIconDown(Tizen.NUI.Size newSize, bool enlargeState, EnlargeType enlargeType, bool highContrastState)
        {
            for (int i = 0; i < 5; ++i)
            {
                // A new icon attribute object per state, so the entries in IconAttrsArry are
                // independent objects. No icon size is set here.
                ImageAttributes iconAttr = new ImageAttributes();
                iconAttr.PositionUsesAnchorPoint = true;
                iconAttr.ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft;
                iconAttr.AnchorPoint = Tizen.NUI.PivotPoint.TopLeft;
                // The icon sits 14 px from the left at y = h/2 - 19, which centres a 38-high icon.
                // Example: h = 84 gives y 23.
                iconAttr.Position = new Tizen.NUI.Position(14, newSize.Height / 2 - 19, 0);
                attrs.IconAttrsArry[i] = iconAttr;

                attrs.DropDownIconAttrs.ResourceURL = ResourceUtility.GetCommonResourcePath("component/c_buttondropdown/c_buttondropdown_arrow_down.png");
                attrs.DropDownIconAttrs.PositionUsesAnchorPoint = true;
                attrs.DropDownIconAttrs.ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft;
                attrs.DropDownIconAttrs.AnchorPoint = Tizen.NUI.PivotPoint.TopLeft;
                // The arrow uses a fixed x of 57 instead of a right-edge offset, so it does not
                // move as the width grows.
                attrs.DropDownIconAttrs.Position = new Tizen.NUI.Position(57, newSize.Height / 2 - 7, 0);
                // At exactly 82x84 the arrow stays 14x14. Otherwise both sides become w / 82 * 14,
                // so the height of the button plays no part. Example: w = 164 gives a 28x28 arrow.
                if (82 == newSize.Width && 84 == newSize.Height)
                {
                    attrs.DropDownIconAttrs.Size = new Tizen.NUI.Size(14, 14, 0);
                }
                else
                {
                    attrs.DropDownIconAttrs.Size = new Tizen.NUI.Size(newSize.Width / 82 * 14, newSize.Width / 82 * 14, 0);
                }
                attrs.DropdownIcons[i] = ResourceUtility.GetCommonResourcePath("component/c_buttondropdown/c_buttondropdown_arrow_down.png");
            }
           
            // As in the text styles, Focused gets the focus arrow and Selected gets the up arrow.
            // These lines must run after the loop.
            attrs.DropdownIcons[1] = ResourceUtility.GetCommonResourcePath("component/c_buttondropdown/c_buttondropdown_arrow_down_focus.png");
            attrs.DropdownIcons[4] = ResourceUtility.GetCommonResourcePath("component/c_buttondropdown/c_buttondropdown_arrow_up.png");
        }

        /// <summary>
        /// Mirror of GetAttrForWhiteIconDown, with up as the default arrow, the up focus arrow for
        /// Focused and the down arrow for Selected.
        /// </summary>
        private void GetAttrForWhiteIconUp(Tizen.NUI.Size newSize, bool enlargeState, EnlargeType enlargeType, bool highContrastState)
        {
            for (int i = 0; i < 5; ++i)
            {
                ImageAttributes iconAttr = new ImageAttributes();
                iconAttr.PositionUsesAnchorPoint = true;
                iconAttr.ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft;
                iconAttr.AnchorPoint = Tizen.NUI.PivotPoint.TopLeft;
                iconAttr.Position = new Tizen.NUI.Position(14, newSize.Height / 2 - 19, 0);
                attrs.IconAttrsArry[i] = iconAttr;

                attrs.DropDownIconAttrs.ResourceURL = ResourceUtility.GetCommonResourcePath("component/c_buttondropdown/c_buttondropdown_arrow_up.png");
                attrs.DropDownIconAttrs.PositionUsesAnchorPoint = true;
                attrs.DropDownIconAttrs.ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft;
                attrs.DropDownIconAttrs.AnchorPoint = Tizen.NUI.PivotPoint.TopLeft;
                attrs.DropDownIconAttrs.Position = new Tizen.NUI.Position(57, newSize.Height / 2 - 7, 0);
                // Same size rule as the down variant: exactly 82x84 keeps 14x14, and any other
                // size scales both sides by width / 82.
                if (82 == newSize.Width && 84 == newSize.Height)
                {
                    attrs.DropDownIconAttrs.Size = new Tizen.NUI.Size(14, 14, 0);
                }
                else
                {
                    attrs.DropDownIconAttrs.Size = new Tizen.NUI.Size(newSize.Width / 82 * 14, newSize.Width / 82 * 14, 0);
                }
                attrs.DropdownIcons[i] = ResourceUtility.GetCommonResourcePath("component/c_buttondropdown/c_buttondropdown_arrow_up.png");
            }
            
            // Placed after the loop so that these two states are not overwritten with the default
            // up arrow.
            attrs.DropdownIcons[1] = ResourceUtility.GetCommonResourcePath("component/c_buttondropdown/c_buttondropdown_arrow_up_focus.png");
            attrs.DropdownIcons[4] = ResourceUtility.GetCommonResourcePath("component/c_buttondropdown/c_buttondropdown_arrow_down.png");
        }

        /// <summary>
        /// Text layout with a leading icon and a down arrow. The icon, text and divider share one
        /// row, and the arrow and line use the same right-edge offsets as GetAttrForWhiteDown.
        /// </summary>
        private void GetAttrForWhiteDown_Expand(Tizen.NUI.Size newSize, bool enlargeState, EnlargeType enlargeType, bool highContrastState)
        {
            for (int i = 0; i < 5; ++i)
            {
                ImageAttributes iconAttr = new ImageAttributes();
                iconAttr.PositionUsesAnchorPoint = true;
                // The icon and text are anchored at the centre of the left edge, so a y of 0
                // centres them vertically whatever the button height.
                iconAttr.ParentOrigin = Tizen.NUI.ParentOrigin.CenterLeft;
                iconAttr.AnchorPoint = Tizen.NUI.PivotPoint.CenterLeft;
                iconAttr.Size = new Tizen.NUI.Size(38, 38, 0);
                // A 38x38 icon starting 25 px in ends at x 63; the text starts at 73, which leaves
                // a 10 px gap.
                iconAttr.Position = new Tizen.NUI.Position(25, 0, 0);
                attrs.IconAttrsArry[i] = iconAttr;

                if (1 == i)
                {
                    attrs.TextAttrsArry[i] = FontStyle.GetAttribute("R_BLACKTEXT_TITLE2", "Focused", enlargeState, enlargeType, highContrastState);
                }
                else if (3 == i)
                {
                    attrs.TextAttrsArry[i] = FontStyle.GetAttribute("R_BLACKTEXT_TITLE2", "DisableFocused", enlargeState, enlargeType, highContrastState);
                }
                else if (4 == i)
                {
                    attrs.TextAttrsArry[i] = FontStyle.GetAttribute("R_BLACKTEXT_TITLE2", "Selected", enlargeState, enlargeType, highContrastState);
                }
                else if (2 == i)
                {
                    attrs.TextAttrsArry[i] = FontStyle.GetAttribute("R_BLACKTEXT_TITLE2", "Disabled", enlargeState, enlargeType, highContrastState);
                }
                else
                {
                    attrs.TextAttrsArry[i] = FontStyle.GetAttribute("R_BLACKTEXT_TITLE2", "Normal", enlargeState, enlargeType, highContrastState);
                }
                attrs.TextAttrsArry[i].PositionUsesAnchorPoint = true;
                attrs.TextAttrsArry[i].ParentOrigin = Tizen.NUI.ParentOrigin.CenterLeft;
                attrs.TextAttrsArry[i].AnchorPoint = Tizen.NUI.PivotPoint.CenterLeft;
                attrs.TextAttrsArry[i].Position = new Tizen.NUI.Position(73, 0, 0);
                attrs.TextAttrsArry[i].HorizontalAlignment = Tizen.NUI.HorizontalAlignment.Center;
                attrs.TextAttrsArry[i].VerticalAlignment = Tizen.NUI.VerticalAlignment.Center;
                // w - 174 starting at x 73 ends at w - 101, the same right edge as the text-only
                // styles. Example: w = 400 gives 226 wide, from 73 to 299.
                attrs.TextAttrsArry[i].Size = new Tizen.NUI.Size(newSize.Width - 174.0f, 48.0f, 0);

                // The arrow and divider positions match GetAttrForWhiteDown, at w - 44 and w - 76
                // from the left.
                attrs.DropDownIconAttrs.ResourceURL = ResourceUtility.GetCommonResourcePath("component/c_buttondropdown/c_buttondropdown_arrow_down.png");
                attrs.DropDownIconAttrs.PositionUsesAnchorPoint = true;
                attrs.DropDownIconAttrs.ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft;
                attrs.DropDownIconAttrs.AnchorPoint = Tizen.NUI.PivotPoint.TopLeft;
                attrs.DropDownIconAttrs.Position = new Tizen.NUI.Position(newSize.Width - 44, newSize.Height / 2 - 7, 0);
                attrs.DropdownIcons[i] = ResourceUtility.GetCommonResourcePath("component/c_buttondropdown/c_buttondropdown_arrow_down.png");

                attrs.DropDownLineAttrs = new ImageAttributes();
                attrs.DropDownLineAttrs.Size = new Tizen.NUI.Size(2, 64, 0);
                attrs.DropDownLineAttrs.ResourceURL = ResourceUtility.GetCommonResourcePath("component/c_buttondropdown/c_buttondropdown_bar.png");
                attrs.DropDownLineAttrs.PositionUsesAnchorPoint = true;
                attrs.DropDownLineAttrs.ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft;
                attrs.DropDownLineAttrs.AnchorPoint = Tizen.NUI.PivotPoint.TopLeft;
                attrs.DropDownLineAttrs.Position = new Tizen.NUI.Position(newSize.Width - 76, newSize.Height / 2 - 32, 0);
            }

            // Same per-state overrides as the down styles, applied after the loop.
            attrs.DropdownIcons[1] = ResourceUtility.GetCommonResourcePath("component/c_buttondropdown/c_buttondropdown_arrow_down_focus.png");
            attrs.DropdownIcons[4] = ResourceUtility.GetCommonResourcePath("component/c_buttondropdown/c_buttondropdown_arrow_up.png");
        }
        /// <summary>
        /// Mirror of GetAttrForWhiteDown_Expand with the arrows reversed: up by default, the up
        /// focus arrow for Focused and down for Selected.
        /// </summary>
        private void GetAttrForWhiteUp_Expand(Tizen.NUI.Size newSize, bool enlargeState, EnlargeType enlargeType, bool highContrastState)
        {
            for (int i = 0; i < 5; ++i)
            {
                ImageAttributes iconAttr = new ImageAttributes();
                iconAttr.PositionUsesAnchorPoint = true;
                iconAttr.ParentOrigin = Tizen.NUI.ParentOrigin.CenterLeft;
                iconAttr.AnchorPoint = Tizen.NUI.PivotPoint.CenterLeft;
                iconAttr.Size = new Tizen.NUI.Size(38, 38, 0);
                iconAttr.Position = new Tizen.NUI.Position(25, 0, 0);
                attrs.IconAttrsArry[i] = iconAttr;

                if (1 == i)
                {
                    attrs.TextAttrsArry[i] = FontStyle.GetAttribute("R_BLACKTEXT_TITLE2", "Focused", enlargeState, enlargeType, highContrastState);
                }
                else if (3 == i)
                {
                    attrs.TextAttrsArry[i] = FontStyle.GetAttribute("R_BLACKTEXT_TITLE2", "DisableFocused", enlargeState, enlargeType, highContrastState);
                }
                else if (4 == i)
                {
                    attrs.TextAttrsArry[i] = FontStyle.GetAttribute("R_BLACKTEXT_TITLE2", "Selected", enlargeState, enlargeType, highContrastState);
                }
                else if (2 == i)
                {
                    attrs.TextAttrsArry[i] = FontStyle.GetAttribute("R_BLACKTEXT_TITLE2", "Disabled", enlargeState, enlargeType, highContrastState);
                }
                else
                {
                    attrs.TextAttrsArry[i] = FontStyle.GetAttribute("R_BLACKTEXT_TITLE2", "Normal", enlargeState, enlargeType, highContrastState);
                }
                attrs.TextAttrsArry[i].PositionUsesAnchorPoint = true;
                attrs.TextAttrsArry[i].ParentOrigin = Tizen.NUI.ParentOrigin.CenterLeft;
                attrs.TextAttrsArry[i].AnchorPoint = Tizen.NUI.PivotPoint.CenterLeft;
                // With the text at x 73 and 38 px of icon before it, the text starts after the
                // icon and a 10 px gap.
                attrs.TextAttrsArry[i].Position = new Tizen.NUI.Position(73, 0, 0);
                attrs.TextAttrsArry[i].HorizontalAlignment = Tizen.NUI.HorizontalAlignment.Center;
                attrs.TextAttrsArry[i].VerticalAlignment = Tizen.NUI.VerticalAlignment.Center;
                attrs.TextAttrsArry[i].Size = new Tizen.NUI.Size(newSize.Width - 174.0f, 48.0f, 0);

                attrs.DropDownIconAttrs.ResourceURL = ResourceUtility.GetCommonResourcePath("component/c_buttondropdown/c_buttondropdown_arrow_up.png");
                attrs.DropDownIconAttrs.PositionUsesAnchorPoint = true;
                attrs.DropDownIconAttrs.ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft;
                attrs.DropDownIconAttrs.AnchorPoint = Tizen.NUI.PivotPoint.TopLeft;
                attrs.DropDownIconAttrs.Position = new Tizen.NUI.Position(newSize.Width - 44, newSize.Height / 2 - 7, 0);
                attrs.DropdownIcons[i] = ResourceUtility.GetCommonResourcePath("component/c_buttondropdown/c_buttondropdown_arrow_up.png");

                attrs.DropDownLineAttrs = new ImageAttributes();
                attrs.DropDownLineAttrs.Size = new Tizen.NUI.Size(2, 64, 0);
                attrs.DropDownLineAttrs.ResourceURL = ResourceUtility.GetCommonResourcePath("component/c_buttondropdown/c_buttondropdown_bar.png");
                attrs.DropDownLineAttrs.PositionUsesAnchorPoint = true;
                attrs.DropDownLineAttrs.ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft;
                attrs.DropDownLineAttrs.AnchorPoint = Tizen.NUI.PivotPoint.TopLeft;
                attrs.DropDownLineAttrs.Position = new Tizen.NUI.Position(newSize.Width - 76, newSize.Height / 2 - 32, 0);
            }

            // Runs after the loop so that it replaces the up arrows the loop wrote into indexes 1
            // and 4.
            attrs.DropdownIcons[1] = ResourceUtility.GetCommonResourcePath("component/c_buttondropdown/c_buttondropdown_arrow_up_focus.png");
            attrs.DropdownIcons[4] = ResourceUtility.GetCommonResourcePath("component/c_buttondropdown/c_buttondropdown_arrow_down.png");
        }
        /// <summary>
        /// Same geometry and arrows as GetAttrForWhiteDown_Expand. The only difference is that the
        /// text is aligned to the start of its box instead of centred.
        /// </summary>
        private void GetAttrForWhiteIcon(Tizen.NUI.Size newSize, bool enlargeState, EnlargeType enlargeType, bool highContrastState)
        {
            for (int i = 0; i < 5; ++i)
            {
                ImageAttributes iconAttr = new ImageAttributes();
                iconAttr.PositionUsesAnchorPoint = true;
                iconAttr.ParentOrigin = Tizen.NUI.ParentOrigin.CenterLeft;
                iconAttr.AnchorPoint = Tizen.NUI.PivotPoint.CenterLeft;
                iconAttr.Size = new Tizen.NUI.Size(38, 38, 0);
                iconAttr.Position = new Tizen.NUI.Position(25, 0, 0);
                attrs.IconAttrsArry[i] = iconAttr;

                if (1 == i)
                {
                    attrs.TextAttrsArry[i] = FontStyle.GetAttribute("R_BLACKTEXT_TITLE2", "Focused", enlargeState, enlargeType, highContrastState);
                }
                else if (3 == i)
                {
                    attrs.TextAttrsArry[i] = FontStyle.GetAttribute("R_BLACKTEXT_TITLE2", "DisableFocused", enlargeState, enlargeType, highContrastState);
                }
                else if (4 == i)
                {
                    attrs.TextAttrsArry[i] = FontStyle.GetAttribute("R_BLACKTEXT_TITLE2", "Selected", enlargeState, enlargeType, highContrastState);
                }
                else if (2 == i)
                {
                    attrs.TextAttrsArry[i] = FontStyle.GetAttribute("R_BLACKTEXT_TITLE2", "Disabled", enlargeState, enlargeType, highContrastState);
                }
                else
                {
                    attrs.TextAttrsArry[i] = FontStyle.GetAttribute("R_BLACKTEXT_TITLE2", "Normal", enlargeState, enlargeType, highContrastState);
                }
                attrs.TextAttrsArry[i].PositionUsesAnchorPoint = true;
                attrs.TextAttrsArry[i].ParentOrigin = Tizen.NUI.ParentOrigin.CenterLeft;
                attrs.TextAttrsArry[i].AnchorPoint = Tizen.NUI.PivotPoint.CenterLeft;
                attrs.TextAttrsArry[i].Position = new Tizen.NUI.Position(73, 0, 0);
                // Begin alignment is the one line that sets this style apart from
                // C_ButtonDropdown_WhiteDown_Expand; the positions and sizes are the same.
                attrs.TextAttrsArry[i].HorizontalAlignment = Tizen.NUI.HorizontalAlignment.Begin;
                attrs.TextAttrsArry[i].VerticalAlignment = Tizen.NUI.VerticalAlignment.Center;
                attrs.TextAttrsArry[i].Size = new Tizen.NUI.Size(newSize.Width - 174.0f, 48.0f, 0);

                attrs.DropDownIconAttrs.ResourceURL = ResourceUtility.GetCommonResourcePath("component/c_buttondropdown/c_buttondropdown_arrow_down.png");
                attrs.DropDownIconAttrs.PositionUsesAnchorPoint = true;
                attrs.DropDownIconAttrs.ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft;
                attrs.DropDownIconAttrs.AnchorPoint = Tizen.NUI.PivotPoint.TopLeft;
                attrs.DropDownIconAttrs.Position = new Tizen.NUI.Position(newSize.Width - 44, newSize.Height / 2 - 7, 0);
                attrs.DropdownIcons[i] = ResourceUtility.GetCommonResourcePath("component/c_buttondropdown/c_buttondropdown_arrow_down.png");

                attrs.DropDownLineAttrs = new ImageAttributes();
                attrs.DropDownLineAttrs.Size = new Tizen.NUI.Size(2, 64, 0);
                attrs.DropDownLineAttrs.ResourceURL = ResourceUtility.GetCommonResourcePath("component/c_buttondropdown/c_buttondropdown_bar.png");
                attrs.DropDownLineAttrs.PositionUsesAnchorPoint = true;
                attrs.DropDownLineAttrs.ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft;
                attrs.DropDownLineAttrs.AnchorPoint = Tizen.NUI.PivotPoint.TopLeft;
                attrs.DropDownLineAttrs.Position = new Tizen.NUI.Position(newSize.Width - 76, newSize.Height / 2 - 32, 0);
            }

            // The down-arrow per-state overrides, the same as GetAttrForWhiteDown; they must
            // follow the loop.
            attrs.DropdownIcons[1] = ResourceUtility.GetCommonResourcePath("component/c_buttondropdown/c_buttondropdown_arrow_down_focus.png");
            attrs.DropdownIcons[4] = ResourceUtility.GetCommonResourcePath("component/c_buttondropdown/c_buttondropdown_arrow_up.png");
        }
    }

}
