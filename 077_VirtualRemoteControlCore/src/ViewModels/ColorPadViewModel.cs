/*
 * Handles clicks on the on-screen color buttons: a red, green, yellow or blue item is spoken
 * through text-to-speech, sent as a virtual key, and then the pad asks to be hidden with the
 * color-button reason recorded in the KPI logger. The spoken label is built by GetMenuItemTTSText,
 * which OnMenuItemClicked calls before sending the key.
 */
using VirtualRemoteControl.Core.Infrastructures;
using VirtualRemoteControl.Core.Shared;
using VirtualRemoteControl.TextResources;

namespace VirtualRemoteControl.Core.ViewModels
{
    /// <summary>
    /// ColorPadViewModel
    /// </summary>
    public class ColorPadViewModel
    {
        /// <summary>
        /// All service references are read once from the service manager in the constructor and are
        /// never reassigned afterwards.
        /// </summary>
        private IServiceManager _svcMgr;
        private ILogger _logger;
        private IVirtualKeyManager _vkMgr;
        private ISystemInfoManager _sysMgr;
        private IKPILogger _kpi;
        private ITtsService _tts;

        /// <summary>
        /// AppearText
        /// </summary>
        public string AppearText
        {
            get
            {
                return Resources.COM_SID_CONTROLUI_CCOCT_ON_SCREEN_COLOR_PAD_GUIDE;
            }
        }

        /// <summary>
        /// ctor
        /// </summary>
        public ColorPadViewModel(IServiceManager svcMgr)
        {
            _svcMgr = svcMgr;
            _logger = _svcMgr.Logger;
            _vkMgr = _svcMgr.VirtualKeyManager;
            _sysMgr = _svcMgr.SystemInfoManager;
            _tts = _svcMgr.TtsService;
            _kpi = _svcMgr.KPILogger;
        }

        /// <summary>
        /// OnMenuItemClicked
        /// </summary>
        public void OnMenuItemClicked(MenuItemId id)
        {
            _logger.Info(id + " clicked");
            // Only the four color ids act; every other id is logged as clicked and otherwise
            // ignored.
            switch (id)
            {
                case MenuItemId.Color_Red:
                case MenuItemId.Color_Green:
                case MenuItemId.Color_Yellow:
                case MenuItemId.Color_Blue:
                    // Speech is requested first, then the key is sent, and the hide reason is set
                    // before RequestHide so that the hide is already attributed to the color
                    // button when it is requested.
                    _tts.Read(GetMenuItemTTSText(id));
                    _vkMgr.SendVKForMenuItemId(id);
                    _kpi.HideReason = HideReason.Color_Button;
                    _sysMgr.RequestHide();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// GetMenuItemTTSText
        /// </summary>
        public string GetMenuItemTTSText(MenuItemId id)
        {
            _logger.Info(id.ToString());
            string color;
            // Maps each color id to its localized color name, which fills the placeholder of the
            // shared button-label format string.
            switch (id)
            {
                case MenuItemId.Color_Red:
                    color = Resources.SID_RED;
                    break;
                case MenuItemId.Color_Green:
                    color = Resources.SID_GREEN;
                    break;
                case MenuItemId.Color_Yellow:
                    color = Resources.SID_YELLOW;
                    break;
                case MenuItemId.Color_Blue:
                    color = Resources.SID_BLUE;
                    break;
                default:
                    // An unexpected id is logged as an error and an empty name is inserted, so the
                    // label is still returned with no color word in it.
                    _logger.Error(id.ToString());
                    color = "";
                    break;
            }
            return string.Format(Resources.COM_SID_CONTROLUI_MIX_CCOCT_BUTTON, color);
        }
    }
}
