/*
 * Builds a single-line toast from scratch: a centred frame root, a rounded background plate, a
 * padded vertical flex body and one text box. These are registered under ids 1, 1-1, 1-2 and
 * 1-2-1, each id extending its parent's. Root and body both wrap their content, so the toast's
 * size follows the message within the width limits set on the root and the text box.
 */
using Tizen.TV.FLUX;
using Tizen.NUI;
using Constant = Tizen.TV.FLUX.Component.Constant;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// <para>
    ///  # A PPopupToast01 is Preset Popup built based on PresetBase and used for Toast feature.<br/>
    /// # This Toast features essential texts only with a single line.<br/>
    /// </para>
    /// </summary>
    /// <since_tizen> 9 </since_tizen>
    /// <seealso cref="PPopupToast02"/>
    /// <seealso cref="PPopupToast03"/>
    public class PPopupToast01 : PresetBase
    {
        /// <summary>
        /// <para>
        /// # Creates an instance of PPopupToast01.
        /// </para>
        /// </summary>
        /// <since_tizen> 9 </since_tizen> 
        public PPopupToast01()
        {
            Initialize();
        }

        private void Initialize()
        {
            // create RootLayout
            Layout RootLayout = new Layout(LayoutTypes.Frame);
            RootLayout.LayoutParam.Align = Aligns.Center;
            // The root wraps on both axes and starts at the TOAST_MODE1 minimum width, bounded by
            // the TOAST_MODE1 minimum and maximum widths.
            RootLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Wrap;
            RootLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Wrap;

            // set property
            RootLayout.UnitSizeWidth = (int)MessageMinimumWidthSize.TOAST_MODE1;
            RootLayout.UnitSizeHeight = (int)MessageMinimumHeightSize.SIZE_10;
            RootLayout.MaximumUnitSize = new UnitSize((int)MessageMaximumWidthSize.TOAST_MODE1, 0);
            RootLayout.MinimumUnitSize = new UnitSize((int)MessageMinimumWidthSize.TOAST_MODE1, 0);

            // The root is registered as id 1; every later id starts with 1-.
            AddToElementTree("1", RootLayout, GlobalConstants.ComponentId.COMPONENT_ID_ROOTLAYOUT);

            // Create Background
            UIPlate view1 = new UIPlate(this.ConvertToResourceString("I_UIPlateRoundRect"), true);
            // The plate is Reserved on both axes and gets a background colour chip.
            view1.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Reserved;
            view1.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Reserved;
            view1.ThemeBackgroundPlaneColorChip = "CC_BG2100";
            
            // StateAll applies each shadow flag to every state, not just one.
            view1.UpdateStateProperty(StateUtility.StateAll, "Shadow1Visible", true);
            view1.UpdateStateProperty(StateUtility.StateAll, "Shadow2Visible", true);

            // The plate gets a 2-unit stroke and a 2-unit corner radius, with the stroke's own
            // colour chip.
            view1.BackgroundStrokeColorVisible = true;
            view1.NormalStrokeWidth = 2;
            view1.UnitRadius = 2;
            view1.ThemeColor["BackgroundStrokeColor"].ColorChip = "CC_Basic120";

            // The same plate is registered twice under 1-1, as Background and as BackgroundImage,
            // so either name finds it.
            AddToElementTree("1-1", view1, "Background");
            AddToElementTree("1-1", view1, "BackgroundImage");

            // Create FlexVLayout
            Layout view2 = new Layout(LayoutTypes.FlexV);
            // The body has 3 units of padding left and right and 2 units top and bottom around the
            // text.
            Padding bodyAreaPadding = new Padding();
            bodyAreaPadding.Left = 3;
            bodyAreaPadding.Right = 3;
            bodyAreaPadding.Top = 2;
            bodyAreaPadding.Bottom = 2;
            view2.LayoutParam.Padding = bodyAreaPadding;
            view2.LayoutParam.Align = Aligns.Center;
            view2.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Wrap;
            view2.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Wrap;
            AddToElementTree("1-2", view2, GlobalConstants.ComponentId.COMPONENT_ID_FLEXV);

            // create Message
            TextBox Message = CreateTextBox("C_TextBoxSingleLine_01", "CC_Basic1100", MESSAGE_FONT_SIZE, HorizontalAlignment.Center);
            // Properties are applied only when the created box tests true, but the add at the end
            // runs either way.
            if (Message)
            {
                Message.TextWeight = FontWeights.FontWeight_QuavilorOneUI_500;
                Message.OverflowOption = TextBox.OverFlowOption5;

                // set property
                Message.UnitSizeHeight = (int)GlyphMetricHeightSize.COMMON_AREA_1LINE; // 10 * 3/5
                Message.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Reserved;
                Message.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Reserved;
                Message.IsTextEnlarge = false;

                // The single line of text may range from 33 to 104 units wide.
                Message.MaximumUnitSize = new UnitSize(104, 0);
                Message.MinimumUnitSize = new UnitSize(33, 0);
            }
            AddToElementTree("1-2-1", Message, GlobalConstants.ComponentId.COMPONENT_ID_TEXTAREA);
        }
    }
}
