/*
 * Places a small logo image in the bottom-right corner of a given background layer, inside a
 * window-sized vertical layout with bottom and right padding. The constructor builds the layout
 * and the image and leaves them hidden. Callers use Show and Hide to toggle them,
 * ResetbgLayoutSize to read the configured window size again, and Destroy to dispose both.
 */
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.TV.UIFW.UIConfig;
using NUIView = Tizen.NUI.BaseComponents.View;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    class BottomKnoxLogoView
    {
        private Layout bgLayer = null;
        private Layout bgLayout = null;
        private ImageBox image = null;

        public BottomKnoxLogoView(Layout bgLayer)
        {
            this.bgLayer = bgLayer;

            if (bgLayout == null)
            {
                bgLayout = new Layout(LayoutTypes.FlexV)
                {
                    Name = "bgLayout",
                    UnitSize = new UnitSize(VPGUIConfig.CONTENT_WIDTH, VPGUIConfig.WINDOW_UNIT_HEIGHT)
                };
                bgLayout.LayoutParam.ItemGap = 0;
                bgLayout.LayoutParam.Align = Aligns.BottomRight;
                bgLayout.LayoutParam.Padding.Bottom = 3;
                bgLayout.LayoutParam.Padding.Right = 6;
                bgLayer.Add(bgLayout);
            }

            if (image == null)
            {
                // The overlay color is switched on, so the theme chip tints the logo image.
                image = new ImageBox
                {
                    UnitSize = new UnitSize(27, 5),
                    ResourceUrl = ResourceUtility.GetResourcePath("com.quavilor.tv.csfs", "i_logo_knox_default.svg"),
                    ThemeOverlayColorChip = "CC_Basic130",
                    UseOverlayColor = true
                };
            }
            bgLayout.Add(image);
            // The logo starts hidden and stays invisible until Show is called.
            bgLayout.Hide();

            bgLayout.UpdateLayout();
        }

        /// <summary>
        /// Reads the shared content width and window height again; the constructor read them only
        /// once, at creation.
        /// </summary>
        public void ResetbgLayoutSize()
        {
            bgLayout.UnitSizeHeight = VPGUIConfig.WINDOW_UNIT_HEIGHT;
            bgLayout.UnitSizeWidth = VPGUIConfig.CONTENT_WIDTH;
            bgLayout.UpdateLayout();
        }

        public void Destroy()
        {
            EraseUtil.DisposeAndEraseLayout(ref bgLayout);
            EraseUtil.DisposeAndEraseComponent(ref image);
        }

        internal void Show()
        {
            bgLayout.Show();
        }

        internal void Hide()
        {
            bgLayout.Hide();
        }
    }
}
