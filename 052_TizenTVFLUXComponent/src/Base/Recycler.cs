using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>Keeps the views of a list's items that scrolled out, to reuse for items that scroll in.</summary>
    internal class Recycler
    {
    }
}
