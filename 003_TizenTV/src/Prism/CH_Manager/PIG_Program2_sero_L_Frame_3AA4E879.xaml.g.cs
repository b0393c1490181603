// The XAML code generator's half of PIG_Program2_sero_L_Frame_3AA4E879 (the build does not generate it here): the named elements of
// PIG_Program2_sero_L_Frame_3AA4E879.xaml and its load from the embedded markup.
using Tizen.NUI.Xaml;

namespace Tizen.TV.Prism.CH_Manager
{
    public partial class PIG_Program2_sero_L_Frame_3AA4E879
    {
        public global::Tizen.TV.FLUX.Component.Layout mPIG_Program2_sero_L_Frame_3AA4E879;
        public global::Tizen.TV.FLUX.Component.MediaComponent _componentC_Media_01_2384A750;
        public global::Tizen.TV.FLUX.Component.Layout _additionalInfoAreaL_FlexV_F8099D20;
        public global::Tizen.TV.FLUX.Component.ImageBox _itemC_ImageBox_01_26F86661;

        private void InitializeComponent()
        {
            global::Tizen.NUI.Xaml.Extensions.LoadFromXaml(this, typeof(PIG_Program2_sero_L_Frame_3AA4E879));
            mPIG_Program2_sero_L_Frame_3AA4E879 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.Layout>(this, "mPIG_Program2_sero_L_Frame_3AA4E879");
            _componentC_Media_01_2384A750 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.MediaComponent>(this, "_componentC_Media_01_2384A750");
            _additionalInfoAreaL_FlexV_F8099D20 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.Layout>(this, "_additionalInfoAreaL_FlexV_F8099D20");
            _itemC_ImageBox_01_26F86661 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.ImageBox>(this, "_itemC_ImageBox_01_26F86661");
        }

        internal void ExitXaml()
        {
            global::Tizen.NUI.EXaml.EXamlExtensions.DisposeXamlElements(this);
            mPIG_Program2_sero_L_Frame_3AA4E879 = null;
            _componentC_Media_01_2384A750 = null;
            _additionalInfoAreaL_FlexV_F8099D20 = null;
            _itemC_ImageBox_01_26F86661 = null;
        }
    }
}
