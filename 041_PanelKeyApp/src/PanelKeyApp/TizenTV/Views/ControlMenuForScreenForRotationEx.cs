/*
 * Extends the rotation variant of the screen control menu. Seven bottom image tiles are collected
 * into ImageTiles in a fixed order, and two write-only setters fill its hint text boxes. No timer
 * or touch handling is attached.
 */
using System.Collections.Generic;
using Tizen.TV.Prism.One;
using Tizen.NUI;
using Tizen.NUI.Components;
using FLUXLayout = Tizen.TV.FLUX.Component.Layout;

namespace PanelKeyApp.TizenTV.Views
{
    public class ControlMenuForScreenForRotationEx : ControlMenuForScreenForRotation
    {
        /// <summary>
        /// This field initializer runs before the base constructor, so the list exists before
        /// InitializeAppLogic can run.
        /// </summary>
        private List<Tizen.TV.FLUX.Component.ImageTileBottom> _tiles = new List<Tizen.TV.FLUX.Component.ImageTileBottom>();
        public List<Tizen.TV.FLUX.Component.ImageTileBottom> ImageTiles => _tiles;
        public string Hint1Text
        {
            set => _componentC_TextBoxSingleLine_01_C1C8E01A.Text = value;
        }
        public string Hint2Text
        {
            set => _componentC_TextBoxSingleLine_01_A8BA1057.Text = value;
        }

        public ControlMenuForScreenForRotationEx() 
            : base(Window.Instance.GetDefaultLayer(), Tizen.TV.FLUX.Component.LayoutTypes.TV, false)
        {
        }        
        
        protected override void InitializeAppLogic()
        {
            // There are seven tiles here against six in the non-rotated menu; index n of
            // ImageTiles is the n-th tile added.
            _tiles.Add(_componentC_ImageTileBottom_06_ACD32CF8);
            _tiles.Add(_componentC_ImageTileBottom_06_CCA53A0B);
            _tiles.Add(_componentC_ImageTileBottom_06_602A36F9);
            _tiles.Add(_componentC_ImageTileBottom_06_BC0E7F9A);
            _tiles.Add(_componentC_ImageTileBottom_06_EE6B918C);
            _tiles.Add(_componentC_ImageTileBottom_06_E5C7D590);
            _tiles.Add(_componentC_ImageTileBottom_06_01F813AC);
        }
    }
}
