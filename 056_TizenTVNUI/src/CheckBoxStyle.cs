/*
 * Builds CheckBox attributes for a style name, through one lazily created shared instance. Every
 * call first sets up the fixed 38x38 box images for the four check and disabled states, plus two
 * 20-frame image sequences for the check and uncheck animations, each switched to high-contrast
 * resources when asked. The style switch then either stops there for the plain style or adds
 * per-state backgrounds, padding, spacing and text attributes, and, for the multiline style,
 * places the text to the right of the box. An unknown style returns null after all the image work.
 */
using System;
using Tizen.NUI;
using Tizen.TV.UIFW.UIConfig;
namespace Tizen.TV.NUI
{
    internal class CheckBoxStyle : Style
    {

        /// <summary>
        /// Created on the first read of Instance and reused afterwards.
        /// </summary>
        private static CheckBoxStyle instance = null;
        public static CheckBoxStyle Instance
        {

            get {
                if (instance == null)
                {
                    instance = new CheckBoxStyle();;
                }
                return instance;
            }
        }

        /// <summary>
        /// The font style read for all four text states of the text styles.
        /// </summary>
        private static readonly string checkBoxTextStyle = "R_BLACKTEXT_TITLE2";

        /// <summary>
        /// Frame counts set the length of the animation arrays, and the file names are numbered
        /// from 00 up to count minus one.
        /// </summary>
        private static readonly int checkInFrameCount = 20;
        private static readonly int checkOutFrameCount = 20;
        /// <summary>
        /// Gap between box and text, used both as attributes.Spacing and when computing the
        /// multiline text x position.
        /// </summary>
        private static readonly int spacing = 12;

        private CheckBoxStyle()
        {
        }

        internal override Control.Attributes GetAttr(string style, Size newSize, bool enlargeState, EnlargeType enlargeType, bool highContrastState)
        {
            CheckBox.Attributes attributes = new CheckBox.Attributes();
            // All four box images take this same Size object as their size.
            attributes.BoxSize = new Size(38, 38, 0);
            attributes.CheckImageAttributes = new ImageAttributes
            {
                ResourceURL = ResourceUtility.GetCommonResourcePath("component/c_checkbox/c_checkbox_white_check.png"),
                Size = attributes.BoxSize
            };
            // Each state image is built with the white resource and then has only its URL replaced
            // when high contrast is on.
            if (highContrastState)
            {
                attributes.CheckImageAttributes.ResourceURL = ResourceUtility.GetCommonResourcePath("component/c_checkbox/c_checkbox_highcontrast_check.png");
            }

            attributes.UnCheckImageAttributes = new ImageAttributes
            {
                ResourceURL = ResourceUtility.GetCommonResourcePath("component/c_checkbox/c_checkbox_white_uncheck.png"),
                Size = attributes.BoxSize
            };
            if (highContrastState)
            {
                attributes.UnCheckImageAttributes.ResourceURL = ResourceUtility.GetCommonResourcePath("component/c_checkbox/c_checkbox_highcontrast_uncheck.png");
            }

            attributes.DisabledCheckImageAttributes = new ImageAttributes
            {
                ResourceURL = ResourceUtility.GetCommonResourcePath("component/c_checkbox/c_checkbox_white_disabled_check.png"),
                Size = attributes.BoxSize
            };
            if (highContrastState)
            {
                attributes.DisabledCheckImageAttributes.ResourceURL = ResourceUtility.GetCommonResourcePath("component/c_checkbox/c_checkbox_highcontrast_disabled_check.png");
            }
            attributes.DisabledUnCheckImageAttributes = new ImageAttributes
            {
                ResourceURL = ResourceUtility.GetCommonResourcePath("component/c_checkbox/c_checkbox_white_disabled_uncheck.png"),
                Size = attributes.BoxSize
            };
            if (highContrastState)
            {
                attributes.DisabledUnCheckImageAttributes.ResourceURL = ResourceUtility.GetCommonResourcePath("component/c_checkbox/c_checkbox_highcontrast_disabled_uncheck.png");
            }

            //Get Check image array
            attributes.CheckInImageArray = new string[checkInFrameCount];
            // The index is zero-padded to two digits, so frame 3 becomes "..._check_03.png" and
            // the last of the 20 frames is "..._19.png".
            for(int i=0;i<checkInFrameCount;i++)
            {
                string iconPath = "component/c_checkbox/check/c_checkbox_white_check_" + string.Format("{0:D2}", i) + ".png";
                attributes.CheckInImageArray[i] = ResourceUtility.GetCommonResourcePath(iconPath);
                if (highContrastState)
                {
                    // High contrast swaps in a different folder and file prefix that keep the same
                    // two-digit frame numbers, overwriting the white path just stored.
                    attributes.CheckInImageArray[i] = ResourceUtility.GetCommonResourcePath("component/c_checkbox/highcontrast_check/i_icon_checkbox_checked_" + string.Format("{0:D2}", i) + ".png");
                }
            }

            //Get UnCheck image array
            attributes.CheckOutImageArray = new string[checkOutFrameCount];
            for (int i=0;i<checkOutFrameCount;i++)
            {
                string iconPath = "component/c_checkbox/uncheck/c_checkbox_white_uncheck_" + string.Format("{0:D2}", i) + ".png";
                attributes.CheckOutImageArray[i] = ResourceUtility.GetCommonResourcePath(iconPath);
                if (highContrastState)
                {
                    attributes.CheckOutImageArray[i] = ResourceUtility.GetCommonResourcePath("component/c_checkbox/highcontrast_uncheck/i_icon_checkbox_unchecked_" + string.Format("{0:D2}", i) + ".png");
                }
            }

            switch (style)
            {
                case "C_Checkbox_White":
                    TNLog.I("Set C_Checkbox_White");
                    break;
                // Both text styles share the setup below, and only the multiline one adds the
                // extra layout after it.
                case "C_Checkbox_WhiteText":
                case "C_Checkbox_WhiteTextMultiline":
                    TNLog.I("Set " + style);
                    // Slots follow the text state order below: 0 normal, 1 focused, 2 disabled, 3
                    // disabled focused. Only the focused slots 1 and 3 use the highlight image and
                    // get split sizes, so slots 0 and 2 of BackgroundImageSpritSize stay null.
                    attributes.BackgroundImageAttributes = new ImageAttributes[4];
                    attributes.BackgroundImageSpritSize = new float[4][];
                    attributes.BackgroundImageAttributes[0] = new ImageAttributes()
                    {
                        ResourceURL = ResourceUtility.GetCommonResourcePath("component/c_textitem/c_textitem_normal_transparentbg.png"),
                    };
                    attributes.BackgroundImageAttributes[2] = new ImageAttributes()
                    {
                        ResourceURL = ResourceUtility.GetCommonResourcePath("component/c_textitem/c_textitem_normal_transparentbg.png"),
                    };
                    attributes.BackgroundImageAttributes[1] = new ImageAttributes()
                    {
                        ResourceURL = Utility.HighlightBgResource,
                    };
                    attributes.BackgroundImageSpritSize[1] = new float[] { 7, 7, 12, 12 };
                    attributes.BackgroundImageAttributes[3] = new ImageAttributes()
                    {
                        ResourceURL = Utility.HighlightBgResource,
                    };
                    attributes.BackgroundImageSpritSize[3] = new float[] { 7, 7, 12, 12 };
                    // Padding slots 2 and 3 start at 0 and are raised to 10 only for the multiline
                    // style.
                    attributes.Padding[0] = 12;
                    attributes.Padding[1] = 20;
                    attributes.Padding[2] = 0;
                    attributes.Padding[3] = 0;
                    attributes.Spacing = spacing;
                    attributes.TextAttributes = new TextAttributes[4];
                    attributes.TextAttributes[0] = FontStyle.GetAttribute(checkBoxTextStyle, "Normal", enlargeState, enlargeType, highContrastState);
                    attributes.TextAttributes[1] = FontStyle.GetAttribute(checkBoxTextStyle, "Focused", enlargeState, enlargeType, highContrastState);
                    attributes.TextAttributes[2] = FontStyle.GetAttribute(checkBoxTextStyle, "Disable", enlargeState, enlargeType, highContrastState);
                    attributes.TextAttributes[3] = FontStyle.GetAttribute(checkBoxTextStyle, "DisableFocused", enlargeState, enlargeType, highContrastState);

                    // Auto scroll is on only when neither enlargement nor high contrast is active,
                    // and off in every other combination.
                    for (int stateValue = 0; stateValue < 4; stateValue++)
                    {
                        attributes.TextAttributes[stateValue].EnableAutoScroll = false;
                        if (!enlargeState && !highContrastState) // It is default.
                        {
                            attributes.TextAttributes[stateValue].EnableAutoScroll = true;
                        }
                    }

                    // Multiline text
                    if (style.Equals("C_Checkbox_WhiteTextMultiline"))
                    {
                        // The text starts after the left padding, the box and the gap: 12 + 38 +
                        // 12 = 62, at a y of 10.
                        float xPos = attributes.Padding[0] + attributes.BoxSize.Width + spacing;
                        float yPos = 10;
                        Position textPos = new Position(xPos, yPos, 0);

                        attributes.EnableMultilineTextState = true;
                        for (int stateValue = 0; stateValue < 4; stateValue++)
                        {
                            // All four states share the one Position object built above, so
                            // changing it through one state moves the text for every state.
                            attributes.TextAttributes[stateValue].Position = textPos;
                            attributes.TextAttributes[stateValue].MultiLine = true;
                            attributes.TextAttributes[stateValue].HorizontalAlignment = HorizontalAlignment.Begin;
                            attributes.TextAttributes[stateValue].VerticalAlignment = VerticalAlignment.Center;
                            attributes.TextAttributes[stateValue].PointSize = 20;
                            // Only text-only enlargement raises the point size from 20 to 24;
                            // whole-screen enlargement keeps 20.
                            if (enlargeType == EnlargeType.TextOnly && enlargeState)
                            {
                                attributes.TextAttributes[stateValue].PointSize = 24;
                            }
                        }
                        attributes.Padding[2] = 10;
                        attributes.Padding[3] = 10;
                    }
                    break;
                // Unrecognised styles return null, discarding the box images and frame arrays
                // built above.
                default:
                    return null;
            }
            return attributes;
        }
    }
}
