using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>A check box: a component checked and unchecked by the OK key.</summary>
    public class CheckBox : Selection
    {
        public CheckBox(string preset = "C_CheckBox_01", string name = null) : base(preset, name)
        {
        }

        public CheckBox(string preset, bool visibility, string name = null) : base(preset, visibility, name)
        {
        }
    }
}
