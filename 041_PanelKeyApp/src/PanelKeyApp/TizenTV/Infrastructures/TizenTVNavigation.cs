using Tizen.NUI;
using Tizen.TV.FLUX.Component;
using PanelKeyApp.Core.Infrastructures;
using PanelKeyApp.TizenTV.Views;

namespace PanelKeyApp.TizenTV.Infrastructures
{
    /// <summary>
    /// Switches the app's content pages by name (ContentPageConstants) and hands panel keys to the
    /// shown one. The pages themselves are in no file: the lock pages show the lock views
    /// (ControlMenuLockEx for one-way, ButtonLockOnEx for five-way); the other pages show nothing.
    /// </summary>
    public class TizenTVNavigation : INavigation
    {
        private readonly ILogger _logger;
        private readonly ISystemInfoManager _sysMgr;
        private RootLayout _pageView;
        private PopupToast _toast;

        public string CurrentPage { get; private set; }

        public TizenTVNavigation(ILogger logger, ISystemInfoManager sysMgr)
        {
            _logger = logger;
            _sysMgr = sysMgr;
        }

        public void Create()
        {
            _logger.Info("navigation created");
        }

        public void Destroy()
        {
            ClosePage();
            CurrentPage = null;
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
                    _pageView = new ControlMenuLockEx() { Name = pageName };
                    break;
                case ContentPageConstants.FiveWayLockContentPage:
                    _pageView = new ButtonLockOnEx() { Name = pageName };
                    break;
            }
        }

        /// <summary>
        /// Hands a panel key (its name, e.g. XF86PanelUp) to the shown page; no page handles keys here.
        /// </summary>
        public void HandleKeyOnContentPage(string keyName)
        {
            _logger.Info($"{keyName} on {CurrentPage}");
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
            if (_pageView != null)
            {
                _pageView.Hide();
                _pageView.Dispose();
                _pageView = null;
            }
        }
    }
}
