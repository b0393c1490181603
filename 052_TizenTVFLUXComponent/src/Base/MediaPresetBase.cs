/*
 * Builds a media tile's element tree when constructed: a frame root with two children, a thumbnail
 * image and a main-contents frame, both filling the root so they share its whole area. The
 * additional-info layout is not put in the tree here. CreateAdditionalInfo only builds a filling
 * frame and returns it, so the caller must place it and store it in AdditionalInfo. Destroy runs
 * the base teardown and then clears every reference, AdditionalInfo included.
 */
using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// The preset of a MediaComponent: a root ("1") holding the thumbnail image ("1-1") and the main contents
    /// ("1-2"); the additional info layout is made when it is first set.
    /// </summary>
    public class MediaPresetBase : PresetBase
    {
        internal Layout RootLayout = null;
        internal ImageBox ThumbnailImage = null;
        internal Layout MainContents = null;
        internal Layout AdditionalInfo = null;

        public MediaPresetBase() : base()
        {
            RootLayout = new Layout(LayoutTypes.Frame) { Name = "RootLayout" };
            AddToElementTree("1", RootLayout, "RootLayout");

            ThumbnailImage = new ImageBox() { Name = "ThumbnailImage" };
            ThumbnailImage.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            ThumbnailImage.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            AddToElementTree("1-1", ThumbnailImage, "ThumbnailImage");

            MainContents = new Layout(LayoutTypes.Frame) { Name = "MainContents" };
            MainContents.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            MainContents.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            AddToElementTree("1-2", MainContents, "MainContents");
        }

        /// <summary>A layout for the additional info, filling the root.</summary>
        internal Layout CreateAdditionalInfo()
        {
            // Each call returns a new, separate layout. Two calls give two layouts, and neither is
            // stored in AdditionalInfo.
            var additionalInfo = new Layout(LayoutTypes.Frame) { Name = "AdditionalInfo" };
            additionalInfo.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            additionalInfo.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            return additionalInfo;
        }

        internal override void Destroy()
        {
            base.Destroy();
            RootLayout = null;
            ThumbnailImage = null;
            MainContents = null;
            AdditionalInfo = null;
        }
    }
}
