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
    /// The class that includes the Data and UI of the Text Tile Preset "2x1 [1 line] Static Mode 02".
    /// </summary>
    public class CTextTileSingleLine02 : TextTileSingleLinePresetBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public CTextTileSingleLine02() : base()
        {
            // Main image
            AddToElementTree("1-2-2", null, MAINIMAGE);
            if (MainText != null)
            {
                // Weight 3 sets MainText's share of its row relative to the other items in it.
                MainText.LayoutParam.Weight = 3;
            }

            // Sub text (made here, so it is found by name; hidden until a text is set)
            AddToElementTree("1-2-3-1-2", null, "SubText1");
            SubText1.Hide();

            // Progress bar (the channel list resets it on each of its channel tiles)
            AddToElementTree("1-2-3-2", null, PROGRESSBAR);

            // Component area (the channel list puts its icons' info tray in it)
            AddToElementTree("1-2-4", null, "ComponentArea");
        }

        /// <summary>
        /// Begin keeps the original settings; End is used when the direction must be mirrored.
        /// </summary>
        internal override void UpdateSubText1(UIDirection UIDirection)
        {
            if (true == Utility.NeedKeepOriginalSettings(UIDirection))
            {
                SubText1.HorizontalAlign = TizenHorizontalAlignment.Begin;
            }
            else
            {
                SubText1.HorizontalAlign = TizenHorizontalAlignment.End;
            }
        }
    }
}
