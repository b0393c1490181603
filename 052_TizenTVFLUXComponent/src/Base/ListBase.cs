using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The base of the lists: items in a row or column that scroll with the focus.</summary>
    public class ListBase : Component
    {

        /// <summary>The list's preset as a list preset (null for another preset).</summary>
        internal ListBasePresetBase listBasePreset => preset as ListBasePresetBase;
    }
}
