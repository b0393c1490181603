/*
 * Builds attributes for a PIN entry popup. The content view is sized from newSize less the 136
 * title area and the 160 button area, and sits just below the title. It sets up PIN box
 * backgrounds with an enlarged focus state, asterisk images, scale animations for each box state
 * and text widths taken from the popup width. For example, a 968 by 704 popup gives a content view
 * of 968 by 704 - 136 - 160 = 408, a contents text width of 968 - 180 = 788 and a body or line
 * text width of 968 - 96 = 872. Unknown styles return null.
 */
using Tizen.NUI;
using Tizen.TV.UIFW.UIConfig;

namespace Tizen.TV.NUI
{
    internal class PinPopupStyle : Style
    {
        /// <summary>
        /// Title and button area heights are subtracted from the popup height to size the content
        /// view. The title height also equals the content view's fixed y position of 136.
        /// </summary>
        private readonly float popupTitleAreaHeight = 136.0f;
        private readonly float popupButtonAreaHeight = 160.0f;
        private static PinPopupStyle instance = null;
        private const int pinBgStateCount = 3;
        private const int pinAsteriskStateCount = 2;

        public static PinPopupStyle Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PinPopupStyle();
                }
                return instance;
            }
        }

        /// <summary>
        /// newSize must not be null, because its width and height drive the content view and text
        /// sizes below.
        /// </summary>
        internal override Control.Attributes GetAttr(string style, Size newSize, bool enlargeState, EnlargeType enlargeType, bool highContrastState)
        {
            PinPopup.Attributes attr = new PinPopup.Attributes();

            float width = newSize.Width;
            float height = newSize.Height;

            TNLog.D("style = " + style + ", width = " + width + ", height = " + height);

            attr.containViewAttrs = new ViewAttributes()
            {
                Size = new Size(width, height - popupTitleAreaHeight - popupButtonAreaHeight, 0.0f),
                Position = new Position(0.0f, 136.0f, 0.0f),
            };
            attr.pinHeight = 64.0f;

            attr.PinBgImageAttrs = new ImageAttributes[pinBgStateCount];
            for (int i = 0; i < pinBgStateCount; i++)
            {
                attr.PinBgImageAttrs[i] = new ImageAttributes();
                // Index 1 is the focus background. It is 80 by 80 while the normal and selected
                // states stay 64, so the focused box is drawn larger.
                if (i == 1)
                {
                    attr.PinBgImageAttrs[i].Size = new Size(80.0f, 80.0f, 0.0f);
                }
                else
                {
                    attr.PinBgImageAttrs[i].Size = new Size(64.0f, 64.0f, 0.0f);
                }
            }

            // High contrast changes only the background files; the asterisk images below are
            // always the white ones.
            if (!highContrastState)
            {
                attr.PinBgImageAttrs[0].ResourceURL = ResourceUtility.GetCommonResourcePath(Utility.InputFieldResourceDir + "c_inputfield_white_bg_normal.9.webp");
                attr.PinBgImageAttrs[1].ResourceURL = ResourceUtility.GetCommonResourcePath(Utility.InputFieldResourceDir + "c_inputfield_white_bg_focus.9.webp");
                attr.PinBgImageAttrs[2].ResourceURL = ResourceUtility.GetCommonResourcePath(Utility.InputFieldResourceDir + "c_inputfield_white_bg_selected.9.webp");
            }
            else
            {
                attr.PinBgImageAttrs[0].ResourceURL = ResourceUtility.GetCommonResourcePath(Utility.InputFieldResourceDir + "c_inputfield_highcontrast_bg_normal.9.webp");
                attr.PinBgImageAttrs[1].ResourceURL = ResourceUtility.GetCommonResourcePath(Utility.InputFieldResourceDir + "c_inputfield_highcontrast_bg_focus.9.webp");
                attr.PinBgImageAttrs[2].ResourceURL = ResourceUtility.GetCommonResourcePath(Utility.InputFieldResourceDir + "c_inputfield_highcontrast_bg_selected.9.webp");
            }

            attr.PinAsteriskImageAttrs = new ImageAttributes[pinAsteriskStateCount];
            for (int i = 0; i < pinAsteriskStateCount; i++)
            {
                attr.PinAsteriskImageAttrs[i] = new ImageAttributes();
                if (i == 1)
                {
                    attr.PinAsteriskImageAttrs[i].Size = new Size(20.0f, 20.0f, 0.0f);
                    attr.PinAsteriskImageAttrs[i].ResourceURL = ResourceUtility.GetCommonResourcePath("component/c_pin/c_pin_white_asterisk_focus.png");
                }
                else
                {
                    attr.PinAsteriskImageAttrs[i].Size = new Size(18.0f, 18.0f, 0.0f);
                    attr.PinAsteriskImageAttrs[i].ResourceURL = ResourceUtility.GetCommonResourcePath("component/c_pin/c_pin_white_asterisk_normal.png");
                }
            }

            // All five transitions last DURATION_20FRAME. Boxes scale to 1.0 when normal, 1.05
            // when focused and 1.1 when selected; an asterisk scales to 1.0 when shown and to 0.0
            // when hidden.
            attr.AnimationAttrs = new PinPopup.AnimationAttributes()
            {
                NormalAniDuration = (uint)Constants.DURATION_20FRAME,
                NormalAniScaleRatio = 1.0f,
                FocusedAniDuration = (uint)Constants.DURATION_20FRAME,
                FocusedAniScaleRatio = 1.05f,
                SelectedAniDuration = (uint)Constants.DURATION_20FRAME,
                SelectedAniScaleRatio = 1.1f,
                ShowAsteriskAniDuration = (uint)Constants.DURATION_20FRAME,
                ShowAsteriskAniScaleRatio = 1.0f,
                HideAsteriskAniDuration = (uint)Constants.DURATION_20FRAME,
                HideAsteriskAniScaleRatio = 0.0f,
            };

            attr.textStyle = "R_BLACKTEXT_BODY1";
            attr.enlargeState = enlargeState;
            attr.highContrastState = highContrastState;
            // Contents text is 180 narrower than the popup, and its height is left as 0.
            attr.ContentsTextAttrs = new TextAttributes()
            {
                Size = new Size(width - 180.0f, 0.0f, 0.0f),
            };

            switch (style)
            {
                // The one-line style fills BodyTextAttrs, whereas the two-line style fills the two
                // line text areas instead.
                case "C_PIN1Line_White":
                    attr.BodyTextAttrs = new TextAttributes()
                    {
                        Size = new Size(width - 96.0f, 0.0f, 0.0f),
                        Position = new Position(0.0f, 0.0f, 0.0f),
                    };
                    attr.PinPosition = new Position[4];
                    // The boxes are spaced 72 apart and symmetric about x = 0, like the PIN field,
                    // but with a y offset of 28 instead of 20.
                    attr.PinPosition[0] = new Position(-108.0f, 28.0f, 0.0f);
                    attr.PinPosition[1] = new Position(-36.0f, 28.0f, 0.0f);
                    attr.PinPosition[2] = new Position(36.0f, 28.0f, 0.0f);
                    attr.PinPosition[3] = new Position(108.0f, 28.0f, 0.0f);
                    break;
                case "C_PIN2Line_White":
                    // The two-line style adds a 120 pin area height. Its eight positions repeat
                    // the four x/y pairs of the first row.
                    attr.pinAreaHeight = 120.0f;
                    attr.Pin1LineTextAttrs = new TextAttributes()
                    {
                        Size = new Size(width - 96.0f, 0.0f, 0.0f),
                    };
                    attr.Pin2LineTextAttrs = new TextAttributes()
                    {
                        Size = new Size(width - 96.0f, 0.0f, 0.0f),
                    };
                    attr.PinPosition = new Position[8];
                    attr.PinPosition[0] = new Position(-108.0f, 28.0f, 0.0f);
                    attr.PinPosition[1] = new Position(-36.0f, 28.0f, 0.0f);
                    attr.PinPosition[2] = new Position(36.0f, 28.0f, 0.0f);
                    attr.PinPosition[3] = new Position(108.0f, 28.0f, 0.0f);
                    attr.PinPosition[4] = new Position(-108.0f, 28.0f, 0.0f);
                    attr.PinPosition[5] = new Position(-36.0f, 28.0f, 0.0f);
                    attr.PinPosition[6] = new Position(36.0f, 28.0f, 0.0f);
                    attr.PinPosition[7] = new Position(108.0f, 28.0f, 0.0f);
                    break;
                default:
                    return null;
            }

            return attr;
        }

        private PinPopupStyle()
        {
        }
    }
}
