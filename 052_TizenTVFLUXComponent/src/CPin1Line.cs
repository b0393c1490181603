/*
 * Builds a PIN entry preset: a vertical root at depth "1" holds a hidden single-line message at
 * "1-1" and a horizontal pin row at "1-2". The constructor builds only these containers. Each
 * digit box is added later by CreatePinBox, which puts a fixed 7x7 frame under the pin row with a
 * focus-scaled plate and a hidden asterisk image inside it. ElementName maps readable names such
 * as "PinBox2" to these dash-joined paths.
 */
using Tizen.NUI;
using Tizen.NUI.Components;
using Tizen.NUI.Accessibility;
using Tizen.NUI.BaseComponents;
using Tizen.TV.UIFW.UIConfig;
using Tizen.TV.System;

#pragma warning disable CS1591

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// CPin1Line.
    /// </summary>
    public class CPin1Line : PresetBase
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public CPin1Line() : base()
        {
            ElementName["RootLayout"] = "1";
            // Level 1
            Layout MainLayout = CreateLayout("1", LayoutTypes.FlexV);
            MainLayout.LayoutParam.Padding.Top = 2;
            MainLayout.LayoutParam.Padding.Bottom = 2;
            MainLayout.LayoutParam.ItemGap = 1;
            MainLayout.LayoutParam.Align = Aligns.Center;
            MainLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Wrap;
            {
                // Level 2.1
                TextBox TextMessage = CreateTextBox("C_TextBoxSingleLine_01", "CC_Basic1100", Constant.T28, HorizontalAlignment.Center);
                TextMessage.UnitSizeWidth = 49;
                TextMessage.UnitSizeHeight = 6;
                TextMessage.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
                TextMessage.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Reserved;
                TextMessage.TextWeight = "QuavilorOneUI_500";
                TextMessage.OverflowOption = TextBox.OverFlowOption1;
                // The message starts hidden and is registered as "Message" so callers can look it
                // up and show it.
                TextMessage.Hide();
                AddToElementTree("1-1", TextMessage, "Message");

            // Level 2.2
                Layout PinLayout = CreateLayout("1-2", LayoutTypes.Linear);
                PinLayout.LayoutParam.Align = Aligns.Center;
                PinLayout.LayoutParam.ItemGap = 1;
                PinLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
                PinLayout.UnitSizeHeight = 7;
                // With RTL off, box 1 stays at the same end of the row whatever the text
                // direction.
                PinLayout.LayoutParam.EnableRTL = false;
                AddToElementTree("1-2", PinLayout, "Input");
            } // Level 2

        }

        /// <summary>
        /// Every path comes from index. For index 3 the frame is "1-2-3", the plate "1-2-3-1", the
        /// image row "1-2-3-2" and the asterisk "1-2-3-2-1", named PinBox3, PinBox3Image and so on.
        /// Calling it again with the same index reassigns the same ElementName keys.
        /// </summary>
        internal void CreatePinBox(int index)
        {
            // Level 3
            string TreeDepth = $"1-2-{index}";
            string PinBoxName = "PinBox" + $"{index}";
            ElementName[PinBoxName] = TreeDepth;
            Layout Root = CreateLayout(TreeDepth, LayoutTypes.Frame);
            Root.UnitSizeWidth = 7;
            Root.UnitSizeHeight = 7;
            // Equal minimum and maximum sizes hold the frame at exactly 7x7 units.
            Root.MinimumUnitSize = new UnitSize(7, 7);
            Root.MaximumUnitSize = new UnitSize(7, 7);
            AddToElementTree(TreeDepth, Root, "Pin" + $"{index}");

            //Level 4.1
            string boxTreeDepth = $"{TreeDepth}-{1}";
            UIPlate UIPlateIcon = CreateUIPlate("RoundRect", true);
            UIPlateIcon.ThemeBackgroundPlaneColorPreset = "CP_PlaneInputfield";
            UIPlateIcon.EnableInnerShadow = true;
            UIPlateIcon.InputEnabler["Hover"] = true;
            // In the Focused state the plate scales up on X and Y only, and Z keeps the original
            // scale.
            UIPlateIcon.UpdateStateProperty(StateUtility.Focused, "Scale", new Vector3(Constant.SCALE_FOCUS_IN, Constant.SCALE_FOCUS_IN, Constant.SCALE_ORIGINAL));
            AddToElementTree(boxTreeDepth, UIPlateIcon, PinBoxName + "UIPlate");
            // The same plate is registered a second time under "InputBox{index}", so two names
            // lead to one path.
            AddToElementTree(boxTreeDepth, UIPlateIcon, "InputBox" + $"{index}");

            //Level 4.2
            string numTreeDepth = $"{TreeDepth}-{2}";
            Layout NumLayout = CreateLayout(numTreeDepth, LayoutTypes.FlexH);
            NumLayout.LayoutParam.Align = Aligns.Center;
            ElementName[$"{numTreeDepth}"] = numTreeDepth;

            string PinBoxImageName = $"{numTreeDepth}-{1}";
            ElementName[PinBoxName + "Image"] = PinBoxImageName;
            FluxLogger.FatalP("created image, Name = %s1 Image", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, PinBoxName);
            FrameImageBox NumberImage = CreateFrameImageBox(PinBoxImageName);
            NumberImage.FolderPath = ResourceUtility.GetCommonResourcePath("i_img_asterisk");
            NumberImage.UnitSizeWidth = 2;
            NumberImage.UnitSizeHeight = 2;
            NumberImage.ClearBackground();
            // The asterisk starts hidden and can be reached through "PinBox{index}Image".
            NumberImage.Hide();
            AddToElementTree(PinBoxImageName, NumberImage, "InputNumber" + $"{index}");
        } // End of CreatePinBox
    } // End of CPin1Line
} // Tizen.TV.FLUX.Component
