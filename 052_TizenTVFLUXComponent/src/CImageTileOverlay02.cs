/*
 * Sets up a two-line overlay on an image tile. The main info tile is built from a single-line
 * preset at unit height 9. Its main text and first sub text get the same point size and color
 * preset. Any named element the preset lacks, or that has another type, is skipped by the pattern
 * checks.
 */
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.UIFW.UIConfig;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// 2 line preset base class for image tile overlay
    /// </summary>
    public class CImageTileOverlay02 : CImageTileOverlayBase
    {
        /// <summary>
        /// C_ImageTileOverlay_02
        /// </summary>
        public CImageTileOverlay02()
        {
            CreateMainInfo("1-3-4", "C_TextTileSingleLine_02", 9);
            // The same tile is passed to AddToElementTree twice, at one tree index, under the
            // names TextTile and MainInfo.
            AddToElementTree("1-3-4", MainInfo, "TextTile");
            AddToElementTree("1-3-4", MainInfo, "MainInfo");

            MainInfo.ThemeColor["PlaneColorInternal"].ColorChip = "CC_BG260";

            //Text color, size update
            if (MainInfo.GetElement("MainText") is TextBox mainText)
            {
                mainText.PointSize = Constant.T24;
                mainText.ThemeTextColorPreset = "CP_Info1100A";
            }
            if (MainInfo.GetElement("SubText1") is TextBox subText1)
            {
                subText1.PointSize = Constant.T24;
                subText1.ThemeTextColorPreset = "CP_Info1100A";
            }
            if (MainInfo.GetElement("MainTextLayout") is Layout mainTextLayout)
            {
                mainTextLayout.UnitSizeHeight = 5;
            }

            MainInfo.LayoutParam.ItemAlign = Aligns.BottomCenter;
        }
    }
}
