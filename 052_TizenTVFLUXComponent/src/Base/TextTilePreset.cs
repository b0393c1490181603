using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The preset of a text tile.</summary>
    public class TextTilePreset : PresetBase
    {
        /// <summary>Aligns the texts for a UI direction: the main text, the first sub text, all texts, the optional sub texts.</summary>
        internal virtual void UpdateMainText(UIDirection UIDirection)
        {
        }

        internal virtual void UpdateSubText1(UIDirection UIDirection)
        {
        }

        internal virtual void UpdateTextAlign(UIDirection uiDirection)
        {
        }

        internal virtual void UpdateCreatedOptionalSubTextAlign(UIDirection uiDirection)
        {
        }
    }
}
