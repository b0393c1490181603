/*
 * Builds background image attributes for input fields, one per visual state, using either white or
 * high contrast nine-patch resources. All five backgrounds are created centered in the parent at
 * the requested size, then the focused one is enlarged and each slot gets its resource path. The
 * style name is checked only at the end, so both accepted names yield identical attributes and any
 * other name returns null.
 */
namespace Tizen.TV.NUI
{
    internal class InputFieldStyle : Style
    {
        private static InputFieldStyle instance;

        public static InputFieldStyle Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new InputFieldStyle();
                }
                return instance;
            }
        }

        internal override Control.Attributes GetAttr(string style, Tizen.NUI.Size newSize, bool enlargeState, EnlargeType enlargeType, bool highContrastState)
        {
            InputField.Attributes attr = new InputField.Attributes();

            // Writes slots 0 to 4, so BackgroundAttrsArry must already hold at least five entries;
            // newSize is read without a null check, so it must not be null.
            for (int i = 0; i < 5; i++)
            {
                ImageAttributes bgImgAttr = new ImageAttributes()
                {
                    ParentOrigin = Tizen.NUI.ParentOrigin.Center,
                    AnchorPoint = Tizen.NUI.PivotPoint.Center,
                    WidthResizePolicy = Tizen.NUI.ResizePolicyType.Fixed,
                    HeightResizePolicy = Tizen.NUI.ResizePolicyType.Fixed,
                    Size = new Tizen.NUI.Size(newSize.Width, newSize.Height),
                };

                attr.BackgroundAttrsArry[i] = bgImgAttr;
            }
            // Slot 1, which holds the focus image, is 16 wider and 24 taller than the others, so
            // 300x80 becomes 316x104. Being centered, it extends 8 past each side and 12 past the
            // top and bottom.
            attr.BackgroundAttrsArry[1].Size = new Tizen.NUI.Size(newSize.Width + 16, newSize.Height + 24);
            if(highContrastState)
            {
                // Slot mapping: 0 is normal, 1 is focus, 2 reuses the normal image, 3 is disabled
                // and 4 is selected. The white branch below keeps the same mapping.
                attr.BackgroundAttrsArry[0].ResourceURL = Tizen.TV.UIFW.UIConfig.ResourceUtility.GetCommonResourcePath(Utility.InputFieldResourceDir + "c_inputfield_highcontrast_bg_normal.9.webp");
                attr.BackgroundAttrsArry[1].ResourceURL = Tizen.TV.UIFW.UIConfig.ResourceUtility.GetCommonResourcePath(Utility.InputFieldResourceDir + "c_inputfield_highcontrast_bg_focus.9.webp");
                attr.BackgroundAttrsArry[4].ResourceURL = Tizen.TV.UIFW.UIConfig.ResourceUtility.GetCommonResourcePath(Utility.InputFieldResourceDir + "c_inputfield_highcontrast_bg_selected.9.webp");
                attr.BackgroundAttrsArry[3].ResourceURL = Tizen.TV.UIFW.UIConfig.ResourceUtility.GetCommonResourcePath(Utility.InputFieldResourceDir + "c_inputfield_highcontrast_bg_disable.9.webp");
                attr.BackgroundAttrsArry[2].ResourceURL = Tizen.TV.UIFW.UIConfig.ResourceUtility.GetCommonResourcePath(Utility.InputFieldResourceDir + "c_inputfield_highcontrast_bg_normal.9.webp");
            }
            else
            {
                attr.BackgroundAttrsArry[0].ResourceURL = Tizen.TV.UIFW.UIConfig.ResourceUtility.GetCommonResourcePath(Utility.InputFieldResourceDir + "c_inputfield_white_bg_normal.9.webp");
                attr.BackgroundAttrsArry[1].ResourceURL = Tizen.TV.UIFW.UIConfig.ResourceUtility.GetCommonResourcePath(Utility.InputFieldResourceDir + "c_inputfield_white_bg_focus.9.webp");
                attr.BackgroundAttrsArry[4].ResourceURL = Tizen.TV.UIFW.UIConfig.ResourceUtility.GetCommonResourcePath(Utility.InputFieldResourceDir + "c_inputfield_white_bg_selected.9.webp");
                attr.BackgroundAttrsArry[3].ResourceURL = Tizen.TV.UIFW.UIConfig.ResourceUtility.GetCommonResourcePath(Utility.InputFieldResourceDir + "c_inputfield_white_bg_disable.9.webp");
                attr.BackgroundAttrsArry[2].ResourceURL = Tizen.TV.UIFW.UIConfig.ResourceUtility.GetCommonResourcePath(Utility.InputFieldResourceDir + "c_inputfield_white_bg_normal.9.webp");
            }
            // Runs only after all the work above, so unknown names still build the backgrounds
            // before null is returned.
            switch (style)
            {
                case "C_InputField_White":
                case "C_InputField_WhiteMultiline":
                    break;

                default:
                    return null;
            }

            return attr;
        }

        private InputFieldStyle()
        {
        }
    }
}
