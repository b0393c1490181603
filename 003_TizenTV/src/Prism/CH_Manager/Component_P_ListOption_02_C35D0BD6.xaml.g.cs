// The XAML code generator's half of Component_P_ListOption_02_C35D0BD6 (the build does not generate it here): the named elements of
// Component_P_ListOption_02_C35D0BD6.xaml and its load from the embedded markup.
using Tizen.NUI.Xaml;

namespace Tizen.TV.Prism.CH_Manager
{
    public partial class Component_P_ListOption_02_C35D0BD6
    {
        public global::Tizen.TV.FLUX.Component.ListOption mComponent_P_ListOption_02_C35D0BD6;

        private void InitializeComponent()
        {
            global::Tizen.NUI.Xaml.Extensions.LoadFromXaml(this, typeof(Component_P_ListOption_02_C35D0BD6));
            mComponent_P_ListOption_02_C35D0BD6 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.ListOption>(this, "mComponent_P_ListOption_02_C35D0BD6");
        }

        internal void ExitXaml()
        {
            global::Tizen.NUI.EXaml.EXamlExtensions.DisposeXamlElements(this);
            mComponent_P_ListOption_02_C35D0BD6 = null;
        }
    }
}
