/*
 * Drives a standalone numeric keypad page. It builds the keypad items from a view model, shows and
 * hides a view over a blur backdrop that the caller supplies, and swaps between the numeric pad
 * and a secure pad. One input timer is handed to both the view model and the view; it asks the
 * system manager to hide the page after 60 seconds and is restarted whenever the pad is shown or
 * switched. Callers construct the page, call Create, then call ProcessShowRequest before Show or
 * Hide, because those use the view and blur wrapper that the earlier calls assign. Changes in
 * visibility are reported to the system manager as status notices.
 */
using Tizen.NUI;

using Tizen.TV.Broadcast.TVService;
using Tizen.TV.FLUX;
//using Tizen.TV.NUI.Component;
using Tizen.TV.UIFW.UIConfig;

using VirtualRemoteControl.Core.Infrastructures;
using VirtualRemoteControl.Core.Shared;
using VirtualRemoteControl.Core.Utils;
using VirtualRemoteControl.Core.ViewModels;
using VirtualRemoteControl.TextResources;
using VirtualRemoteControl.TizenTV.Infrastructures;
using VirtualRemoteControl.TizenTV.Views;

namespace VirtualRemoteControl.TizenTV.ContentPages
{
    internal class NumericPadSoloContentPage : IContentPage
    {
        /// <summary>
        /// Tracks which pad is on screen, so Hide knows whether to remove only the secure pad or
        /// the numeric pad together with its blur backdrop and key grabs.
        /// </summary>
        private enum VisibleViewKind
        {
            NumericSolo = 0,
            Secure,
        }

        private IServiceManager _svcMgr;
        private ISystemInfoManager _sysMgr;
        private NumericPadSoloView _view = null;
        private NumericPadSoloViewModel _viewModel;

        private VisibleViewKind _visibleViewKind = VisibleViewKind.NumericSolo;
        /// <summary>
        /// Holds the layout after any right-to-left shift; OnUIDirectionChanged shifts this stored
        /// value, not the caller's original request.
        /// </summary>
        private LayoutKind _currentLayoutKind = LayoutKind.None;

        private ILogger _logger;

        /// <summary>
        /// Idle timeout in milliseconds; every restart of the input timer passes this value again.
        /// </summary>
        private const int DurationInMS = 60000; //60 seconds
        private TizenTVTimer _inputTimer;
        /// <summary>
        /// Reassigned on each ProcessShowRequest by casting the caller's blur object, so a blur
        /// object of any other type makes the cast throw.
        /// </summary>
        private BlurViewWrapper _blurViewWrapper;

        public NumericPadSoloContentPage(IServiceManager svcMgr)
        {
            _svcMgr = svcMgr;
            _logger = svcMgr.Logger;
            using var _ = new LogFunctionScope(_logger);

            _sysMgr = _svcMgr.SystemInfoManager;
            _inputTimer = new TizenTVTimer(_logger);
            // When the timer fires, OnRequestHide asks the system manager to hide the page rather
            // than hiding the view directly.
            _inputTimer?.Create(DurationInMS, OnRequestHide);

            _viewModel = new NumericPadSoloViewModel(_svcMgr, _inputTimer); 
            // The view model starts the switch to the secure pad through this callback, which
            // keeps the page's view kind and blur state in step.
            _viewModel.MainToSecureSwitchHandler = OnRequestSwitchFromNumericToSecure;
        }

        public void Create()
        {
            using var _ = new LogFunctionScope(_logger);

            _view = new NumericPadSoloView(_svcMgr, _sysMgr, _inputTimer);
            // Item clicks go straight to the view model, and the view's own hide request takes the
            // same path as a timeout.
            _view.NumericView.ButtonClickedHandler = _viewModel.OnItemClicked;
            _view.NumericView.BlurviewShowHandler = OnBlurviewShowHandler;
            _view.RequestHideHandler = OnRequestHide;
        }

        public void Destroy()
        {
            using var _ = new LogFunctionScope(_logger);

            _view.Dispose();
        }

        public void ProcessShowRequest(ShowReason showReason, CallerKind caller, CategoryKind category, LayoutKind layout, object blurview)
        {
            using var _ = new LogFunctionScope(_logger);

            // For a right-to-left UI, the requested layout moves to the next LayoutKind value
            // before the view model builds it; for example, a layout numbered 4 becomes 5.
            if (SystemProperty.Instance.UIDirection == UIDirection.RTL)
            {
                layout += 1;
                _logger.Info($"RTL Layout : {layout}");
            }

            _viewModel.BuildLayout(layout);
            _visibleViewKind = VisibleViewKind.NumericSolo;
            _currentLayoutKind = layout;
            _blurViewWrapper = (BlurViewWrapper)blurview;
            // Items are pushed after BuildLayout because GetItems and GetFocusedItem read what
            // that call produced.
            _view.NumericView.UpdateItems(_viewModel.GetItems(), _viewModel.GetFocusedItem());
        }

        public void Show()
        {
            using var _ = new LogFunctionScope(_logger);
            _view.ShowNumericPadSoloView();
            // The backdrop is positioned and sized for this category, and then UpdateLayout
            // applies the changes.
            _blurViewWrapper.UpdateBlurViewPosition(CategoryKind.NumericPadSolo);
            _blurViewWrapper.UpdateBlurViewWidth(115);
            _blurViewWrapper.UpdateLayout();

            _logger.Error($"[SDH_TEST]: {_sysMgr.IsFirstLaunch()}");
            // On first launch the backdrop stays hidden and neither the timer nor key grabbing
            // starts; OnBlurviewShowHandler does the same activation later, when the numeric view
            // asks for it.
            if (!_sysMgr.IsFirstLaunch())
            {
                _logger.Error($"[SDH_TEST]: ActiveBlurView");
                _inputTimer?.ReStart(DurationInMS);
                _blurViewWrapper.ActiveBlurView();
                _blurViewWrapper.Show();
                _view.NumericView.Show();

                _view.NumericView.ShowDoneButton();
                _view.GrabKeys();
            }
            else
            {
                _blurViewWrapper.Hide();
            }
        }

        public void Hide()
        {
            using var _ = new LogFunctionScope(_logger);

            // The timer is stopped first so that a pending timeout cannot request another hide
            // while teardown runs.
            _inputTimer?.Stop();

            // The secure pad is hidden on its own here; releasing keys, deactivating the blur and
            // sending the hidden-status notice belong only to the numeric pad path.
            if (_visibleViewKind == VisibleViewKind.Secure)
            {
                _view.HideSecurePadView();
            }
            else
            {
                _view.UnGrabKeys();
                _view.HideNumericPadSoloView();

                _logger.Error($"[SDH_TEST]: DeActiveBlurView");
                _blurViewWrapper.DeactiveBlurView();
                _blurViewWrapper.Hide();

                // A ZIP layout that was hidden by return reports its own status, separate from the
                // usual bottom UI hide.
                if ((_currentLayoutKind is LayoutKind.NumPadSolo_ZIP) && (_view.IsReturnHide))
                {
                    _sysMgr.NotifyControlUIVisiableStatus(ControlUIVisibleStatus.BottomUIZipReturnHide);
                }
                else
                {
                    _sysMgr.NotifyControlUIVisiableStatus(ControlUIVisibleStatus.BottomUIHide);
                }
                // Focus and list data are reset before hiding, so the next show starts from a
                // reset state.
                _view.NumericView.SetFakeFocus();

                _view.NumericView.ResetNlistData();
                _view.NumericView.Hide();
            }
        }

        public void OnWindowDidShow()
        {
            using var _ = new LogFunctionScope(_logger);

            _view.SetFocusNumericPadSoloView();
            _sysMgr.NotifyControlUIVisiableStatus(ControlUIVisibleStatus.BottomUIShow);
        }

        public object GetFluxLayout()
        {
            return _view;
        }


        public void OnOrientationChanged(ContentPageOrientation orientation)
        {
            _view.NumericView.SetOrientation(orientation);
        }

        public void OnUIDirectionChanged()
        {
            _logger.Info($"Current Layout : {_currentLayoutKind}");
            // The shift is relative to the stored layout, so it relies on each call marking a real
            // flip: LTR to RTL adds one, and RTL to LTR subtracts one, for example turning 5 back
            // into 4.
            if (SystemProperty.Instance.UIDirection == UIDirection.RTL)
            {
                _currentLayoutKind = _currentLayoutKind + 1;
                _logger.Info($"RTL Layout : {_currentLayoutKind}");
            }
            else
            {
                _currentLayoutKind = _currentLayoutKind - 1;
                _logger.Info($"LTR Layout : {_currentLayoutKind}");
            }
            _viewModel.BuildLayout(_currentLayoutKind);
            _view.NumericView.UpdateItems(_viewModel.GetItems(), _viewModel.GetFocusedItem());
            _view.NumericView.ResetNlistData();
        }

        private void OnBlurviewShowHandler()
        {
            _logger.Error($"[SDH_TEST]: OnBlurviewShowHandler  ActiveBlurView");
            _blurViewWrapper.ActiveBlurView();
            _inputTimer?.ReStart(DurationInMS);
            _blurViewWrapper.Show();
            _view.NumericView.Show();

            _logger.Error($"[SDH_TEST]: _view.NumericView.ShowDoneButton");
            _view.NumericView.ShowDoneButton();
            _view.GrabKeys();

            // After showing, if the backdrop's parent is a FLUX layout, that layout is made fully
            // opaque and laid out again; for any other parent this step is skipped.
            if (_blurViewWrapper.GetParent() is Tizen.TV.FLUX.Component.Layout p)
            {
                p.Opacity = 1;
                p.UpdateLayout();
            }
        }

        private void OnRequestSwitchFromSecureToNumeric()
        {
            _view.HideSecurePadView();
            _visibleViewKind = VisibleViewKind.NumericSolo;
            _view.ShowNumericPadSoloView();
            _view.SetFocusNumericPadSoloView();

            // Speech output announces the return to the main pad, using text from the view model.
            _svcMgr.TtsService.Read(_viewModel.SecureToMainTTSText);

            _sysMgr.NotifyControlUIVisiableStatus(ControlUIVisibleStatus.BottomUIShow);
            _inputTimer?.ReStart(DurationInMS);
            _blurViewWrapper.Show();
        }

        private void OnRequestSwitchFromNumericToSecure()
        {
            _view.HideNumericPadSoloView();
            _visibleViewKind = VisibleViewKind.Secure;
            _view.CreateSecurePadView();
            // The return handler is attached right after the secure pad is created, so its
            // switch-back control reaches OnRequestSwitchFromSecureToNumeric.
            _view.SetSecurePadSwitchToMainHandler(OnRequestSwitchFromSecureToNumeric);
            _view.ShowSecurePadView();

            _sysMgr.NotifyControlUIVisiableStatus(ControlUIVisibleStatus.BottomUIHide);
            _inputTimer?.ReStart(DurationInMS);
            // The blur backdrop stays hidden while the secure pad shows and is shown again when
            // switching back.
            _blurViewWrapper.Hide();
        }

        private void OnRequestShowDoneButton()
        {
            _view.NumericView.ShowDoneButton();
            _view.NumericView.UpdateLayout();
        }

        /// <summary>
        /// Shared by the timer and the view's hide request; it logs which pad was visible and then
        /// only asks the system manager to hide.
        /// </summary>
        private void OnRequestHide()
        {
            using var _ = new LogFunctionScope(_logger);
            _logger.Info($"{_visibleViewKind}");
            _sysMgr.RequestHide();
        }
    }
}
