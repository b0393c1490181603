/*
 * Builds the element tree of a stacked progress bar in its constructor: a vertical root layout, a
 * value row, the bar area and a second value row. Each element is registered with AddToElementTree
 * under a dash id that encodes its place. CreateValueRow builds both rows the same way and hands
 * back their two text boxes through out parameters, which land in the internal fields. Destroy
 * lets the base class tear down and then drops those references.
 */
using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// The preset of a stacked progress bar: a root column ("1") of a value row ("1-1": current and total value
    /// texts "1-1-1", "1-1-2"), the bar ("1-2") and a second value row ("1-3": "1-3-1", "1-3-2").
    /// </summary>
    public class CProgressBarStack01 : PresetBase
    {
        internal Layout RootLayout = null;
        internal Component ProgressBar = null;
        internal TextBox CurrentValue1 = null;
        internal TextBox TotalValue1 = null;
        internal TextBox CurrentValue2 = null;
        internal TextBox TotalValue2 = null;

        public CProgressBarStack01() : base()
        {
            RootLayout = new Layout(LayoutTypes.FlexV) { Name = "RootLayout" };
            RootLayout.LayoutParam.ItemGap = 1;
            AddToElementTree("1", RootLayout, "RootLayout");

            // Row 1 uses the ids "1-1", "1-1-1" and "1-1-2" and names ending in 1. The bar takes
            // "1-2", and row 2 below takes "1-3", "1-3-1" and "1-3-2" with names ending in 2.
            CreateValueRow("1-1", 1, out CurrentValue1, out TotalValue1);

            ProgressBar = CreateComponentArea("ProgressBar");
            ProgressBar.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            ProgressBar.UnitSizeHeight = 1;
            AddToElementTree("1-2", ProgressBar, "ProgressBar");

            CreateValueRow("1-3", 2, out CurrentValue2, out TotalValue2);
        }

        /// <summary>
        /// id is the row's element id and the prefix of its children's ids; line only makes the
        /// names distinct, so two rows with the same line would share names.
        /// </summary>
        private void CreateValueRow(string id, int line, out TextBox currentValue, out TextBox totalValue)
        {
            var valueLayout = CreateLayout("ValueLayout" + line, LayoutTypes.FlexH);
            valueLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            valueLayout.UnitSizeHeight = 4;
            AddToElementTree(id, valueLayout, valueLayout.Name);

            // Begin and End alignment with Shared width put the current value at the row's start
            // and the total at its end.
            currentValue = CreateTextBox("C_TextBoxSingleLine_01", "CP_Info1100", Constant.T20, HorizontalAlignment.Begin);
            currentValue.Name = "CurrentValue" + line;
            currentValue.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Shared;
            AddToElementTree(id + "-1", currentValue, currentValue.Name);

            totalValue = CreateTextBox("C_TextBoxSingleLine_01", "CP_Info1100", Constant.T20, HorizontalAlignment.End);
            totalValue.Name = "TotalValue" + line;
            totalValue.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Shared;
            AddToElementTree(id + "-2", totalValue, totalValue.Name);
        }

        internal override void Destroy()
        {
            // The base Destroy runs first, while the fields still point at the children.
            base.Destroy();
            RootLayout = null;
            ProgressBar = null;
            CurrentValue1 = null;
            TotalValue1 = null;
            CurrentValue2 = null;
            TotalValue2 = null;
        }
    }
}
