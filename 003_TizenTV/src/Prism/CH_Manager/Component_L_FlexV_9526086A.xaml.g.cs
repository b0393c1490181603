// The XAML code generator's half of Component_L_FlexV_9526086A (the build does not generate it here): InitializeComponent and ExitXaml over
// Component_L_FlexV_9526086A.xaml, loaded from the embedded markup (its fields are declared beside).
using Tizen.NUI.Xaml;

namespace Tizen.TV.Prism.CH_Manager
{
    public partial class Component_L_FlexV_9526086A
    {

        private void InitializeComponent()
        {
            global::Tizen.NUI.Xaml.Extensions.LoadFromXaml(this, typeof(Component_L_FlexV_9526086A));
            mComponent_L_FlexV_9526086A = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.Layout>(this, "mComponent_L_FlexV_9526086A");
            _componentC_TextBoxSingleLine_01_06F04DDB = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.TextBox>(this, "_componentC_TextBoxSingleLine_01_06F04DDB");
        }

        internal void ExitXaml()
        {
            global::Tizen.NUI.EXaml.EXamlExtensions.DisposeXamlElements(this);
            mComponent_L_FlexV_9526086A = null;
            _componentC_TextBoxSingleLine_01_06F04DDB = null;
        }
    }
}
