/*
 * Shows a logo image that fades in and out on a background layer and tracks whether it is on
 * screen. Show builds the layout and image on first use, adds them to the caller's layer and plays
 * a five-second opacity animation. Visible is true while that animation runs and is cleared by its
 * Finished event or by Hide. Hide stops the animation and disposes everything, so the next Show
 * rebuilds from scratch.
 */
using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.TV.Service.ViewPlugin.Page;
using Tizen.TV.UIFW;
using Tizen.TV.UIFW.UIConfig;
using Resource = Tizen.TV.UIFW.UIConfig.Resource;
using UIConstants = Tizen.TV.UIFW.UIConstant;
using UnitSize = Tizen.TV.FLUX.UnitSize;
using TextAlignment = Tizen.TV.UIFW.UIConstant.TextAlignment;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    internal class PowerOnKnoxLogoView
    {
        /// <summary>
        /// True from Play until the animation finishes or Hide runs; no other code sets it.
        /// </summary>
        public bool Visible { get; private set;} = false;
        private Layer bgLayer = null;
        private TV.FLUX.Component.Layout loadingLayout = null;
        private FluxAnimation imageAnimation = null;
        private ImageBox image = null;

        public PowerOnKnoxLogoView(Layer bgLayer)
        {
            this.bgLayer = bgLayer;
        }

        private void CreateAndShowAnimation()
        {
            if (loadingLayout == null)
            {
                // Built only while the field is null and attached to the caller's layer here, so
                // later calls reuse the same layout.
                loadingLayout = new TV.FLUX.Component.Layout(LayoutTypes.Absolute) { Name = "loadingLayout" , UnitSize = new UnitSize(GUIDef.WINDOW_UNIT_WIDTH, GUIDef.WINDOW_UNIT_HEIGHT) };
                loadingLayout.LayoutParam.ItemGap = 0;
                loadingLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
                loadingLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
                loadingLayout.LayoutParam.Align = Aligns.TopCenter;
                bgLayer.Add(loadingLayout);
            }


            if (image == null)
            {
                // Starts fully transparent so nothing appears before the fade-in begins.
                image = new ImageBox { UnitSize = new UnitSize(84, 38), Opacity = 0 };
            }

            string imagePath = Tizen.TV.FLUX.SystemProperty.Instance.UIDirection == UIDirection.RTL ? "i_logo_knox_poweron_rtl" : "i_logo_knox_poweron";

            // The file is picked by direction, then by resolution: a right-to-left UI on a non-4K
            // panel gets the base name plus "_rtl_2k.webp".
            imagePath = imagePath + (FSSystemProperty.Resolution == FSSystemProperty.ImageResolution.Image4K ? ".webp" : "_2k.webp");
            image.ResourceUrl = ResourceUtility.GetResourcePath(Globals.PACKAGE_ID, imagePath);

            loadingLayout.Add(image);

            this.imageAnimation = new FluxAnimation(5000);
            // Across the 5000 ms animation, opacity rises from 0 to 1 between 0 and 1000 ms, stays
            // at 1, then falls back to 0 between 4000 and 5000 ms.
            this.imageAnimation.AnimateTo(this.image, "Opacity", 1, 0, 1000, VPGUIConfig.ALPHAFUNCTION_BASIC);
            this.imageAnimation.AnimateTo(this.image, "Opacity", 0, 4000, 5000, VPGUIConfig.ALPHAFUNCTION_BASIC);

            this.imageAnimation.Finished += ImageAnimation_Finished;

            loadingLayout.UpdateLayout();
            // The layout is updated before it is raised, so the logo sits above the layer's other
            // children with its final placement.
            loadingLayout.RaiseToTop();

            this.imageAnimation.Play();
            Visible = true;
        }

        private void ImageAnimation_Finished(object sender, EventArgs e)
        {
           Visible = false;
        }

        public void DestroyItems()
        {
            EraseUtil.DisposeAndEraseLayout(ref this.loadingLayout);
            EraseUtil.DisposeAndEraseComponent(ref this.image);

            if (this.imageAnimation != null)
            {
                // Detached before disposal so the disposed animation no longer calls back into
                // this view.
                this.imageAnimation.Finished -= ImageAnimation_Finished;
                EraseUtil.DisposeAndEraseAni(ref this.imageAnimation);
            }
        }

        internal void Show()
        {
            CreateAndShowAnimation();
        }

        internal void Hide()
        {
            // Cleared here directly, because DestroyItems below detaches the Finished handler that
            // would otherwise clear it.
            Visible = false;
            imageAnimation.Stop();
            image.Hide();
            DestroyItems();
        }
    }
}
