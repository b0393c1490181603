using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>How a layout item takes its width or height: its own unit size (Fixed), its parent's (FillToParent), its children's (Wrap), left as the view has it (Reserved), or a share of what its siblings leave by weight (Shared).</summary>
    public enum ResizePolicyTypes
    {
        Fixed,
        FillToParent,
        Wrap,
        Reserved,
        Shared
    }
}
