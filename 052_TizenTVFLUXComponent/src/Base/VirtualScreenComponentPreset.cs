using System;
using Tizen.NUI;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// The preset of a VirtualScreenComponent: a root ("1") filling the component; its thumbnail image is made on
    /// first use.
    /// </summary>
    public class VirtualScreenComponentPreset : PresetBase
    {
        internal Layout RootLayout = null;
        internal ImageBox ThumbnailImage = null;

        public VirtualScreenComponentPreset() : base()
        {
            RootLayout = new Layout(LayoutTypes.Frame) { Name = "RootLayout" };
            AddToElementTree("1", RootLayout, "RootLayout");
        }

        /// <summary>Makes the thumbnail image, filling the root (the caller places it).</summary>
        internal void CreateImageBox()
        {
            ThumbnailImage = new ImageBox() { Name = "ThumbnailImage" };
            ThumbnailImage.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            ThumbnailImage.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            elements["1-1"] = ThumbnailImage;
            ElementName["ThumbnailImage"] = "1-1";
        }

        internal override void Destroy()
        {
            base.Destroy();
            RootLayout = null;
            ThumbnailImage = null;
        }
    }
}
