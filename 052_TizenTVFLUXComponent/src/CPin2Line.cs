/*
 * Builds a two-row PIN preset, one row to enter a PIN and one to confirm it. Under the vertical
 * root "1", the enter block "1-1" and the confirm block "1-2" are built the same way: a hidden
 * single-line message at "-1" and a left-to-right pin row at "-2". The two rows are also named
 * "EnterPin" and "ConfirmPin". CreatePinBox then adds one fixed 7x7 digit box at a time under
 * whichever row path its caller passes. Because of this, the row a box lands in and its box number
 * are chosen separately.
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
    /// CPin2Line.
    /// </summary>
    public class CPin2Line : PresetBase
    {

        /// <summary>
        /// Constructor.
        /// </summary>
        public CPin2Line() : base()
        {
            // Each ElementName entry maps a readable name to a dash-joined tree path, and callers
            // reach the parts through these names.
            ElementName[$"RootLayout"] = $"1";
            // Level 1            
            Layout MainLayout = CreateLayout($"1", LayoutTypes.FlexV);
            MainLayout.LayoutParam.Align = Aligns.Center;
            // There is no gap between the two blocks; spacing comes from each block's own 2-unit
            // top and bottom padding.
            MainLayout.LayoutParam.ItemGap = 0;
            {
                // Level 2.1
                Layout EnterPinLayout = CreateLayout($"1-1", LayoutTypes.FlexV);
                EnterPinLayout.LayoutParam.Align = Aligns.Center;
                EnterPinLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
                EnterPinLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Wrap;
                EnterPinLayout.LayoutParam.Padding.Top = 2;
                EnterPinLayout.LayoutParam.Padding.Bottom = 2;
                EnterPinLayout.LayoutParam.ItemGap = 1;
                EnterPinLayout.LayoutParam.Align = Aligns.Center;
                // Naming the block lets callers reach the whole enter group by "EnterPinLayout".
                ElementName[$"EnterPinLayout"] = $"1-1";
                {                    
                    // Level 3.1
                    TextBox TextMessage = CreateTextBox("C_TextBoxSingleLine_01", "CC_Basic1100", Constant.T28, HorizontalAlignment.Center);
                    TextMessage.UnitSizeWidth = 49;
                    TextMessage.UnitSizeHeight = 6;
                    TextMessage.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
                    TextMessage.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Reserved;
                    TextMessage.TextWeight = "QuavilorOneUI_500";
                    TextMessage.OverflowOption = TextBox.OverFlowOption1;
                    TextMessage.Hide();
                    // The distinct names "EnterMessage" and "ConfirmMessage" keep the two
                    // otherwise identical message boxes apart.
                    AddToElementTree("1-1-1", TextMessage, "EnterMessage");

                    // Level 3.2                    
                    ElementName["EnterPin"] = "1-1-2";
                    Layout PinLayout = CreateLayout("1-1-2", LayoutTypes.Linear);
                    PinLayout.LayoutParam.ItemGap = 1;
                    PinLayout.LayoutParam.Align = Aligns.Center;
                    PinLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
                    PinLayout.UnitSizeHeight = 7;
                    // With RTL off, the boxes keep entry order from left to right regardless of UI
                    // direction.
                    PinLayout.LayoutParam.EnableRTL = false;

                } // End of EnterPinLayout

                // Level 2.2
                Layout ConfirmPinLayout = CreateLayout("1-2", LayoutTypes.FlexV);
                ConfirmPinLayout.LayoutParam.Align = Aligns.Center;
                ConfirmPinLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
                ConfirmPinLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Wrap;
                ConfirmPinLayout.LayoutParam.Padding.Top = 2;
                ConfirmPinLayout.LayoutParam.Padding.Bottom = 2;
                ConfirmPinLayout.LayoutParam.ItemGap = 1;
                ConfirmPinLayout.LayoutParam.Align = Aligns.Center;
                ElementName["ConfirmPinLayout"] = "1-2";
                {
                    // Level 3.1
                    TextBox TextMessage = CreateTextBox("C_TextBoxSingleLine_01", "CC_Basic1100", Constant.T28, HorizontalAlignment.Center);
                    TextMessage.UnitSizeWidth = 49;
                    TextMessage.UnitSizeHeight = 6;
                    TextMessage.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
                    TextMessage.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Reserved;
                    TextMessage.TextWeight = "QuavilorOneUI_500";
                    TextMessage.OverflowOption = TextBox.OverFlowOption1;
                    TextMessage.Hide();
                    AddToElementTree("1-2-1", TextMessage, "ConfirmMessage");

                    // Level 3.2
                    ElementName["ConfirmPin"] = "1-2-2";
                    Layout PinLayout = CreateLayout("1-2-2", LayoutTypes.Linear);
                    PinLayout.LayoutParam.ItemGap = 1;
                    PinLayout.LayoutParam.Align = Aligns.Center;
                    PinLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
                    PinLayout.UnitSizeHeight = 7;
                    PinLayout.LayoutParam.EnableRTL = false;
                } // End of ConfirmPinLayout
            } // Level 2

        }//End of Constructor


        /// <summary>
        /// Adds one digit box under parentName at child position treeIndex, named by arrayIndex.
        /// Keeping the two indexes separate lets numbering run across both rows. For example,
        /// parentName "1-2-2", treeIndex 1 and arrayIndex 5 give the frame "1-2-2-1" named PinBox5,
        /// the plate "1-2-2-1-1" and the asterisk "1-2-2-1-2-1" named PinBox5Image. Reusing an
        /// arrayIndex reassigns those names to the newer box.
        /// </summary>
        internal void CreatePinBox(string parentName, uint treeIndex, uint arrayIndex)
        {
            // Level 3
            string TreeDepth = $"{parentName}-{treeIndex}";
            string PinBoxName = "PinBox" + $"{arrayIndex}";
            ElementName[PinBoxName] = TreeDepth;
            Layout Root = CreateLayout(TreeDepth, LayoutTypes.Frame);
            Root.UnitSizeWidth = 7;
            Root.UnitSizeHeight = 7;
            Root.MinimumUnitSize = new UnitSize(7, 7);
            // Equal minimum and maximum sizes hold every box at exactly 7x7 units.
            Root.MaximumUnitSize = new UnitSize(7, 7);

            //Level 4.1
            string boxTreeDepth = $"{TreeDepth}-{1}";
            UIPlate UIPlateIcon = CreateUIPlate("RoundRect", true);
            UIPlateIcon.ThemeBackgroundPlaneColorPreset = "CP_PlaneInputfield";
            UIPlateIcon.EnableInnerShadow = true;
            UIPlateIcon.InputEnabler["Hover"] = true;
            // Focus scales the plate up on X and Y, while Z keeps the original scale.
            UIPlateIcon.UpdateStateProperty(StateUtility.Focused, "Scale", new Vector3(Constant.SCALE_FOCUS_IN, Constant.SCALE_FOCUS_IN, Constant.SCALE_ORIGINAL));
            // The plate is added to the element tree here, the image below.
            AddToElementTree(boxTreeDepth, UIPlateIcon, PinBoxName + "UIPlate");

            //Level 4.2
            string numTreeDepth = $"{TreeDepth}-{2}";
            Layout NumLayout = CreateLayout(numTreeDepth, LayoutTypes.FlexH);
            NumLayout.LayoutParam.Align = Aligns.Center;
            // The image row's path is also used as its own name.
            ElementName[$"{numTreeDepth}"] = numTreeDepth;

            string PinBoxImageName = numTreeDepth + $"-{1}";
            ElementName[PinBoxName + "Image"] = PinBoxImageName;
            FrameImageBox NumberImage = CreateFrameImageBox(PinBoxImageName);
            NumberImage.FolderPath = ResourceUtility.GetCommonResourcePath("i_img_asterisk");
            NumberImage.UnitSizeWidth = 2;
            NumberImage.UnitSizeHeight = 2;
            NumberImage.ClearBackground();
            // The asterisk starts hidden and is found through "PinBox{arrayIndex}Image".
            NumberImage.Hide();
            AddToElementTree(PinBoxImageName, NumberImage);
        } // End of CreatePinBox
    }
} // Tizen.TV.FLUX.Component
