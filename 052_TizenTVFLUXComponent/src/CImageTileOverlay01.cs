/*
 * Sets up a one-line text overlay on an image tile. It builds the main info tile from a
 * single-line preset at unit height 8 and restyles its text. Base constructors have already built
 * the image, the additional area and their tree entries.
 */
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.UIFW.UIConfig;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// 1 line preset base class for image tile overlay
    /// </summary>
    public class CImageTileOverlay01 : CImageTileOverlayBase
    {
        /// <summary>
        /// C_ImageTileOverlay_01
        /// </summary>
        public CImageTileOverlay01()
        {
            // MainInfo stays null until this call, so every GetElement lookup below depends on it
            // running first.
            CreateMainInfo("1-3-4", "C_TextTileSingleLine_01", 8);
            AddToElementTree("1-3-4", MainInfo, "TextTile");
            AddToElementTree("1-3-4", MainInfo, "MainInfo");
            
            //Text color, size update
            if (MainInfo.GetElement("MainText") is TextBox mainText)
            {
                mainText.ThemeTextColorPreset = "CP_Info1100A";
                mainText.PointSize = Constant.T24;
            }
            if (MainInfo.GetElement("MainTextLayout") is Layout mainTextLayout)
            {
                mainTextLayout.UnitSizeHeight = 5;
            }

            MainInfo.ThemeColor["PlaneColorInternal"].ColorChip = "CC_BG260";
            MainInfo.LayoutParam.ItemAlign = Aligns.BottomCenter;
        }
    }
}
