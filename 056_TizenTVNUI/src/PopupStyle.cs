/*
 * Builds attributes for the basic popup. It sizes a nine-patch background and a colour-pick mask
 * from newSize, using 968 by 704 when none is given. It takes the title text attributes from
 * FontStyle and overrides a few of them, then sets per-style button placement, gap and up to five
 * button widths. High contrast switches the background image and turns the mask into an empty,
 * zero-sized image. Unknown style names return null. The constructor is public, so instances other
 * than Instance can be created.
 */
using Tizen.NUI;
using Tizen.TV.UIFW.UIConfig;

namespace Tizen.TV.NUI
{
    internal class PopupStyle : Style
    {
        private static PopupStyle instance = null;
        public static PopupStyle Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PopupStyle();
                }
                return instance;
            }
        }

        internal override Control.Attributes GetAttr(string style, Size newSize, bool enlargeState, EnlargeType enlargeType, bool highContrastState)
        {
            TNLog.D("GetAttr   ++++++++++++++++++++++++");
            Popup.Attributes attr = new Popup.Attributes();
            // A null newSize falls back to 968 by 704, so the size arithmetic below always has
            // values to work with.
            if (newSize == null)
            {
                newSize = new Size(968, 704);
            }
            ImageAttributes BgImageAttrs = new ImageAttributes()
            {
                ResourceURL = ResourceUtility.GetCommonResourcePath("component/c_popupbasic/c_popup_title_bg_9patch.png"),
                Border = new Rectangle(482, 481, 218, 219),
                Size = new Size(newSize.Width, newSize.Height, 0),
            };
            // The mask is 48 narrower and 49 shorter than the background; for the default size it
            // is 920 by 655.
            ImageAttributes ColorPickMaskImageAttrs = new ImageAttributes()
            {
                ResourceURL = ResourceUtility.GetCommonResourcePath("component/c_popupbasic/c_popup_mask_9patch.png"),
                Border = new Rectangle(458, 458, 238, 238),
                Size = new Size(newSize.Width - 48, newSize.Height - 49, 0),
            };

            if (highContrastState)
            {
                BgImageAttrs.ResourceURL = ResourceUtility.GetCommonResourcePath("component/c_popupbasic/c_popup_title_highcontrast_bg_9patch.png");
                // In high contrast the mask gets an empty URL and a 0 by 0 size, so no mask is
                // shown over the high-contrast background.
                ColorPickMaskImageAttrs.ResourceURL = string.Empty;
                ColorPickMaskImageAttrs.Size = new Size(0, 0, 0);
            }
            attr.BgImageAttrs = BgImageAttrs;
            attr.ColorPickMaskImageAttrs = ColorPickMaskImageAttrs;
            // The title starts from the FontStyle entry for R_BLACKTEXT_HEADLINE2. Point size,
            // text and position are then overwritten, so the font style's own values for these are
            // not used.
            TextAttributes titleAttrs = FontStyle.GetAttribute("R_BLACKTEXT_HEADLINE2", "Normal", enlargeState, enlargeType, highContrastState);
            titleAttrs.PointSize = 36f;
            titleAttrs.Text = "hello dali popup title";
            titleAttrs.Position = new Position(48, 56, 0);
            attr.TitleAttrs = titleAttrs;
            attr.TitleHeight = 56;
            attr.ButtonBottomOffsetY = -56;
            attr.ButtonRightOffsetX = -58;
            // Five nullable widths are allocated. Any style that fills fewer leaves the rest null;
            // for example, WhiteBottom sets indices 0 to 2, and 3 and 4 stay null.
            attr.ButtonWidth = new float?[5];
            attr.ButtonHeight = 72.0f;
            switch (style)
            {
                case "C_PopupBasic_WhiteBottom":
                    attr.ButtonStyle = Popup.ButtonPositionStyle.ButtonBottom;
                    attr.ButtonGap = 8;
                    attr.ButtonWidth[0] = 312;
                    attr.ButtonWidth[1] = 312;
                    attr.ButtonWidth[2] = 312;
                    break;
                case "C_PopupBasic_WhiteRight":
                    attr.ButtonStyle = Popup.ButtonPositionStyle.ButtonRight;
                    attr.ButtonGap = 16;
                    attr.ButtonWidth[0] = 302;
                    attr.ButtonWidth[1] = 302;
                    attr.ButtonWidth[2] = 302;
                    attr.ButtonWidth[3] = 302;
                    attr.ButtonWidth[4] = 302;
                    break;
                // The large bottom style gives each of its five buttons its own width, from 414
                // down to 248.
                case "C_PopupBasic_WhiteBottomLarge":
                    attr.ButtonStyle = Popup.ButtonPositionStyle.ButtonBottom;
                    attr.ButtonGap = 10;
                    attr.ButtonWidth[0] = 414;
                    attr.ButtonWidth[1] = 400;
                    attr.ButtonWidth[2] = 420;
                    attr.ButtonWidth[3] = 313;
                    attr.ButtonWidth[4] = 248;
                    break;
                case "C_PopupBasic_WhiteRightLarge":
                    attr.ButtonStyle = Popup.ButtonPositionStyle.ButtonRight;
                    attr.ButtonGap = 16;
                    attr.ButtonWidth[0] = 362;
                    attr.ButtonWidth[1] = 362;
                    attr.ButtonWidth[2] = 362;
                    attr.ButtonWidth[3] = 362;
                    attr.ButtonWidth[4] = 362;
                    break;
                // Same button layout as C_PopupBasic_WhiteBottom, but the title is removed: its
                // attributes are null and its height is 0.
                case "P_PopupSmallBottom_01":
                    attr.ButtonStyle = Popup.ButtonPositionStyle.ButtonBottom;
                    attr.ButtonGap = 8;
                    attr.ButtonWidth[0] = 312;
                    attr.ButtonWidth[1] = 312;
                    attr.ButtonWidth[2] = 312;
                    attr.TitleAttrs = null;
                    attr.TitleHeight = 0;
                    break;
                // Unrecognised names return null even though the shared background, mask and title
                // setup above has already run.
                default:
                    return null;
            }
            return attr;
        }

        public PopupStyle()
        {
        }
    }
}
