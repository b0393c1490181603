using System.ComponentModel;
using Tizen.Applications;
using Tizen.NUI.BaseComponents;
using Tizen.TV.UIFW.UIConfig;
using static Tizen.TV.FLUX.Component.Constant;
using static Tizen.TV.FLUX.Component.StateUtility;
using TizenHorizontalAlignment = Tizen.NUI.HorizontalAlignment;
using TizenVerticalAlignment = Tizen.NUI.VerticalAlignment;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// The class that includes the Data and UI of the Text Tile Preset "2x1 [1 line] Static Mode 03".
    /// </summary>
    public class CTextTileSingleLine03 : TextTileSingleLinePresetBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public CTextTileSingleLine03() : base()
        {
            // Main image
            AddToElementTree("1-2-2", null, MAINIMAGE);

            // Sub text
            AddToElementTree("1-2-3-1-2", null, "SubText1");
        }
    }
}
