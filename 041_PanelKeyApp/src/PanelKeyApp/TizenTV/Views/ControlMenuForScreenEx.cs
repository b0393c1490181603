/*
 * Extends the screen control menu by exposing its six bottom image tiles through ImageTiles, along
 * with two write-only hint text setters. Touching the image box stops the supplied duration timer
 * while the finger is down and starts it again on any other touch state.
 */
using System.Collections.Generic;
using System.Threading;
using ITimer = PanelKeyApp.Core.Infrastructures.ITimer;
using PanelKeyApp.Core.Infrastructures;
using Tizen.TV.Prism.One;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using FLUXApplication = Tizen.TV.FLUX.FluxApplication;
using Tizen.NUI.Components;
using Tizen.TV.FLUX.Component;

namespace PanelKeyApp.TizenTV.Views
{
    public class ControlMenuForScreenEx : ControlMenuForScreen
    {
        private readonly ILogger _logger;
        private readonly ITimer _durationTimer;
        /// <summary>
        /// This field initializer runs before the base constructor in C#, so the list already
        /// exists if InitializeAppLogic is called during base construction. ImageTiles returns this
        /// same list.
        /// </summary>
        private readonly List<ImageTileBottom> _tiles = new List<ImageTileBottom>();
        public List<ImageTileBottom> ImageTiles => _tiles;
        public string Hint1Text
        {
            set => _componentC_TextBoxSingleLine_01_3BF6676F.Text = value;
        }
        public string Hint2Text
        {
            set => _componentC_TextBoxSingleLine_01_E7ED61C4.Text = value;
        }
        

        public ControlMenuForScreenEx(ILogger logger, ITimer durationTimer) 
            : base(Window.Instance.GetDefaultLayer(), Tizen.TV.FLUX.Component.LayoutTypes.TV, false)
        {
            _logger = logger;
            _durationTimer = durationTimer;
        }        
        
        protected override void InitializeAppLogic()
        {
            // ImageTiles keeps the order in which tiles are added, so index 0 is the first tile
            // added here and index 5 the last.
            _tiles.Add(_componentC_ImageTileBottom_06_F0D3E74E);
            _tiles.Add(_componentC_ImageTileBottom_06_CD9B4814);
            _tiles.Add(_componentC_ImageTileBottom_06_AFC7BFD9);
            _tiles.Add(_componentC_ImageTileBottom_06_1C29F7A0);
            _tiles.Add(_componentC_ImageTileBottom_06_C0BA7D0C);
            _tiles.Add(_componentC_ImageTileBottom_06_3A0D1E08);

            _componentsC_ImageBox_01_0B481CD8.TouchEvent += (s, e) =>
            {
                // Only the first touch point is checked. Down stops the timer, and every other
                // state, including motion, calls Start again. Returning true marks the touch as
                // consumed.
                if (e.Touch.GetState(0) == PointStateType.Down)
                {
                    _logger.Info("Touch on Panel Key OSD");
                    _durationTimer.Stop();
                }
                else
                {
                    _logger.Info("Restart timer");
                    _durationTimer.Start();
                }
                return true;
            };
        }
    }
}
