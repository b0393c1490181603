// The XAML code generator's fields of MainCHManager (the build does not generate them here): the named elements
// that its InitializeComponent makes and ExitXaml clears (MainCHManager.cs finds each by its name).
namespace Tizen.TV.Prism.CH_Manager
{
    public partial class MainCHManager
    {
        /// <summary>
        /// Typed as object, so any code reading it must cast it first; like every reference field
        /// here, it stays null until something assigns it.
        /// </summary>
        private global::System.Object eXamlData;
        /// <summary>
        /// Private, so only MainCHManager's own partial parts can read or set it; its oddly named
        /// type is declared outside these files.
        /// </summary>
        private ___Type___For___RemoveEvent___ ___Info_Of_RemoveEvent___;
        /// <summary>
        /// The field named after the class with an m prefix holds the root. As in PopupAddChannels,
        /// that root is a RootLayout, while the other elements are ordinary FLUX components.
        /// </summary>
        public global::Tizen.TV.FLUX.Component.RootLayout mMainCHManager;
        /// <summary>
        /// These fields are public and writable, so any code in the program can replace them. A
        /// reassigned field no longer refers to the element the markup created.
        /// </summary>
        public global::Tizen.TV.FLUX.Component.Layout _layout11L_FlexV_6EA4B71D;
        public global::Tizen.TV.FLUX.Component.Header _componentC_Header_01_BF9AC778;
        public global::Tizen.TV.FLUX.Component.Layout _layout12L_FlexH_24E5F2C7;
        public global::Tizen.TV.FLUX.Component.Layout _layout121L_FlexV_D61126C2;
        /// <summary>
        /// Typed with a class from this program rather than a FLUX component, so the element under
        /// this name must be of that exact class. Layout_3 and ListV_1 follow the same rule.
        /// </summary>
        public PIG_Program1_L_Frame_DBD03CD2Ex Layout_1;
        public global::Tizen.TV.FLUX.Component.Layout _layout122L_FlexV_64DB6531;
        public global::Tizen.TV.FLUX.Component.Layout _layout1221L_FlexH_DE81CD2B;
        public global::Tizen.TV.FLUX.Component.TextBox _componentC_TextBoxSingleLine_01_AAA39C3F;
        public global::Tizen.TV.FLUX.Component.Layout _layout1222L_FlexH_AB0BBF00;
        public Info_Area1_L_FlexH_0833D435Ex Layout_3;
        public global::Tizen.TV.FLUX.Component.Layout _layout1223L_FlexH_2D09DD61;
        public global::Tizen.TV.FLUX.Component.TextBox _componentC_TextBoxMultiLine_01_D5AC46AC;
        public global::Tizen.TV.FLUX.Component.Layout _layout13L_FlexH_CF75C659;
        public global::Tizen.TV.FLUX.Component.Layout _layout131L_FlexV_57B9654E;
        public global::Tizen.TV.FLUX.Component.Layout _componentL_Frame_6B547FF9;
        public global::Tizen.TV.FLUX.Component.Layout _componentL_FlexH_A5087297;
        public global::Tizen.TV.FLUX.Component.TextBox _componentC_TextBoxSingleLine_01_E3A989EA;
        public global::Tizen.TV.FLUX.Component.Layout _componentL_Frame_FDB4F4C9;
        /// <summary>
        /// One of two plain ListV fields, the other at _componentP_ListV_01_EE220D77. ListV_1
        /// instead uses its own program-specific list type.
        /// </summary>
        public global::Tizen.TV.FLUX.Component.ListV _componentP_ListV_01_3CE6F455;
        public global::Tizen.TV.FLUX.Component.Layout _componentL_Frame_D8AB1B95;
        public global::Tizen.TV.FLUX.Component.Layout _componentL_FlexH_7B0B270D;
        public global::Tizen.TV.FLUX.Component.TextBox _componentC_TextBoxSingleLine_01_BEC2417E;
        public global::Tizen.TV.FLUX.Component.Layout _componentL_Frame_D2DFD8FD;
        public global::Tizen.TV.FLUX.Component.ListV _componentP_ListV_01_EE220D77;
        public global::Tizen.TV.FLUX.Component.Layout _layout132L_FlexH_8D756DD5;
        public global::Tizen.TV.FLUX.Component.Layout _layout1321L_FlexH_516C75BA;
        public global::Tizen.TV.FLUX.Component.Layout _listL_FlexH_10ADB8A5;
        public ChannelList_P_ListV_01_C0222EE4Ex ListV_1;
        public global::Tizen.TV.FLUX.Component.Layout _layout1322L_FlexV_67983D29;
        public global::Tizen.TV.FLUX.Component.Layout _layout13221L_FlexV_B8B3DB88;
        public global::Tizen.TV.FLUX.Component.Layout _componentL_FlexH_1820E280;
        public global::Tizen.TV.FLUX.Component.TextTileSingleLine _componentC_TextTileSingleLine_02_289F1C89;
        public global::Tizen.TV.FLUX.Component.Layout _componentL_FlexH_0847C51C;
        public global::Tizen.TV.FLUX.Component.TextBox _componentC_TextBoxSingleLine_01_783B55DF;
        public global::Tizen.TV.FLUX.Component.Layout _layout13222L_FlexV_DC25052B;
        /// <summary>
        /// Six ButtonBasicText fields share one prefix and differ only by suffix. Code must pick a
        /// button by its exact field name, since no array or index groups them.
        /// </summary>
        public global::Tizen.TV.FLUX.Component.ButtonBasicText _componentC_ButtonBasicText_01_CD4863F8;
        public global::Tizen.TV.FLUX.Component.ButtonBasicText _componentC_ButtonBasicText_01_CF5254BA;
        public global::Tizen.TV.FLUX.Component.ButtonBasicText _componentC_ButtonBasicText_01_73278741;
        public global::Tizen.TV.FLUX.Component.ButtonBasicText _componentC_ButtonBasicText_01_77D40B75;
        public global::Tizen.TV.FLUX.Component.ButtonBasicText _componentC_ButtonBasicText_01_510834BD;
        public global::Tizen.TV.FLUX.Component.ButtonBasicText _componentC_ButtonBasicText_01_6AA87111;
        public global::Tizen.TV.FLUX.Component.Layout _layout13223L_FlexV_5E7D7A24;
        /// <summary>
        /// A seventh button, kept apart from the six above, sits beside its own layout field,
        /// _layout13223L_FlexV_5E7D7A24.
        /// </summary>
        public global::Tizen.TV.FLUX.Component.ButtonBasicText _componentC_ButtonBasicText_01_6A1083DC;
    }
}
