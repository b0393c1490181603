/*
 * Lays out a popup whose buttons sit beside a Custom area instead of below it. The root keeps a
 * fixed width, and its height may grow by one gap plus the tallest message. Under the info area it
 * resizes the message at "1-2-2" and adds a horizontal row at "1-2-3". That row holds the Custom
 * area at "1-2-3-1" and a vertical button column at "1-2-3-2". Each button from the base
 * CreateButton gets a 34-unit width and the path "1-2-3-2-{index}".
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
    /// Popup Preset PPopupBasicRight01.
    /// </summary>
    public class PPopupBasicRight01 : PopupPresetBase
    {
        /// <summary>
        /// Popup Preset PPopupBasicRight01.
        /// </summary>
        public PPopupBasicRight01() : base()
        {
            Initialize();
        }//End of Constructor



        //Override
        internal override void UpdateButtonProperties(ButtonBasicText buttonText, int index)
        {
            string TreeDepth = $"1-2-3-2-{index}";
            // The Name is set to the path before sizing; AddToPopupElementTree later sets it to
            // the same value.
            buttonText.Name = TreeDepth;
            TextBox Label = buttonText.GetElement("Label") as TextBox;
            if (Label != null)
            {
                // Text enlargement is turned off only when the button has a TextBox element named
                // "Label".
                Label.IsTextEnlarge = false;
            }
            buttonText.UnitSizeWidth = 34;
            buttonText.UnitSizeHeight = 9;
            buttonText.MaximumUnitSize = new UnitSize(34, 9);
            // The width is fixed at 34 units, and only the height varies, between 8 and 9.
            buttonText.MinimumUnitSize = new UnitSize(34, 8);

            AddToPopupElementTree(TreeDepth, buttonText, "Button" + $"{index}");
        }

        private void Initialize()
        {
            if (RootLayout)
            {
                Layout RootLayout = this.RootLayout;
                RootLayout.UnitSizeWidth = Constant.POPUP_ROOT_MIN_WIDTH;
                RootLayout.UnitSizeHeight = Constant.POPUP_ROOT_MAX_HEIGHT_BUTTON;
                RootLayout.MinimumUnitSize = new UnitSize(Constant.POPUP_ROOT_MIN_WIDTH, Constant.POPUP_ROOT_MAX_HEIGHT_BUTTON);
                // The maximum height adds one item gap and the tallest message to the base height,
                // so the root can grow when a message is shown.
                RootLayout.MaximumUnitSize = new UnitSize(Constant.POPUP_ROOT_MIN_WIDTH, Constant.POPUP_ROOT_MAX_HEIGHT_BUTTON + Constant.POPUP_ITEM_GAP + Constant.POPUP_MESSAGE_MAX_HEIGHT);
            }

            // Level3.1-2 Message
            if (Message)
            {
                Message.UnitSizeWidth = 109;
                Message.UnitSizeHeight = Constant.POPUP_MESSAGE_MIN_HEIGHT;
                Message.MinimumUnitSize = new UnitSize(109, Constant.POPUP_MESSAGE_MIN_HEIGHT);
                Message.MaximumUnitSize = new UnitSize(109, Constant.POPUP_MESSAGE_MAX_HEIGHT);
            }
            // The message keeps the path "1-2-2" and the name "Message" that the base popup gave
            // it.
            AddToElementTree("1-2-2", Message, "Message");

            //Level3.1-3
            Layout L_FlexH = new Layout(LayoutTypes.FlexH);
            if (L_FlexH)
            {
                L_FlexH.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent; // MatchParent
                L_FlexH.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Wrap;
                L_FlexH.LayoutParam.ItemGap = Constant.POPUP_CUSTOM_BUTTON_AREA_ITEM_GAP;
                L_FlexH.LayoutParam.Align = Aligns.Center; //Align CustomBottom Button Top Layout
                L_FlexH.LayoutParam.Rearrange = RearrangeRules.Off;
                L_FlexH.UnitSize = new UnitSize((Constant.POPUP_ROOT_MIN_WIDTH - Constant.POPUP_PADDING_LEFT - Constant.POPUP_PADDING_RIGHT),
                            Constant.POPUP_CUSTOM_BUTTON_AREA_MAX_HEIGHT);
            }
            AddToElementTree("1-2-3", L_FlexH, "L_FlexH");
            AddToElementTree("1-2-3", L_FlexH, "CustomButtonArea");
            // This one row is registered under three names: "L_FlexH", "CustomButtonArea" and
            // "ContentsArea" all lead to "1-2-3".
            AddToElementTree("1-2-3", L_FlexH, "ContentsArea");

            //Level4.1-3
            // Pay Attention: Custom is  ElementName["1-2"] child layout.
            this.Custom = new Layout(LayoutTypes.FlexV)
            {
                ThemeBackgroundColorChip = "CC_BG9100",
                UnitSizeWidth = ((Constant.POPUP_ROOT_MIN_WIDTH - Constant.POPUP_PADDING_LEFT - Constant.POPUP_PADDING_RIGHT - Constant.POPUP_CUSTOM_BUTTON_AREA_ITEM_GAP) / 2),
                UnitSizeHeight = Constant.POPUP_CUSTOM_BUTTON_AREA_MAX_HEIGHT
            };

            // Set Radius
            Utility.SetUnitCornerRadius(this.Custom, (Vector4)Utility.GetUnitCornerRadiusSize(Constant.CORNER_RADIUS_DEFAULT_TYPE));

            // Custom takes half of the row's inner width after the item gap, rounded down by
            // integer division; an inner width of 100 with a gap of 3 gives 48.
            AddToElementTree("1-2-3-1", Custom, "Custom");

            // Pay Attention: ElementName[1-2-3] child layout.
            this.ButtonLayout = new Layout(LayoutTypes.FlexV)
            {
                UnitSizeWidth = ((Constant.POPUP_ROOT_MIN_WIDTH - Constant.POPUP_PADDING_RIGHT) / 2),
                UnitSizeHeight = Constant.POPUP_CUSTOM_BUTTON_AREA_MAX_HEIGHT
            }; // Design is how to use Layout LayoutParam

            // The column is half of the root width minus the right padding, rounded down, and its
            // buttons stack vertically, aligned left-center.
            ButtonLayout.LayoutParam.ItemGap = 1;
            ButtonLayout.LayoutParam.Align = Aligns.LeftCenter;
            ButtonLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Fixed;
            ButtonLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Reserved;
            AddToElementTree("1-2-3-2", ButtonLayout, "FlexV2");
            // Like the row above, the column can be reached under two names.
            AddToElementTree("1-2-3-2", ButtonLayout, "Buttons");

        }//End of Initialize



    }//End of PPopupBasicRight01
}// End of Namesapce
