using System;
using Tizen.NUI;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// The preset of a basic button: a root ("1") holding the background plate ("1-1") and a row ("1-2", named
    /// "Layout") of the icon ("1-2-1") and the label ("1-2-2"), either of which a preset may leave out.
    /// </summary>
    public class ButtonBasicPresetBase : PresetBase
    {
        internal Layout RootLayout = null;
        internal UIPlate Background = null;
        internal Layout LayoutFlexH = null;
        internal ImageBox Icon = null;
        internal TextBox Label = null;

        public ButtonBasicPresetBase() : this(false, true)
        {
        }

        /// <summary>A button preset with or without an icon and a label.</summary>
        internal ButtonBasicPresetBase(bool hasIcon, bool hasLabel) : base()
        {
            RootLayout = new Layout(LayoutTypes.Frame) { Name = "RootLayout" };
            AddToElementTree("1", RootLayout, "RootLayout");

            Background = CreateUIPlate("RoundRect", true);
            Background.Name = "Background";
            Background.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            Background.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            AddToElementTree("1-1", Background, "Background");

            LayoutFlexH = new Layout(LayoutTypes.FlexH) { Name = "Layout" };
            LayoutFlexH.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            LayoutFlexH.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            LayoutFlexH.LayoutParam.Align = Aligns.Center;
            LayoutFlexH.LayoutParam.ItemGap = 1;
            LayoutFlexH.LayoutParam.Padding = new Padding(2, 2, 0, 0);
            AddToElementTree("1-2", LayoutFlexH, "Layout");

            if (hasIcon)
            {
                // The icon shows in the button, which takes the focus.
                Icon = new ImageBox() { Name = "Icon", Focusable = false };
                Icon.UnitSizeWidth = 4;
                Icon.UnitSizeHeight = 4;
                AddToElementTree("1-2-1", Icon, "Icon");
            }

            if (hasLabel)
            {
                Label = CreateTextBox("C_TextBoxSingleLine_01", "CP_Info1100", Constant.T24, HorizontalAlignment.Center);
                Label.Name = "Label";
                Label.UnitSizeHeight = 4;
                Label.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Shared;
                AddToElementTree("1-2-2", Label, "Label");
            }
        }

        internal override void Destroy()
        {
            base.Destroy();
            RootLayout = null;
            Background = null;
            LayoutFlexH = null;
            Icon = null;
            Label = null;
        }
    }
}
