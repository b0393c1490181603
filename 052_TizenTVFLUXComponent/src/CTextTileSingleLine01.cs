using System.ComponentModel;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.UIFW.UIConfig;
using static Tizen.TV.FLUX.Component.Constant;
using static Tizen.TV.FLUX.Component.StateUtility;
using TizenHorizontalAlignment = Tizen.NUI.HorizontalAlignment;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// The class that includes the Data and UI of the Text Tile Preset "2x1 [1 line] Static Mode 01".
    /// </summary>
    public class CTextTileSingleLine01 : TextTileSingleLinePresetBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public CTextTileSingleLine01() : base()
        {
            // Fixed text alignment.
            if (MainText != null)
            {
                // Centered regardless of UI direction, because UpdateMainText below does nothing.
                MainText.HorizontalAlign = TizenHorizontalAlignment.Center;
            }
        }

        /// <summary>
        /// Left empty so a direction change never overrides the centered alignment set in the
        /// constructor.
        /// </summary>
        internal override void UpdateMainText(UIDirection UIDirection)
        {
            // Fixed alignment for single line tile preset
            return;
        }
    }
}
