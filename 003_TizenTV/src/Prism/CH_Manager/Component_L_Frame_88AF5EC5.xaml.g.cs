// The XAML code generator's half of Component_L_Frame_88AF5EC5 (the build does not generate it here): the named elements of
// Component_L_Frame_88AF5EC5.xaml and its load from the embedded markup.
using Tizen.NUI.Xaml;

namespace Tizen.TV.Prism.CH_Manager
{
    public partial class Component_L_Frame_88AF5EC5
    {
        public global::Tizen.TV.FLUX.Component.Layout mComponent_L_Frame_88AF5EC5;
        public global::Tizen.TV.FLUX.Component.Layout _componentL_FlexV_104B3AA4;
        public global::Tizen.TV.FLUX.Component.ImageBox _componentC_ImageBox_01_6AEE617E;

        private void InitializeComponent()
        {
            global::Tizen.NUI.Xaml.Extensions.LoadFromXaml(this, typeof(Component_L_Frame_88AF5EC5));
            mComponent_L_Frame_88AF5EC5 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.Layout>(this, "mComponent_L_Frame_88AF5EC5");
            _componentL_FlexV_104B3AA4 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.Layout>(this, "_componentL_FlexV_104B3AA4");
            _componentC_ImageBox_01_6AEE617E = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.ImageBox>(this, "_componentC_ImageBox_01_6AEE617E");
        }

        internal void ExitXaml()
        {
            global::Tizen.NUI.EXaml.EXamlExtensions.DisposeXamlElements(this);
            mComponent_L_Frame_88AF5EC5 = null;
            _componentL_FlexV_104B3AA4 = null;
            _componentC_ImageBox_01_6AEE617E = null;
        }
    }
}
