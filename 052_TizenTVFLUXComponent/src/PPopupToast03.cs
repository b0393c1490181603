/*
 * Builds a toast whose shape follows its text: the root and body wrap on both axes, and the
 * message is a multi-line box with automatic horizontal alignment. Unlike PPopupToast01 and
 * PPopupToast02, the root gets no starting unit size, only minimum and maximum bounds, and the
 * background plate gets no resize policy. The tree uses the same ids, 1 through 1-2-1.
 */
using Tizen.TV.FLUX;
using Tizen.NUI;
using Constant = Tizen.TV.FLUX.Component.Constant;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// <para>
    ///  # A PPopupToast03 is Preset Popup built based on PresetBase and used for Toast feature.<br/>
    /// # A full Plain text area can enable either a single line or multiple lines depending on the text length.<br/>
    /// </para>
    /// </summary>
    /// <since_tizen> 9 </since_tizen>
    /// <seealso cref="PPopupToast01"/>
    /// <seealso cref="PPopupToast02"/>
    public class PPopupToast03 : PresetBase
    {
        /// <summary>
        /// <para>
        /// # Creates an instance of PPopupToast03.
        /// </para>
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        public PPopupToast03()
        {
            Initialize();
        }

        private void Initialize()
        {
            // create RootLayout
            Layout RootLayout = new Layout(LayoutTypes.Frame);
            RootLayout.LayoutParam.Align = Aligns.Center;
            RootLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Wrap;
            RootLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Wrap;

            // set property
            RootLayout.MaximumUnitSize = new UnitSize((int)MessageMaximumWidthSize.TOAST_MODE1, (int)MessageMaximumHeightSize.SIZE_64);
            RootLayout.MinimumUnitSize = new UnitSize((int)MessageMinimumWidthSize.TOAST_MODE2, (int)MessageMinimumHeightSize.SIZE_10);

            AddToElementTree("1", RootLayout, GlobalConstants.ComponentId.COMPONENT_ID_ROOTLAYOUT);

            // create Background
            UIPlate view1 = new UIPlate(this.ConvertToResourceString("I_UIPlateRoundRect"), true);
            // No resize policy is assigned to this plate, unlike the other two toasts.
            view1.ThemeBackgroundPlaneColorChip = "CC_BG2100";

            view1.UpdateStateProperty(StateUtility.StateAll, "Shadow1Visible", true);
            view1.UpdateStateProperty(StateUtility.StateAll, "Shadow2Visible", true);

            view1.BackgroundStrokeColorVisible = true;
            view1.NormalStrokeWidth = 2;
            view1.UnitRadius = 2;
            view1.ThemeColor["BackgroundStrokeColor"].ColorChip = "CC_Basic120";

            // The plate is registered twice under 1-1, as Background and as BackgroundImage.
            AddToElementTree("1-1", view1, "Background");
            AddToElementTree("1-1", view1, "BackgroundImage");

            // Create FlexVLayout
            Layout view2 = new Layout(LayoutTypes.FlexV);
            Padding bodyAreaPadding = new Padding();
            bodyAreaPadding.Left = 3;
            bodyAreaPadding.Right = 3;
            bodyAreaPadding.Top = 2;
            bodyAreaPadding.Bottom = 2;
            view2.LayoutParam.Padding = bodyAreaPadding;
            view2.LayoutParam.Align = Aligns.Center;
            // The body wraps on both axes, with 3/3/2/2 padding around the text.
            view2.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Wrap;
            view2.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Wrap;

            AddToElementTree("1-2", view2, GlobalConstants.ComponentId.COMPONENT_ID_FLEXV);

            // Create Message
            TextBox Message = CreateTextBox("C_TextBoxMultiLine_01", "CC_Basic1100", MESSAGE_FONT_SIZE, HorizontalAlignment.Begin);
            if (Message)
            {
                Message.TextWeight = FontWeights.FontWeight_QuavilorOneUI_500;
                Message.OverflowOption = TextBox.OverFlowOption5;
                // The message is Reserved on both axes with no unit size or bounds of its own, so
                // the root bounds are the only limits set in this file.
                Message.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Reserved;
                Message.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Reserved;
                Message.IsTextEnlarge = false;
                // Automatic horizontal alignment is enabled on top of the Begin alignment given at
                // creation.
                Message.AutoHorizontalAlignmentEnabled = true;
            }
            // The message is added as 1-2-1 even when the settings block was skipped.
            AddToElementTree("1-2-1", Message, GlobalConstants.ComponentId.COMPONENT_ID_TEXTAREA);
        }
    }
}
