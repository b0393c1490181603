/*
 * Drives an option pad. BuildLayout gets the model for a layout from an OptionModelFactory and
 * resets focus to that model's default item. GetItems then hands out the model's grouped item ids.
 * OnItemClicked sends the chosen id one of two ways: to the Mbr manager when the model is an Mbr
 * layout, or to a per-item launch or virtual-key send. Every path requests the pad to hide, and
 * the clicked item's label then goes to the TTS service. GetItemText supplies every label.
 * BuildLayout must run before GetItems or OnItemClicked, because both dereference the model.
 */
using System.Collections.Generic;
using VirtualRemoteControl.Core.Infrastructures;
using VirtualRemoteControl.Core.Models;
using VirtualRemoteControl.Core.Shared;
using VirtualRemoteControl.TextResources;

namespace VirtualRemoteControl.Core.ViewModels
{
    public class OptionViewModel
    {
        private readonly IServiceManager _svcMgr;
        private readonly ILogger _logger;
        private readonly ISystemInfoManager _sysMgr;
        private readonly IVirtualKeyManager _vkMgr;
        private readonly IMbrManager _mbrMgr;
        private readonly IKPILogger _kpi;
        private readonly ITtsService _tts;
        /// <summary>
        /// Created once in the constructor from the system, logger and Mbr managers, then reused by
        /// every BuildLayout call.
        /// </summary>
        private readonly OptionModelFactory _factory;
        /// <summary>
        /// Null until the first BuildLayout call. GetItems and OnItemClicked use the null-forgiving
        /// operator, so calling either one earlier throws a NullReferenceException.
        /// </summary>
        private OptionModel? _model;

        /// <summary>
        /// Focused item id. BuildLayout overwrites it with the model default on each call, and the
        /// public setter does not check that the id appears in MenuItemGroups.
        /// </summary>
        private MenuItemId _currentFocusedMenuItemId;

        public MenuItemId CurrentFocusedMenuItemId
        {
            get => _currentFocusedMenuItemId;
            set => _currentFocusedMenuItemId = value;
        }

        /// <summary>
        /// Joins three parts with single spaces: the option-pad intro, the focused item's button
        /// phrase, and the hint for switching to the numeric pad. It is rebuilt on each read, so it
        /// follows the current focus.
        /// </summary>
        public string AppearTTSText
        {
            get
            {
                var sb = new System.Text.StringBuilder();
                sb.Append(Resources.TV_SID_CONTROL_CBSEP_ON_SCREEN_OPTION_PAD);
                sb.Append(" ");
                sb.Append(CurrentItemTTSText);
                sb.Append(" ");
                sb.Append(Resources.TV_SID_CONTROL_CBNOV_TO_SWITCH_NUMERIC_PAD_UP);
                return sb.ToString();
            }
        }

        public string CurrentItemText
        {
            get
            {
                return GetItemText(_currentFocusedMenuItemId);
            }
        }

        public string CurrentItemTTSText
        {
            get
            {
                // Puts the focused item's label into the button format resource. An id that
                // GetItemText does not map yields a single space as the label.
                return string.Format(Resources.COM_SID_CONTROLUI_MIX_CCOCT_BUTTON, CurrentItemText);
            }
        }

        /// <summary>
        /// Pulls each service off the manager once and caches it. The factory is built from the
        /// cached system, logger and Mbr managers.
        /// </summary>
        public OptionViewModel(IServiceManager svcMgr)
        {
            _svcMgr = svcMgr;
            _logger = _svcMgr.Logger;
            _sysMgr = _svcMgr.SystemInfoManager;
            _vkMgr = _svcMgr.VirtualKeyManager;
            _kpi = _svcMgr.KPILogger;
            _mbrMgr = _svcMgr.MbrManager;
            _tts = _svcMgr.TtsService;

            _factory = new OptionModelFactory(_sysMgr, _logger, _mbrMgr);
        }

        public void BuildLayout(CategoryKind category, LayoutKind layout)
        {
            // Color buttons are requested only for CategoryKind.OptionPadWithColor; every other
            // category passes false to the factory.
            bool colorButtonSupported = (category == CategoryKind.OptionPadWithColor);
            _model = _factory.GetModel(layout, colorButtonSupported);
            _logger.Error($"info.IsMbrLayout: {_model.IsMbrLayout}");
            // For Mbr layouts, the active device info request goes out while the layout is built,
            // before focus is reset.
            if (_model.IsMbrLayout)
            {
                _mbrMgr.RequestActiveDeviceInfo();
            }
            // Resets focus on every rebuild, so any CurrentFocusedMenuItemId set before this call
            // is discarded.
            _currentFocusedMenuItemId = _model.DefaultFocusedItem;
        }

        public List<List<MenuItemId>> GetItems()
        {
            return _model!.MenuItemGroups;
        }

        /// <summary>
        /// Performs the action for a clicked item, requests the pad to hide, then announces the
        /// clicked id's label. The announced id is the clicked one, not the focused one.
        /// </summary>
        public void OnItemClicked(MenuItemId id)
        {
            _logger.Info($"{id} clicked, {_model!.IsMbrLayout}.");
            // In an Mbr layout, every id except Option_Playback goes out as an Mbr key code.
            // Option_Playback has no case in the switch, so it reaches default and is sent as a
            // virtual key.
            if (_model.IsMbrLayout && id != MenuItemId.Option_Playback)
            {
                _mbrMgr.SendMbrKeyCode(id);
                _sysMgr.RequestHide();
            }
            else
            {
                // Each case ends with RequestHide, so the pad closes after any click. A new case
                // needs the same call to keep that behavior.
                switch (id)
                {
                    case MenuItemId.Option_Recordings:
                        _sysMgr.LaunchScheduleManagerRecorded(is_sync: false);
                        _sysMgr.RequestHide();
                        break;
                    case MenuItemId.Option_ScheduleManager:
                        // Recordings passes is_sync false while the other launches pass true; keep
                        // each flag as it is when editing a case.
                        _sysMgr.LaunchScheduleManagerScheduled(is_sync: true);
                        _sysMgr.RequestHide();
                        break;
                    case MenuItemId.Option_Info:
                        _vkMgr.SendVKForMenuItemId(id);
                        _sysMgr.RequestHide();
                        break;
                    case MenuItemId.Option_CIMenu:
                        _sysMgr.LaunchCIMenu(is_sync: true);
                        _sysMgr.RequestHide();
                        break;
                    case MenuItemId.Option_Data:
                        _vkMgr.SendVKForMenuItemId(id);
                        _sysMgr.RequestHide();
                        break;
                    case MenuItemId.Option_Record:
                        _vkMgr.SendVKForMenuItemId(id);
                        _sysMgr.RequestHide();
                        break;
                    case MenuItemId.Option_TimeShift:
                        _sysMgr.LaunchPVRPlay(is_sync: true);
                        _sysMgr.RequestHide();
                        break;
                    case MenuItemId.Option_Stop:
                        // Launches PVR stop only when _kpi.Source is RF or TVKey and the system
                        // reports PVR support. Any other source, or no PVR support, sends the Stop
                        // virtual key as default does.
                        if ((_kpi.Source == SourceKind.RF || _kpi.Source == SourceKind.TVKey) && _sysMgr.IsPvrSupport())
                        {
                            _sysMgr.LaunchPVRStop(is_sync: true);
                        }
                        else
                        {
                            _vkMgr.SendVKForMenuItemId(id);
                        }
                        _sysMgr.RequestHide();
                        break;
                    case MenuItemId.Option_ChannelFilter:
                        _sysMgr.LaunchEPGChannelFilter(is_sync: true);
                        _sysMgr.RequestHide();
                        break;
                    case MenuItemId.Option_Antenna:
                        _sysMgr.LaunchEPGAntennaType(is_sync: true);
                        _sysMgr.RequestHide();
                        break;
                    case MenuItemId.Option_SignalInfo:
                        _sysMgr.LaunchSignalInfo(is_sync: true);
                        _sysMgr.RequestHide();
                        break;
                    case MenuItemId.Option_Provider_menu:
                        // This launch is the only one that takes no is_sync argument.
                        _sysMgr.LaunchTVKeyProviderMenu();
                        _sysMgr.RequestHide();
                        break;
                    case MenuItemId.Option_TVKey_Antenna_Type:
                        _sysMgr.LaunchTVKeyAntennaType(is_sync: true);
                        _sysMgr.RequestHide();
                        break;
                    // Any id without its own case, including Option_Playback in Mbr layouts, is
                    // sent as the virtual key mapped for that id.
                    default:
                        _vkMgr.SendVKForMenuItemId(id);
                        _sysMgr.RequestHide();
                        break;
                }
            }

            // Runs after the action and the hide request. It uses the same button template as
            // CurrentItemTTSText, and an unmapped id gives a single space inside the template.
            var tts = $"{string.Format(Resources.COM_SID_CONTROLUI_MIX_CCOCT_BUTTON, GetItemText(id))}";
            _tts.Read(tts);
        }

        /// <summary>
        /// A flat mapping from id to a localized resource string, with a few literal labels. Some
        /// ids share a label: Option_DVR and Option_Recordings both return the recordings string,
        /// and Option_Antenna and Option_TVKey_Antenna_Type both return the antenna type string.
        /// </summary>
        public string GetItemText(MenuItemId menuItemId)
        {
            switch (menuItemId)
            {
                case MenuItemId.Option_Antenna:
                    return Resources.TV_SID_ANTENNA_TYPE_KR_TYPE;
                case MenuItemId.Option_BDPower:
                    return Resources.COM_SID_VG_BLU_RAY_PLAYER_POWER_ABBR_W20;
                case MenuItemId.Option_BDSettings:
                    return Resources.SID_SETTINGS;
                case MenuItemId.Option_BSCS4K:
                    return "BSCS4K";
                case MenuItemId.Option_CableBoxPower:
                    return Resources.COM_SID_VG_CABLE_BOX_POWER_ABBR_W20;
                case MenuItemId.Option_CableBoxMenu:
                    return Resources.TV_SID_CONTROL_CBDEC_CABLE_BOX_MENU;
                case MenuItemId.Option_ChannelFilter:
                    return Resources.TV_SID_TTS_CHANNEL_FILTER;
                case MenuItemId.Option_CIMenu:
                    return Resources.SID_CI_MENU;
                case MenuItemId.Option_CS:
                    return "CS";
                case MenuItemId.Option_D:
                    return "D";
                case MenuItemId.Option_Dash:
                    return Resources.TV_SID_DASH;
                case MenuItemId.Option_Data:
                    return Resources.TV_SID_DEVICE_DATA;
                case MenuItemId.Option_DiscMenu:
                    return Resources.COM_STR_DISC_MENU;
                case MenuItemId.Option_DiskTray:
                    return Resources.COM_SID_VG_DISC_TRAY;
                case MenuItemId.Option_DVR:
                    return Resources.COM_TV_SID_RECORDINGS;
                case MenuItemId.Option_Enter:
                    return Resources.COM_SID_VG_ENTER;
                case MenuItemId.Option_Fastforward:
                    return Resources.COM_TV_SID_FAST_FORWARD_KR_BLANK;
                case MenuItemId.Option_Home:
                    return Resources.COM_HOME;
                case MenuItemId.Option_HTSPower:
                    return Resources.COM_SID_VG_HOME_THEATER_POWER_ABBR_W20;
                case MenuItemId.Option_HTSSource:
                    return Resources.OM_TV_SID_ONSCREEN_REMOTE_HOME_THEATER_SOURCE_ABBR_W20;
                case MenuItemId.Option_Info:
                    return Resources.SID_INFO_CASE;
                case MenuItemId.Option_Last:
                    return Resources.COM_SID_VG_LAST;
                case MenuItemId.Option_Minus12Hours:
                    return Resources.TV_SID_ONSCREEN_REMOTE_MINUS_12_HOURS;
                case MenuItemId.Option_Next:
                    return Resources.COM_SID_NEXT;
                case MenuItemId.Option_Options:
                    return Resources.COM_SID_OPTIONS;
                case MenuItemId.Option_PlayDisc:
                    return Resources.COM_BDP_SID_HOME_PLAY_DISC_TEXT;
                case MenuItemId.Option_Plus12Hours:
                    return Resources.TV_SID_ONSCREEN_REMOTE_PLUS_12_HOURS;
                case MenuItemId.Option_Power:
                    return Resources.SID_POWER;
                case MenuItemId.Option_Previous:
                    return Resources.COM_SID_PREVIOUS;
                case MenuItemId.Option_Recall:
                    return Resources.COM_SID_VG_RECALL;
                case MenuItemId.Option_Record:
                    return Resources.SID_RECORD_KR_REC;
                case MenuItemId.Option_Recordings:
                    return Resources.COM_TV_SID_RECORDINGS;
                case MenuItemId.Option_RelatedMenus:
                    return Resources.COM_SID_VG_RELATED_MENUS;
                case MenuItemId.Option_Rewind:
                    return Resources.TV_SID_REWIND_KR_PLAYER;
                case MenuItemId.Option_ScheduleManager:
                    return Resources.TV_SID_SCHEDULE_MANAGER;
                case MenuItemId.Option_SelectDevice:
                    return Resources.SID_SELECT_DEVICE;
                case MenuItemId.Option_SignalInfo:
                    return Resources.TV_SID_ONSCREEN_REMOTE_SIGNAL_INFO;
                case MenuItemId.Option_SoundMode:
                    return Resources.SID_SOUND_MODE;
                case MenuItemId.Option_Stop:
                    return Resources.SID_STOP;
                case MenuItemId.Option_Teletext:
                    return Resources.COM_SID_VG_TELETEXT;
                case MenuItemId.Option_Terrestrial:
                    return "";
                case MenuItemId.Option_TimeShift:
                    return Resources.TV_SID_TIMESHIFT;
                case MenuItemId.Option_TitleMenu:
                    return Resources.SID_TITLE_MENU;
                case MenuItemId.Option_Tools:
                    return Resources.COM_SID_TOOLS;

                // Color keys come in four families: letter-suffixed sets and plain colors, each
                // family with its own resource strings.
                case MenuItemId.RedA:
                    return Resources.TV_SID_CONTROL_CDNOV_RED_A;
                case MenuItemId.GreenB:
                    return Resources.COM_SID_VG_GREEN_B;
                case MenuItemId.YellowC:
                    return Resources.COM_SID_VG_YELLOW_D;
                case MenuItemId.BlueD:
                    return Resources.COM_SID_VG_BLUE_D;

                case MenuItemId.Red:
                    return Resources.SID_RED;
                case MenuItemId.Green:
                    return Resources.SID_GREEN;
                case MenuItemId.Yellow:
                    return Resources.SID_YELLOW;
                case MenuItemId.Blue:
                    return Resources.SID_BLUE;

                case MenuItemId.RedB:
                    return Resources.TV_SID_ONSCREEN_REMOTE_RED_B;
                case MenuItemId.GreenA:
                    return Resources.TV_SID_ONSCREEN_REMOTE_GREEN_A;
                case MenuItemId.YellowY:
                    return Resources.TV_SID_ONSCREEN_REMOTE_YELLOW_Y;
                case MenuItemId.BlueX:
                    return Resources.TV_SID_ONSCREEN_REMOTE_BLUE_X;

                case MenuItemId.RedC:
                    return Resources.COM_SID_VG_RED_C;
                case MenuItemId.GreenD:
                    return Resources.COM_SID_VG_GREEN_D;
                case MenuItemId.YellowA:
                    return Resources.COM_SID_VG_YELLOW_A;
                case MenuItemId.BlueB:
                    return Resources.COM_SID_VG_BLUE_B;

                case MenuItemId.Option_Provider_menu:
                    return Resources.TV_SID_CONTROL_CBDEC_PROVIDER_MENU;
                case MenuItemId.Option_TVKey_Antenna_Type:
                    return Resources.TV_SID_ANTENNA_TYPE_KR_TYPE;
                case MenuItemId.Option_Playback:
                    return Resources.COM_TV_SID_PLAYBACK;
                // An unmapped id is logged at error level and returns a single space, so
                // CurrentItemText, CurrentItemTTSText and the click announcement always get a
                // non-null string.
                default:
                    _logger.Error($"{menuItemId}");
                    return " ";
            }
        }
    }
}
