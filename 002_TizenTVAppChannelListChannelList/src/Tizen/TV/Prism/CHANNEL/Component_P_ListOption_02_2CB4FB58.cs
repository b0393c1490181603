using Tizen.NUI;
using Tizen.NUI.Binding;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;

namespace Tizen.TV.Prism.CHANNEL
{
    /// <summary>
    /// The option list of the sort options (portrait). Its markup is in no file: a P_ListOption_02.
    /// </summary>
    public class Component_P_ListOption_02_2CB4FB58 : ListOption
    {
        public Component_P_ListOption_02_2CB4FB58() : base("P_ListOption_02")
        {
            Name = "Component_P_ListOption_02_2CB4FB58";
        }
    }
}
