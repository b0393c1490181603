/*
 * The constructor builds the view for the kind of set, binds tiles to menu items by index and
 * focuses the first tile. After that the page only reacts to key and Execute events. One press of
 * the panel key is tracked across three handlers: the first Down starts the one-shot hold timer,
 * the timer's tick marks the press as held and acts, and the Up stops the timer and either ends
 * the held action or moves the focus.
 */
using System.Collections.Generic;
using PanelKeyApp.Core.Infrastructures;
using PanelKeyApp.Core.Shared;
using PanelKeyApp.Core.ViewModels;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX.Component;

namespace PanelKeyApp.TizenTV.Views
{
    /// <summary>
    /// The one-way menu page (OneWayMenuContentPage): the set's menu view (signage, Sero's with rotation, or the
    /// screen's) bound to OneWayMenuViewModel: a tile for each menu item with its text and the two hints. The panel key
    /// pressed moves the focus to the next item; held (not released within HoldInMS of its press) it selects the focused
    /// item, a repeating item pressed until the release. OK on a tile (its Execute) selects it.
    /// </summary>
    public class OneWayMenuPage
    {
        private const string PanelKey = "XF86PanelEnter";
        /// <summary>
        /// Milliseconds the panel key must stay down before the hold timer's tick treats the press
        /// as a hold.
        /// </summary>
        private const uint HoldInMS = 1000;

        private readonly ILogger _logger;
        private readonly ITimer _durationTimer;
        private readonly OneWayMenuViewModel _viewModel;
        private readonly List<ImageTileBottom> _tiles;
        private readonly Timer _holdTimer = new Timer(HoldInMS);
        /// <summary>
        /// The item of the tile that got the press's first Down. The hold tick acts on this item.
        /// </summary>
        private MenuItemId _pressedItem;
        /// <summary>
        /// True from the first Down until the Up, so repeated Down events during one press don't
        /// restart the hold timer.
        /// </summary>
        private bool _pressed;
        /// <summary>
        /// Set by the hold tick and cleared on Up. On Up it chooses between a long release and a
        /// focus move.
        /// </summary>
        private bool _held;

        public RootLayout View { get; }

        public OneWayMenuPage(ILogger logger, ISystemInfoManager sysMgr, INavigation navi, ITimer durationTimer)
        {
            _logger = logger;
            _durationTimer = durationTimer;
            _holdTimer.Tick += OnHoldTimerTick;
            _viewModel = new OneWayMenuViewModel(logger, sysMgr, navi);
            // Signage is checked first, so a set for which both checks hold gets the signage view.
            // Only the plain screen view takes the logger and the duration timer.
            if (sysMgr.IsSignage())
            {
                var view = new ControlMenuForSignageEx() { Hint1Text = _viewModel.Hint1Text, Hint2Text = _viewModel.Hint2Text };
                _tiles = view.ImageTiles;
                View = view;
            }
            else if (sysMgr.IsSero())
            {
                var view = new ControlMenuForScreenForRotationEx() { Hint1Text = _viewModel.Hint1Text, Hint2Text = _viewModel.Hint2Text };
                _tiles = view.ImageTiles;
                View = view;
            }
            else
            {
                var view = new ControlMenuForScreenEx(logger, durationTimer) { Hint1Text = _viewModel.Hint1Text, Hint2Text = _viewModel.Hint2Text };
                _tiles = view.ImageTiles;
                View = view;
            }

            // Binds as many tiles as the smaller of the two counts. With 6 tiles and 4 items, the
            // last two tiles get no text, focus or handlers, so every bound tile i maps to
            // MenuItems[i].
            for (int i = 0; i < _tiles.Count && i < _viewModel.MenuItems.Count; i++)
            {
                _tiles[i].MainText = _viewModel.GetItemText(_viewModel.MenuItems[i]);
                _tiles[i].Focusable = true;
                _tiles[i].KeyEvent += OnTileKeyEvent;
                _tiles[i].Execute += OnTileExecute;
                _tiles[i].UpdateLayout();
            }
            View.UpdateLayout();
            // Indexing _tiles[0] requires the view to have at least one tile.
            FocusManager.Instance.SetCurrentFocusView(_tiles[0]);
            _logger.Info(_viewModel.AppearTTSText);
            _durationTimer.Start();
        }

        private void OnTileExecute(object source, ExecuteEventArgs e)
        {
            _durationTimer.Start();
            _viewModel.OnCommand(_viewModel.MenuItems[_tiles.IndexOf(source as ImageTileBottom)]);
        }

        private bool OnTileKeyEvent(object source, View.KeyEventArgs e)
        {
            int index = _tiles.IndexOf(source as ImageTileBottom);
            // Other keys, and sources that are not in _tiles, return false and leave the event
            // unconsumed.
            if (index < 0 || e.Key.KeyPressedName != PanelKey)
            {
                return false;
            }
            _durationTimer.Start();
            var item = _viewModel.MenuItems[index];

            if (e.Key.State == Key.StateType.Down)
            {
                if (!_pressed)
                {
                    _pressedItem = item;
                    _holdTimer.Start();
                }
                _pressed = true;
            }
            else if (e.Key.State == Key.StateType.Up)
            {
                // Stopping the timer first means a release before HoldInMS never reaches
                // OnHoldTimerTick. A release after the tick finds _held set.
                _holdTimer.Stop();
                if (_held)
                {
                    _viewModel.OnLongRelease(item);
                }
                else
                {
                    // Moves the focus to the next item and wraps: with 4 items, index 3 gives (3 +
                    // 1) % 4 = 0, the first tile.
                    FocusManager.Instance.SetCurrentFocusView(_tiles[(index + 1) % _viewModel.MenuItems.Count]);
                }
                _pressed = false;
                _held = false;
            }
            return true;
        }

        private bool OnHoldTimerTick(object source, Timer.TickEventArgs e)
        {
            _held = true;
            if (_viewModel.CanRepeat(_pressedItem))
            {
                _viewModel.OnContinousStart(_pressedItem);
            }
            else
            {
                _viewModel.OnCommand(_pressedItem);
            }
            // Returning false stops the timer, so the hold action fires at most once per press,
            // until the next first Down starts the timer again.
            return false;
        }
    }
}
