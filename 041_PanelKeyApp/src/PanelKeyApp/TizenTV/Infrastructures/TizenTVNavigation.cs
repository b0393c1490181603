using Tizen.NUI;
using Tizen.TV.FLUX.Component;
using PanelKeyApp.Core.Infrastructures;
using PanelKeyApp.Core.Shared;
using PanelKeyApp.TizenTV.Views;
using PanelKeyAppTextResource;

namespace PanelKeyApp.TizenTV.Infrastructures
{
    /// <summary>
    /// Switches the app's content pages by name (ContentPageConstants) and hands panel keys to the
    /// shown one. The pages are in no file: the lock pages show the lock views (ControlMenuLockEx for
    /// one-way, ButtonLockOnEx for five-way) with their hints, the guidance pages their texts, the
    /// one-way menu its OneWayMenuPage; the five-way invisible pages show nothing and turn the panel
    /// keys into channel and volume keys (GuidanceInvisible) or into moves on the shown OSD
    /// (UIGuidanceInvisible).
    /// </summary>
    public class TizenTVNavigation : INavigation
    {
        private readonly ILogger _logger;
        private readonly ISystemInfoManager _sysMgr;
        private RootLayout _pageView;
        private PopupToast _toast;
        private readonly TizenTVTimer _durationTimer = new TizenTVTimer();

        /// <summary>The menu closes the app after this long with no key.</summary>
        private const uint MenuDurationInMS = 10000;

        public string CurrentPage { get; private set; }

        public TizenTVNavigation(ILogger logger, ISystemInfoManager sysMgr)
        {
            _logger = logger;
            _sysMgr = sysMgr;
        }

        public void Create()
        {
            // The pages' components take their presets (the menu tiles' C_ImageTileBottom_06) from FLUX.
            ComponentEntry.Initialize();
            _logger.Info("navigation created");
            _durationTimer.Create(MenuDurationInMS, _sysMgr.QuitApp);
        }

        public void Destroy()
        {
            ClosePage();
            CurrentPage = null;
            _durationTimer.Destroy();
        }

        public void OnWindowShow()
        {
            _pageView?.Show();
        }

        public void OnWindowHide()
        {
            _pageView?.Hide();
        }

        public void SwitchTo(string pageName)
        {
            if (pageName == CurrentPage)
            {
                return;
            }
            _logger.Info($"SwitchTo {pageName} (from {CurrentPage})");
            ClosePage();
            CurrentPage = pageName;
            switch (pageName)
            {
                case ContentPageConstants.OneWayLockContentPage:
                    _pageView = new ControlMenuLockEx() { Name = pageName, Hint1Text = Resources.TV_SID_PANELKEY_CBOCT_PANEL_BUTTON_LOCKED, Hint2Text = Resources.TV_SID_PANELKEY_CBOCT_TO_UNLOCK_GO_TO_SELELCT_OFF };
                    break;
                case ContentPageConstants.FiveWayLockContentPage:
                    _pageView = new ButtonLockOnEx() { Name = pageName, Hint1Text = Resources.TV_SID_PANELKEY_CBOCT_PANEL_BUTTONS_BLOCKED, Hint2Text = Resources.TV_SID_PANELKEY_CBOCT_TO_UNLOCK_GO_TO_SELELCT_OFF };
                    break;
                case ContentPageConstants.OneWayGuidanceContentPage:
                    _pageView = new GuidanceView(Resources.TV_SID_PANELKEY_CBOCT_PANEL_BUTTON_GUIDE, Resources.TV_SID_PRESS_COLON_CONTROL_MENU) { Name = pageName };
                    break;
                case ContentPageConstants.FiveWayGuidanceContentPage:
                    _pageView = new GuidanceView(Resources.TV_SID_PANELKEY_CBOCT_PANEL_BUTTONS_GUIDE, Resources.TV_SID_MOVE_UP_DOWN_CHANGE_CHANNELS,
                        Resources.TV_SID_MOVE_LEFT_RIGHT_ADJUST_VOLUME, Resources.TV_SID_PANELKEY_CBOCT_PRESS_PANEL_BUTTONS_ACCESS_CONTROL_MENU) { Name = pageName };
                    break;
                case ContentPageConstants.OneWayMenuContentPage:
                    _pageView = new OneWayMenuPage(_logger, _sysMgr, this, _durationTimer).View;
                    _pageView.Name = pageName;
                    break;
            }
        }

        /// <summary>
        /// Hands a panel key (its name, e.g. XF86PanelUp) to the shown page: on GuidanceInvisible Up/Down
        /// change the channel (where the source allows it) and Plus/Minus the volume; on UIGuidanceInvisible
        /// the keys move on the shown OSD (Minus left, Plus right, Enter select, Exit back).
        /// </summary>
        public void HandleKeyOnContentPage(string keyName)
        {
            _logger.Info($"{keyName} on {CurrentPage}");
            if (CurrentPage == ContentPageConstants.FiveWayGuidanceInvisibleContentPage)
            {
                switch (keyName)
                {
                    case "XF86PanelUp":
                        if (_sysMgr.CanChangeChannel()) _sysMgr.SendKey(PanelKeyId.ChannelUp);
                        break;
                    case "XF86PanelDown":
                        if (_sysMgr.CanChangeChannel()) _sysMgr.SendKey(PanelKeyId.ChannelDown);
                        break;
                    case "XF86PanelPlus":
                        _sysMgr.SendKey(PanelKeyId.VolumeUp);
                        break;
                    case "XF86PanelMinus":
                        _sysMgr.SendKey(PanelKeyId.VolumeDown);
                        break;
                }
            }
            else if (CurrentPage == ContentPageConstants.FiveWayUIGuidanceInvisibleContentPage)
            {
                switch (keyName)
                {
                    case "XF86PanelUp":
                        _sysMgr.SendKey(PanelKeyId.FocusUp);
                        break;
                    case "XF86PanelDown":
                        _sysMgr.SendKey(PanelKeyId.FocusDown);
                        break;
                    case "XF86PanelMinus":
                        _sysMgr.SendKey(PanelKeyId.FocusLeft);
                        break;
                    case "XF86PanelPlus":
                        _sysMgr.SendKey(PanelKeyId.FocusRight);
                        break;
                    case "XF86PanelEnter":
                        _sysMgr.SendKey(PanelKeyId.FocusSelect);
                        break;
                    case "XF86PanelExit":
                        _sysMgr.SendKey(PanelKeyId.Back);
                        break;
                }
            }
        }

        public void OpenToast(string text, uint durationInSeconds)
        {
            _toast = ToastUtil.BakeToast(text, (int)durationInSeconds * 1000);
        }

        public void CloseToast()
        {
            _toast?.Hide();
            _toast = null;
        }

        private void ClosePage()
        {
            _durationTimer.Stop();
            if (_pageView != null)
            {
                _pageView.Hide();
                _pageView.Dispose();
                _pageView = null;
            }
        }
    }
}
