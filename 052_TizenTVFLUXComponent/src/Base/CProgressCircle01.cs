using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// The preset of a progress circle: a root ("1") holding the circle's frame animation ("1-1") and the current
    /// value text over it ("1-2").
    /// </summary>
    public class CProgressCircle01 : PresetBase
    {
        internal Layout RootLayout = null;
        internal FrameImageBox Indicator = null;
        internal TextBox CurrentValue = null;

        /// <summary>The circle's size in units by size name ("Small", "Medium", "Large"); no size is given, so none is set.</summary>
        private readonly Dictionary<string, int> sizes = new Dictionary<string, int>();

        public CProgressCircle01() : base()
        {
            RootLayout = new Layout(LayoutTypes.Frame) { Name = "RootLayout" };
            AddToElementTree("1", RootLayout, "RootLayout");

            Indicator = CreateFrameImageBox("Indicator");
            Indicator.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            Indicator.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            AddToElementTree("1-1", Indicator, "Indicator");

            CurrentValue = CreateTextBox("C_TextBoxSingleLine_01", "CP_Info1100", Constant.T20, HorizontalAlignment.Center);
            CurrentValue.Name = "CurrentValue";
            CurrentValue.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            CurrentValue.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            AddToElementTree("1-2", CurrentValue, "CurrentValue");
        }

        /// <summary>The circle's size in units for a size name, 0 (keep the size) where none is given.</summary>
        internal int GetSize(string sizeName)
        {
            return sizeName != null && sizes.TryGetValue(sizeName, out int size) ? size : 0;
        }

        /// <summary>Takes the circle's resources for a size name (no resources are given by size, so it keeps them).</summary>
        internal void UpdateResource(string sizeName)
        {
        }

        internal override void Destroy()
        {
            base.Destroy();
            RootLayout = null;
            Indicator = null;
            CurrentValue = null;
        }
    }
}
