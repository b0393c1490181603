using Tizen.NUI;
using Tizen.TV.FLUX.Component;

namespace Tizen.TV.Prism.One
{
    /// <summary>
    /// The panel-key app's view of the panel menu of a signage set: its two tiles, its two hint texts (its markup is in no file: the named elements are
    /// made here, in a column). A subclass wires them in InitializeAppLogic.
    /// </summary>
    public class ControlMenuForSignage : RootLayout
    {
        protected Layout _layoutsL_FlexH_Tiles;
        protected ImageTileBottom _componentC_ImageTileBottom_06_C9EAE359;
        protected ImageTileBottom _componentC_ImageTileBottom_06_0515B16B;
        protected TextBox _componentC_TextBoxSingleLine_01_71EE2342;
        protected TextBox _componentC_TextBoxSingleLine_01_F570DC22;

        public ControlMenuForSignage(Layer parent, LayoutTypes type, bool enableDefaultBackground) : base(parent, type, enableDefaultBackground)
        {
            var column = new Layout(LayoutTypes.FlexV);
            Add(column);
            _layoutsL_FlexH_Tiles = new Layout(LayoutTypes.FlexH);
            column.Add(_layoutsL_FlexH_Tiles);
            _componentC_ImageTileBottom_06_C9EAE359 = new ImageTileBottom("C_ImageTileBottom_06");
            _layoutsL_FlexH_Tiles.Add(_componentC_ImageTileBottom_06_C9EAE359);
            _componentC_ImageTileBottom_06_0515B16B = new ImageTileBottom("C_ImageTileBottom_06");
            _layoutsL_FlexH_Tiles.Add(_componentC_ImageTileBottom_06_0515B16B);
            _componentC_TextBoxSingleLine_01_71EE2342 = new TextBox("C_TextBoxSingleLine_01");
            column.Add(_componentC_TextBoxSingleLine_01_71EE2342);
            _componentC_TextBoxSingleLine_01_F570DC22 = new TextBox("C_TextBoxSingleLine_01");
            column.Add(_componentC_TextBoxSingleLine_01_F570DC22);
            InitializeAppLogic();
            UpdateLayout();
        }

        protected virtual void InitializeAppLogic()
        {
        }
    }
}
