/*
 * Builds the element tree of a wide progress bar in its constructor: a vertical root holding the
 * bar area and, below it, a horizontal row with the current value text at the start and the total
 * value text at the end. Every element is registered with AddToElementTree under a dash id and a
 * name. Destroy lets the base class tear down and then drops the field references.
 */
using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// The preset of a wide progress bar: a root column ("1") of the bar ("1-1") and a row ("1-2") of the current
    /// value text ("1-2-1") and the total value text ("1-2-2").
    /// </summary>
    public class CProgressBarWide01 : PresetBase
    {
        internal Layout RootLayout = null;
        internal Component ProgressBar = null;
        internal TextBox CurrentValue = null;
        internal TextBox TotalValue = null;

        public CProgressBarWide01() : base()
        {
            RootLayout = new Layout(LayoutTypes.FlexV) { Name = "RootLayout" };
            RootLayout.LayoutParam.ItemGap = 1;
            AddToElementTree("1", RootLayout, "RootLayout");

            ProgressBar = CreateComponentArea("ProgressBar");
            ProgressBar.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            ProgressBar.UnitSizeHeight = 1;
            AddToElementTree("1-1", ProgressBar, "ProgressBar");

            // The row fills the parent's width and gets a unit height of 4, against 1 for the bar,
            // and is not kept in a field.
            var valueLayout = new Layout(LayoutTypes.FlexH) { Name = "ValueLayout" };
            valueLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            valueLayout.UnitSizeHeight = 4;
            AddToElementTree("1-2", valueLayout, "ValueLayout");

            CurrentValue = CreateTextBox("C_TextBoxSingleLine_01", "CP_Info1100", Constant.T20, HorizontalAlignment.Begin);
            CurrentValue.Name = "CurrentValue";
            // Both text boxes use Shared width, so they split the row between them.
            CurrentValue.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Shared;
            AddToElementTree("1-2-1", CurrentValue, "CurrentValue");

            TotalValue = CreateTextBox("C_TextBoxSingleLine_01", "CP_Info1100", Constant.T20, HorizontalAlignment.End);
            TotalValue.Name = "TotalValue";
            TotalValue.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Shared;
            AddToElementTree("1-2-2", TotalValue, "TotalValue");
        }

        internal override void Destroy()
        {
            // base.Destroy runs before the fields are cleared.
            base.Destroy();
            RootLayout = null;
            ProgressBar = null;
            CurrentValue = null;
            TotalValue = null;
        }
    }
}
