// The XAML code generator's half of Component_L_FlexV_6BEC8407 (the build does not generate it here): the named elements of
// Component_L_FlexV_6BEC8407.xaml and its load from the embedded markup.
using Tizen.NUI.Xaml;

namespace Tizen.TV.Prism.CH_Manager
{
    public partial class Component_L_FlexV_6BEC8407
    {
        public global::Tizen.TV.FLUX.Component.Layout mComponent_L_FlexV_6BEC8407;
        public global::Tizen.TV.FLUX.Component.TextBox _componentC_TextBoxSingleLine_01_054D4994;

        private void InitializeComponent()
        {
            global::Tizen.NUI.Xaml.Extensions.LoadFromXaml(this, typeof(Component_L_FlexV_6BEC8407));
            mComponent_L_FlexV_6BEC8407 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.Layout>(this, "mComponent_L_FlexV_6BEC8407");
            _componentC_TextBoxSingleLine_01_054D4994 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.TextBox>(this, "_componentC_TextBoxSingleLine_01_054D4994");
        }

        internal void ExitXaml()
        {
            global::Tizen.NUI.EXaml.EXamlExtensions.DisposeXamlElements(this);
            mComponent_L_FlexV_6BEC8407 = null;
            _componentC_TextBoxSingleLine_01_054D4994 = null;
        }
    }
}
