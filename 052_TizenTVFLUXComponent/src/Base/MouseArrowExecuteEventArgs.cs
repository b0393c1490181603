using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The arguments of an execute on a mouse arrow.</summary>
    public class MouseArrowExecuteEventArgs : EventArgs
    {
        internal MouseArrowItemType MouseArrowItemType { get; set; }
    }
}
