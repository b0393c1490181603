/*
 * Builds the portrait channel list tree in code, in the constructor, in the same way as the
 * landscape screen but stacked. Under one vertical flex root come, in this order: the top frame, a
 * horizontal row, Layout_6 with two header-and-list frames side by side, the frame holding
 * Layout_10, and the edit button. Unlike the landscape tree, no element and no tile template sets
 * a UnitSize here. Every field is set before InitializeAppLogic, and the single UpdateLayout
 * follows it.
 */
using Tizen.NUI;
using Tizen.NUI.Binding;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;

namespace Tizen.TV.Prism.CHANNEL
{
    /// <summary>
    /// The channel list's portrait screen: the antenna row, the preview (PIG) row, the categories and favourites
    /// (Layout_6), the channel frame (Layout_10, the project's Component_L_Frame_66887200Ex) and the edit button. Its markup is in no file: the named elements its users read are made here.
    /// </summary>
    public class MainCHListPortrait : RootLayout
    {
        public RootLayout mMainCHListPortrait;
        public Layout _componentL_FlexV_E73FA9B7;
        public Layout _componentL_Frame_CD78111B;
        public Layout Layout_8;
        public Layout _layout11L_FlexH_1B7462C7;
        public Layout Layout_6;
        public Layout _componentL_Frame_B827080E;
        public TextBox _componentC_TextBoxSingleLine_01_FC7E6EC5;
        public ListV _componentP_ListV_01_72399775;
        public Layout _componentL_Frame_3C291645;
        public TextBox _componentC_TextBoxSingleLine_01_12E51667;
        public ListV _componentP_ListV_01_0FEBCB63;
        public Layout _mainList2L_Frame_D2CB315D;
        public Component_L_Frame_66887200 Layout_10;
        public ButtonBasicText _componentC_ButtonBasicText_01_E5626FF4;

        public MainCHListPortrait(Layer parent) : base(parent, LayoutTypes.Frame, false)
        {
            // These are the same three template kinds as in landscape, but under keys with other
            // suffixes and without UnitSize, so a lookup in portrait must use these keys.
            XamlResources.Add("DataTemplate_componentC_TextTileSingleLine_02_A7CEACA6", new DataTemplate(() => new TextTileSingleLine("C_TextTileSingleLine_02") { Name = "_componentC_TextTileSingleLine_02_A7CEACA6" }));
            XamlResources.Add("DataTemplate_componentC_TextTileDoubleLine_04_71721FFF", new DataTemplate(() => new TextTileDoubleLine("C_TextTileDoubleLine_04") { Name = "_componentC_TextTileDoubleLine_04_71721FFF" }));
            XamlResources.Add("DataTemplate_componentC_TextTileSingleLine_02_035C0836", new DataTemplate(() => new TextTileSingleLine("C_TextTileSingleLine_02") { Name = "_componentC_TextTileSingleLine_02_035C0836" }));
            mMainCHListPortrait = this;
            Name = "MainCHListPortrait";
            _componentL_FlexV_E73FA9B7 = new Layout(LayoutTypes.FlexV);
            _componentL_FlexV_E73FA9B7.Name = "_componentL_FlexV_E73FA9B7";
            this.Add(_componentL_FlexV_E73FA9B7);
            _componentL_Frame_CD78111B = new Layout(LayoutTypes.Frame);
            _componentL_Frame_CD78111B.Name = "_componentL_Frame_CD78111B";
            _componentL_FlexV_E73FA9B7.Add(_componentL_Frame_CD78111B);
            // The top frame uses the same class as in landscape.
            Layout_8 = new Component_L_Frame_3E6472E8Ex();
            _componentL_Frame_CD78111B.Add(Layout_8);
            // This row is added with no children here; its Name is the way to find it.
            _layout11L_FlexH_1B7462C7 = new Layout(LayoutTypes.FlexH);
            _layout11L_FlexH_1B7462C7.Name = "_layout11L_FlexH_1B7462C7";
            _componentL_FlexV_E73FA9B7.Add(_layout11L_FlexH_1B7462C7);
            // Layout_6 is horizontal, so its two frames sit side by side, where landscape stacks
            // them in a column. It also gets no Name.
            Layout_6 = new Layout(LayoutTypes.FlexH);
            _componentL_FlexV_E73FA9B7.Add(Layout_6);
            _componentL_Frame_B827080E = new Layout(LayoutTypes.FlexV);
            _componentL_Frame_B827080E.Name = "_componentL_Frame_B827080E";
            Layout_6.Add(_componentL_Frame_B827080E);
            _componentC_TextBoxSingleLine_01_FC7E6EC5 = new TextBox("C_TextBoxSingleLine_01");
            _componentC_TextBoxSingleLine_01_FC7E6EC5.Name = "_componentC_TextBoxSingleLine_01_FC7E6EC5";
            _componentL_Frame_B827080E.Add(_componentC_TextBoxSingleLine_01_FC7E6EC5);
            _componentP_ListV_01_72399775 = new ListV("P_ListV_01");
            _componentP_ListV_01_72399775.Name = "_componentP_ListV_01_72399775";
            _componentL_Frame_B827080E.Add(_componentP_ListV_01_72399775);
            _componentL_Frame_3C291645 = new Layout(LayoutTypes.FlexV);
            _componentL_Frame_3C291645.Name = "_componentL_Frame_3C291645";
            Layout_6.Add(_componentL_Frame_3C291645);
            _componentC_TextBoxSingleLine_01_12E51667 = new TextBox("C_TextBoxSingleLine_01");
            _componentC_TextBoxSingleLine_01_12E51667.Name = "_componentC_TextBoxSingleLine_01_12E51667";
            _componentL_Frame_3C291645.Add(_componentC_TextBoxSingleLine_01_12E51667);
            _componentP_ListV_01_0FEBCB63 = new ListV("P_ListV_01");
            _componentP_ListV_01_0FEBCB63.Name = "_componentP_ListV_01_0FEBCB63";
            _componentL_Frame_3C291645.Add(_componentP_ListV_01_0FEBCB63);
            _mainList2L_Frame_D2CB315D = new Layout(LayoutTypes.Frame);
            _mainList2L_Frame_D2CB315D.Name = "_mainList2L_Frame_D2CB315D";
            _componentL_FlexV_E73FA9B7.Add(_mainList2L_Frame_D2CB315D);
            // The field's type is the base Component_L_Frame_66887200, so code using Layout_10
            // sees only the base class's members, even though the object is the Ex class.
            Layout_10 = new Component_L_Frame_66887200Ex();
            _mainList2L_Frame_D2CB315D.Add(Layout_10);
            // The button is the root's last child, under the channel frame.
            _componentC_ButtonBasicText_01_E5626FF4 = new ButtonBasicText("C_ButtonBasicText_01");
            _componentC_ButtonBasicText_01_E5626FF4.Name = "_componentC_ButtonBasicText_01_E5626FF4";
            _componentL_FlexV_E73FA9B7.Add(_componentC_ButtonBasicText_01_E5626FF4);
            // A virtual call from the constructor: an override runs before any subclass
            // constructor body and must not depend on it.
            InitializeAppLogic();
            UpdateLayout();
        }

        /// <summary>
        /// this method provides the ability to implement application logic, and to modify user interface on this component.
        /// </summary>
        protected virtual void InitializeAppLogic()
        {
        }
    }
}
