using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The text weights (the TextBox.TextWeight values) of the presets.</summary>
    internal static class FontWeights
    {
        internal const string FontWeight_QuavilorOneUI_500 = "QuavilorOneUI_500";
    }
}
