using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>Plays the frames of an image animation.</summary>
    internal class FrameAnimation
    {
    }
}
