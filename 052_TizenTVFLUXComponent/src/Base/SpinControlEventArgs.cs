using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The arguments of a spin control's event.</summary>
    public class SpinControlEventArgs : EventArgs
    {
    }
}
