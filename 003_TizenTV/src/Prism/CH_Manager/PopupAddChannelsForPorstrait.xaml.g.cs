// The XAML code generator's half of PopupAddChannelsForPorstrait (the build does not generate it here): the named elements of
// PopupAddChannelsForPorstrait.xaml and its load from the embedded markup.
using Tizen.NUI.Xaml;

namespace Tizen.TV.Prism.CH_Manager
{
    public partial class PopupAddChannelsForPorstrait
    {
        public global::Tizen.TV.FLUX.Component.RootLayout mPopupAddChannelsForPorstrait;
        public global::Tizen.TV.FLUX.Component.Layout _componentL_FlexH_4EBEBE92;
        public global::Tizen.TV.FLUX.Component.Layout _popupL_Frame_C00AF9C0;
        public global::Tizen.TV.FLUX.Component.Layout _backgroundImageL_Frame_734B1DD1;
        public global::Tizen.TV.FLUX.Component.ImageBox _componentC_ImageBox_01_20D84CD7;
        public global::Tizen.TV.FLUX.Component.Layout _popupLayoutL_FlexV_4589D073;
        public global::Tizen.TV.FLUX.Component.TextBox _titleC_TextBoxSingleLine_01_0D7CA1BF;
        public global::Tizen.TV.FLUX.Component.Layout _contentsAreaL_FlexH_98B6F500;
        public global::Tizen.TV.FLUX.Component.Layout _customL_FlexV_E4673554;
        public global::Tizen.TV.FLUX.Component.ListV _patternsListP_ListV_01_B6289B5B;
        public global::Tizen.TV.FLUX.Component.Layout _customL_FlexV_07EE8960;
        public global::Tizen.TV.FLUX.Component.ListV _channelListP_ListV_01_528F0EAA;
        public global::Tizen.TV.FLUX.Component.Layout _componentL_FlexV_8F9F4B9D;
        public global::Tizen.TV.FLUX.Component.Layout _componentL_FlexV_0EFD0457;
        public global::Tizen.TV.FLUX.Component.TextTileSingleLine _componentC_TextTileSingleLine_02_89123823;
        public global::Tizen.TV.FLUX.Component.Layout _componentL_FlexH_BCC11F07;
        public global::Tizen.TV.FLUX.Component.TextBox _componentC_TextBoxMultiLine_01_3055CD0C;
        public global::Tizen.TV.FLUX.Component.Layout _componentL_FlexV_426FE49E;
        public global::Tizen.TV.FLUX.Component.Layout _buttonsL_FlexV_AB34F8DE;
        public global::Tizen.TV.FLUX.Component.ButtonBasicText _buttonC_ButtonBasicText_01_665D6354;
        public global::Tizen.TV.FLUX.Component.ButtonBasicText _buttonC_ButtonBasicText_01_B01E1A02;
        public global::Tizen.TV.FLUX.Component.ButtonBasicText _buttonC_ButtonBasicText_01_19C56292;

        private void InitializeComponent()
        {
            global::Tizen.NUI.Xaml.Extensions.LoadFromXaml(this, typeof(PopupAddChannelsForPorstrait));
            mPopupAddChannelsForPorstrait = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.RootLayout>(this, "mPopupAddChannelsForPorstrait");
            _componentL_FlexH_4EBEBE92 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.Layout>(this, "_componentL_FlexH_4EBEBE92");
            _popupL_Frame_C00AF9C0 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.Layout>(this, "_popupL_Frame_C00AF9C0");
            _backgroundImageL_Frame_734B1DD1 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.Layout>(this, "_backgroundImageL_Frame_734B1DD1");
            _componentC_ImageBox_01_20D84CD7 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.ImageBox>(this, "_componentC_ImageBox_01_20D84CD7");
            _popupLayoutL_FlexV_4589D073 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.Layout>(this, "_popupLayoutL_FlexV_4589D073");
            _titleC_TextBoxSingleLine_01_0D7CA1BF = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.TextBox>(this, "_titleC_TextBoxSingleLine_01_0D7CA1BF");
            _contentsAreaL_FlexH_98B6F500 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.Layout>(this, "_contentsAreaL_FlexH_98B6F500");
            _customL_FlexV_E4673554 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.Layout>(this, "_customL_FlexV_E4673554");
            _patternsListP_ListV_01_B6289B5B = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.ListV>(this, "_patternsListP_ListV_01_B6289B5B");
            _customL_FlexV_07EE8960 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.Layout>(this, "_customL_FlexV_07EE8960");
            _channelListP_ListV_01_528F0EAA = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.ListV>(this, "_channelListP_ListV_01_528F0EAA");
            _componentL_FlexV_8F9F4B9D = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.Layout>(this, "_componentL_FlexV_8F9F4B9D");
            _componentL_FlexV_0EFD0457 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.Layout>(this, "_componentL_FlexV_0EFD0457");
            _componentC_TextTileSingleLine_02_89123823 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.TextTileSingleLine>(this, "_componentC_TextTileSingleLine_02_89123823");
            _componentL_FlexH_BCC11F07 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.Layout>(this, "_componentL_FlexH_BCC11F07");
            _componentC_TextBoxMultiLine_01_3055CD0C = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.TextBox>(this, "_componentC_TextBoxMultiLine_01_3055CD0C");
            _componentL_FlexV_426FE49E = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.Layout>(this, "_componentL_FlexV_426FE49E");
            _buttonsL_FlexV_AB34F8DE = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.Layout>(this, "_buttonsL_FlexV_AB34F8DE");
            _buttonC_ButtonBasicText_01_665D6354 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.ButtonBasicText>(this, "_buttonC_ButtonBasicText_01_665D6354");
            _buttonC_ButtonBasicText_01_B01E1A02 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.ButtonBasicText>(this, "_buttonC_ButtonBasicText_01_B01E1A02");
            _buttonC_ButtonBasicText_01_19C56292 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.ButtonBasicText>(this, "_buttonC_ButtonBasicText_01_19C56292");
        }

        internal void ExitXaml()
        {
            global::Tizen.NUI.EXaml.EXamlExtensions.DisposeXamlElements(this);
            mPopupAddChannelsForPorstrait = null;
            _componentL_FlexH_4EBEBE92 = null;
            _popupL_Frame_C00AF9C0 = null;
            _backgroundImageL_Frame_734B1DD1 = null;
            _componentC_ImageBox_01_20D84CD7 = null;
            _popupLayoutL_FlexV_4589D073 = null;
            _titleC_TextBoxSingleLine_01_0D7CA1BF = null;
            _contentsAreaL_FlexH_98B6F500 = null;
            _customL_FlexV_E4673554 = null;
            _patternsListP_ListV_01_B6289B5B = null;
            _customL_FlexV_07EE8960 = null;
            _channelListP_ListV_01_528F0EAA = null;
            _componentL_FlexV_8F9F4B9D = null;
            _componentL_FlexV_0EFD0457 = null;
            _componentC_TextTileSingleLine_02_89123823 = null;
            _componentL_FlexH_BCC11F07 = null;
            _componentC_TextBoxMultiLine_01_3055CD0C = null;
            _componentL_FlexV_426FE49E = null;
            _buttonsL_FlexV_AB34F8DE = null;
            _buttonC_ButtonBasicText_01_665D6354 = null;
            _buttonC_ButtonBasicText_01_B01E1A02 = null;
            _buttonC_ButtonBasicText_01_19C56292 = null;
        }
    }
}
