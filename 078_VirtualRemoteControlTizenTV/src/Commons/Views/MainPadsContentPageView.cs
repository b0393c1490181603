/*
 * Hosts the main pads in a full-size vertical layout, plus a secure pad that stays hidden until
 * shown, and turns remote keys that reach it into exit requests. The constructor builds the main
 * pads at once. The secure pad exists only after CreateSecurePadView, which has to come before
 * SetSecurePadSwitchToMainHandler, ShowSecurePadView and HideSecurePadView. Exits go out through
 * ControlUIKeyHandler: Home and Exit fire on key press; Back, voice and guide on key release;
 * channel up or down only while the full-screen app is the TV viewer.
 */
using System;
using Tizen.NUI;
using Tizen.TV.FLUX.Component;
using VirtualRemoteControl.Core.Infrastructures;
using VirtualRemoteControl.Core.Shared;
using VirtualRemoteControl.TizenTV.Utils;
using VirtualRemoteControl.TizenTV.Views;
using VirtualRemoteControl.TizenTV.Shared;
using NUIKey = Tizen.NUI.Key;
using View = Tizen.NUI.BaseComponents.View;

namespace VirtualRemoteControl.TizenTV.Commons.Views
{
    /// <summary>
    /// Page-level container that owns the main pads and, once created, the secure pad, and turns
    /// exit-type remote keys into ControlUIKeyId.KeyExit for ControlUIKeyHandler.
    /// </summary>
    class MainPadsContentPageView : Layout
    {
        private IServiceManager _svcMgr;
        private ILogger _logger;
        private ISystemInfoManager _sysMgr;

        private MainPadsView _mainPadsView;
        public MainPadsView MainPadsView => _mainPadsView;

        private SecurePadView _securePadView;
        /// <summary>
        /// Neither timer is used in this class; both are handed to MainPadsView, and the exit timer
        /// also goes to SecurePadView.
        /// </summary>
        private ITimer _channeltuneTimer;
        private ITimer _exitTimer;

        /// <summary>
        /// Receives ControlUIKeyId.KeyExit for every exit-type key; when it is null the keys are
        /// still consumed but nothing is sent.
        /// </summary>
        public Action<ControlUIKeyId> ControlUIKeyHandler;

        public MainPadsContentPageView(IServiceManager svcMgr, ISystemInfoManager sysMgr, ITimer channeltuneTimer, ITimer exitTimer) : base(LayoutTypes.FlexV)
        {
            _svcMgr = svcMgr;
            _logger = _svcMgr.Logger;
            _sysMgr = sysMgr;
            Name = "_1L_Frame";
            LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            LayoutParam.ExpandWidthToUIArea = true;
            KeyEvent += OnMainPadsContentPageView_KeyEvent;
            _channeltuneTimer = channeltuneTimer;
            _exitTimer = exitTimer;
            CreateMainPadsView();
        }

        protected override void Dispose(DisposeTypes type)
        {
            // Repeated Dispose calls return here, so the child views are destroyed only once.
            if (Disposed)
            {
                return;
            }

            if (type == DisposeTypes.Explicit)
            {
                //Called by User
                //Release your own managed resources here.
                //You should release all of your own disposable objects here.
                DestroySecurePadView();
                // The secure pad is destroyed before the main pads, and the key handler is
                // detached only after both children are gone.
                DestroyMainPadsView();
                KeyEvent -= OnMainPadsContentPageView_KeyEvent;
            }

            // Call Dispose in the base class.
            base.Dispose(type);
        }

        private bool OnMainPadsContentPageView_KeyEvent(object source, View.KeyEventArgs e)
        {
            _logger.Info($"{e.Key.KeyPressedName}, {e.Key.State}, {e.Key.KeyCode}");

            string name = e.Key.KeyPressedName;

            switch (e.Key.State)
            {
                // Home and Exit act on the press, so the exit request is sent as the key goes down
                // and the release passes through unmatched.
                case NUIKey.StateType.Down:
                    {
                        switch (name)
                        {
                            case "XF86Home":
                            case TizenTVConstants.KeyExit:
                                ControlUIKeyHandler?.Invoke(ControlUIKeyId.KeyExit);
                                break;
                            default:
                                break;
                        }
                    }
                    break;
                // Back, voice and guide act on the release, so their presses fall into the default
                // case and do nothing.
                case NUIKey.StateType.Up:
                    {
                        switch (name)
                        {
                            case TizenTVConstants.KeyBack:
                            case TizenTVConstants.KeyBTVoice:
                            case TizenTVConstants.KeyChannelGuide:
                                ControlUIKeyHandler?.Invoke(ControlUIKeyId.KeyExit);
                                break;
                            // Channel keys exit only when GetFullScreenAppId matches the literal
                            // exactly; with any other app in front they are swallowed without
                            // effect.
                            case TizenTVConstants.KeyRaiseChannel:
                            case TizenTVConstants.KeyLowerChannel:
                                {
                                    //only TV APP(org.tizen.tv-viewer) co-exist with VRCAPP
                                    if (_sysMgr.GetFullScreenAppId() == "org.tizen.tv-viewer")
                                    {
                                        ControlUIKeyHandler?.Invoke(ControlUIKeyId.KeyExit);
                                    }
                                }
                                break;
                            default:
                                break;
                        }
                    }
                    break;
                default:
                    break;
            }

            // Returning true marks every key event as consumed, including ones that matched
            // nothing, so none travel further up the view tree.
            return true;
        }

        private void CreateMainPadsView()
        {
            // The null check makes a second call a no-op, so the pads are added to this layout
            // only once.
            if (_mainPadsView == null)
            {
                _mainPadsView = new MainPadsView(_svcMgr, _sysMgr, _channeltuneTimer, _exitTimer);
                Add(_mainPadsView);
            }
        }

        private void DestroyMainPadsView()
        {
            if (_mainPadsView != null)
            {
                FluxDestroyUtility.DestroyView(ref _mainPadsView);
            }

        }

        /// <summary>
        /// Needs the main pads to exist; the layout is updated even when the pads were already
        /// visible.
        /// </summary>
        public void ShowMainPadsView()
        {
            if (!_mainPadsView.Visibility)
            {
                _mainPadsView.Show();
            }

            this.UpdateLayout();
        }

        public void HideMainPadsView()
        {
            if (_mainPadsView.Visibility)
            {
                _mainPadsView.Hide();
            }
        }

        public void SetFocusToMainPadsView(CategoryKind category)
        {
            switch (category)
            {
                case CategoryKind.NumericPad:
                    _mainPadsView.NumericView.SetFakeFocus();
                    break;
                case CategoryKind.OptionPadWithColor:
                case CategoryKind.OptionPadWithoutColor:
                    _mainPadsView.OptionView.SetFakeFocus();
                    break;
            }
        }

        public void CreateSecurePadView()
        {
            if (_securePadView == null)
            {
                // The secure pad is added hidden and becomes visible only through
                // ShowSecurePadView.
                _securePadView = new SecurePadView(_svcMgr, _exitTimer, false);
                Add(_securePadView);
                _securePadView.Hide();
            }
        }

        private void DestroySecurePadView()
        {
            if (_securePadView != null)
            {
                // The switch-to-main callback set from outside is cleared first, so the destroyed
                // pad keeps no reference to its owner's handler.
                _securePadView.RequestSwithFromSecureToMainHandler = null;
                FluxDestroyUtility.DestroyView(ref _securePadView);
            }
        }

        /// <summary>
        /// Order: show and lay out, then grab keys and give fake focus, then report SecureAreaShow,
        /// then start reading the appear text. Requires CreateSecurePadView to have run.
        /// </summary>
        public void ShowSecurePadView()
        {
            if (!_securePadView.Visibility)
            {
                _securePadView.Show();
            }

            this.UpdateLayout();

            _securePadView.GrabKeys();
            _securePadView.SetFakeFocus();
            _sysMgr.NotifyControlUIVisiableStatus(ControlUIVisibleStatus.SecureAreaShow);
            _securePadView.ReadAppearText();
        }

        public void HideSecurePadView()
        {
            // Keys are released before the visibility check, so they are freed even if the pad was
            // already hidden. SecureAreaHide is reported in either case.
            _securePadView.UnGrabKeys();

            if (_securePadView.Visibility)
            {
                _securePadView.Hide();
            }

            _sysMgr.NotifyControlUIVisiableStatus(ControlUIVisibleStatus.SecureAreaHide);
            _securePadView.StopReadText();
        }

        public void SetSecurePadSwitchToMainHandler(Action action)
        {
            // Replaces any earlier handler; DestroySecurePadView resets it to null.
            _securePadView.RequestSwithFromSecureToMainHandler = action;
        }
    }
}
