// The XAML code generator's half of Component_P_ListOption_02_DD1388CD (the build does not generate it here): the named elements of
// Component_P_ListOption_02_DD1388CD.xaml and its load from the embedded markup.
using Tizen.NUI.Xaml;

namespace Tizen.TV.Prism.CH_Manager
{
    public partial class Component_P_ListOption_02_DD1388CD
    {
        public global::Tizen.TV.FLUX.Component.ListOption mComponent_P_ListOption_02_DD1388CD;

        private void InitializeComponent()
        {
            global::Tizen.NUI.Xaml.Extensions.LoadFromXaml(this, typeof(Component_P_ListOption_02_DD1388CD));
            mComponent_P_ListOption_02_DD1388CD = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.ListOption>(this, "mComponent_P_ListOption_02_DD1388CD");
        }

        internal void ExitXaml()
        {
            global::Tizen.NUI.EXaml.EXamlExtensions.DisposeXamlElements(this);
            mComponent_P_ListOption_02_DD1388CD = null;
        }
    }
}
