// The XAML code generator's half of Component_P_ListV_01_6FD0AC9B (the build does not generate it here): the named elements of
// Component_P_ListV_01_6FD0AC9B.xaml and its load from the embedded markup.
using Tizen.NUI.Xaml;

namespace Tizen.TV.Prism.CH_Manager
{
    public partial class Component_P_ListV_01_6FD0AC9B
    {
        public global::Tizen.TV.FLUX.Component.ListV mComponent_P_ListV_01_6FD0AC9B;

        private void InitializeComponent()
        {
            global::Tizen.NUI.Xaml.Extensions.LoadFromXaml(this, typeof(Component_P_ListV_01_6FD0AC9B));
            mComponent_P_ListV_01_6FD0AC9B = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.ListV>(this, "mComponent_P_ListV_01_6FD0AC9B");
        }

        internal void ExitXaml()
        {
            global::Tizen.NUI.EXaml.EXamlExtensions.DisposeXamlElements(this);
            mComponent_P_ListV_01_6FD0AC9B = null;
        }
    }
}
