// The XAML code generator's half of Component_L_FlexV_A5CBF74C (the build does not generate it here): InitializeComponent and ExitXaml over
// Component_L_FlexV_A5CBF74C.xaml, loaded from the embedded markup (its fields are declared beside).
using Tizen.NUI.Xaml;

namespace Tizen.TV.Prism.CH_Manager
{
    public partial class Component_L_FlexV_A5CBF74C
    {

        private void InitializeComponent()
        {
            global::Tizen.NUI.Xaml.Extensions.LoadFromXaml(this, typeof(Component_L_FlexV_A5CBF74C));
            mComponent_L_FlexV_A5CBF74C = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.Layout>(this, "mComponent_L_FlexV_A5CBF74C");
            _componentC_ImageBox_01_0B733049 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.ImageBox>(this, "_componentC_ImageBox_01_0B733049");
        }

        internal void ExitXaml()
        {
            global::Tizen.NUI.EXaml.EXamlExtensions.DisposeXamlElements(this);
            mComponent_L_FlexV_A5CBF74C = null;
            _componentC_ImageBox_01_0B733049 = null;
        }
    }
}
