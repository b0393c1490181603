/*
 * Builds RadioButton.Attributes for two radio button style names through one lazily created shared
 * instance. GetAttr first fills what both styles share: a 38×38 box, static check, uncheck and
 * disabled images, and 20-frame check-in and check-out animations. Each of these picks a
 * high-contrast file when highContrastState is set. A switch on the exact style name then returns
 * them as-is for C_RadioButton_White. For C_RadioButton_WhiteText it adds per-state backgrounds,
 * text attributes from FontStyle, padding and spacing. Anything else gets null.
 */
using Tizen.NUI;
using UIConfig = Tizen.TV.UIFW.UIConfig;

namespace Tizen.TV.NUI
{
    internal class RadioButtonStyle : Style
    {
        /// <summary>
        /// Created on the first read; the backing field sits at the bottom with the other static
        /// settings.
        /// </summary>
        public static RadioButtonStyle Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new RadioButtonStyle();
                }
                return instance;
            }
        }

        /// <summary>
        /// Exposes the font style name that GetAttr passes to FontStyle.GetAttribute for WhiteText,
        /// so other code can request matching text attributes.
        /// </summary>
        public static string RadioTextStyle
        {
            get
            {
                return radioTextStyle;
            }
        }

        /// <summary>
        /// Check images and both frame arrays are built on every call, before the style is
        /// examined. Only C_RadioButton_WhiteText adds background, text, padding and spacing on
        /// top.
        /// </summary>
        internal override Control.Attributes GetAttr(string style, Tizen.NUI.Size newSize, bool enlargeState, EnlargeType enlargeType, bool highContrastState)
        {
            RadioButton.Attributes articleAttr = new RadioButton.Attributes();
            // This single Size object is assigned to BoxSize and to all four static images.
            Size imageSize = new Size(38.0f, 38.0f);
            articleAttr.BoxSize = imageSize;

            articleAttr.CheckImageAttributes = new ImageAttributes()
            {
                ResourceURL = UIConfig.ResourceUtility.GetCommonResourcePath("component/c_radiobutton/c_radiobutton_white_check.png"),
                Size = imageSize,
            };
            // High contrast replaces only the ResourceURL; the size set just above stays.
            if (highContrastState)
            {
                articleAttr.CheckImageAttributes.ResourceURL = UIConfig.ResourceUtility.GetCommonResourcePath("component/c_radiobutton/c_radiobutton_highcontrast_check.png");
            }

            articleAttr.UnCheckImageAttributes = new ImageAttributes()
            {
                ResourceURL = UIConfig.ResourceUtility.GetCommonResourcePath("component/c_radiobutton/c_radiobutton_white_uncheck.png"),
                Size = imageSize,
            };
            if (highContrastState)
            {
                articleAttr.UnCheckImageAttributes.ResourceURL = UIConfig.ResourceUtility.GetCommonResourcePath("component/c_radiobutton/c_radiobutton_highcontrast_uncheck.png");
            }

            articleAttr.DisabledCheckImageAttributes = new ImageAttributes()
            {
                ResourceURL = UIConfig.ResourceUtility.GetCommonResourcePath("component/c_radiobutton/c_radiobutton_white_disable_check.png"),
                Size = imageSize,
            };
            if (highContrastState)
            {
                articleAttr.DisabledCheckImageAttributes.ResourceURL = UIConfig.ResourceUtility.GetCommonResourcePath("component/c_radiobutton/c_radiobutton_highcontrast_disable_check.png");
            }

            articleAttr.DisabledUnCheckImageAttributes = new ImageAttributes()
            {
                ResourceURL = UIConfig.ResourceUtility.GetCommonResourcePath("component/c_radiobutton/c_radiobutton_white_disable_uncheck.png"),
                Size = imageSize,
            };
            if (highContrastState)
            {
                articleAttr.DisabledUnCheckImageAttributes.ResourceURL = UIConfig.ResourceUtility.GetCommonResourcePath("component/c_radiobutton/c_radiobutton_highcontrast_disable_uncheck.png");
            }

            // 20 frames per array, named with two-digit indices: i = 0 gives _00 and i = 19 gives
            // _19.
            articleAttr.CheckInImageArray = new string[checkInFrameCount];
            for (int i = 0; i < checkInFrameCount; i++)
            {
                articleAttr.CheckInImageArray[i] = UIConfig.ResourceUtility.GetCommonResourcePath("component/c_radiobutton/check/c_radiobutton_white_check_" + string.Format("{0:D2}", i) + ".png");
                // The white path is always computed and then overwritten under high contrast, so
                // each final entry depends only on highContrastState.
                if (highContrastState)
                {
                    articleAttr.CheckInImageArray[i] = UIConfig.ResourceUtility.GetCommonResourcePath("component/c_radiobutton/highcontrast_check/c_radiobutton_highcontrast_check_" + string.Format("{0:D2}", i) + ".png");
                }
            }

            articleAttr.CheckOutImageArray = new string[checkOutFrameCount];
            for (int i = 0; i < checkOutFrameCount; i++)
            {
                articleAttr.CheckOutImageArray[i] = UIConfig.ResourceUtility.GetCommonResourcePath("component/c_radiobutton/uncheck/c_radiobutton_white_uncheck_" + string.Format("{0:D2}", i) + ".png");
                if (highContrastState)
                {
                    articleAttr.CheckOutImageArray[i] = UIConfig.ResourceUtility.GetCommonResourcePath("component/c_radiobutton/highcontrast_uncheck/c_radiobutton_highcontrast_uncheck_" + string.Format("{0:D2}", i) + ".png");
                }
            }

            switch (style)
            {
                case "C_RadioButton_White":
                    {
                        TNLog.I("Set C_Checkbox_White");
                        break;
                    }
                case "C_RadioButton_WhiteText":
                    {
                        TNLog.I("Set C_Checkbox_WhiteText");
                        // Both arrays have four slots indexed by casting Selection.States. The
                        // four states used here must map into 0 to 3, or the assignments throw.
                        articleAttr.BackgroundImageAttributes = new ImageAttributes[4];
                        articleAttr.BackgroundImageSpritSize = new float[4][];
                        articleAttr.BackgroundImageAttributes[(int)Selection.States.Normal] = new ImageAttributes()
                        {
                            ResourceURL = UIConfig.ResourceUtility.GetCommonResourcePath("component/c_textitem/c_textitem_normal_transparentbg.png"),
                        };

                        articleAttr.BackgroundImageAttributes[(int)Selection.States.Disabled] = new ImageAttributes()
                        {
                            ResourceURL = UIConfig.ResourceUtility.GetCommonResourcePath("component/c_textitem/c_textitem_normal_transparentbg.png"),
                        };

                        articleAttr.BackgroundImageAttributes[(int)Selection.States.Focused] = new ImageAttributes()
                        {
                            ResourceURL = Utility.HighlightBgResource,
                        };
                        // Only the two focused states get the border sizes {7, 7, 12, 12} for the
                        // highlight image. The Normal and Disabled slots of
                        // BackgroundImageSpritSize stay null.
                        articleAttr.BackgroundImageSpritSize[(int)Selection.States.Focused] = new float[] { 7f, 7f, 12f, 12f };

                        articleAttr.BackgroundImageAttributes[(int)Selection.States.DisabledFocused] = new ImageAttributes()
                        {
                            ResourceURL = Utility.HighlightBgResource,
                        };
                        articleAttr.BackgroundImageSpritSize[(int)Selection.States.DisabledFocused] = new float[] { 7f, 7f, 12f, 12f };

                        articleAttr.TextAttributes = new TextAttributes[4];
                        // Each state takes its text attributes from FontStyle for the same style
                        // name, passing the enlarge and contrast flags along. The loop below
                        // dereferences every entry, so none of the four may come back null.
                        articleAttr.TextAttributes[(int)Selection.States.Normal] = FontStyle.GetAttribute(radioTextStyle, FontStyle.AttributeName.Normal, enlargeState, enlargeType, highContrastState);
                        articleAttr.TextAttributes[(int)Selection.States.Focused] = FontStyle.GetAttribute(radioTextStyle, FontStyle.AttributeName.Focused, enlargeState, enlargeType, highContrastState);
                        articleAttr.TextAttributes[(int)Selection.States.Disabled] = FontStyle.GetAttribute(radioTextStyle, FontStyle.AttributeName.Disable, enlargeState, enlargeType, highContrastState);
                        articleAttr.TextAttributes[(int)Selection.States.DisabledFocused] = FontStyle.GetAttribute(radioTextStyle, FontStyle.AttributeName.DisableFocused, enlargeState, enlargeType, highContrastState);
                        // Auto-scroll is reset to false, then turned on only when neither enlarge
                        // nor high contrast is active. For example, enlargeState true leaves it
                        // off in all four states.
                        for (int i = 0; i < 4; i++)
                        {
                            articleAttr.TextAttributes[i].EnableAutoScroll = false;
                            if (!enlargeState && !highContrastState)
                            {
                                articleAttr.TextAttributes[i].EnableAutoScroll = true;
                            }
                        }

                        // Writes into the existing Padding storage by index; the array itself is
                        // not created here.
                        articleAttr.Padding[0] = 12f;
                        articleAttr.Padding[1] = 20f;
                        articleAttr.Padding[2] = 0.0f;
                        articleAttr.Padding[3] = 0.0f;
                        articleAttr.Spacing = spacing;
                        break;
                    }
                default:
                    // Any name not exactly matching the two cases returns null, and the images
                    // built above are discarded.
                    return null;

            }
            return articleAttr;
        }

        /// <summary>
        /// Static settings: the singleton slot, the text style name, the frame counts that size the
        /// check-in and check-out arrays, and the WhiteText spacing.
        /// </summary>
        static private RadioButtonStyle instance = null;
        static readonly private string radioTextStyle = "R_BLACKTEXT_TITLE2";
        static readonly private int checkInFrameCount = 20;
        static readonly private int checkOutFrameCount = 20;
        static readonly private int spacing = 12;

        private RadioButtonStyle()
        {
        }
    }
}
