//using VirtualRemoteControl.Core.Infrastructures.Multimedias;
using VirtualRemoteControl.Core.ViewModels;
using VirtualRemoteControl.Core.Shared;
using VirtualRemoteControl.TizenTV.Infrastructures;
using VirtualRemoteControl.Core.Infrastructures;
using VirtualRemoteControl.TizenTV.Utils;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using VirtualRemoteControl.TizenTV.Views;
using VirtualRemoteControl.TextResources;
using Tizen.NUI.BaseComponents;

namespace VirtualRemoteControl.TizenTV.Commons.Views
{
    /// <summary>
    /// Page controller that links MainPadsViewModel to MainPadsContentPageView. The view model
    /// decides the category, items and focus. This class pushes them into the numeric or option
    /// pad, sizes the blur view to match, and switches between the main pads and a secure pad.
    /// Show, Hide and the handlers use the view built in Create and the blur view stored by
    /// ProcessShowRequest, so both must run first.
    /// </summary>
    class MainPadsContentPage : ContentPages.IContentPage
    {
        IServiceManager _svcMgr;
        ILogger _logger;
        ITtsService _tts;
        ISystemInfoManager _sysMgr;
        /// <summary>
        /// Records which pad is on screen so that Hide, the back key and the switch handlers know
        /// what to hide. ProcessShowRequest resets it to Main on every show request.
        /// </summary>
        private enum VisibleViewKind
        {
            Main,
            Secure,
        }

        private VisibleViewKind _visibleViewKind;
        private BlurViewWrapper _blurViewWrapper;
        private MainPadsViewModel _mainpadsVM;
        private MainPadsContentPageView _view;

        /// <summary>
        /// Both timers are created here and passed to the view model and the view, so all three
        /// share the same instances. This class only restarts, stops and destroys them.
        /// </summary>
        private TizenTVTimer _channeltuneTimer;
        /// <summary>
        /// Idle timeout in milliseconds (10 000 ms = 10 s). Showing the pads, switching category
        /// and switching between secure and main each restart the exit timer with it; Hide stops
        /// it.
        /// </summary>
        private const uint ExitAppTimeInMS = 10000;
        private TizenTVTimer _exitTimer;

        public MainPadsContentPage(IServiceManager svcMgr)
        {
            _svcMgr = svcMgr;
            _logger = _svcMgr.Logger;
            _tts = _svcMgr.TtsService;
            _sysMgr = _svcMgr.SystemInfoManager;

            _channeltuneTimer = new TizenTVTimer(_logger);
            _exitTimer = new TizenTVTimer(_logger);
        }

        public void Create()
        {
            _logger.TraceBegin();

            // The view model must exist before the wiring below, because its NumericViewModel and
            // OptionViewModel handlers are assigned directly as the view's button handlers.
            _mainpadsVM = new MainPadsViewModel(_svcMgr, _channeltuneTimer, _exitTimer);
            _mainpadsVM.Create();
            _mainpadsVM.InputFieldVisibleChangedHandler = OnInputFieldVisibleChanged;
            _mainpadsVM.InputFieldContentChangedHandler = OnInputFieldContentChanged;

            _view = new MainPadsContentPageView(_svcMgr, _sysMgr, _channeltuneTimer, _exitTimer);
            _view.MainPadsView.RequestSwitchToPreviousHandler = OnRequsetSwitchToPreviousCategory;
            _view.MainPadsView.RequestSwitchToNextHandler = OnRequestSwitchToNextCategory;

            // The category list is given to the indicator view only once, at creation; later
            // category switches do not resend it.
            _view.MainPadsView.EntryIndicationEndView.UpdateCategoryList(_mainpadsVM.GetCategoryList());

            _view.MainPadsView.NumericView.ButtonClickedHandler = _mainpadsVM.NumericViewModel.OnItemClicked;
            _view.MainPadsView.NumericView.BlurviewShowHandler = OnBlurviewShowHandler;
            _view.MainPadsView.OptionView.ButtonClickedHandler = _mainpadsVM.OptionViewModel.OnItemClicked;
            _view.MainPadsView.OptionView.BlurviewShowHandler = OnBlurviewShowHandler;
            _view.ControlUIKeyHandler = OnControlUIKeyReleased;
            _mainpadsVM.NumericViewModel.MainToSecureSwitchHandler = OnRequestSwitchFromMainToSecure;
            _logger.TraceEnd();
        }

        public void Destroy()
        {
            _logger.TraceBegin();

            // Timers are destroyed before the view. The view is released through
            // FluxDestroyUtility, which takes the field by ref.
            _channeltuneTimer.Destroy();
            _exitTimer.Destroy();

            FluxDestroyUtility.DestroyView(ref _view);
            _logger.TraceEnd();
        }

        public void ProcessShowRequest(ShowReason showReason, CallerKind caller, CategoryKind category, LayoutKind layout, object blurview)
        {
            _logger.TraceBegin();
            _visibleViewKind = VisibleViewKind.Main;
            // The blur view arrives as object and is cast directly, so any other type throws
            // InvalidCastException here, before the view model sees the request.
            _blurViewWrapper = (BlurViewWrapper)blurview;

            _mainpadsVM.ProcessShowRequest(showReason, caller, category, layout);

            _logger.TraceEnd();
        }

        public void Show()
        {
            _logger.TraceBegin();
            _mainpadsVM.ResetLastStatus();

            int listWidth = 0;
            int mainPadWidth = 0;
            _blurViewWrapper.UpdateBlurViewPosition(_mainpadsVM.CurrentCategory);
            // Width flow: the pad's UpdateItems fills the list and returns its width,
            // UpdateMainPadWidth turns that into the pad width, and the same pad width goes to the
            // pad view and the blur view so they line up. A category outside these three cases
            // leaves both widths at 0 and updates neither pad.
            switch (_mainpadsVM.CurrentCategory)
            {
                case CategoryKind.NumericPad:
                    listWidth = _view.MainPadsView.NumericView.UpdateItems(_mainpadsVM.GetItems(), _mainpadsVM.GetFocusedMenuItemId());
                    mainPadWidth = _view.MainPadsView.UpdateMainPadWidth(listWidth);
                    // Only the numeric pad has an input field, so only this case refreshes it.
                    _view.MainPadsView.UpdateInputFieldView();
                    _view.MainPadsView.NumericView.UpdateNumericViewWidth(mainPadWidth);
                    _blurViewWrapper.UpdateBlurViewWidth(mainPadWidth);
                    break;
                case CategoryKind.OptionPadWithColor:
                case CategoryKind.OptionPadWithoutColor:
                    listWidth = _view.MainPadsView.OptionView.UpdateItems(_mainpadsVM.GetItems(), _mainpadsVM.GetFocusedMenuItemId());
                    mainPadWidth = _view.MainPadsView.UpdateMainPadWidth(listWidth);
                    _view.MainPadsView.OptionView.UpdateOptionViewWidth(mainPadWidth);
                    _blurViewWrapper.UpdateBlurViewWidth(mainPadWidth);
                    break;
            }

            _mainpadsVM.NumericViewModel.UpdateChannelTuneStartTime();
            _view.MainPadsView.NumericView.UpdateChannelTuneStartTime();

            _view.ShowMainPadsView();
            _blurViewWrapper.UpdateLayout();
            _logger.Error($"[SDH_TEST]: {_sysMgr.IsFirstLaunch()}");
            // On a first launch, the pad is laid out but the input field, Done button and blur
            // view are hidden, no keys are grabbed and the exit timer is not started. Otherwise
            // the category view is shown, the blur is activated, keys are grabbed and the idle
            // countdown begins.
            if (false == _sysMgr.IsFirstLaunch())
            {
                _view.MainPadsView.InitShowCategoryView(_mainpadsVM.CurrentCategory, true);
                _logger.Error($"[SDH_TEST]: ActiveBlurView");
                _blurViewWrapper.ActiveBlurView();
                _blurViewWrapper.Show();
                _view.MainPadsView.GrabKeys();
                _logger.TraceEnd();
                _exitTimer?.ReStart(ExitAppTimeInMS);
            }
            else
            {
                _view.MainPadsView.NumericView.InputFieldView.Hide();
                _view.MainPadsView.NumericView.HideDoneButton();

                _blurViewWrapper.Hide();
            }
        }

        public void Hide()
        {
            _logger.TraceBegin();
            // The default branch covers a value outside the enum by hiding both views and stopping
            // speech.
            switch (_visibleViewKind)
            {
                case VisibleViewKind.Main:
                    _view.HideMainPadsView();
                    _tts.Stop();
                    break;
                case VisibleViewKind.Secure:
                    _view.HideSecurePadView();
                    break;
                default:
                    _logger.Error($"unknown {_visibleViewKind}");
                    _view.HideMainPadsView();
                    _view.HideSecurePadView();
                    _tts.Stop();
                    break;
            }

            // The teardown below runs whichever pad was visible: keys are released, the blur is
            // deactivated and hidden, the current category's pad is hidden, both item lists are
            // cleared, the right UI is reported hidden and the view model saves its status.
            _view.MainPadsView.UnGrabKeys();
            _logger.Error($"[SDH_TEST]: DeActiveBlurView");
            _blurViewWrapper.DeactiveBlurView();
            _blurViewWrapper.Hide();
            if (_mainpadsVM.CurrentCategory == CategoryKind.NumericPad)
            {
                _view.MainPadsView.NumericView.Hide();
            }
            else
            {
                _view.MainPadsView.OptionView.Hide();
            }

            _view.MainPadsView.NumericView.ResetNlistData();
            _view.MainPadsView.OptionView.ResetNlistData();

            _sysMgr.NotifyControlUIVisiableStatus(ControlUIVisibleStatus.RightUIHide);

            _mainpadsVM.SaveLastStatus();
            _logger.TraceEnd();
            _exitTimer?.Stop();
            _channeltuneTimer?.Stop();
        }

        public void OnWindowDidShow()
        {
            // Also called after a category switch and on return from the secure pad, so focus, the
            // spoken text and the right-UI status are refreshed each time.
            _view.SetFocusToMainPadsView(_mainpadsVM.CurrentCategory);
            _tts.Read(_mainpadsVM.AppearTTSText);
            _sysMgr.NotifyControlUIVisiableStatus(ControlUIVisibleStatus.RightUIShow);
        }

        public object GetFluxLayout()
        {
            return _view;
        }

        public void OnOrientationChanged(ContentPageOrientation orientation)
        {
            // Both pads take the new orientation so that the hidden one is already correct when
            // the user switches to it.
            _view.MainPadsView.NumericView.SetOrientation(orientation);
            _view.MainPadsView.OptionView.SetOrientation(orientation);

            int listWidth = 0;
            int mainPadWidth = 0;
            switch (_mainpadsVM.CurrentCategory)
            {
                case CategoryKind.NumericPad:
                    // Here the width comes from the list as it stands; items are not rebuilt,
                    // unlike in Show and OnPadSwitchUpdate.
                    listWidth = _view.MainPadsView.NumericView.GetListWidth();
                    mainPadWidth = _view.MainPadsView.UpdateMainPadWidth(listWidth);
                    _view.MainPadsView.NumericView.UpdateNumericViewWidth(mainPadWidth);
                    _blurViewWrapper.UpdateBlurViewWidth(mainPadWidth);
                    break;
                case CategoryKind.OptionPadWithColor:
                case CategoryKind.OptionPadWithoutColor:
                    listWidth = _view.MainPadsView.OptionView.GetListWidth();
                    mainPadWidth = _view.MainPadsView.UpdateMainPadWidth(listWidth);
                    _view.MainPadsView.OptionView.UpdateOptionViewWidth(mainPadWidth);
                    _blurViewWrapper.UpdateBlurViewWidth(mainPadWidth);
                    break;
            }
        }

        public void OnUIDirectionChanged()
        {
            // The view model is updated first, so the items read next reflect the new direction.
            // Only a current numeric pad is refilled, while the numeric list data is reset in
            // either case.
            _mainpadsVM.OnUIDirectionChanged();
            if (_mainpadsVM.CurrentCategory == CategoryKind.NumericPad)
                _view.MainPadsView.NumericView.UpdateItems(_mainpadsVM.GetItems(), _mainpadsVM.GetFocusedMenuItemId());
            _view.MainPadsView.NumericView.ResetNlistData();
        }

        private void OnInputFieldVisibleChanged(bool visible)
        {
            _logger.TraceBegin();
            // Visible shows the Done button and input field and hides the down indicator; hidden
            // reverses all three. The layout is refreshed after either branch.
            if (visible)
            {
                _view.MainPadsView.EntryIndicationEndView.HideDownIndicator();
                _view.MainPadsView.NumericView.DoneText = Resources.COM_SID_DONE;
                _view.MainPadsView.NumericView.ShowDoneButton();
                _view.MainPadsView.NumericView.InputFieldView.Show();
            }
            else
            {
                _view.MainPadsView.NumericView.HideDoneButton();
                _view.MainPadsView.NumericView.InputFieldView.Hide();
                _view.MainPadsView.EntryIndicationEndView.ShowDownIndicator();
            }
            _view.UpdateLayout();
            _logger.TraceEnd();
        }

        private void OnInputFieldContentChanged(string text)
        {
            _logger.TraceBegin();
            _view.MainPadsView.NumericView.InputFieldView.InputFieldText = text;
            _logger.TraceEnd();
        }

        /// <summary>
        /// Runs only after the view model reports a successful category switch. It rebuilds items
        /// and widths for the new category, shows that category view, refreshes both layouts,
        /// restarts the idle timer and reruns OnWindowDidShow for focus and speech.
        /// </summary>
        private void OnPadSwitchUpdate()
        {
            int listWidth = 0;
            int mainPadWidth = 0;
            switch (_mainpadsVM.CurrentCategory)
            {
                case CategoryKind.NumericPad:
                    listWidth = _view.MainPadsView.NumericView.UpdateItems(_mainpadsVM.GetItems(), _mainpadsVM.GetFocusedMenuItemId());
                    mainPadWidth = _view.MainPadsView.UpdateMainPadWidth(listWidth);
                    _view.MainPadsView.NumericView.UpdateNumericViewWidth(mainPadWidth);
                    _blurViewWrapper.UpdateBlurViewWidth(mainPadWidth);
                    break;
                case CategoryKind.OptionPadWithColor:
                case CategoryKind.OptionPadWithoutColor:
                    listWidth = _view.MainPadsView.OptionView.UpdateItems(_mainpadsVM.GetItems(), _mainpadsVM.GetFocusedMenuItemId());
                    mainPadWidth = _view.MainPadsView.UpdateMainPadWidth(listWidth);
                    _view.MainPadsView.OptionView.UpdateOptionViewWidth(mainPadWidth);
                    _blurViewWrapper.UpdateBlurViewWidth(mainPadWidth);
                    break;
            }

            _view.MainPadsView.InitShowCategoryView(_mainpadsVM.CurrentCategory, true);
            _view.UpdateLayout();
            _blurViewWrapper.UpdateLayout();

            _exitTimer.ReStart(ExitAppTimeInMS);

            OnWindowDidShow();
        }

        private void OnRequestSwitchFromMainToSecure()
        {
            _logger.TraceBegin();
            // The switch runs only from Main; a second request while on the secure pad only logs.
            // The secure pad view is created again on every Main-to-Secure switch.
            if (_visibleViewKind == VisibleViewKind.Main)
            {
                _visibleViewKind = VisibleViewKind.Secure;
                _view.HideMainPadsView();
                _blurViewWrapper.Hide();
                _sysMgr.NotifyControlUIVisiableStatus(ControlUIVisibleStatus.RightUIHide);

                _view.CreateSecurePadView();
                // The return handler is set after the secure pad is created and before it is
                // shown, so the pad can call back as soon as it is visible.
                _view.SetSecurePadSwitchToMainHandler(OnRequestSwitchFromSecureToMain);
                _view.ShowSecurePadView();

                _exitTimer.ReStart(ExitAppTimeInMS);
            }
            else
            {
                _logger.Error($"{_visibleViewKind}");
            }
            _logger.TraceEnd();
        }

        private void OnRequestSwitchFromSecureToMain()
        {
            _logger.TraceBegin();
            if (_visibleViewKind == VisibleViewKind.Secure)
            {
                _visibleViewKind = VisibleViewKind.Main;
                _view.HideSecurePadView();
                // The Done button and input field are hidden so the main pad reappears without the
                // entry state it had before the switch.
                _view.MainPadsView.NumericView.HideDoneButton();
                _view.MainPadsView.NumericView.InputFieldView.Hide();
                _view.ShowMainPadsView();
                _blurViewWrapper.Show();

                _exitTimer.ReStart(ExitAppTimeInMS);

                OnWindowDidShow();
            }
            else
            {
                _logger.Error($"{_visibleViewKind}");
            }
            _logger.TraceEnd();
        }

        /// <summary>
        /// Called by the numeric and option pads. It repeats the non-first-launch steps of Show:
        /// category view, blur activation, key grab and idle restart.
        /// </summary>
        private void OnBlurviewShowHandler()
        {
            _logger.Error($"[SDH_TEST]: OnBlurviewShowHandler ActiveBlurView");

            _view.MainPadsView.InitShowCategoryView(_mainpadsVM.CurrentCategory, true);
            _blurViewWrapper.ActiveBlurView();
            _blurViewWrapper.Show();
            _view.MainPadsView.GrabKeys();
            _logger.TraceEnd();
            _exitTimer?.ReStart(ExitAppTimeInMS);

            // Opacity is forced to 1 only when the blur view's parent is a Layout; any other
            // parent is left unchanged.
            if ((_blurViewWrapper.GetParent() as Layout) is Layout parent) { parent.Opacity = 1f; parent.UpdateLayout(); }
        }

        public void OnRequsetSwitchToPreviousCategory()
        {
            _logger.TraceBegin();
            // The view is refreshed only when the view model accepts the switch; false leaves the
            // current pad as it is.
            if (_mainpadsVM.OnRequsetSwitchToPreviousCategory())
            {
                OnPadSwitchUpdate();
            }
            _logger.TraceEnd();
        }

        public void OnRequestSwitchToNextCategory()
        {
            _logger.TraceBegin();
            if (_mainpadsVM.OnRequestSwitchToNextCategory())
            {
                OnPadSwitchUpdate();
            }
            _logger.TraceEnd();
        }

        private void OnControlUIKeyReleased(ControlUIKeyId keyId)
        {
            _logger.TraceBegin();
            // Keys other than Exit and More are ignored.
            switch (keyId)
            {
                case ControlUIKeyId.KeyExit:
                    OnControlUIKeyBackReleased();
                    break;
                case ControlUIKeyId.KeyMore:
                    _mainpadsVM.OnKeyMoreReleased();
                    break;
            }
            _logger.TraceEnd();
        }

        private void OnControlUIKeyBackReleased()
        {
            _logger.TraceBegin();
            // The main pad is hidden only when it is the visible one. From the secure pad the
            // state is just logged, but RequestHide is still sent in both cases.
            if (_visibleViewKind == VisibleViewKind.Main)
            {
                _view.HideMainPadsView();
            }
            else
            {
                _logger.Error($"{_visibleViewKind}");
            }
            _sysMgr.RequestHide();
            _logger.TraceEnd();
        }
    }
}
