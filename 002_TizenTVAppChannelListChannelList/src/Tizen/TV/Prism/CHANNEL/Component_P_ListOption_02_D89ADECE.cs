using Tizen.NUI;
using Tizen.NUI.Binding;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;

namespace Tizen.TV.Prism.CHANNEL
{
    /// <summary>
    /// The option list of the watch, edit-favourites and genre options (landscape) and the antenna and genre options (portrait). Its markup is in no file: a P_ListOption_02.
    /// </summary>
    public class Component_P_ListOption_02_D89ADECE : ListOption
    {
        public Component_P_ListOption_02_D89ADECE() : base("P_ListOption_02")
        {
            Name = "Component_P_ListOption_02_D89ADECE";
            // No file gives its size: 003's option lists' (a list with no size places one row).
            UnitSize = new UnitSize(48, 43);
            ItemHeight = 10;
        }
    }
}
