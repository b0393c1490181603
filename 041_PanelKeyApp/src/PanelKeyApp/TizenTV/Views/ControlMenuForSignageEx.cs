/*
 * Extends the signage control menu by exposing its two bottom image tiles through ImageTiles,
 * along with two write-only hint text setters. The layout sits on the window's default layer with
 * TV layout types.
 */
using System.Collections.Generic;
using PanelKeyApp.Core.Infrastructures;
using Tizen.NUI.BaseComponents;
using Tizen.NUI;
using Tizen.TV.Prism.One;
using Tizen.NUI.Components;
using FLUXLayout = Tizen.TV.FLUX.Component.Layout;

namespace PanelKeyApp.TizenTV.Views
{
    public class ControlMenuForSignageEx : ControlMenuForSignage
    {
        private List<Tizen.TV.FLUX.Component.ImageTileBottom> _tiles = new List<Tizen.TV.FLUX.Component.ImageTileBottom>();
        public List<Tizen.TV.FLUX.Component.ImageTileBottom> ImageTiles => _tiles;
        public string Hint1Text
        {
            set => _componentC_TextBoxSingleLine_01_71EE2342.Text = value;
        }
        public string Hint2Text
        {
            set => _componentC_TextBoxSingleLine_01_F570DC22.Text = value;
        }

        public ControlMenuForSignageEx() 
            : base(Window.Instance.GetDefaultLayer(), Tizen.TV.FLUX.Component.LayoutTypes.TV, false)
        {
        }        
        
        protected override void InitializeAppLogic()
        {
            // Only two tiles are collected, so ImageTiles holds indexes 0 and 1 only.
            _tiles.Add(_componentC_ImageTileBottom_06_C9EAE359);
            _tiles.Add(_componentC_ImageTileBottom_06_0515B16B);
        }
    }
}
