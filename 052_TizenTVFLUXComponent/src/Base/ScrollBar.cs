using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>A scroll bar: its thumb shows and moves the visible part of a content.</summary>
    public class ScrollBar : Component
    {
        public class PanGestureArgs : EventArgs
        {
        }
    }
}
