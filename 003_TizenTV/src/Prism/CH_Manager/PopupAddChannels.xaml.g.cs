// The XAML code generator's half of PopupAddChannels (the build does not generate it here): the named elements of
// PopupAddChannels.xaml and its load from the embedded markup.
using Tizen.NUI.Xaml;

namespace Tizen.TV.Prism.CH_Manager
{
    public partial class PopupAddChannels
    {
        public global::Tizen.TV.FLUX.Component.RootLayout mPopupAddChannels;
        public global::Tizen.TV.FLUX.Component.Layout _componentL_FlexH_4EBEBE92;
        public global::Tizen.TV.FLUX.Component.Layout _popupL_Frame_C00AF9C0;
        public global::Tizen.TV.FLUX.Component.Layout _backgroundImageL_Frame_734B1DD1;
        public global::Tizen.TV.FLUX.Component.ImageBox _componentC_ImageBox_01_16FB0AA1;
        public global::Tizen.TV.FLUX.Component.Layout _popupLayoutL_FlexV_4589D073;
        public global::Tizen.TV.FLUX.Component.TextBox _titleC_TextBoxSingleLine_01_FCD07889;
        public global::Tizen.TV.FLUX.Component.Layout _contentsAreaL_FlexH_98B6F500;
        public global::Tizen.TV.FLUX.Component.Layout _customL_FlexV_E4673554;
        public global::Tizen.TV.FLUX.Component.ListV _patternsListP_ListV_01_B9CA02AA;
        public global::Tizen.TV.FLUX.Component.Layout _customL_FlexV_07EE8960;
        public global::Tizen.TV.FLUX.Component.ListV _channelListP_ListV_01_47D05773;
        public global::Tizen.TV.FLUX.Component.Layout _componentL_FlexV_8F9F4B9D;
        public global::Tizen.TV.FLUX.Component.Layout _componentL_FlexV_0EFD0457;
        public global::Tizen.TV.FLUX.Component.TextTileSingleLine _componentC_TextTileSingleLine_02_06B0893E;
        public global::Tizen.TV.FLUX.Component.Layout _componentL_FlexH_BCC11F07;
        public global::Tizen.TV.FLUX.Component.TextBox _componentC_TextBoxMultiLine_01_807854DA;
        public global::Tizen.TV.FLUX.Component.Layout _componentL_FlexV_426FE49E;
        public global::Tizen.TV.FLUX.Component.Layout _buttonsL_FlexV_7C7658F0;
        public global::Tizen.TV.FLUX.Component.ButtonBasicText _buttonC_ButtonBasicText_01_172055C8;
        public global::Tizen.TV.FLUX.Component.ButtonBasicText _buttonC_ButtonBasicText_01_C867966A;
        public global::Tizen.TV.FLUX.Component.ButtonBasicText _buttonC_ButtonBasicText_01_E130A1F4;

        private void InitializeComponent()
        {
            global::Tizen.NUI.Xaml.Extensions.LoadFromXaml(this, typeof(PopupAddChannels));
            mPopupAddChannels = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.RootLayout>(this, "mPopupAddChannels");
            _componentL_FlexH_4EBEBE92 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.Layout>(this, "_componentL_FlexH_4EBEBE92");
            _popupL_Frame_C00AF9C0 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.Layout>(this, "_popupL_Frame_C00AF9C0");
            _backgroundImageL_Frame_734B1DD1 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.Layout>(this, "_backgroundImageL_Frame_734B1DD1");
            _componentC_ImageBox_01_16FB0AA1 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.ImageBox>(this, "_componentC_ImageBox_01_16FB0AA1");
            _popupLayoutL_FlexV_4589D073 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.Layout>(this, "_popupLayoutL_FlexV_4589D073");
            _titleC_TextBoxSingleLine_01_FCD07889 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.TextBox>(this, "_titleC_TextBoxSingleLine_01_FCD07889");
            _contentsAreaL_FlexH_98B6F500 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.Layout>(this, "_contentsAreaL_FlexH_98B6F500");
            _customL_FlexV_E4673554 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.Layout>(this, "_customL_FlexV_E4673554");
            _patternsListP_ListV_01_B9CA02AA = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.ListV>(this, "_patternsListP_ListV_01_B9CA02AA");
            _customL_FlexV_07EE8960 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.Layout>(this, "_customL_FlexV_07EE8960");
            _channelListP_ListV_01_47D05773 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.ListV>(this, "_channelListP_ListV_01_47D05773");
            _componentL_FlexV_8F9F4B9D = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.Layout>(this, "_componentL_FlexV_8F9F4B9D");
            _componentL_FlexV_0EFD0457 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.Layout>(this, "_componentL_FlexV_0EFD0457");
            _componentC_TextTileSingleLine_02_06B0893E = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.TextTileSingleLine>(this, "_componentC_TextTileSingleLine_02_06B0893E");
            _componentL_FlexH_BCC11F07 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.Layout>(this, "_componentL_FlexH_BCC11F07");
            _componentC_TextBoxMultiLine_01_807854DA = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.TextBox>(this, "_componentC_TextBoxMultiLine_01_807854DA");
            _componentL_FlexV_426FE49E = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.Layout>(this, "_componentL_FlexV_426FE49E");
            _buttonsL_FlexV_7C7658F0 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.Layout>(this, "_buttonsL_FlexV_7C7658F0");
            _buttonC_ButtonBasicText_01_172055C8 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.ButtonBasicText>(this, "_buttonC_ButtonBasicText_01_172055C8");
            _buttonC_ButtonBasicText_01_C867966A = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.ButtonBasicText>(this, "_buttonC_ButtonBasicText_01_C867966A");
            _buttonC_ButtonBasicText_01_E130A1F4 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.ButtonBasicText>(this, "_buttonC_ButtonBasicText_01_E130A1F4");
        }

        internal void ExitXaml()
        {
            global::Tizen.NUI.EXaml.EXamlExtensions.DisposeXamlElements(this);
            mPopupAddChannels = null;
            _componentL_FlexH_4EBEBE92 = null;
            _popupL_Frame_C00AF9C0 = null;
            _backgroundImageL_Frame_734B1DD1 = null;
            _componentC_ImageBox_01_16FB0AA1 = null;
            _popupLayoutL_FlexV_4589D073 = null;
            _titleC_TextBoxSingleLine_01_FCD07889 = null;
            _contentsAreaL_FlexH_98B6F500 = null;
            _customL_FlexV_E4673554 = null;
            _patternsListP_ListV_01_B9CA02AA = null;
            _customL_FlexV_07EE8960 = null;
            _channelListP_ListV_01_47D05773 = null;
            _componentL_FlexV_8F9F4B9D = null;
            _componentL_FlexV_0EFD0457 = null;
            _componentC_TextTileSingleLine_02_06B0893E = null;
            _componentL_FlexH_BCC11F07 = null;
            _componentC_TextBoxMultiLine_01_807854DA = null;
            _componentL_FlexV_426FE49E = null;
            _buttonsL_FlexV_7C7658F0 = null;
            _buttonC_ButtonBasicText_01_172055C8 = null;
            _buttonC_ButtonBasicText_01_C867966A = null;
            _buttonC_ButtonBasicText_01_E130A1F4 = null;
        }
    }
}
