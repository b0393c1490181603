/*
 * Builds the launcher card's element tree. A centred base layout holds a title area with the
 * rounded background image, then a 24 by 11 info area with an icon and a single-line text. The
 * title area and the background take their size from GetCardSize, so a subclass can resize both
 * without rebuilding the tree. All three content elements are registered under the shared element
 * names that EPGTileCard reads.
 */
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;

namespace Tizen.TV.Service.ViewPlugin
{
    class EPGLauncherCardPreset : CardPresetBase
    {
        /// <summary>
        /// The constructor calls this, and C# dispatches the call to the override even there, so
        /// EPGLauncherOnlyCardPreset gets 28 by 23. An override must not depend on its own
        /// constructor body, which has not run yet at that point.
        /// </summary>
        protected virtual UnitSize GetCardSize()
        {
            return new UnitSize(Const.EPG_LAUNCHER_CARD_WIDTH, Const.EPG_LAUNCHER_CARD_HEIGHT);
        }

        public EPGLauncherCardPreset()
        {
            var baseLayout = new Layout(LayoutTypes.Linear);
            baseLayout.LayoutParam.Align = Aligns.Center;
            AddToElementTree("1-2", baseLayout);

            // title
            var titleLayout = new Layout(LayoutTypes.Linear) { UnitSize = GetCardSize()  };
            titleLayout.LayoutParam.Align = Aligns.Center;
            AddToElementTree("1-2-1", titleLayout);
            var mainIcon = new ImageBox("C_ImageBox_01")
            {
                Name= "Background",
                UnitSize = GetCardSize(),
                RoundCornerEnabled = true,
                StrokeEnabled = true,
                UnitCornerRadiusSizeType = UnitCornerRadiusSizeTypes.SMALL_L,
            };
            AddToElementTree("1-2-1-1", mainIcon, Const.ELEMENT_MAIN_IMAGE);

            // info
            var infoLayout = new Layout(LayoutTypes.Linear) { UnitSize = new UnitSize(24, 11) };
            infoLayout.LayoutParam.Padding.Top = 2;
            infoLayout.LayoutParam.Align = Aligns.Center;
            AddToElementTree("1-2-2", infoLayout);

            // icon
            var iconImage = new ImageBox("C_ImageBox_01") { Name = "icon", UnitSize = new UnitSize(10, 6), ScaleType = ImageBox.ScaleTypes.Fit};
            AddToElementTree("1-2-2-1", iconImage, Const.ELEMENT_ICON_IMAGE);

            var maintext = new TextBox("C_TextBoxSingleLine_01") { UnitSize = new UnitSize(24, 5), HorizontalAlign = HorizontalAlignment.Center, PointSize = Constant.T24, TextWeight = "QuavilorOneUI_700", OverflowOption = 4 };
            maintext.ThemeColor["TextColor"].ColorChip = "CC_Basic1100";
            AddToElementTree("1-2-2-2", maintext, Const.ELEMENT_MAIN_TEXT);
        }
    }
}
