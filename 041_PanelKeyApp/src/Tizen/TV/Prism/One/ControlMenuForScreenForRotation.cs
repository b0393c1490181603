/*
 * Builds the rotating screen's menu in code: a vertical column holding a horizontal row of seven
 * tiles, with two single-line text boxes after the row and no background image. Each element sits
 * in a protected field for a subclass to fill. InitializeAppLogic is called once all elements
 * exist, before the final layout.
 */
using Tizen.NUI;
using Tizen.TV.FLUX.Component;

namespace Tizen.TV.Prism.One
{
    /// <summary>
    /// The panel-key app's view of the panel menu of a rotating screen: its seven tiles, its two hint texts (its markup is in no file: the named elements are
    /// made here, in a column). A subclass wires them in InitializeAppLogic.
    /// </summary>
    public class ControlMenuForScreenForRotation : RootLayout
    {
        /// <summary>
        /// A horizontal flex row that is the column's first child.
        /// </summary>
        protected Layout _layoutsL_FlexH_Tiles;
        /// <summary>
        /// Seven tiles of the one C_ImageTileBottom_06 style, added to the row left to right in
        /// declaration order.
        /// </summary>
        protected ImageTileBottom _componentC_ImageTileBottom_06_ACD32CF8;
        protected ImageTileBottom _componentC_ImageTileBottom_06_CCA53A0B;
        protected ImageTileBottom _componentC_ImageTileBottom_06_602A36F9;
        protected ImageTileBottom _componentC_ImageTileBottom_06_BC0E7F9A;
        protected ImageTileBottom _componentC_ImageTileBottom_06_EE6B918C;
        protected ImageTileBottom _componentC_ImageTileBottom_06_E5C7D590;
        protected ImageTileBottom _componentC_ImageTileBottom_06_01F813AC;
        /// <summary>
        /// Two hint boxes placed in the column after the row.
        /// </summary>
        protected TextBox _componentC_TextBoxSingleLine_01_C1C8E01A;
        protected TextBox _componentC_TextBoxSingleLine_01_A8BA1057;

        public ControlMenuForScreenForRotation(Layer parent, LayoutTypes type, bool enableDefaultBackground) : base(parent, type, enableDefaultBackground)
        {
            var column = new Layout(LayoutTypes.FlexV);
            Add(column);
            _layoutsL_FlexH_Tiles = new Layout(LayoutTypes.FlexH);
            column.Add(_layoutsL_FlexH_Tiles);
            _componentC_ImageTileBottom_06_ACD32CF8 = new ImageTileBottom("C_ImageTileBottom_06");
            _layoutsL_FlexH_Tiles.Add(_componentC_ImageTileBottom_06_ACD32CF8);
            _componentC_ImageTileBottom_06_CCA53A0B = new ImageTileBottom("C_ImageTileBottom_06");
            _layoutsL_FlexH_Tiles.Add(_componentC_ImageTileBottom_06_CCA53A0B);
            _componentC_ImageTileBottom_06_602A36F9 = new ImageTileBottom("C_ImageTileBottom_06");
            _layoutsL_FlexH_Tiles.Add(_componentC_ImageTileBottom_06_602A36F9);
            _componentC_ImageTileBottom_06_BC0E7F9A = new ImageTileBottom("C_ImageTileBottom_06");
            _layoutsL_FlexH_Tiles.Add(_componentC_ImageTileBottom_06_BC0E7F9A);
            _componentC_ImageTileBottom_06_EE6B918C = new ImageTileBottom("C_ImageTileBottom_06");
            _layoutsL_FlexH_Tiles.Add(_componentC_ImageTileBottom_06_EE6B918C);
            _componentC_ImageTileBottom_06_E5C7D590 = new ImageTileBottom("C_ImageTileBottom_06");
            _layoutsL_FlexH_Tiles.Add(_componentC_ImageTileBottom_06_E5C7D590);
            _componentC_ImageTileBottom_06_01F813AC = new ImageTileBottom("C_ImageTileBottom_06");
            _layoutsL_FlexH_Tiles.Add(_componentC_ImageTileBottom_06_01F813AC);
            _componentC_TextBoxSingleLine_01_C1C8E01A = new TextBox("C_TextBoxSingleLine_01");
            column.Add(_componentC_TextBoxSingleLine_01_C1C8E01A);
            _componentC_TextBoxSingleLine_01_A8BA1057 = new TextBox("C_TextBoxSingleLine_01");
            column.Add(_componentC_TextBoxSingleLine_01_A8BA1057);
            // An override runs here, inside the base constructor and before the subclass's
            // constructor body, so it sees every element above but nothing that body sets.
            InitializeAppLogic();
            UpdateLayout();
        }

        /// <summary>
        /// Empty by default, so a subclass that doesn't override it gets the elements exactly as
        /// built above.
        /// </summary>
        protected virtual void InitializeAppLogic()
        {
        }
    }
}
