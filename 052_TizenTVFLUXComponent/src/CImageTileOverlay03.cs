/*
 * Sets up a three-row overlay on an image tile from a double-line text tile at unit height 12. The
 * main text is larger, and the first sub text is smaller with a separate color preset. Base
 * constructors run first, so the image and additional area already exist when this body starts.
 */
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.UIFW.UIConfig;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// 3 line preset base class for image tile overlay
    /// </summary>
    public class CImageTileOverlay03 : CImageTileOverlayBase
    {
        /// <summary>
        /// C_ImageTileOverlay_03
        /// </summary>
        public CImageTileOverlay03()
        {
            CreateMainInfo("1-3-4", "C_TextTileDoubleLine_01", 12);
            AddToElementTree("1-3-4", MainInfo, "TextTile");
            AddToElementTree("1-3-4", MainInfo, "MainInfo");

            MainInfo.ThemeColor["PlaneColorInternal"].ColorChip = "CC_BG260";

            //Text color, size update
            if (MainInfo.GetElement("MainText") is TextBox mainText)
            {
                mainText.PointSize = Constant.T24;
                mainText.ThemeTextColorPreset = "CP_Info1100A";
                // Here the height is set on the main text itself rather than on a MainTextLayout
                // element, and the sub text layout gets 4.
                mainText.UnitSizeHeight = 5;
            }
            if (MainInfo.GetElement("SubText1") is TextBox subText1)
            {
                subText1.PointSize = Constant.T20;
                subText1.ThemeTextColorPreset = "CP_Info180A";
            }
            if (MainInfo.GetElement("SubTextLayout") is Layout subTextLayout)
            {
                subTextLayout.UnitSizeHeight = 4;
            }

            MainInfo.LayoutParam.ItemAlign = Aligns.BottomCenter;
        }
    }
}
