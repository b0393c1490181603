using System.Collections.Generic;
using Tizen.NUI;

namespace Tizen.TV.NUI
{
    /// <summary>A table of colours by preset name.</summary>
    public class ColorPresetTable : Dictionary<string, Color>
    {
    }
}
