using System.ComponentModel;
using Tizen.NUI.BaseComponents;
using Tizen.TV.UIFW.UIConfig;
using static Tizen.TV.FLUX.Component.Constant;
using static Tizen.TV.FLUX.Component.StateUtility;
using TizenHorizontalAlignment = Tizen.NUI.HorizontalAlignment;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// The class that includes the Data and UI of the Text Tile Preset "2x1 [1 line] Static Mode 04".
    /// </summary>
    public class CTextTileSingleLine04 : TextTileSingleLinePresetBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public CTextTileSingleLine04() : base()
        {
            // Override main image size value.
            MainImageUnitSizeWidth = 5;
            // Both sizes are set before the main image is added to the tree below.
            MainImageUnitSizeHeight = 5;

            // Main image
            AddToElementTree("1-2-2", null, MAINIMAGE);
            // The info area width is reserved rather than shared.
            MainInfoArea.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Reserved;
        }

        internal override void SetComponentProperty(Component component)
        {
            // The base applies its settings first, then the 49x10 unit size overrides them.
            base.SetComponentProperty(component);

            // Alter component to satisfy 2x1-[1 line] Static Mode 04
            component.UnitSizeWidth = 49;
            component.UnitSizeHeight = 10;
        }
    }
}
