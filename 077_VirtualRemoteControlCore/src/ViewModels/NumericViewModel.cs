/*
 * Collects digits and dashes from an on-screen number pad into a nine-slot buffer and reports the
 * buffer's text and visibility through the handler delegates. When the channel-tune timer fires,
 * or Done is pressed, it sends the input on: as a major/minor channel to the TV viewer, or as a
 * replay of virtual keys. A separate exit timer hides the app when the user stays idle. Both
 * timers are created once in the constructor and then stopped or restarted as the buffer changes.
 * BuildLayout must run before GetItems or GetFocusedMenuItemId, because _model is only assigned
 * there.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using VirtualRemoteControl.Core.Infrastructures;
using VirtualRemoteControl.Core.Models;
using VirtualRemoteControl.Core.Shared;
using VirtualRemoteControl.TextResources;
using ITimer = VirtualRemoteControl.Core.Infrastructures.ITimer;

namespace VirtualRemoteControl.Core.ViewModels
{
    public class NumericViewModel
    {
        /** Timers are only used in Numeric */
        private const uint DtvChannelTuneStartTimeInMS = 3000;
        /// <summary>
        /// External devices get a shorter tune delay (2000 ms) than the DTV default (3000 ms).
        /// </summary>
        private const uint ExternalDevicesChannelTuneStartTimeInMS = 2000;
        private const uint ExitAppTimeInMS = 10000; //exit app after 10 seconds no response from user
        /// <summary>
        /// Starts at the DTV delay and is replaced by UpdateChannelTuneStartTime; each ReStart call
        /// passes the value current at that moment.
        /// </summary>
        private uint ChannelTuneStartTimeInMS = DtvChannelTuneStartTimeInMS;//this may changed after device change
        private const int InputFieldMaxLength = 9;

        private IServiceManager _svcMgr;
        private ILogger _logger;
        private IVirtualKeyManager _vkMgr;
        private ISystemInfoManager _sysMgr;
        private NumericModelFactory _factory;
        private NumericModel _model;
        private ITimer _channelTuneTimer;
        private ITimer _exitTimer;
        /// <summary>
        /// Only the first _inputFieldDataCount slots are meaningful; resetting the count to zero
        /// empties the buffer logically without clearing the array.
        /// </summary>
        private MenuItemId[] _inputFieldData = new MenuItemId[InputFieldMaxLength];
        private int _inputFieldDataCount;
        private IKPILogger _kpi;
        private ITtsService _tts;

        /// <summary>
        /// Kept apart from _model.CurrentFocusedItem: CurrentItemText reads this field, while
        /// GetFocusedMenuItemId reads the model, and a SecureInput click updates only this field.
        /// </summary>
        private MenuItemId _currentFocusedItem;
        /// <summary>
        /// These delegates may be left unset; every call site invokes them with ?. so a missing
        /// handler is skipped.
        /// </summary>
        public Action<string> InputFieldContentChangedHandler;
        public Action<bool> InputFieldVisibleChangedHandler;
        public Action? MainToSecureSwitchHandler;

        public NumericViewModel(IServiceManager svcMgr, ITimer channelTuneTimer, ITimer exitTimer)
        {
            _svcMgr = svcMgr;
            _logger = _svcMgr.Logger;
            _vkMgr = _svcMgr.VirtualKeyManager;
            _sysMgr = _svcMgr.SystemInfoManager;
            _kpi = _svcMgr.KPILogger;
            _tts = _svcMgr.TtsService;

            // Must run after _sysMgr is assigned, and before Create, so the tune timer starts with
            // the delay suited to the current device.
            UpdateChannelTuneStartTime();
            _channelTuneTimer = channelTuneTimer;
            // The tune timer's callback is the same routine that the Done button calls directly.
            _channelTuneTimer.Create(ChannelTuneStartTimeInMS, OnChannelTuneTimeOut);
            _exitTimer = exitTimer;
            _exitTimer.Create(ExitAppTimeInMS, OnExitAppTimeOut);

            _factory = new NumericModelFactory(_logger, _sysMgr);
        }

        /// <summary>
        /// Resets the buffer count but does not stop the timers or raise the input-field handlers.
        /// </summary>
        public void BuildLayout(LayoutKind layout)
        {
            _model = _factory.GetLayoutInfo(layout);
            _currentFocusedItem = _model.CurrentFocusedItem;
            _logger.Info($"{_currentFocusedItem}");
            _inputFieldDataCount = 0;
        }

        public MenuItemId GetFocusedMenuItemId() => _model.CurrentFocusedItem;

        public string AppearTTSText
        {
            get
            {
                // Joins the pad announcement, a comma, the focused button's spoken text, a space
                // and the navigation hint into one TTS string.
                StringBuilder appearTTSText = new StringBuilder();
                appearTTSText.Append(Resources.TV_SID_VG_ON_SCRREN_NUMBER_PAD_KR_CONTROL);
                appearTTSText.Append(", ");
                appearTTSText.Append(CurrentItemTTSText);
                appearTTSText.Append(" ");
                appearTTSText.Append(Resources.TV_SID_CONTROL_CBNOV_SWITCH_OPTION_PAD_DOWN);
                return appearTTSText.ToString();
            }
        }

        public string CurrentItemTTSText
        {
            get
            {
                // The resource string is a format pattern, and the focused item's localized name
                // fills its placeholder.
                return string.Format(Resources.COM_SID_CONTROLUI_MIX_CCOCT_BUTTON, CurrentItemText);
            }

        }

        public string CurrentItemText
        {
            get
            {
                return GetItemText(_currentFocusedItem);
            }
        }

        public  List<List<MenuItemId>> GetItems() => _model.MenuItemGroups;

        public void OnItemClicked(MenuItemId item)
        {
            _logger.Info($"{item} clicked");
            // Every click is spoken first, even for items that fall through to the default branch.
            _tts.Read(GetItemText(item));
            switch (item)
            {
                // Teletext is forwarded as a key, and then the pad is hidden.
                case MenuItemId.Numeric_TTX:
                    {
                        _vkMgr.SendVKForMenuItemId(item);
                        _sysMgr.RequestHide();
                        break;
                    }
                case MenuItemId.Numeric_SecureInput:
                    {
                        // The buffer is dropped without raising the content or visibility
                        // handlers, and both timers are stopped before the switch handler runs.
                        _inputFieldDataCount = 0;
                        _channelTuneTimer?.Stop();
                        _exitTimer?.Stop();
                        MainToSecureSwitchHandler?.Invoke();
                        _currentFocusedItem = MenuItemId.Numeric_SecureInput;
                        break;
                    }
                case MenuItemId.Numeric_0:
                case MenuItemId.Numeric_1:
                case MenuItemId.Numeric_2:
                case MenuItemId.Numeric_3:
                case MenuItemId.Numeric_4:
                case MenuItemId.Numeric_5:
                case MenuItemId.Numeric_6:
                case MenuItemId.Numeric_7:
                case MenuItemId.Numeric_8:
                case MenuItemId.Numeric_9:
                case MenuItemId.Numeric_Dash:
                    {
                        // With MHEG or HbbTV active, digits go straight out as keys and are not
                        // buffered; only the idle exit timer is pushed back.
                        if (_sysMgr.CheckMhegOrHbbtv() == true)
                        {
                            _vkMgr.SendVKForMenuItemId(item);
                            _exitTimer?.ReStart(ExitAppTimeInMS);
                            break;
                        }

                        TryPushBackInputField(item);
                        break;
                    }
                case MenuItemId.Numeric_Delete:
                    {
                        TryPopBackInputField();
                        break;
                    }
                case MenuItemId.Numeric_Done:
                    {
                        // Runs the timeout path at once; with an empty buffer an Epg/RF/TVKey
                        // source still launches with major "" and minor "-1", other sources send
                        // nothing, and the pad is not hidden.
                        _kpi.HideReason = HideReason.Done_Button;
                        OnChannelTuneTimeOut();
                        break;
                    }
                case MenuItemId.Numeric_Left:
                case MenuItemId.Numeric_Right:
                    {
                        // Left and Right pass true as the second argument; the tune timer is
                        // restarted only while digits are pending, so moving focus does not cut a
                        // pending entry short.
                        _vkMgr.SendVKForMenuItemId(item, true);
                        if (!string.IsNullOrWhiteSpace(GetInputFieldText()))
                        {
                            _channelTuneTimer.ReStart(ChannelTuneStartTimeInMS);
                        }
                        _exitTimer?.ReStart(ExitAppTimeInMS);
                        break;
                    }
                default:
                    {
                        _logger.Error($"{item}");
                        break;
                    }
            }
        }

        /// <summary>
        /// Public so callers can refresh the delay when the device changes; running timers keep
        /// their old delay until their next ReStart.
        /// </summary>
        public void UpdateChannelTuneStartTime()
        {
            ChannelTuneStartTimeInMS = _sysMgr.IsExternalDevices() ? ExternalDevicesChannelTuneStartTimeInMS : DtvChannelTuneStartTimeInMS;
            _logger.Info($"ChannelTuneStartTimeInMS : {ChannelTuneStartTimeInMS}");
        }

        private bool TryPushBackInputField(MenuItemId menuItemId)
        {
            // A tenth key is dropped, but the tune timer is restarted so the nine pending keys
            // still tune, and the exit timer is kept stopped.
            if (_inputFieldDataCount == InputFieldMaxLength)
            {
                _logger.Warn($"inputfield is full");
                _channelTuneTimer.ReStart(ChannelTuneStartTimeInMS);
                _exitTimer?.Stop();
                return false;
            }

            _inputFieldData[_inputFieldDataCount] = menuItemId;
            _inputFieldDataCount++;
            // The field becomes visible only on the transition from empty to one entry.
            if (_inputFieldDataCount == 1)
            {
                InputFieldVisibleChangedHandler?.Invoke(true);
            }

            InputFieldContentChangedHandler?.Invoke(GetInputFieldText());

            // Each accepted key restarts the full tune delay and stops the idle exit, so the app
            // is not hidden while a number is pending.
            if (!string.IsNullOrWhiteSpace(GetInputFieldText()))
            {
                _channelTuneTimer.ReStart(ChannelTuneStartTimeInMS);
                _exitTimer?.Stop();
            }

            return true;
        }

        private bool TryPopBackInputField()
        {
            // Deleting from an empty buffer removes nothing and just puts the timers back into the
            // idle state.
            if (_inputFieldDataCount == 0)
            {
                _logger.Info($"inputfield is empty");
                _channelTuneTimer.Stop();
                _exitTimer?.ReStart(ExitAppTimeInMS);
                return false;
            }

            // The removed slot keeps its old value but falls outside the count, so
            // GetInputFieldText ignores it.
            _inputFieldDataCount--;
            // Example: "1" then Delete gives a count of 0, so the tune timer stops, the idle timer
            // restarts and the field is hidden; the check below then fails, and the content
            // handler receives "".
            if (_inputFieldDataCount == 0)
            {
                _logger.Info($"inputfield is empty");
                _channelTuneTimer.Stop();
                _exitTimer?.ReStart(ExitAppTimeInMS);
                InputFieldVisibleChangedHandler?.Invoke(false);
            }

            // Example: "12" then Delete leaves "1", so the tune delay starts again for the shorter
            // number.
            if (!string.IsNullOrWhiteSpace(GetInputFieldText()))
            {
                _exitTimer?.Stop();
                _channelTuneTimer.ReStart(ChannelTuneStartTimeInMS);
            }
            InputFieldContentChangedHandler?.Invoke(GetInputFieldText());

            return true;
        }

        /// <summary>
        /// Concatenates the text of the first count entries; for example, the entries 1, Dash, 2
        /// give "1-2".
        /// </summary>
        private string GetInputFieldText()
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < _inputFieldDataCount; i++)
            {
                string text = GetTextOfMenuItemId(_inputFieldData[i]);
                sb.Append(text);
            }
            return sb.ToString();
        }

        private string GetTextOfMenuItemId(MenuItemId menuItemId)
        {
            _logger.Info($"{menuItemId}");
            switch (menuItemId)
            {
                case MenuItemId.Numeric_0: return "0";
                case MenuItemId.Numeric_1: return "1";
                case MenuItemId.Numeric_2: return "2";
                case MenuItemId.Numeric_3: return "3";
                case MenuItemId.Numeric_4: return "4";
                case MenuItemId.Numeric_5: return "5";
                case MenuItemId.Numeric_6: return "6";
                case MenuItemId.Numeric_7: return "7";
                case MenuItemId.Numeric_8: return "8";
                case MenuItemId.Numeric_9: return "9";
                case MenuItemId.Numeric_Dash: return "-";
                default:
                    _logger.Error($"{menuItemId}");
                    // Unmapped items become a single space, which IsNullOrWhiteSpace treats as
                    // empty.
                    return " ";
            }
        }

        /// <summary>
        /// Digits before the first dash form the major number and all later digits form the minor
        /// number; later dashes are skipped. Examples: "7-1" gives 7 and 1, and "1-2-3" gives 1 and
        /// 23.
        /// </summary>
        private void SendKeysToTVViewer()
        {
            string major = "";
            string minor = "";
            bool beginToParseMinorNumber = false;
            for (int i = 0; i < _inputFieldDataCount; i++)
            {
                MenuItemId menuItemId = _inputFieldData[i];

                if (menuItemId == MenuItemId.Numeric_Dash)
                {
                    beginToParseMinorNumber = true;
                    continue;
                }

                switch (menuItemId)
                {
                    case MenuItemId.Numeric_0:
                        if (beginToParseMinorNumber == false)
                        {
                            major += '0';
                        }
                        else
                        {
                            minor += '0';
                        }
                        break;
                    case MenuItemId.Numeric_1:
                        if (beginToParseMinorNumber == false)
                        {
                            major += '1';
                        }
                        else
                        {
                            minor += '1';
                        }
                        break;
                    case MenuItemId.Numeric_2:
                        if (beginToParseMinorNumber == false)
                        {
                            major += '2';
                        }
                        else
                        {
                            minor += '2';
                        }
                        break;
                    case MenuItemId.Numeric_3:
                        if (beginToParseMinorNumber == false)
                        {
                            major += '3';
                        }
                        else
                        {
                            minor += '3';
                        }
                        break;
                    case MenuItemId.Numeric_4:
                        if (beginToParseMinorNumber == false)
                        {
                            major += '4';
                        }
                        else
                        {
                            minor += '4';
                        }
                        break;
                    case MenuItemId.Numeric_5:
                        if (beginToParseMinorNumber == false)
                        {
                            major += '5';
                        }
                        else
                        {
                            minor += '5';
                        }
                        break;
                    case MenuItemId.Numeric_6:
                        if (beginToParseMinorNumber == false)
                        {
                            major += '6';
                        }
                        else
                        {
                            minor += '6';
                        }
                        break;
                    case MenuItemId.Numeric_7:
                        if (beginToParseMinorNumber == false)
                        {
                            major += '7';
                        }
                        else
                        {
                            minor += '7';
                        }
                        break;
                    case MenuItemId.Numeric_8:
                        if (beginToParseMinorNumber == false)
                        {
                            major += '8';
                        }
                        else
                        {
                            minor += '8';
                        }
                        break;
                    case MenuItemId.Numeric_9:
                        if (beginToParseMinorNumber == false)
                        {
                            major += '9';
                        }
                        else
                        {
                            minor += '9';
                        }
                        break;
                    default:
                        _logger.Error($"User Input invalid char!!");
                        break;
                }
            }

            // Without a dash, or with nothing after it, the minor part is sent as "-1"; for
            // example, "11" gives major "11" and minor "-1".
            if (string.IsNullOrWhiteSpace(minor))
            {
                minor = "-1";
            }

            _logger.Error($"{major}" + "-" + $"{minor}");

            _sysMgr.LaunchTVViewerWithChannel(major, minor, true);
        }

        private void OnChannelTuneTimeOut()
        {
            // Both timers are stopped first so that neither fires again while the input is being
            // sent.
            _channelTuneTimer.Stop();
            _exitTimer?.Stop();

            // For Epg, RF and TVKey sources the buffer is sent as one channel launch; for any
            // other source the keys are replayed one by one.
            if (_kpi.Source == SourceKind.Epg ||
                _kpi.Source == SourceKind.RF ||
                _kpi.Source == SourceKind.TVKey)
            {
                SendKeysToTVViewer();
            }
            else
            {
                // Wait blocks the caller until every key has been sent; three keys take about 400
                // ms because of the pauses in SendKeys.
                Task.Run(() => {
                    SendKeys();
                }).Wait();
            }


            // The pad is hidden and the buffer reset only when there was input; the handlers are
            // not told about the reset.
            if (_inputFieldDataCount > 0)
            {
                _sysMgr.RequestHide();
                _inputFieldDataCount = 0;
            }
        }

        private void OnExitAppTimeOut()
        {
            // Fires after ten seconds without restarts and hides the pad whatever is in the
            // buffer.
            _sysMgr.RequestHide();
        }

        private void SendKeys()
        {
            for (int i = 0; i < _inputFieldDataCount; i++)
            {
                MenuItemId menuItem = _inputFieldData[i];
                if (i > 0)
                {
                    // Waits 200 ms between keys, with no pause before the first one.
                    Thread.Sleep(200);
                }
                _vkMgr.SendVKForMenuItemId(menuItem);
            }
        }

        /// <summary>
        /// Static, so the spoken name of an item can be looked up without an instance; any item not
        /// listed maps to a single space.
        /// </summary>
        public static string GetItemText(MenuItemId menuItemId)
        {
            switch (menuItemId)
            {
                case MenuItemId.Numeric_TTX: return Resources.COM_SID_VG_TELETEXT;
                case MenuItemId.Numeric_SecureInput: return Resources.TV_SID_SECURE_INPUT;
                case MenuItemId.Numeric_0: return Resources.TV_SID_TTS_ZERO;
                case MenuItemId.Numeric_1: return Resources.TV_SID_POPUP_INDEX_ONE;
                case MenuItemId.Numeric_2: return Resources.TV_SID_POPUP_INDEX_TWO;
                case MenuItemId.Numeric_3: return Resources.TV_SID_POPUP_INDEX_THREE;
                case MenuItemId.Numeric_4: return Resources.TV_SID_POPUP_INDEX_FOUR;
                case MenuItemId.Numeric_5: return Resources.TV_SID_POPUP_INDEX_FIVE;
                case MenuItemId.Numeric_6: return Resources.COM_MAPP_SID_REMOTE_SIX;
                case MenuItemId.Numeric_7: return Resources.COM_MAPP_SID_REMOTE_SEVEN;
                case MenuItemId.Numeric_8: return Resources.COM_MAPP_SID_REMOTE_EIGHT;
                case MenuItemId.Numeric_9: return Resources.COM_MAPP_SID_REMOTE_NINE;
                case MenuItemId.Numeric_Dash: return Resources.TV_SID_DASH;
                case MenuItemId.Numeric_Delete: return Resources.COM_SID_DELETE;
                case MenuItemId.Numeric_Left: return Resources.TV_SID_MOVE_FOCUS_LEFT;
                case MenuItemId.Numeric_Right: return Resources.TV_SID_MOVE_FOCUS_RIGHT;
                case MenuItemId.Numeric_Done: return Resources.COM_SID_DONE;
                default: return " ";
            }
        }
    }
}
