using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// Image Tile Overlay Preset contatins - C_ImageTileOverlay_01, 02, 03.
    /// these presets are based on Unit Size.
    /// </summary>
    public class CImageTileOverlayBase : ImageTilePreset
    {
        /// <summary>
        /// CImageTileOverlayBase Constructor
        /// </summary>
        public CImageTileOverlayBase()
        {
            AddToElementTree("1-2", MainImage, "MainImage");

            // Bottom padding is removed so the text tile at "1-3-4" touches the bottom edge of the
            // tile.
            AdditionalArea.LayoutParam.Padding.Bottom = 0;
            AddToElementTree("1-3", AdditionalArea, ADDITIONALAREA);

            // Indexes are reserved with null elements for lazy creation. CheckBox and InfoTray
            // later look up these indexes. InfoTray and AdditionalInfo1 share "1-3-2".
            AddToElementTree("1-3-1", null, CHECKBOX);
            AddToElementTree("1-3-2", null, INFOTRAY);
            AddToElementTree("1-3-2", null, "AdditionalInfo1");
            AddToElementTree("1-3-3", null, "AdditionalInfo2");
        }
    }
}
