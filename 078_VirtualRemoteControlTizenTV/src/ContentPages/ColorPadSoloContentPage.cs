/*
 * Runs a colour-pad content page: Create builds a ColorPadSoloView whose menu clicks go to a
 * ColorPadViewModel, plus a 10-second duration timer. Create must run before any other call.
 * ProcessShowRequest stores KPI context and the blur view that Show then hides. OnWindowDidShow
 * and Hide start and stop focus, key grabs, timer, TTS and the show/hide notifications.
 */
using VirtualRemoteControl.Core.Infrastructures;
using VirtualRemoteControl.Core.ViewModels;
using VirtualRemoteControl.Core.Shared;
using VirtualRemoteControl.TizenTV.Views;
using VirtualRemoteControl.Core;

namespace VirtualRemoteControl.TizenTV.ContentPages;

class ColorPadSoloContentPage : IContentPage
{
    /// <summary>
    /// Used both for the view's duration timer and as the KPI duration.
    /// </summary>
    private const int DurationInSeconds = 10;

    private IServiceManager _svcMgr;
    private ISystemInfoManager _sysMgr;
    private IKPILogger _kpi;
    private ITtsService _tts;
    private ColorPadViewModel _viewModel;
    private ColorPadSoloView _view;
    private BlurViewWrapper _blurViewWrapper;

    public ColorPadSoloContentPage(IServiceManager svcMgr)
    {
        _svcMgr = svcMgr;
        _sysMgr = _svcMgr.SystemInfoManager;
        _kpi = _svcMgr.KPILogger;
        _tts = _svcMgr.TtsService;

    }

    public void Create()
    {
        _viewModel = new(_svcMgr);
        _view = new(_svcMgr);
        _view.MenuItemClickedHandler = _viewModel.OnMenuItemClicked;
        _view.RequestHideHandler = OnRequestHide;
        _view.CreateDurationTimer(DurationInSeconds);
    }

    public void Destroy()
    {
        _view.DestroyDurationTimer();
        _view.Dispose();
    }

    /// <summary>
    /// blurview must be a BlurViewWrapper, otherwise the cast throws InvalidCastException.
    /// </summary>
    public void ProcessShowRequest(ShowReason showReason, CallerKind caller, CategoryKind category, LayoutKind layout, object blurview)
    {
        _kpi.DurationSeconds = DurationInSeconds;
        _kpi.CurrentCategory = category;
        _kpi.CurrentLayout = layout;
        _blurViewWrapper = (BlurViewWrapper)blurview;
    }

    public object? GetFluxLayout()
    {
        return _view;
    }

    public void Show()
    {
        _blurViewWrapper.DeactiveBlurView();
        _blurViewWrapper.Hide();
    }

    public void Hide()
    {
        _view.StopDurationTimer();
        _view.UnGrabKeys();
        _sysMgr.NotifyControlUIVisiableStatus(ControlUIVisibleStatus.RightUIHide);
        _kpi.SendEV002Hide();
        _tts.Stop();
    }

    /// <summary>
    /// Focus is set before the greeting is read; the timer starts last, after keys are grabbed and
    /// the show is reported.
    /// </summary>
    public void OnWindowDidShow()
    {
        _view.SetFakeFocus();
        _tts.Read(_viewModel.AppearText);
        _view.GrabKeys();
        _sysMgr.NotifyControlUIVisiableStatus(ControlUIVisibleStatus.RightUIShow);
        _kpi.SendEV001Show();
        _view.StartDurationTimer();
    }

    public void OnOrientationChanged(ContentPageOrientation orientation)
    {
    }

    public void OnUIDirectionChanged()
    {
    }

    /// <summary>
    /// Stores the hide reason on the KPI logger, then asks the system manager to hide.
    /// </summary>
    private void OnRequestHide(HideReason hideReason)
    {
        _kpi.HideReason = hideReason;
        _sysMgr.RequestHide();
    }
}
