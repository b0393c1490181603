using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The bar, handle and tooltip of a slider, moved by steps between its minimum and maximum value.</summary>
    public class Slider : Component
    {
        public class ValueChangedArgs : EventArgs
        {
        }
    }
}
