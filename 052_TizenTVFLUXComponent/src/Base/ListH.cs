using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>A horizontal list: its items in a row (from the right in a right-to-left UI).</summary>
    public class ListH : ListBase
    {
        public ListH(string preset = "P_ListH_01") : base(preset)
        {
            listBasePreset.List?.SetLayoutManager(new LinearLayoutManager(LinearLayoutManager.HORIZONTAL));
        }

        /// <summary>A horizontal list of a preset, made with a flag whose meaning no file gives (kept).</summary>
        public ListH(bool flag, string preset) : this(preset)
        {
        }
    }
}
