/*
 * Backs the one-way panel-key menu page with its entry list, hint texts, spoken announcement and
 * the actions behind each entry. Initialize chooses the entries once, during construction, from
 * the device kind that the system manager reports. OnCommand turns a selected entry into a key
 * sent through the system manager, or into an input-source switch or a toast. For held entries,
 * CanRepeat reports which entries allow continuous input. OnContinousStart sends a key press and
 * sets a shared flag, and OnLongRelease sends the matching release only while that flag is set.
 * GetItemText, OnCommand and CanRepeat throw for any id outside PowerOff through Rotation.
 */
using System;
using System.Collections.Generic;
using System.Text;
using PanelKeyApp.Core.Infrastructures;
using PanelKeyApp.Core.Shared;
using PanelKeyAppTextResource;

namespace PanelKeyApp.Core.ViewModels
{
    /// <summary>
    /// Defines the <see cref="OneWayMenuViewModel" />.
    /// OneWayMenuContentPage에 바인딩될 ViewModel
    /// </summary>
    public class OneWayMenuViewModel
    {
        /// <summary>
        /// Defines the _logger.
        /// </summary>
        private readonly ILogger _logger;

        /// <summary>
        /// Defines the _sysMgr.
        /// </summary>
        private readonly ISystemInfoManager _sysMgr;

        /// <summary>
        /// Defines the _navi.
        /// </summary>
        private readonly INavigation _navi;

        /// <summary>
        /// Defines the _menuItemIds.
        /// </summary>
        private List<MenuItemId> _menuItemIds;

        /// <summary>
        /// Defines the _startContinous.
        /// </summary>
        private bool _startContinous;

        /// <summary>
        /// 화면의 Hint 텍스트를 살펴본다
        /// (1) SID_PRESS_COLON_MOVE :  이동
        /// </summary>
        public string Hint1Text => Resources.TV_SID_PRESS_COLON_MOVE;

        /// <summary>
        /// 화면의 Hint 텍스트를 살펴본다
        /// (2) TV_SID_PRESS_AND_HOLD_SELECT_ABBR_W8 : 꾹 누르기:선택
        /// </summary>
        public string Hint2Text => Resources.TV_SID_PRESS_AND_HOLD_SELECT_ABBR_W8;

        /// <summary>
        /// Gets the MenuItems.
        /// PowerPannelKey의 종류에 따른 항목들을 구분하여 얻어온다
        /// </summary>
        public List<MenuItemId> MenuItems => _menuItemIds;

        /// <summary>
        /// Gets the AppearTTSText.
        /// 컨트롤 메뉴 페이지가 출력되었을때 읽어주는 내용을 구성한다
        /// </summary>
        public string AppearTTSText
        {
            get
            {
                // Builds one comma-separated announcement in this order: menu title, item count,
                // first item's text, controller guide, then both hints.
                StringBuilder sb = new StringBuilder();

                sb.Append(Resources.TV_SID_CONTROL_MENU);
                sb.Append(", ");
                // The list size is formatted into the count resource: 2 on signage, 7 on Sero and
                // 6 otherwise.
                sb.Append(string.Format(Resources.COM_TV_SID_MIX_ITEMS, MenuItems.Count));
                sb.Append(", ");

                // Every list built by Initialize starts with PowerOff, so this reads the power-off
                // text as long as the list returned by MenuItems has not been changed by a caller.
                MenuItemId firstId = MenuItems[0];
                sb.Append(GetItemText(firstId));
                sb.Append(", ");
                sb.Append(Resources.TV_SID_TV_CONTROLLER_GUIDE);
                sb.Append(", ");
                sb.Append(Hint1Text);
                sb.Append(", ");
                sb.Append(Hint2Text);

                return sb.ToString();
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OneWayMenuViewModel"/> class.
        /// </summary>
        /// <param name="logger">The logger<see cref="ILogger"/>.</param>
        /// <param name="sysMgr">The sysMgr<see cref="ISystemInfoManager"/>.</param>
        /// <param name="navi">The navi<see cref="INavigation"/>.</param>
        public OneWayMenuViewModel(ILogger logger, ISystemInfoManager sysMgr, INavigation navi)
        {
            _logger = logger;
            _sysMgr = sysMgr;
            _navi = navi;

            // Initialize runs last because it queries _sysMgr, which must already be assigned.
            Initialize();
        }

        /// <summary>
        /// 지정된 메뉴 항목의 텍스트 정보를 얻어온다
        /// </summary>
        /// <param name="id">    <see cref="MenuItemId"/></param>
        /// <returns>The <see cref="string"/>.</returns>
        public string GetItemText(MenuItemId id)
        {
            // Maps only the seven entries that Initialize can place in the list, so looking up a
            // listed entry never reaches the default branch.
            switch (id)
            {
                case MenuItemId.PowerOff:
                    return Resources.COM_TV_SID_CMD_POWER_OFF;
                case MenuItemId.ChannelUp:
                    return Resources.TV_SID_1WAY_PANNELKEY_CH_UP;
                case MenuItemId.ChannelDown:
                    return Resources.TV_SID_1WAY_PANNELKEY_CH_DOWN;
                case MenuItemId.VolumeUp:
                    return Resources.TV_SID_1WAY_PANNELKEY_VOL_UP_ABBR_W7;
                case MenuItemId.VolumeDown:
                    return Resources.TV_SID_1WAY_PANNELKEY_VOL_DOWN;
                case MenuItemId.Source:
                    return Resources.SID_SOURCE_KR_EXT;
                case MenuItemId.Rotation:
                    return Resources.SID_ROTATE;

                default:
                    // The single-string constructor stores the id's name as the exception's
                    // parameter name.
                    throw new ArgumentOutOfRangeException($"{id}");
            }
        }

        /// <summary>
        /// 화살표버튼을 눌러 특정 항목에 포커스가 간 상태에서 Ok키가 입력된 경우 호출된다
        /// </summary>
        /// <param name="id">    <see cref="MenuItemId"/></param>
        public void OnCommand(MenuItemId id)
        {
            // Every command is logged before it is dispatched, including ids that then throw.
            _logger.Info($"{id} clicked");
            switch (id)
            {
                case MenuItemId.PowerOff:
                    // The power key is sent before QuitApp, so the power request is issued while
                    // the app is still running.
                    _sysMgr.SendKey(PanelKeyId.Power);
                    _sysMgr.QuitApp();
                    break;
                case MenuItemId.ChannelUp:
                    _sysMgr.SendKey(PanelKeyId.ChannelUp);
                    break;
                case MenuItemId.ChannelDown:
                    _sysMgr.SendKey(PanelKeyId.ChannelDown);
                    break;
                case MenuItemId.VolumeUp:
                    _sysMgr.SendKey(PanelKeyId.VolumeUp);
                    break;
                case MenuItemId.VolumeDown:
                    _sysMgr.SendKey(PanelKeyId.VolumeDown);
                    break;
                case MenuItemId.Source:
                    {
                        #region PreparePNK4416
                        // Source data is prepared on each press, so CanSwitchToNextSource judges
                        // the current inputs rather than a cached state.
                        _sysMgr.PrepareSourceData();
                        if (_sysMgr.CanSwitchToNextSource())
                        {
                            _sysMgr.SwitchToNextSource();
                        }
                        else
                        {
                            // When no next source is available, the input stays unchanged and a
                            // toast is shown for 3 seconds.
                            _navi.OpenToast(Resources.SID_NOT_AVAILABLE, 3u);
                        }
                        #endregion
                    }
                    break;
                case MenuItemId.Rotation:
                    _sysMgr.SendKey(PanelKeyId.Rotate);
                    break;

                default:
                    // Ids outside the menu's seven, such as Home or FocusUp, throw here after they
                    // have been logged.
                    throw new ArgumentOutOfRangeException($"{id}");
            }
        }

        /// <summary>
        /// 이 메뉴 항목이 연속입력 가능한지 여부를 반환 한다
        /// </summary>
        /// <param name="id">    <see cref="MenuItemId"/></param>
        /// <returns>true : 연속입력 가능</returns>
        public bool CanRepeat(MenuItemId id)
        {
            // Only the channel and volume entries allow continuous input; PowerOff, Source and
            // Rotation act once per press.
            switch (id)
            {
                case MenuItemId.PowerOff:
                    return false;
                case MenuItemId.ChannelUp:
                    return true;
                case MenuItemId.ChannelDown:
                    return true;
                case MenuItemId.VolumeUp:
                    return true;
                case MenuItemId.VolumeDown:
                    return true;
                case MenuItemId.Source:
                    return false;
                case MenuItemId.Rotation:
                    return false;

                default:
                    throw new ArgumentOutOfRangeException($"{id}");
            }
        }

        /// <summary>
        /// 연속입력 시작 이벤트를 처리한다 (최초 1회)
        /// </summary>
        /// <param name="id">    <see cref="MenuItemId"/></param>
        public void OnContinousStart(MenuItemId id)
        {
            // Only the four channel and volume ids send a press and set _startContinous; any other
            // id is logged and leaves the flag unchanged.
            _logger.Info($"{id} start continous input");
            switch (id)
            {
                case MenuItemId.ChannelUp:
                    _sysMgr.SendKeyPress(PanelKeyId.ChannelUp);
                    _startContinous = true;
                    break;
                case MenuItemId.ChannelDown:
                    _sysMgr.SendKeyPress(PanelKeyId.ChannelDown);
                    _startContinous = true;
                    break;
                case MenuItemId.VolumeUp:
                    _sysMgr.SendKeyPress(PanelKeyId.VolumeUp);
                    _startContinous = true;
                    break;
                case MenuItemId.VolumeDown:
                    _sysMgr.SendKeyPress(PanelKeyId.VolumeDown);
                    _startContinous = true;
                    break;
            }
        }

        /// <summary>
        /// 연속입력 종료 이벤트를 처리한다
        /// </summary>
        /// <param name="id">    <see cref="MenuItemId"/></param>
        public void OnLongRelease(MenuItemId id)
        {
            _logger.Info($"{id} released");
            // A release is sent only after a start set the flag. For example, starting VolumeUp
            // and releasing VolumeUp sends one press and one release.
            if (_startContinous == true)
            {
                // The key released is the id passed in, not the one that was started; an id
                // outside the four sends nothing here.
                switch (id)
                {
                    case MenuItemId.ChannelUp:
                        _sysMgr.SendKeyRelease(PanelKeyId.ChannelUp);
                        break;
                    case MenuItemId.ChannelDown:
                        _sysMgr.SendKeyRelease(PanelKeyId.ChannelDown);
                        break;
                    case MenuItemId.VolumeUp:
                        _sysMgr.SendKeyRelease(PanelKeyId.VolumeUp);
                        break;
                    case MenuItemId.VolumeDown:
                        _sysMgr.SendKeyRelease(PanelKeyId.VolumeDown);
                        break;
                }
                // The flag is cleared for any id, so a second release without a new start sends
                // nothing.
                _startContinous = false;
            }
        }

        /// <summary>
        /// 페이지 초기화
        /// </summary>
        private void Initialize()
        {
            // Signage is checked first, so a device that reports both signage and Sero gets the
            // two-item list.
            if (_sysMgr.IsSignage())
            {
                _menuItemIds = new List<MenuItemId>
                {
                    MenuItemId.PowerOff,
                    MenuItemId.Source,
                };
            }
            else if (_sysMgr.IsSero())
            {
                // Sero gets the standard six entries plus Rotation, which makes 7 items.
                _menuItemIds = new List<MenuItemId>
                {
                    MenuItemId.PowerOff,
                    MenuItemId.ChannelUp,
                    MenuItemId.ChannelDown,
                    MenuItemId.VolumeUp,
                    MenuItemId.VolumeDown,
                    MenuItemId.Source,
                    MenuItemId.Rotation,     //PanelProductizing Page K.11
                };
            }
            else
            {
                // Other devices get six entries: power, channel up and down, volume up and down,
                // and source.
                _menuItemIds = new List<MenuItemId>
                {
                    MenuItemId.PowerOff,
                    MenuItemId.ChannelUp,
                    MenuItemId.ChannelDown,
                    MenuItemId.VolumeUp,
                    MenuItemId.VolumeDown,
                    MenuItemId.Source,
                };
            }
        }
    }
}
