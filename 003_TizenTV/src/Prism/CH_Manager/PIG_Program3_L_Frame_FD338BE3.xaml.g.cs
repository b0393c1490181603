// The XAML code generator's half of PIG_Program3_L_Frame_FD338BE3 (the build does not generate it here): the named elements of
// PIG_Program3_L_Frame_FD338BE3.xaml and its load from the embedded markup.
using Tizen.NUI.Xaml;

namespace Tizen.TV.Prism.CH_Manager
{
    public partial class PIG_Program3_L_Frame_FD338BE3
    {
        public global::Tizen.TV.FLUX.Component.Layout mPIG_Program3_L_Frame_FD338BE3;
        public global::Tizen.TV.FLUX.Component.MediaComponent _componentC_Media_01_223571B9;
        public global::Tizen.TV.FLUX.Component.Layout _additionalInfoAreaL_FlexV_CFD61F4F;
        public global::Tizen.TV.FLUX.Component.ImageBox _itemC_ImageBox_01_D67A288D;
        public global::Tizen.TV.FLUX.Component.Layout _componentL_FlexH_476006BF;

        private void InitializeComponent()
        {
            global::Tizen.NUI.Xaml.Extensions.LoadFromXaml(this, typeof(PIG_Program3_L_Frame_FD338BE3));
            mPIG_Program3_L_Frame_FD338BE3 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.Layout>(this, "mPIG_Program3_L_Frame_FD338BE3");
            _componentC_Media_01_223571B9 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.MediaComponent>(this, "_componentC_Media_01_223571B9");
            _additionalInfoAreaL_FlexV_CFD61F4F = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.Layout>(this, "_additionalInfoAreaL_FlexV_CFD61F4F");
            _itemC_ImageBox_01_D67A288D = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.ImageBox>(this, "_itemC_ImageBox_01_D67A288D");
            _componentL_FlexH_476006BF = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.Layout>(this, "_componentL_FlexH_476006BF");
        }

        internal void ExitXaml()
        {
            global::Tizen.NUI.EXaml.EXamlExtensions.DisposeXamlElements(this);
            mPIG_Program3_L_Frame_FD338BE3 = null;
            _componentC_Media_01_223571B9 = null;
            _additionalInfoAreaL_FlexV_CFD61F4F = null;
            _itemC_ImageBox_01_D67A288D = null;
            _componentL_FlexH_476006BF = null;
        }
    }
}
