// The XAML code generator's half of Component_L_FlexV_643335E5 (the build does not generate it here): the named elements of
// Component_L_FlexV_643335E5.xaml and its load from the embedded markup.
using Tizen.NUI.Xaml;

namespace Tizen.TV.Prism.CH_Manager
{
    public partial class Component_L_FlexV_643335E5
    {
        public global::Tizen.TV.FLUX.Component.Layout mComponent_L_FlexV_643335E5;
        public global::Tizen.TV.FLUX.Component.ImageBox _componentC_ImageBox_01_366B3166;

        private void InitializeComponent()
        {
            global::Tizen.NUI.Xaml.Extensions.LoadFromXaml(this, typeof(Component_L_FlexV_643335E5));
            mComponent_L_FlexV_643335E5 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.Layout>(this, "mComponent_L_FlexV_643335E5");
            _componentC_ImageBox_01_366B3166 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.ImageBox>(this, "_componentC_ImageBox_01_366B3166");
        }

        internal void ExitXaml()
        {
            global::Tizen.NUI.EXaml.EXamlExtensions.DisposeXamlElements(this);
            mComponent_L_FlexV_643335E5 = null;
            _componentC_ImageBox_01_366B3166 = null;
        }
    }
}
