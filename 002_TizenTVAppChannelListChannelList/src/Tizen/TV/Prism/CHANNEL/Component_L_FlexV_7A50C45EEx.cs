using Tizen.NUI;
using Tizen.NUI.Binding;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;

namespace Tizen.TV.Prism.CHANNEL
{
    /// <summary>
    /// The floating shadow of a round tile's main icon. Its markup is in no file: an empty column.
    /// </summary>
    public class Component_L_FlexV_7A50C45EEx : Layout
    {
        public Component_L_FlexV_7A50C45EEx() : base(LayoutTypes.FlexV)
        {
            Name = "Component_L_FlexV_7A50C45E";
            UpdateLayout();
        }
    }
}
