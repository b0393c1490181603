using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The pool of views a recycler keeps, by view type.</summary>
    internal class RecycledViewPool
    {
    }
}
