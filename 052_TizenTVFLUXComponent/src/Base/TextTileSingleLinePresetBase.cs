using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// The preset of a single-line text tile: the main text ("1-2-3-1-1") in a text row ("1-2-3-1") that may also
    /// hold a sub text.
    /// </summary>
    public class TextTileSingleLinePresetBase : TextTilePreset
    {
        public TextTileSingleLinePresetBase() : base()
        {
            var textLayout = new Layout(LayoutTypes.FlexH) { Name = "TextLayout" };
            textLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            textLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            textLayout.LayoutParam.ItemGap = 1;
            textLayout.LayoutParam.Align = Aligns.LeftCenter;
            AddToElementTree("1-2-3-1", textLayout, "TextLayout");

            MainText = CreateTextBox("C_TextBoxSingleLine_01", "CP_Info1100", Constant.T28, HorizontalAlignment.Begin);
            MainText.Name = "MainText";
            MainText.UnitSizeHeight = MainTextHeight;
            MainText.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Shared;
            AddToElementTree("1-2-3-1-1", MainText, "MainText");
        }

        /// <summary>The sub text, made (where the preset has a place for it) on first use.</summary>
        internal TextBox SubText1R => SubText1;

        internal override void UpdateMainText(UIDirection UIDirection)
        {
            MainText.HorizontalAlign = Utility.NeedKeepOriginalSettings(UIDirection) ? HorizontalAlignment.Begin : HorizontalAlignment.End;
        }
    }
}
