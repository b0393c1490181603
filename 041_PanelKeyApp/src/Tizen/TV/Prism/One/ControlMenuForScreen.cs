/*
 * Builds the screen menu's element tree in code: a full-size image, then a vertical column holding
 * a horizontal row of six tiles with two single-line text boxes below the row. Every element is
 * kept in a protected field so a subclass can set texts, images and handlers on it. The
 * constructor calls the virtual InitializeAppLogic only after all elements exist, then lays the
 * tree out.
 */
using Tizen.NUI;
using Tizen.TV.FLUX.Component;

namespace Tizen.TV.Prism.One
{
    /// <summary>
    /// The panel-key app's view of the panel menu of a screen: its six tiles under the menu image, its two hint texts (its markup is in no file: the named elements are
    /// made here, in a column). A subclass wires them in InitializeAppLogic.
    /// </summary>
    public class ControlMenuForScreen : RootLayout
    {
        /// <summary>
        /// Stretched to the root's full width and height. It is the only element outside the
        /// column.
        /// </summary>
        protected ImageBox _componentsC_ImageBox_01_0B481CD8;
        /// <summary>
        /// A horizontal flex row; the tiles appear in it left to right in the order they are added
        /// below.
        /// </summary>
        protected Layout _layoutsL_FlexH_Tiles;
        /// <summary>
        /// All six tiles use the same C_ImageTileBottom_06 style, so they differ only by what a
        /// subclass sets on them.
        /// </summary>
        protected ImageTileBottom _componentC_ImageTileBottom_06_F0D3E74E;
        protected ImageTileBottom _componentC_ImageTileBottom_06_CD9B4814;
        protected ImageTileBottom _componentC_ImageTileBottom_06_AFC7BFD9;
        protected ImageTileBottom _componentC_ImageTileBottom_06_1C29F7A0;
        protected ImageTileBottom _componentC_ImageTileBottom_06_C0BA7D0C;
        protected ImageTileBottom _componentC_ImageTileBottom_06_3A0D1E08;
        /// <summary>
        /// Both hint boxes follow the row in the column, in this order.
        /// </summary>
        protected TextBox _componentC_TextBoxSingleLine_01_3BF6676F;
        protected TextBox _componentC_TextBoxSingleLine_01_E7ED61C4;

        public ControlMenuForScreen(Layer parent, LayoutTypes type, bool enableDefaultBackground) : base(parent, type, enableDefaultBackground)
        {
            _componentsC_ImageBox_01_0B481CD8 = new ImageBox();
            _componentsC_ImageBox_01_0B481CD8.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            _componentsC_ImageBox_01_0B481CD8.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            Add(_componentsC_ImageBox_01_0B481CD8);
            var column = new Layout(LayoutTypes.FlexV);
            Add(column);
            _layoutsL_FlexH_Tiles = new Layout(LayoutTypes.FlexH);
            column.Add(_layoutsL_FlexH_Tiles);
            _componentC_ImageTileBottom_06_F0D3E74E = new ImageTileBottom("C_ImageTileBottom_06");
            _layoutsL_FlexH_Tiles.Add(_componentC_ImageTileBottom_06_F0D3E74E);
            _componentC_ImageTileBottom_06_CD9B4814 = new ImageTileBottom("C_ImageTileBottom_06");
            _layoutsL_FlexH_Tiles.Add(_componentC_ImageTileBottom_06_CD9B4814);
            _componentC_ImageTileBottom_06_AFC7BFD9 = new ImageTileBottom("C_ImageTileBottom_06");
            _layoutsL_FlexH_Tiles.Add(_componentC_ImageTileBottom_06_AFC7BFD9);
            _componentC_ImageTileBottom_06_1C29F7A0 = new ImageTileBottom("C_ImageTileBottom_06");
            _layoutsL_FlexH_Tiles.Add(_componentC_ImageTileBottom_06_1C29F7A0);
            _componentC_ImageTileBottom_06_C0BA7D0C = new ImageTileBottom("C_ImageTileBottom_06");
            _layoutsL_FlexH_Tiles.Add(_componentC_ImageTileBottom_06_C0BA7D0C);
            _componentC_ImageTileBottom_06_3A0D1E08 = new ImageTileBottom("C_ImageTileBottom_06");
            _layoutsL_FlexH_Tiles.Add(_componentC_ImageTileBottom_06_3A0D1E08);
            _componentC_TextBoxSingleLine_01_3BF6676F = new TextBox("C_TextBoxSingleLine_01");
            column.Add(_componentC_TextBoxSingleLine_01_3BF6676F);
            _componentC_TextBoxSingleLine_01_E7ED61C4 = new TextBox("C_TextBoxSingleLine_01");
            column.Add(_componentC_TextBoxSingleLine_01_E7ED61C4);
            // InitializeAppLogic runs inside this base constructor, before a subclass's own
            // constructor body. An override can use these elements but not what that body assigns,
            // and UpdateLayout then lays out whatever the override changed.
            InitializeAppLogic();
            UpdateLayout();
        }

        protected virtual void InitializeAppLogic()
        {
        }
    }
}
