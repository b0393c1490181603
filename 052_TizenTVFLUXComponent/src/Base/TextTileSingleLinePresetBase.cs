using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The preset of a single-line text tile.</summary>
    public class TextTileSingleLinePresetBase : TextTilePreset
    {
    }
}
