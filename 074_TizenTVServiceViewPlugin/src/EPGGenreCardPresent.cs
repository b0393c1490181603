/*
 * Builds the genre card's element tree. A centred linear base layout holds a 38 by 14 absolute
 * layout with the rounded, stroked background image, followed by a 31 by 10 absolute area pinned
 * right-centre that holds a multi-line title. The image and the text are registered under the
 * shared element names, which EPGTileCard looks up to fill them. No element is registered under
 * the icon name, so genre cards have no icon image.
 */
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;

namespace Tizen.TV.Service.ViewPlugin
{
    class EPGGenreCardPresent : CardPresetBase
    {
        public EPGGenreCardPresent()
        {
            var baseLayout = new Layout(LayoutTypes.Linear);
            baseLayout.LayoutParam.Align = Aligns.Center;
            // Each key adds one dash segment to the key of the layout it belongs under: for
            // example, 1-2-1-1 follows 1-2-1, and 1-2-2-1 follows 1-2-2.
            AddToElementTree("1-2", baseLayout);

            // iconarea
            var iconLayout = new Layout(LayoutTypes.Absolute) { UnitSize = new UnitSize(Const.EPG_GENRE_CARD_WIDTH, Const.EPG_GENRE_CARD_HEIGHT) };
            iconLayout.LayoutParam.Align = Aligns.Center;
            AddToElementTree("1-2-1", iconLayout);
            var mainIcon = new ImageBox("C_ImageBox_01")
            {
                Name = "Background",
                UnitSize = new UnitSize(Const.EPG_GENRE_CARD_WIDTH, Const.EPG_GENRE_CARD_HEIGHT),
                ScaleType = ImageBox.ScaleTypes.Fill,
                RoundCornerEnabled = true,
                StrokeEnabled = true,
                UnitCornerRadiusSizeType = UnitCornerRadiusSizeTypes.SMALL_L,
            };
            AddToElementTree("1-2-1-1", mainIcon, Const.ELEMENT_MAIN_IMAGE);

            // info
            var infoLayout = new Layout(LayoutTypes.Absolute) { UnitSize = new UnitSize(31, 10) };
            infoLayout.LayoutParam.Align = Aligns.RightCenter;
            infoLayout.LayoutParam.Padding.Right = 2;
            AddToElementTree("1-2-2", infoLayout);

            var mainText = new TextBox("C_TextBoxMultiLine_01") { UnitSize = new UnitSize(21, 10), PointSize = Constant.T24, TextWeight = "QuavilorOneUI_700", OverflowOption = 2, HorizontalAlign = HorizontalAlignment.Begin, VerticalAlign = VerticalAlignment.Center };
            mainText.ThemeColor["TextColor"].ColorChip = "CC_Basic1100";
            AddToElementTree("1-2-2-1", mainText, Const.ELEMENT_MAIN_TEXT);
        }
    }
}
