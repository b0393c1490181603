using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The arguments of an execute (OK key or click) on a part of a component.</summary>
    public class ExecuteEventArgs : EventArgs
    {
    }
}
