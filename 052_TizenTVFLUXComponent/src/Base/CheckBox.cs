using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>A check box: a component checked and unchecked by the OK key.</summary>
    public class CheckBox : Component
    {
    }
}
