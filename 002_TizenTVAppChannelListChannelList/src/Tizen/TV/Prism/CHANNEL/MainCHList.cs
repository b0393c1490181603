/*
 * Builds the landscape channel list tree in code, all in the constructor. Data templates for three
 * tile kinds are first registered in XamlResources under fixed keys. A vertical flex root then
 * gets three children in order: the top frame, a horizontal row and the edit button. The row
 * places a fixed-size column of two header-and-list frames to the left of Layout_3. Each element
 * is kept in a public field, and most are also given a Name. InitializeAppLogic runs only after
 * the whole tree exists and before the single UpdateLayout, so an override sees every field set.
 */
using Tizen.NUI;
using Tizen.NUI.Binding;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;

namespace Tizen.TV.Prism.CHANNEL
{
    /// <summary>
    /// The channel list's landscape screen: the antenna row over the categories above the favourites and the channel
    /// column (Layout_3), and the edit button. Its markup is in no file: the named elements its users read are made here; a subclass wires them in InitializeAppLogic.
    /// </summary>
    public class MainCHList : RootLayout
    {
        /// <summary>
        /// Refers to this instance itself.
        /// </summary>
        public RootLayout mMainCHList;
        public Layout _componentL_FlexV_FC7E8C6D;
        public Layout _componentL_Frame_58821ABF;
        public Layout Layout_1;
        public Layout _componentL_Frame_FD042E4F;
        public TextBox _componentC_TextBoxSingleLine_01_8BA2F058;
        public ListV _componentP_ListV_01_80370AB9;
        public Layout _componentL_Frame_16AA238D;
        public TextBox _componentC_TextBoxSingleLine_01_3D9FC37F;
        public ListV _componentP_ListV_01_D133EADC;
        public Component_L_Frame_11C5F317 Layout_3;
        public ButtonBasicText _componentC_ButtonBasicText_01_93A41D75;

        public MainCHList(Layer parent) : base(parent, LayoutTypes.Frame, false)
        {
            // The templates are registered before any list exists, and the lists built below get
            // no ItemTemplate here. Both single-line templates use a 50 by 10 unit tile; the
            // double-line one uses 50 by 15.
            XamlResources.Add("DataTemplate_componentC_TextTileSingleLine_02_53F7BCF0", new DataTemplate(() => new TextTileSingleLine("C_TextTileSingleLine_02") { Name = "_componentC_TextTileSingleLine_02_53F7BCF0", UnitSize = new UnitSize(50, 10) }));
            XamlResources.Add("DataTemplate_componentC_TextTileDoubleLine_04_30500B04", new DataTemplate(() => new TextTileDoubleLine("C_TextTileDoubleLine_04") { Name = "_componentC_TextTileDoubleLine_04_30500B04", UnitSize = new UnitSize(50, 15) }));
            XamlResources.Add("DataTemplate_componentC_TextTileSingleLine_02_B97B2AAC", new DataTemplate(() => new TextTileSingleLine("C_TextTileSingleLine_02") { Name = "_componentC_TextTileSingleLine_02_B97B2AAC", UnitSize = new UnitSize(50, 10) }));
            mMainCHList = this;
            Name = "MainCHList";
            _componentL_FlexV_FC7E8C6D = new Layout(LayoutTypes.FlexV);
            _componentL_FlexV_FC7E8C6D.Name = "_componentL_FlexV_FC7E8C6D";
            this.Add(_componentL_FlexV_FC7E8C6D);
            _componentL_Frame_58821ABF = new Layout(LayoutTypes.Frame);
            _componentL_Frame_58821ABF.Name = "_componentL_Frame_58821ABF";
            _componentL_FlexV_FC7E8C6D.Add(_componentL_Frame_58821ABF);
            // The Component_L_Frame_3E6472E8Ex instance is kept in a Layout-typed field, while
            // Layout_3 keeps its concrete type.
            Layout_1 = new Component_L_Frame_3E6472E8Ex();
            _componentL_Frame_58821ABF.Add(Layout_1);
            // Neither the row nor the column gets a Name, so they can be reached only through
            // their parents.
            var row = new Layout(LayoutTypes.FlexH);
            _componentL_FlexV_FC7E8C6D.Add(row);
            // The categories over the favourites, in a column beside the channels (Right on either list opens its
            // category in the channels, Left there comes back to it).
            var column = new Layout(LayoutTypes.FlexV) { UnitSize = new UnitSize(50, 150) };
            row.Add(column);
            // Each of the two frames is 50 by 75, so the pair fills the 50 by 150 column. The list
            // in each frame takes 70 of its frame's 75 units, under the header box.
            _componentL_Frame_FD042E4F = new Layout(LayoutTypes.FlexV);
            _componentL_Frame_FD042E4F.Name = "_componentL_Frame_FD042E4F";
            _componentL_Frame_FD042E4F.UnitSize = new UnitSize(50, 75);
            column.Add(_componentL_Frame_FD042E4F);
            _componentC_TextBoxSingleLine_01_8BA2F058 = new TextBox("C_TextBoxSingleLine_01");
            _componentC_TextBoxSingleLine_01_8BA2F058.Name = "_componentC_TextBoxSingleLine_01_8BA2F058";
            _componentL_Frame_FD042E4F.Add(_componentC_TextBoxSingleLine_01_8BA2F058);
            _componentP_ListV_01_80370AB9 = new ListV("P_ListV_01");
            _componentP_ListV_01_80370AB9.Name = "_componentP_ListV_01_80370AB9";
            _componentP_ListV_01_80370AB9.UnitSize = new UnitSize(50, 70);
            _componentP_ListV_01_80370AB9.BounceBackWithFocusMovementEnabled = true;
            _componentL_Frame_FD042E4F.Add(_componentP_ListV_01_80370AB9);
            _componentL_Frame_16AA238D = new Layout(LayoutTypes.FlexV);
            _componentL_Frame_16AA238D.Name = "_componentL_Frame_16AA238D";
            _componentL_Frame_16AA238D.UnitSize = new UnitSize(50, 75);
            column.Add(_componentL_Frame_16AA238D);
            _componentC_TextBoxSingleLine_01_3D9FC37F = new TextBox("C_TextBoxSingleLine_01");
            _componentC_TextBoxSingleLine_01_3D9FC37F.Name = "_componentC_TextBoxSingleLine_01_3D9FC37F";
            _componentL_Frame_16AA238D.Add(_componentC_TextBoxSingleLine_01_3D9FC37F);
            _componentP_ListV_01_D133EADC = new ListV("P_ListV_01");
            _componentP_ListV_01_D133EADC.Name = "_componentP_ListV_01_D133EADC";
            _componentP_ListV_01_D133EADC.UnitSize = new UnitSize(50, 70);
            _componentP_ListV_01_D133EADC.BounceBackWithFocusMovementEnabled = true;
            _componentL_Frame_16AA238D.Add(_componentP_ListV_01_D133EADC);
            // Layout_3 is added to the row after the column, so in the horizontal flex it sits to
            // the column's right.
            Layout_3 = new Component_L_Frame_11C5F317();
            row.Add(Layout_3);
            // The button is the vertical root's last child, below the row.
            _componentC_ButtonBasicText_01_93A41D75 = new ButtonBasicText("C_ButtonBasicText_01");
            _componentC_ButtonBasicText_01_93A41D75.Name = "_componentC_ButtonBasicText_01_93A41D75";
            _componentL_FlexV_FC7E8C6D.Add(_componentC_ButtonBasicText_01_93A41D75);
            // This virtual call runs inside the base constructor, so an override runs before any
            // subclass constructor body. It must not rely on anything that body sets.
            InitializeAppLogic();
            // The layout is computed once, after the override, so any changes the override makes
            // to the tree are included.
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
