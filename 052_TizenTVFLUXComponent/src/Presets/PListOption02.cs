using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The preset "P_ListOption_02" of a list.</summary>
    public class PListOption02 : ListBasePresetBase
    {
        public PListOption02() : base()
        {
            // The option list's background, behind its list.
            var background = new Layout(LayoutTypes.Frame) { Name = "Background" };
            background.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            background.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            AddToElementTree("1-2", background, "Background");
            background.LowerToBottom();
        }
    }
}
