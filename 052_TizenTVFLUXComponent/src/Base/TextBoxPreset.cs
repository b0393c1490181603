using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The preset of a TextBox: the text box is its own element, so the preset has no element tree.</summary>
    public class TextBoxPreset : PresetBase
    {
    }
}
