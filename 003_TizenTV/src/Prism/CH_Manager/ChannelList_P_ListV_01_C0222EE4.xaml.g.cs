// The XAML code generator's half of ChannelList_P_ListV_01_C0222EE4 (the build does not generate it here): the named elements of
// ChannelList_P_ListV_01_C0222EE4.xaml and its load from the embedded markup.
using Tizen.NUI.Xaml;

namespace Tizen.TV.Prism.CH_Manager
{
    public partial class ChannelList_P_ListV_01_C0222EE4
    {
        public global::Tizen.TV.FLUX.Component.ListV mChannelList_P_ListV_01_C0222EE4;

        private void InitializeComponent()
        {
            global::Tizen.NUI.Xaml.Extensions.LoadFromXaml(this, typeof(ChannelList_P_ListV_01_C0222EE4));
            mChannelList_P_ListV_01_C0222EE4 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.ListV>(this, "mChannelList_P_ListV_01_C0222EE4");
        }

        internal void ExitXaml()
        {
            global::Tizen.NUI.EXaml.EXamlExtensions.DisposeXamlElements(this);
            mChannelList_P_ListV_01_C0222EE4 = null;
        }
    }
}
