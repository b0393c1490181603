/*
 * Builds attributes for a PIN entry field. It fills three background images, two asterisk images
 * and a text style, then adds text areas and PIN box positions for a one-line or two-line layout
 * chosen by the style name. High contrast changes only the background image files; the asterisks
 * are always the white ones. Unknown style names return null. The private constructor means the
 * object from Instance is the only one.
 */
using Tizen.NUI;
using Tizen.TV.UIFW.UIConfig;

namespace Tizen.TV.NUI
{
    internal class PinFieldStyle : Style
    {
        private static PinFieldStyle instance = null;
        /// <summary>
        /// The array sizes fix index meaning. Background images are normal, focus and selected at
        /// indices 0 to 2, and asterisk images are normal and focus at indices 0 and 1.
        /// </summary>
        private const int pinBgStateCount = 3;
        private const int pinAsteriskStateCount = 2;

        public static PinFieldStyle Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PinFieldStyle();
                }
                return instance;
            }
        }

        /// <summary>
        /// newSize must not be null: its Width and Height are read before the style name is
        /// checked.
        /// </summary>
        internal override Control.Attributes GetAttr(string style, Size newSize, bool enlargeState, EnlargeType enlargeType, bool highContrastState)
        {
            PinField.Attributes attr = new PinField.Attributes();

            // width and height only feed the debug log line; the layout below uses fixed numbers.
            float width = newSize.Width;
            float height = newSize.Height;

            TNLog.D("style = " + style + ", width = " + width + ", height = " + height);

            attr.containViewAttrs = new ViewAttributes()
            {
                Position = new Position(0.0f, 0.0f, 0f),
            };
            attr.pinHeight = 64.0f;
            attr.PinBgImageAttrs = new ImageAttributes[pinBgStateCount];
            // All three background states share a 64 by 64 size, which matches pinHeight. Only the
            // image file differs between states.
            for (int i = 0; i < pinBgStateCount; i++)
            {
                attr.PinBgImageAttrs[i] = new ImageAttributes();
                attr.PinBgImageAttrs[i].Size = new Size(64.0f, 64.0f, 0.0f);
            }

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
                // Index 1, the focused asterisk, is 20 by 20. Index 0, the normal asterisk, is 18
                // by 18.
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

            attr.textStyle = "R_BLACKTEXT_BODY1";
            attr.enlargeState = enlargeState;
            // Both flags are copied onto the attributes so the control can read the state it was
            // styled for.
            attr.highContrastState = highContrastState;

            switch (style)
            {
                case "C_PINFIELD1Line_White":
                    attr.Pin1LineTextAttrs = new TextAttributes()
                    {
                        Size = new Size(842.0f, 0.0f, 0.0f),
                        Position = new Position(0.0f, 30.0f, 0.0f),
                    };
                    // The four boxes are placed symmetrically about x = 0, 72 apart: -108, -36, 36
                    // and 108. With 64-wide boxes this leaves 72 - 64 = 8 between neighbours.
                    attr.PinPosition = new Position[4];
                    attr.PinPosition[0] = new Position(-108.0f, 20.0f, 0.0f);
                    attr.PinPosition[1] = new Position(-36.0f, 20.0f, 0.0f);
                    attr.PinPosition[2] = new Position(36.0f, 20.0f, 0.0f);
                    attr.PinPosition[3] = new Position(108.0f, 20.0f, 0.0f);
                    break;
                case "C_PINFIELD2Line_White":
                    // Only the two-line style sets pinAreaHeight (120) and a second text area.
                    attr.pinAreaHeight = 120.0f;
                    attr.Pin1LineTextAttrs = new TextAttributes()
                    {
                        Size = new Size(842.0f, 0.0f, 0.0f),
                        Position = new Position(0.0f, 30.0f, 0.0f),
                    };
                    attr.Pin2LineTextAttrs = new TextAttributes()
                    {
                        Size = new Size(842.0f, 0.0f, 0.0f),
                    };
                    // Eight positions are used, and entries 4 to 7 repeat the coordinates of
                    // entries 0 to 3.
                    attr.PinPosition = new Position[8];
                    attr.PinPosition[0] = new Position(-108.0f, 20.0f, 0.0f);
                    attr.PinPosition[1] = new Position(-36.0f, 20.0f, 0.0f);
                    attr.PinPosition[2] = new Position(36.0f, 20.0f, 0.0f);
                    attr.PinPosition[3] = new Position(108.0f, 20.0f, 0.0f);
                    attr.PinPosition[4] = new Position(-108.0f, 20.0f, 0.0f);
                    attr.PinPosition[5] = new Position(-36.0f, 20.0f, 0.0f);
                    attr.PinPosition[6] = new Position(36.0f, 20.0f, 0.0f);
                    attr.PinPosition[7] = new Position(108.0f, 20.0f, 0.0f);
                    break;
                default:
                    return null;
            }

            return attr;
        }

        private PinFieldStyle()
        {
        }
    }
}
