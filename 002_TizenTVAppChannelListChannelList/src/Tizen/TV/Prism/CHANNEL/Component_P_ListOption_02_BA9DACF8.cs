using Tizen.NUI;
using Tizen.NUI.Binding;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;

namespace Tizen.TV.Prism.CHANNEL
{
    /// <summary>
    /// The option list of the move and edit-channels options (landscape). Its markup is in no file: a P_ListOption_02.
    /// </summary>
    public class Component_P_ListOption_02_BA9DACF8 : ListOption
    {
        public Component_P_ListOption_02_BA9DACF8() : base("P_ListOption_02")
        {
            Name = "Component_P_ListOption_02_BA9DACF8";
        }
    }
}
