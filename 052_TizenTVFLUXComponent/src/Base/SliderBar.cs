using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>A bar of a slider (its track, the part up to the value, the preloaded part), drawn in its bar colour.</summary>
    internal class SliderBar : Component
    {
        internal SliderBar()
        {
            Focusable = false;
        }

        /// <summary>The colour of the bar.</summary>
        internal Color BarColor
        {
            get => BackgroundColor;
            set => BackgroundColor = value;
        }
    }
}
