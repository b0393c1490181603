/*
 * Shows a playback pad that turns remote keys into playback commands, speaks them aloud and asks
 * the system to hide the pad after ten seconds without key activity. The constructor caches
 * services, Create builds the view, wires its key handlers and arms the timer, and
 * ProcessShowRequest stores the layout and blur wrapper. Show, then OnWindowDidShow, grabs keys
 * and starts the timer, and Hide reverses that. Create must run before any other member touches
 * _view, and ProcessShowRequest must run before Show. Each key event is routed by the stored
 * layout to a per-layout handler, which deals with the hide keys itself and passes the rest to the
 * common handlers.
 */
using VirtualRemoteControl.Core.Infrastructures;
using VirtualRemoteControl.Core.ViewModels;
using VirtualRemoteControl.Core.Shared;
using VirtualRemoteControl.TizenTV.Views;

namespace VirtualRemoteControl.TizenTV.ContentPages
{
    /// <summary>
    /// The content page for PlaybackPad
    /// </summary>
    class PlaybackPadContentPage : IContentPage
    {
        /// <summary>
        /// Create multiplies this by 1000, so the timer is armed with 10000 milliseconds.
        /// </summary>
        private const int DurationInSeconds = 10; // Playback Pad should only show for 10 seconds

        /// <summary>
        /// Compared with GetFullScreenAppId in every release handler to decide whether Info or
        /// TVinfo hides the pad.
        /// </summary>
        private const string TvViewerAppId = "org.tizen.tv-viewer";

        /// <summary>
        /// Indices into the view's pressed indicators. While the pad is idle the Inform indicator
        /// is lit. While a direction key is held, its own indicator is lit and Inform is hidden.
        /// </summary>
        private const int UpIndicator = 0;
        private const int RightIndicator = 1;
        private const int DownIndicator = 2;
        private const int LeftIndicator = 3;
        private const int InformIndicator = 4;

        /// <summary>
        /// Filled from the service manager in the constructor and kept for the page's lifetime.
        /// </summary>
        private IServiceManager _svcMgr;
        private VirtualRemoteControl.Core.Infrastructures.ILogger _logger;
        private ITtsService _tts;
        private IKPILogger _kpi;
        private ISystemInfoManager _sysMgr;
        private IVirtualKeyManager _vkMgr;
        /// <summary>
        /// Holds the layout set in ProcessShowRequest, which the key handlers read back through
        /// GetLayout.
        /// </summary>
        private PlaybackViewModel _viewModel;
        private PlaybackPadView _view;
        /// <summary>
        /// Armed in Create and started after the window shows and after each key release. It is
        /// stopped on each key press and in Hide, and it calls OnDurationTimeOut when it fires.
        /// </summary>
        private ITimer _durationTimer;

        /// <summary>
        /// Set from the blurview argument on each show request. The cast throws
        /// InvalidCastException for any other non-null type.
        /// </summary>
        private BlurViewWrapper _blurViewWrapper;

        /// <summary>
        /// Initialize the content page
        /// </summary>
        public PlaybackPadContentPage(IServiceManager svcMgr)
        {
            _svcMgr = svcMgr;
            _logger = _svcMgr.Logger;
            _tts = _svcMgr.TtsService;
            _kpi = _svcMgr.KPILogger;
            _sysMgr = _svcMgr.SystemInfoManager;
            _vkMgr = _svcMgr.VirtualKeyManager;
            // One view model per page, so the layout persists between shows until the next
            // ProcessShowRequest.
            _viewModel = new PlaybackViewModel(_svcMgr);
            // Only constructed here. It gets its duration and callback in Create.
            _durationTimer = new Infrastructures.TizenTVTimer(_logger);
        }

        /// <summary>
        /// Create the content page
        /// </summary>
        public void Create()
        {
            // The view exists only from here on, so Destroy and the show methods depend on Create
            // having run first.
            _view = new PlaybackPadView(_svcMgr);
            // Press and release events from the view enter the page here. Presses stop the timer
            // and releases restart it before dispatch.
            _view.ControlUIKeyPressedHandler = OnControlUIKeyPressed;
            _view.ControlUIKeyReleasedHandler = OnControlUIKeyReleased;

            _durationTimer.Create(DurationInSeconds * 1000, OnDurationTimeOut);
        }

        /// <summary>
        /// Destroy the content page
        /// </summary>
        public void Destroy()
        {
            // The timer is torn down before the view is disposed, so no timeout fires against a
            // disposed view.
            _durationTimer.Destroy();
            _view.Dispose();
        }

        /// <summary>
        /// Process the external show request
        /// </summary>
        /// <param name="showReason">The reason of this show</param>
        /// <param name="caller">The launch source of the menu</param>
        /// <param name="category">The selected category of the menu</param>
        /// <param name="layout">The layout of the menu</param>
        /// <param name="blurview">The blur background view of the Window</param>
        public void ProcessShowRequest(ShowReason showReason, CallerKind caller, CategoryKind category, LayoutKind layout, object blurview)
        {
            // The layout decides which per-layout handler runs. A layout other than the four
            // PlaybackPad kinds leaves keys with only the timer stop and restart.
            _viewModel.SetLayout(layout);
            // Guide visibility is read from the view model after SetLayout, so it follows the
            // layout just set.
            _view.GuideVisible = _viewModel.GuideVisible;
            _blurViewWrapper = (BlurViewWrapper)blurview;

            // Starts each showing in the idle indicator state.
            _view.UpdatePressedIndicatorVisible(InformIndicator, true);

            // These values go to the KPI logger ahead of the show and hide events sent later.
            _kpi.DurationSeconds = DurationInSeconds;
            _kpi.CurrentCategory = category;
            _kpi.CurrentLayout = layout;
        }

        public object GetFluxLayout()
        {
            return _view;
        }

        /// <summary>
        /// Show the content page
        /// </summary>
        public void Show()
        {
            // The pad is shown without the blurred background: the blur is deactivated and hidden.
            _view.GuideText = _viewModel.GuideText;
            _blurViewWrapper.DeactiveBlurView();
            _blurViewWrapper.Hide();
        }

        /// <summary>
        /// Hide the content page
        /// </summary>
        public void Hide()
        {
            // Stopping the timer first keeps OnDurationTimeOut from requesting another hide while
            // the pad is hidden.
            _durationTimer.Stop();

            // Undoes OnWindowDidShow: it releases the keys, reports the bottom UI as hidden, sends
            // the hide event and silences any speech still playing.
            _view.UnGrabKeys();
            _sysMgr.NotifyControlUIVisiableStatus(ControlUIVisibleStatus.BottomUIHide);
            _kpi.SendEV002Hide();
            _tts.Stop();
        }

        /// <summary>
        /// Called when the Window did shown
        /// </summary>
        public void OnWindowDidShow()
        {
            // Key grabbing and the timer start come after the window is visible, so the ten
            // seconds count from when the pad can be seen.
            _view.SetFakeFocus();
            _tts.Read(_viewModel.AppearTTSText);
            _view.GrabKeys();
            _sysMgr.NotifyControlUIVisiableStatus(ControlUIVisibleStatus.BottomUIShow);
            _kpi.SendEV001Show();
            _durationTimer.Start();
        }

        /// <summary>
        /// Holding a key keeps the pad open, because the timer stays stopped until the matching
        /// release.
        /// </summary>
        private void OnControlUIKeyPressed(ControlUIKeyId keyId)
        {
            _durationTimer.Stop();

            // The switch has no default case. Layouts outside these four ignore key presses.
            switch (_viewModel.GetLayout())
            {
                case LayoutKind.PlaybackPad_ExternalDevice_Common:
                    OnControlUIKeyPressedForPlayback_ExternalDevice_Common(keyId);
                    break;
                case LayoutKind.PlaybackPad_ExternalDevice_STBUSKR:
                    OnControlUIKeyPressedForPlayback_ExternalDevice_STBUSKR(keyId);
                    break;
                case LayoutKind.PlaybackPad_DataService_Common:
                    OnControlUIKeyPressedForPlayback_DataService_Common(keyId);
                    break;
                case LayoutKind.PlaybackPad_DataService_Valsalin:
                    OnControlUIKeyPressedForPlayback_DataService_Valsalin(keyId);
                    break;
            }
        }

        /// <summary>
        /// Start is called on every release, even for keys that lead to a hide request.
        /// </summary>
        private void OnControlUIKeyReleased(ControlUIKeyId keyId)
        {
            _durationTimer.Start();

            switch (_viewModel.GetLayout())
            {
                case LayoutKind.PlaybackPad_ExternalDevice_Common:
                    OnControlUIKeyReleasedForPlayback_ExternalDevice_Common(keyId);
                    break;
                case LayoutKind.PlaybackPad_ExternalDevice_STBUSKR:
                    OnControlUIKeyReleasedForPlayback_ExternalDevice_STBUSKR(keyId);
                    break;
                case LayoutKind.PlaybackPad_DataService_Common:
                    OnControlUIKeyReleasedForPlayback_DataService_Common(keyId);
                    break;
                case LayoutKind.PlaybackPad_DataService_Valsalin:
                    OnControlUIKeyReleasedForPlayback_DataService_Valsalin(keyId);
                    break;
            }
        }

        /// <summary>
        /// Shared press handling: Info toggles play or pause, Up skips forward, Left rewinds, Right
        /// fast-forwards and Down skips back. Each command's text is read aloud before the command
        /// is issued. Other keys do nothing here.
        /// </summary>
        private void OnCommonControlUIKeyPressed(ControlUIKeyId keyId)
        {
            switch (keyId)
            {
                case ControlUIKeyId.Info:
                    _tts.Read(_viewModel.GetItemText(MenuItemId.Playback_PlayPause));
                    _viewModel.OnCommand(MenuItemId.Playback_PlayPause);

                    _view.UpdatePressedIndicatorVisible(InformIndicator, false);
                    break;

                case ControlUIKeyId.KeyUp:
                    // A lit indicator means the key is already down. Repeated press events for a
                    // held key therefore issue no second command until a release clears it.
                    if (_view.IsPressedIndicatorVisible(UpIndicator) == false)
                    {
                        _tts.Read(_viewModel.GetItemText(MenuItemId.Playback_SkipForward));
                        _viewModel.OnCommand(MenuItemId.Playback_SkipForward);

                        _view.UpdatePressedIndicatorVisible(InformIndicator, false);
                        _view.UpdatePressedIndicatorVisible(UpIndicator, true);
                    }
                    break;

                case ControlUIKeyId.KeyLeft:
                    if (_view.IsPressedIndicatorVisible(LeftIndicator) == false)
                    {
                        _tts.Read(_viewModel.GetItemText(MenuItemId.Playback_Rewind));
                        _viewModel.OnCommand(MenuItemId.Playback_Rewind);

                        _view.UpdatePressedIndicatorVisible(InformIndicator, false);
                        _view.UpdatePressedIndicatorVisible(LeftIndicator, true);
                    }
                    break;

                case ControlUIKeyId.KeyRight:
                    if (_view.IsPressedIndicatorVisible(RightIndicator) == false)
                    {
                        _tts.Read(_viewModel.GetItemText(MenuItemId.Playback_FastForward));
                        _viewModel.OnCommand(MenuItemId.Playback_FastForward);

                        _view.UpdatePressedIndicatorVisible(InformIndicator, false);
                        _view.UpdatePressedIndicatorVisible(RightIndicator, true);
                    }
                    break;

                case ControlUIKeyId.KeyDown:
                    if (_view.IsPressedIndicatorVisible(DownIndicator) == false)
                    {
                        _tts.Read(_viewModel.GetItemText(MenuItemId.Playback_SkipBack));
                        _viewModel.OnCommand(MenuItemId.Playback_SkipBack);

                        _view.UpdatePressedIndicatorVisible(InformIndicator, false);
                        _view.UpdatePressedIndicatorVisible(DownIndicator, true);
                    }
                    break;
            }
        }
        /// <summary>
        /// Shared release handling restores the idle state. A direction indicator is cleared and
        /// Inform is relit only if that indicator was lit, so a release without a matching press
        /// changes nothing.
        /// </summary>
        private void OnCommonControlUIKeyReleased(ControlUIKeyId keyId)
        {
            switch (keyId)
            {
                case ControlUIKeyId.Info:
                    _view.UpdatePressedIndicatorVisible(InformIndicator, true);
                    break;

                case ControlUIKeyId.KeyUp:
                    if (_view.IsPressedIndicatorVisible(UpIndicator))
                    {
                        _view.UpdatePressedIndicatorVisible(UpIndicator, false);
                        _view.UpdatePressedIndicatorVisible(InformIndicator, true);
                    }
                    break;

                case ControlUIKeyId.KeyLeft:
                    if (_view.IsPressedIndicatorVisible(LeftIndicator))
                    {
                        _view.UpdatePressedIndicatorVisible(LeftIndicator, false);
                        _view.UpdatePressedIndicatorVisible(InformIndicator, true);
                    }
                    break;

                case ControlUIKeyId.KeyRight:
                    if (_view.IsPressedIndicatorVisible(RightIndicator))
                    {
                        _view.UpdatePressedIndicatorVisible(RightIndicator, false);
                        _view.UpdatePressedIndicatorVisible(InformIndicator, true);
                    }
                    break;

                case ControlUIKeyId.KeyDown:
                    if (_view.IsPressedIndicatorVisible(DownIndicator))
                    {
                        _view.UpdatePressedIndicatorVisible(DownIndicator, false);
                        _view.UpdatePressedIndicatorVisible(InformIndicator, true);
                    }
                    break;
            }
        }

        // LayoutKind.PlaybackPad_ExternalDevice_Common
        private void OnControlUIKeyPressedForPlayback_ExternalDevice_Common(ControlUIKeyId keyId)
        {
            // OK acts like Info here and toggles play or pause. Back hides on press with reason
            // KEY_RETURN.
            switch (keyId)
            {
                case ControlUIKeyId.KeyOK:
                    _tts.Read(_viewModel.GetItemText(MenuItemId.Playback_PlayPause));
                    _viewModel.OnCommand(MenuItemId.Playback_PlayPause);

                    _view.UpdatePressedIndicatorVisible(InformIndicator, false);
                    break;

                case ControlUIKeyId.KeyBack:
                    _kpi.HideReason = HideReason.KEY_RETURN;
                    _sysMgr.RequestHide();
                    break;

                // Direction keys and Info fall through to the shared press handling. TVinfo
                // matches no case there and does nothing on press.
                default:
                    OnCommonControlUIKeyPressed(keyId);
                    break;
            }
        }

        private void OnControlUIKeyReleasedForPlayback_ExternalDevice_Common(ControlUIKeyId keyId)
        {
            // Exit keys and Info keys are handled on release rather than on press.
            switch (keyId)
            {
                case ControlUIKeyId.KeyOK:
                    _view.UpdatePressedIndicatorVisible(InformIndicator, true);
                    break;

                case ControlUIKeyId.KeyExit:
                case ControlUIKeyId.TVExit:
                case ControlUIKeyId.TTVExit:
                    _kpi.HideReason = HideReason.KEY_EXIT;
                    _sysMgr.RequestHide();
                    break;

                // Info's press has already toggled play or pause in the shared handler. Its
                // release hides the pad only when the TV viewer is the full screen app, and
                // otherwise does nothing.
                case ControlUIKeyId.Info:
                case ControlUIKeyId.TVinfo:
                    // Hide on Info key only when the TV viewer is the full screen app
                    if (_sysMgr.GetFullScreenAppId() != TvViewerAppId)
                    {
                        break;
                    }
                    _kpi.HideReason = HideReason.KEY_EXIT;
                    _sysMgr.RequestHide();
                    break;

                // Back was fully handled on press, so its release is dropped.
                case ControlUIKeyId.KeyBack:
                    break;

                // Remaining keys, such as the direction keys, get the shared release handling.
                default:
                    OnCommonControlUIKeyReleased(keyId);
                    break;
            }
        }

        // LayoutKind.PlaybackPad_ExternalDevice_STBUSKR
        private void OnControlUIKeyPressedForPlayback_ExternalDevice_STBUSKR(ControlUIKeyId keyId)
        {
            // Handles presses exactly like the ExternalDevice_Common press handler.
            switch (keyId)
            {
                case ControlUIKeyId.KeyOK:
                    _tts.Read(_viewModel.GetItemText(MenuItemId.Playback_PlayPause));
                    _viewModel.OnCommand(MenuItemId.Playback_PlayPause);

                    _view.UpdatePressedIndicatorVisible(InformIndicator, false);
                    break;

                case ControlUIKeyId.KeyBack:
                    _kpi.HideReason = HideReason.KEY_RETURN;
                    _sysMgr.RequestHide();
                    break;

                default:
                    OnCommonControlUIKeyPressed(keyId);
                    break;
            }
        }

        /// <summary>
        /// Handles releases exactly like the ExternalDevice_Common release handler.
        /// </summary>
        private void OnControlUIKeyReleasedForPlayback_ExternalDevice_STBUSKR(ControlUIKeyId keyId)
        {
            switch (keyId)
            {
                case ControlUIKeyId.KeyOK:
                    _view.UpdatePressedIndicatorVisible(InformIndicator, true);
                    break;

                case ControlUIKeyId.KeyExit:
                case ControlUIKeyId.TVExit:
                case ControlUIKeyId.TTVExit:
                    _kpi.HideReason = HideReason.KEY_EXIT;
                    _sysMgr.RequestHide();
                    break;

                case ControlUIKeyId.Info:
                case ControlUIKeyId.TVinfo:
                    // Hide on Info key only when the TV viewer is the full screen app
                    if (_sysMgr.GetFullScreenAppId() != TvViewerAppId)
                    {
                        break;
                    }
                    _kpi.HideReason = HideReason.KEY_EXIT;
                    _sysMgr.RequestHide();
                    break;

                case ControlUIKeyId.KeyBack:
                    break;

                default:
                    OnCommonControlUIKeyReleased(keyId);
                    break;
            }
        }

        // LayoutKind.PlaybackPad_DataService_Common
        private void OnControlUIKeyPressedForPlayback_DataService_Common(ControlUIKeyId keyId)
        {
            // The shared press handler has no OK case, so an OK press does nothing in this layout
            // apart from stopping the timer.
            switch (keyId)
            {
                case ControlUIKeyId.KeyBack:
                    _kpi.HideReason = HideReason.KEY_RETURN;
                    _sysMgr.RequestHide();
                    break;

                default:
                    OnCommonControlUIKeyPressed(keyId);
                    break;
            }
        }

        private void OnControlUIKeyReleasedForPlayback_DataService_Common(ControlUIKeyId keyId)
        {
            switch (keyId)
            {
                // OK hides the pad on release, with reason SWDS, instead of toggling playback.
                case ControlUIKeyId.KeyOK:
                    _kpi.HideReason = HideReason.SWDS;
                    _sysMgr.RequestHide();
                    break;

                case ControlUIKeyId.KeyExit:
                case ControlUIKeyId.TVExit:
                case ControlUIKeyId.TTVExit:
                    _kpi.HideReason = HideReason.KEY_EXIT;
                    _sysMgr.RequestHide();
                    break;

                case ControlUIKeyId.Info:
                case ControlUIKeyId.TVinfo:
                    // Hide on Info key only when the TV viewer is the full screen app
                    if (_sysMgr.GetFullScreenAppId() != TvViewerAppId)
                    {
                        break;
                    }
                    _kpi.HideReason = HideReason.KEY_EXIT;
                    _sysMgr.RequestHide();
                    break;

                case ControlUIKeyId.KeyBack:
                    break;

                default:
                    OnCommonControlUIKeyReleased(keyId);
                    break;
            }
        }

        // LayoutKind.PlaybackPad_DataService_Valsalin
        private void OnControlUIKeyPressedForPlayback_DataService_Valsalin(ControlUIKeyId keyId)
        {
            // Presses are handled the same way as in the DataService_Common layout.
            switch (keyId)
            {
                case ControlUIKeyId.KeyBack:
                    _kpi.HideReason = HideReason.KEY_RETURN;
                    _sysMgr.RequestHide();
                    break;

                default:
                    OnCommonControlUIKeyPressed(keyId);
                    break;
            }
        }
        /// <summary>
        /// Same as the DataService_Common release handler, except that exit keys also send a
        /// virtual key before the hide request.
        /// </summary>
        private void OnControlUIKeyReleasedForPlayback_DataService_Valsalin(ControlUIKeyId keyId)
        {
            switch (keyId)
            {
                case ControlUIKeyId.KeyOK:
                    _kpi.HideReason = HideReason.SWDS;
                    _sysMgr.RequestHide();
                    break;

                case ControlUIKeyId.KeyExit:
                case ControlUIKeyId.TVExit:
                case ControlUIKeyId.TTVExit:
                    _kpi.HideReason = HideReason.KEY_EXIT;

                    //Send VK to ignore next Exit key release event
                    _vkMgr.SendVKForControlUIKey(ControlUIKeyId.IgnoreExit, false);
  
                    // The hide request comes after the virtual key has been sent.
                    _sysMgr.RequestHide();
                    break;

                case ControlUIKeyId.Info:
                case ControlUIKeyId.TVinfo:
                    // Hide on Info key only when the TV viewer is the full screen app
                    if (_sysMgr.GetFullScreenAppId() != TvViewerAppId)
                    {
                        break;
                    }
                    _kpi.HideReason = HideReason.KEY_EXIT;
                    _sysMgr.RequestHide();
                    break;

                case ControlUIKeyId.KeyBack:
                    // Drop release event for Back key. Because it has been processed in key down event.
                    break;

                default:
                    OnCommonControlUIKeyReleased(keyId);
                    break;
            }
        }

        /// <summary>
        /// Orientation and UI direction changes have no effect on this page.
        /// </summary>
        public void OnOrientationChanged(ContentPageOrientation orientation)
        {
        }

        public void OnUIDirectionChanged()
        {
        }

        /// <summary>
        /// Records Timeout as the hide reason and asks the system to hide. The resulting Hide then
        /// stops the timer.
        /// </summary>
        private void OnDurationTimeOut()
        {
            _kpi.HideReason = HideReason.Timeout;
            _sysMgr.RequestHide();
        }
    }
}
