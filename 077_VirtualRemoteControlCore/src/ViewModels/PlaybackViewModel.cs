/*
 * Runs a playback pad that tracks its own player state. SetLayout chooses the layout, shows the
 * guide only for the external-device STB layout and resets the state to Play. OnCommand sends the
 * control-UI virtual key for each playback id and updates the state. GetItemText derives the
 * play/pause label from that state, so the label reflects the last OnCommand. The state changes
 * only through SetLayout and OnCommand and is never read from the device.
 */
using System.Diagnostics.Tracing;
using VirtualRemoteControl.Core.Infrastructures;
using VirtualRemoteControl.Core.Shared;
using VirtualRemoteControl.TextResources;

namespace VirtualRemoteControl.Core.ViewModels
{
    public class PlaybackViewModel
    {
        private readonly IServiceManager _svcMgr;
        private readonly ILogger _logger;
        private readonly IVirtualKeyManager _vkMgr;

        private LayoutKind _layout;
        private bool _guideVisible;

        /// <summary>
        /// Locally assumed player state. Only Play and non-Play matter for the play/pause toggle
        /// and label.
        /// </summary>
        private enum PlayerState
        {
            Play,
            Pause,
            FastForward,
            Rewind
        }

        private PlayerState _state;

        public bool GuideVisible
        {
            get => _guideVisible;
        }

        public string GuideText
        {
            get => string.Format(Resources.TV_SID_TEHSERO_MIX_PRESS_HOLD_EXIT_CURRENT_SCREEN, "\uF000");
        }

        public string AppearTTSText
        {
            get
            {
                if (GuideVisible)
                {
                    return Resources.TV_SID_ONSCREENREMOTE_PLAY_BACK_SELECT_MSG_17_NEW_2;
                }
                else
                {
                    return Resources.TV_SID_ONSCREENREMOTE_PLAY_BACK_SELECT_MSG_17_NEW;
                }
            }
        }

        public PlaybackViewModel(IServiceManager svcMgr)
        {
            _svcMgr = svcMgr;
            _logger = _svcMgr.Logger;
            _vkMgr = _svcMgr.VirtualKeyManager;
        }

        /// <summary>
        /// Each call resets the state to Play, so the toggle's first press after a layout change
        /// sends Pause.
        /// </summary>
        public void SetLayout(LayoutKind layout)
        {
            _layout = layout;
            // Only PlaybackPad_ExternalDevice_STBUSKR shows the guide; every other layout hides
            // it. This also picks the longer or shorter appear message.
            if (_layout == LayoutKind.PlaybackPad_ExternalDevice_STBUSKR)
            {
                _guideVisible = true;
            }
            else
            {
                _guideVisible = false;
            }
            _state = PlayerState.Play;
        }

        public LayoutKind GetLayout()
        {
            return _layout;
        }

        public string GetItemText(MenuItemId id)
        {
            _logger.Info($"{id}");
            switch (id)
            {
                case MenuItemId.Playback_PlayPause:
                {
                    // The label shows the action a press would take. In Play it offers Pause; in
                    // Pause, FastForward or Rewind it offers Play.
                    if (_state == PlayerState.Play)
                    {
                        return Resources.SID_PAUSE;
                    }
                    else
                    {
                        return Resources.SID_PLAY;
                    }
                }

                case MenuItemId.Playback_SkipForward:
                {
                    return Resources.TV_SID_ONSCREEN_REMOTE_SKIP_FORWARD;
                }

                case MenuItemId.Playback_SkipBack:
                {
                    return Resources.TV_SID_ONSCREENREMOTE_SKIP_BACK;
                }

                case MenuItemId.Playback_Rewind:
                {
                    return Resources.TV_VOICE_REWIND;
                }

                case MenuItemId.Playback_FastForward:
                {
                    return Resources.TV_VOICE_FAST_FORWARD;
                }

                default:
                    _logger.Error($"{id}");
                    return " ";
            }
        }

        public void OnCommand(MenuItemId id)
        {
            _logger.Info($"{id} clicked");
            switch (id)
            {
                case MenuItemId.Playback_PlayPause:
                    _logger.Info($"before:{_state}");
                    // The toggle treats every non-Play state alike. For example, after Rewind the
                    // state is Rewind, so a press sends KeyPlay, sets Play, and the label turns
                    // back to Pause.
                    if (_state == PlayerState.Play)
                    {
                        _vkMgr.SendVKForControlUIKey(ControlUIKeyId.KeyPause);
                        _state = PlayerState.Pause;
                    }
                    else
                    {
                        _vkMgr.SendVKForControlUIKey(ControlUIKeyId.KeyPlay);
                        _state = PlayerState.Play;
                    }
                    _logger.Info($"after:{_state}");
                    break;

                // The skip keys send their key without touching the state, so the play/pause label
                // stays as it was.
                case MenuItemId.Playback_SkipForward:
                    _vkMgr.SendVKForControlUIKey(ControlUIKeyId.KeySkipForward);
                    break;

                case MenuItemId.Playback_SkipBack:
                    _vkMgr.SendVKForControlUIKey(ControlUIKeyId.KeySkipBack);
                    break;

                // Rewind and FastForward move the state away from Play. The next play/pause press
                // therefore sends KeyPlay rather than KeyPause.
                case MenuItemId.Playback_Rewind:
                    _vkMgr.SendVKForControlUIKey(ControlUIKeyId.KeyRewind);
                    _state = PlayerState.Rewind;
                    break;

                case MenuItemId.Playback_FastForward:
                    _vkMgr.SendVKForControlUIKey(ControlUIKeyId.KeyFastForward);
                    _state = PlayerState.FastForward;
                    break;

                default:
                    // An unknown id is only logged; no key is sent and the state is unchanged.
                    _logger.Error($"{id}");
                    break;
            }
        }
    }
}
