// The XAML code generator's half of Component_L_Frame_445C483F (the build does not generate it here): the named elements of
// Component_L_Frame_445C483F.xaml and its load from the embedded markup.
using Tizen.NUI.Xaml;

namespace Tizen.TV.Prism.CH_Manager
{
    public partial class Component_L_Frame_445C483F
    {
        public global::Tizen.TV.FLUX.Component.Layout mComponent_L_Frame_445C483F;
        public global::Tizen.TV.FLUX.Component.Layout _componentL_FlexV_6F656E32;
        public global::Tizen.TV.FLUX.Component.ImageBox _componentC_ImageBox_01_935568A3;

        private void InitializeComponent()
        {
            global::Tizen.NUI.Xaml.Extensions.LoadFromXaml(this, typeof(Component_L_Frame_445C483F));
            mComponent_L_Frame_445C483F = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.Layout>(this, "mComponent_L_Frame_445C483F");
            _componentL_FlexV_6F656E32 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.Layout>(this, "_componentL_FlexV_6F656E32");
            _componentC_ImageBox_01_935568A3 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.ImageBox>(this, "_componentC_ImageBox_01_935568A3");
        }

        internal void ExitXaml()
        {
            global::Tizen.NUI.EXaml.EXamlExtensions.DisposeXamlElements(this);
            mComponent_L_Frame_445C483F = null;
            _componentL_FlexV_6F656E32 = null;
            _componentC_ImageBox_01_935568A3 = null;
        }
    }
}
