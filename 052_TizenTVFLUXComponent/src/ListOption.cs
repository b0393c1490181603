using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>An option list (presets "P_ListOption_01", "P_ListOption_02"): a list whose rows are options.</summary>
    public class ListOption : ListBase
    {
        /// <summary>An option row's data.</summary>
        public class ItemData
        {
            public string MainText { get; set; }
        }

        public ListOption(string preset = "P_ListOption_01") : base(preset)
        {
        }
    }
}
