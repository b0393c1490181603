// The XAML code generator's half of Component_L_FlexV_FFD10403 (the build does not generate it here): the named elements of
// Component_L_FlexV_FFD10403.xaml and its load from the embedded markup.
using Tizen.NUI.Xaml;

namespace Tizen.TV.Prism.CH_Manager
{
    public partial class Component_L_FlexV_FFD10403
    {
        public global::Tizen.TV.FLUX.Component.Layout mComponent_L_FlexV_FFD10403;
        public global::Tizen.TV.FLUX.Component.ImageBox _componentC_ImageBox_01_EF40FC2E;

        private void InitializeComponent()
        {
            global::Tizen.NUI.Xaml.Extensions.LoadFromXaml(this, typeof(Component_L_FlexV_FFD10403));
            mComponent_L_FlexV_FFD10403 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.Layout>(this, "mComponent_L_FlexV_FFD10403");
            _componentC_ImageBox_01_EF40FC2E = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.ImageBox>(this, "_componentC_ImageBox_01_EF40FC2E");
        }

        internal void ExitXaml()
        {
            global::Tizen.NUI.EXaml.EXamlExtensions.DisposeXamlElements(this);
            mComponent_L_FlexV_FFD10403 = null;
            _componentC_ImageBox_01_EF40FC2E = null;
        }
    }
}
