/*
 * Builds the attributes for a flexible popup whose buttons sit either along the bottom or down the
 * right side. Shared defaults for button offsets and height are set first. Each named style then
 * picks the button layout, the gap and per-slot widths, and raises the requested size to that
 * style's minimum. The clamped size drives the background and color-pick mask images, which switch
 * to high contrast resources when asked, followed by the title text. Unknown styles return null
 * before any image work is done.
 */
namespace Tizen.TV.NUI
{
    internal class FlexPopupStyle : Style
    {
        private static FlexPopupStyle instance;

        public static FlexPopupStyle Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new FlexPopupStyle();
                }
                return instance;
            }
        }

        internal override Control.Attributes GetAttr(string style, Tizen.NUI.Size newSize, bool enlargeState, EnlargeType enlargeType, bool highContrastState)
        {
            TNLog.D("GetAttr   ++++++++++++++++++++++++");
            FlexPopup.Attributes attr = new FlexPopup.Attributes();

            attr.ButtonBottomOffsetY = -48;
            attr.ButtonRightOffsetX = -58;
            // Five nullable slots, one width per button position; a style that sets fewer than
            // five, like the three-width bottom style, leaves the remaining slots null.
            attr.ButtonWidth = new float?[5];
            attr.ButtonHeight = 84;

            switch (style)
            {
                case "C_FlexPopupBasic_WhiteBottom":
                    {
                        attr.ButtonStyle = FlexPopup.ButtonPositionStyle.ButtonBottom;
                        attr.ButtonGap = 10;

                        attr.ButtonWidth[0] = 414;
                        attr.ButtonWidth[1] = 390;
                        attr.ButtonWidth[2] = 272;
                        // A null size becomes the style minimum, and each dimension below the
                        // minimum is raised on its own. For example, 800x600 becomes 970x600 and
                        // 1200x300 becomes 1200x444.
                        if (newSize == null)                  newSize = new Tizen.NUI.Size(970, 444);
                        if (newSize.Width < 970)          newSize.Width = 970;
                        if (newSize.Height < 444)           newSize.Height = 444;
                    }
                    break;

                case "C_FlexPopupBasic_WhiteBottomLarge":
                    {
                        attr.ButtonStyle = FlexPopup.ButtonPositionStyle.ButtonBottom;
                        attr.ButtonGap = 10;

                        attr.ButtonWidth[0] = 414;
                        attr.ButtonWidth[1] = 400 ;
                        attr.ButtonWidth[2] = 420;
                        attr.ButtonWidth[3] = 313;
                        attr.ButtonWidth[4] = 248;
                        if (newSize == null)                  newSize = new Tizen.NUI.Size(970, 444);
                        if (newSize.Width < 970)          newSize.Width = 970;
                        if (newSize.Height < 444)           newSize.Height = 444;
                    }
                    break;

                case "C_FlexPopupBasic_WhiteRight":
                    {
                        attr.ButtonStyle = FlexPopup.ButtonPositionStyle.ButtonRight;
                        attr.ButtonGap = 16;
                        attr.ButtonWidth[0] = 302;
                        attr.ButtonWidth[1] = 302;
                        attr.ButtonWidth[2] = 302;
                        attr.ButtonWidth[3] = 302;
                        attr.ButtonWidth[4] = 302;
                        // Right-side layouts need a larger minimum of 1288x650 and give all five
                        // slots the same width.
                        if (newSize == null)                  newSize = new Tizen.NUI.Size(1288, 650);
                        if (newSize.Width < 1288)           newSize.Width = 1288;
                        if (newSize.Height < 650)            newSize.Height = 650;
                    }
                    break;

                case "C_FlexPopupBasic_WhiteRightLarge":
                    {
                        attr.ButtonStyle = FlexPopup.ButtonPositionStyle.ButtonRight;
                        attr.ButtonGap = 16;
                        attr.ButtonWidth[0] = 362;
                        attr.ButtonWidth[1] = 362;
                        attr.ButtonWidth[2] = 362;
                        attr.ButtonWidth[3] = 362;
                        attr.ButtonWidth[4] = 362;
                        if (newSize == null)                 newSize = new Tizen.NUI.Size(1288, 650);
                        if (newSize.Width < 1288)          newSize.Width = 1288;
                        if (newSize.Height < 650)           newSize.Height = 650;
                    }
                    break;

                default:
                    return null;
            }

            {
                // The background matches the clamped popup size, with width and height truncated
                // to whole numbers, and the same values serve as its minimum size. For example, a
                // 970.6x444 popup gets a 970x444 background.
                ImageAttributes bg = new ImageAttributes()
                {
                    ResourceURL = Tizen.TV.UIFW.UIConfig.ResourceUtility.GetCommonResourcePath("component/c_popupbasic/c_popup_title_bg_9patch.png"),
                    Border = new Tizen.NUI.Rectangle(482, 481, 218, 219),
                    Size = new Tizen.NUI.Size((int)newSize.Width, (int)newSize.Height), /* int to avoid float value for rect size */
                    MinimumSize = new Tizen.NUI.Size2D((int)newSize.Width, (int)newSize.Height),
                    HeightResizePolicy = Tizen.NUI.ResizePolicyType.FitToChildren,
                    PositionUsesPivotPoint = true
                };
                // The mask is 48 narrower and 49 shorter than the popup, so a 970x444 popup gets a
                // 922x395 mask, while its minimum size stays at the full popup size.
                ImageAttributes mask = new ImageAttributes()
                {
                    ResourceURL = Tizen.TV.UIFW.UIConfig.ResourceUtility.GetCommonResourcePath("component/c_popupbasic/c_popup_mask_9patch.png"),
                    Border = new Tizen.NUI.Rectangle(458, 458, 238, 238),
                    MinimumSize = new Tizen.NUI.Size2D((int)newSize.Width, (int)newSize.Height),
                    Size = new Tizen.NUI.Size(newSize.Width - 48, newSize.Height - 49)
                };
                // High contrast swaps in a different background image and blanks the mask by
                // giving it an empty resource path and a zero size.
                if (highContrastState == true)
                {
                    bg.ResourceURL = Tizen.TV.UIFW.UIConfig.ResourceUtility.GetCommonResourcePath("component/c_popupbasic/c_popup_title_highcontrast_bg_9patch.png");
                    mask.ResourceURL = "";
                    mask.Size = new Tizen.NUI.Size(0, 0);
                }
                attr.BgImageAttributes = bg;
                attr.ColorPickMaskImageAttrs = mask;

                {
                    // The title text style comes from the font style table with the enlarge and
                    // contrast flags passed through. It is placed 48 across and 25 down inside a
                    // title area 90 high.
                    TextAttributes text = FontStyle.GetAttribute("R_BLACKTEXT_HEADLINE2", "Normal", enlargeState, enlargeType, highContrastState);
                    text.Text = "hello dali popup title";
                    text.Position = new Tizen.NUI.Position(48, 25);
                    attr.TitleAttributes = text;
                }
                attr.TitleHeight = 90;
            }
            return attr;
        }
    }
}
