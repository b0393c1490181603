/*
 * Builds a multi-line toast with the same tree as PPopupToast01 (root 1, background 1-1, body 1-2,
 * message 1-2-1), but it grows in height rather than width. The root keeps a Reserved width and
 * wraps its height between the SIZE_16 and SIZE_64 bounds. The body fills that width, and the
 * message fills the body and wraps its height, so height is the axis left to follow the text.
 */
using Tizen.TV.FLUX;
using Tizen.NUI;
using Constant = Tizen.TV.FLUX.Component.Constant;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// <para>
    ///  # A PPopupToast02 is Preset Popup built based on PresetBase and used for Toast feature.<br/>
    /// # This Toast allows for multiple lines and controls the font size to fit the provided text.<br/>
    /// </para>
    /// </summary>
    /// <since_tizen> 9 </since_tizen>
    /// <seealso cref="PPopupToast01"/>
    /// <seealso cref="PPopupToast03"/>
    public class PPopupToast02 : PresetBase
    {
        /// <summary>
        /// <para>
        /// # Creates an instance of PPopupToast02.
        /// </para>
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        public PPopupToast02()
        {
            Initialize();
        }

        private void Initialize()
        {
            // create RootLayout
            Layout RootLayout = new Layout(LayoutTypes.Frame);
            RootLayout.LayoutParam.Align = Aligns.Center;
            // The root has Reserved width with wrapped height, where PPopupToast01 wraps both.
            RootLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Reserved;
            RootLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Wrap;

            // set property
            RootLayout.UnitSizeWidth = (int)MessageMinimumWidthSize.TOAST_MODE1;
            RootLayout.UnitSizeHeight = (int)MessageMinimumHeightSize.SIZE_16;
            // Root height is bounded between SIZE_16 and SIZE_64, and width between the
            // TOAST_MODE1 minimum and maximum.
            RootLayout.MaximumUnitSize = new UnitSize((int)MessageMaximumWidthSize.TOAST_MODE1, (int)MessageMaximumHeightSize.SIZE_64);
            RootLayout.MinimumUnitSize = new UnitSize((int)MessageMinimumWidthSize.TOAST_MODE1, (int)MessageMinimumHeightSize.SIZE_16);

            AddToElementTree("1", RootLayout, GlobalConstants.ComponentId.COMPONENT_ID_ROOTLAYOUT);

            // create Background
            UIPlate view1 = new UIPlate(this.ConvertToResourceString("I_UIPlateRoundRect"), true);
            view1.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Reserved;
            view1.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Reserved;
            view1.ThemeBackgroundPlaneColorChip = "CC_BG2100";

            // Both shadows are enabled for every state.
            view1.UpdateStateProperty(StateUtility.StateAll, "Shadow1Visible", true);
            view1.UpdateStateProperty(StateUtility.StateAll, "Shadow2Visible", true);

            view1.BackgroundStrokeColorVisible = true;
            view1.NormalStrokeWidth = 2;
            view1.UnitRadius = 2;
            view1.ThemeColor["BackgroundStrokeColor"].ColorChip = "CC_Basic120";

            // One plate is registered under two names at the same id.
            AddToElementTree("1-1", view1, "Background");
            AddToElementTree("1-1", view1, "BackgroundImage");

            // Create FlexVLayout
            Layout view2 = new Layout(LayoutTypes.FlexV);
            view2.LayoutParam.Padding = new Padding()
            {
                Left = 3, Right = 3, Top = 2, Bottom = 2
            };
            view2.LayoutParam.Align = Aligns.Center;
            // The body fills the root's width instead of wrapping, so the message width comes from
            // the root rather than from the text.
            view2.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            view2.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Wrap;

            AddToElementTree("1-2", view2, GlobalConstants.ComponentId.COMPONENT_ID_FLEXV);

            // Create Message
            TextBox Message = CreateTextBox("C_TextBoxMultiLine_01", "CC_Basic1100", MESSAGE_FONT_SIZE, HorizontalAlignment.Begin);
            // Settings are applied only when the box tests true; the add at the end runs
            // regardless.
            if (Message)
            {
                Message.TextWeight = FontWeights.FontWeight_QuavilorOneUI_500;
                Message.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
                // The message fills the body width and wraps its height, starting at 10 units.
                Message.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Wrap;
                Message.UnitSizeHeight = 10;
                Message.OverflowOption = TextBox.OverFlowOption5;

                Message.IsTextEnlarge = false;

                // Message height ranges from 12 to 60 and width from 33 to 104.
                Message.MaximumUnitSize = new UnitSize(104, 60);
                Message.MinimumUnitSize = new UnitSize(33, 12);
            }
            AddToElementTree("1-2-1", Message, GlobalConstants.ComponentId.COMPONENT_ID_TEXTAREA);
        }
    }
}
