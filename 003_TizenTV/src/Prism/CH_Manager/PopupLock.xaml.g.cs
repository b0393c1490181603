// The XAML code generator's half of PopupLock (the build does not generate it here): the named elements of
// PopupLock.xaml and its load from the embedded markup.
using Tizen.NUI.Xaml;

namespace Tizen.TV.Prism.CH_Manager
{
    public partial class PopupLock
    {
        public global::Tizen.TV.FLUX.Component.RootLayout mPopupLock;
        public global::Tizen.TV.FLUX.Component.Layout _componentL_FlexH_0F82FD0F;
        public global::Tizen.TV.FLUX.Component.PopupBottom _componentP_PopupBasicBottom_01_755684C6;
        public global::Tizen.TV.FLUX.Component.Layout _customL_FlexV_6BD5ABCE;
        public global::Tizen.TV.FLUX.Component.ListV _patternsListP_ListV_01_7ECD34DC;

        private void InitializeComponent()
        {
            global::Tizen.NUI.Xaml.Extensions.LoadFromXaml(this, typeof(PopupLock));
            mPopupLock = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.RootLayout>(this, "mPopupLock");
            _componentL_FlexH_0F82FD0F = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.Layout>(this, "_componentL_FlexH_0F82FD0F");
            _componentP_PopupBasicBottom_01_755684C6 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.PopupBottom>(this, "_componentP_PopupBasicBottom_01_755684C6");
            _customL_FlexV_6BD5ABCE = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.Layout>(this, "_customL_FlexV_6BD5ABCE");
            _patternsListP_ListV_01_7ECD34DC = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.ListV>(this, "_patternsListP_ListV_01_7ECD34DC");
        }

        internal void ExitXaml()
        {
            global::Tizen.NUI.EXaml.EXamlExtensions.DisposeXamlElements(this);
            mPopupLock = null;
            _componentL_FlexH_0F82FD0F = null;
            _componentP_PopupBasicBottom_01_755684C6 = null;
            _customL_FlexV_6BD5ABCE = null;
            _patternsListP_ListV_01_7ECD34DC = null;
        }
    }
}
