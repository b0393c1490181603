/*
 * Extends the base popup tree into a bottom-button popup. The root width is pinned, a hidden
 * rounded Custom area goes at "1-2-3", and a hidden horizontal button row goes at "1-2-4" beneath
 * it. Buttons made by the base CreateButton pass through UpdateButtonProperties, which sizes each
 * one and registers it at "1-2-4-{index}" as "Button{index}" before it is added into that row.
 */
using System.ComponentModel;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Components;
using Tizen.NUI.Accessibility;
using Tizen.TV.UIFW.UIConfig;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// Popup Preset PPopupBasicBottom01.
    /// </summary>
    public class PPopupBasicBottom01 : PopupPresetBase
    {
        /// <summary>
        /// Popup Preset PPopupBasicBottom01.
        /// </summary>
        public PPopupBasicBottom01() : base()
        {
            Initialize();
        }//End of Constructor



        //Override
        internal override void UpdateButtonProperties(ButtonBasicText buttonText, int index)
        {
            // Button paths sit directly under the row; for example, index 2 gives "1-2-4-2".
            string TreeDepth = $"1-2-4-{index}";

            buttonText.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Reserved;
            buttonText.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Fixed;
            buttonText.UnitSizeWidth = 45;
            buttonText.UnitSizeHeight = 9;

            buttonText.MaximumUnitSize = new UnitSize(45, 9);
            // The width may shrink from 45 down to 19 units and the height from 9 to 8.
            buttonText.MinimumUnitSize = new UnitSize(19, 8);
            AddToPopupElementTree(TreeDepth, buttonText, "Button" + $"{index}");

        }//End of UpdateButtonProperties

        private void Initialize()
        {
            if (RootLayout != null)
            {
                // This local shadows the field, and both refer to the same layout.
                Layout RootLayout = this.RootLayout;
                RootLayout.UnitSizeWidth = Constant.POPUP_ROOT_MIN_WIDTH;
                RootLayout.UnitSizeHeight = Constant.POPUP_ROOT_MAX_HEIGHT;
                RootLayout.MinimumUnitSize = new UnitSize(Constant.POPUP_ROOT_MIN_WIDTH, Constant.POPUP_ROOT_MIN_HEIGHT);
                // Minimum and maximum share one width, so only the height varies, between the
                // minimum and maximum root heights.
                RootLayout.MaximumUnitSize = new UnitSize(Constant.POPUP_ROOT_MIN_WIDTH, Constant.POPUP_ROOT_MAX_HEIGHT);
            }

            //Level3.2-3
            Custom = new Layout(LayoutTypes.FlexV);
            if (Custom)
            {
                Layout Custom = this.Custom;
                Custom.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
                Custom.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Reserved;
                // The Custom height leaves room for the largest landscape content plus one item
                // gap and one minimum button height.
                Custom.UnitSizeHeight = (Constant.POPUP_CUSTOM_MAX_HEIGHT_IN_LANDSCAPE_MODE +
                           Constant.POPUP_ITEM_GAP + // + Gap
                           Constant.POPUP_BUTTON_MIN_HEIGHT); // + Button                

                // Set Theme
                Custom.ThemeBackgroundColorChip = "CC_BG9100";

                // Set Radius
                Utility.SetUnitCornerRadius(Custom, (Vector4)Utility.GetUnitCornerRadiusSize(Constant.CORNER_RADIUS_DEFAULT_TYPE));

            }
            // Custom starts hidden, and so does the button row below.
            Custom.Hide();
            AddToElementTree("1-2-3", Custom, "Custom");

            //Level3.2-4
            ButtonLayout = new Layout(LayoutTypes.Linear);
            ButtonLayout.LayoutParam.Padding = new Padding
            {
                Left = 0,
                Right = 0,
                Top = 1,
                Bottom = 0
            };
            ButtonLayout.LayoutParam.ItemGap = 1;
            ButtonLayout.LayoutParam.Align = Aligns.BottomCenter;
            ButtonLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            ButtonLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Fixed;
            // The width is the widest root width minus both side paddings.
            ButtonLayout.UnitSizeWidth = Constant.POPUP_ROOT_MAX_WIDTH - Constant.POPUP_PADDING_LEFT - Constant.POPUP_PADDING_RIGHT; // If Root 121, 109
            ButtonLayout.UnitSizeHeight = Constant.POPUP_BUTTON_MIN_HEIGHT;
            ButtonLayout.Hide();
            AddToElementTree("1-2-4", ButtonLayout, "L_Linear");
            // The same row is registered a second time, under the name "Buttons".
            AddToElementTree("1-2-4", ButtonLayout, "Buttons");


        }//End of Initialize



    }//End of PPopupBasicBottom01
}// End of Namesapce
