/*
 * Decides whether the sound-mode (equalizer) setting may open and shows the matching "unavailable"
 * message box when it may not. It also keeps the shared AI sound flag that SoundModeElement and
 * SoundModeMenuItem read, and classifies speaker routes. ShowDisableInfomation checks its
 * conditions in a fixed order and stops at the first one that fails: game-mode menu state, then
 * the caller's enable flag, then the speaker route, then the AVOC sound mode. The private text
 * builders turn a MessageType or the default disable template into a single-button message box.
 * UpdateAiSoundStatus must run before AIStatus is read for the value to reflect the device.
 */
namespace Tizen.Tv.App.CoBA.Components.Setting
{
    using global::System.Collections.Generic;
    using Tizen.TV.Accessory.Usbsound;
    using Tizen.TV.Multimedia;
    using static Tizen.TV.Service.CoBA.BPI.MessageBox;
    using Tizen.TV.Service.CoBA.Common;
    using Tizen.TV.System;
    using Tizen.TV.System.Boost;
    using Tizen.TV.System.Hdmicec;

    /// <summary>
    /// The Sound mode common class.
    /// </summary>
    public sealed class SoundModeCommon
    {
        /// <summary>
        /// Message type
        /// </summary>
        public enum MessageType
        {
            /// <summary>
            /// Spearker unavailable.
            /// </summary>
            SpearkerUnavailable,

            /// <summary>
            /// Function unavailable.
            /// </summary>
            FunctionUnavailable,

            /// <summary>
            /// Sound mode unavailable.
            /// </summary>
            SoundModeUnavailable,
        }

        /// <summary>
        /// Gets or sets a value indicating whether the flagAIQ is value.
        /// </summary>
        /// <value>
        /// <c>true</c> if the flag is AIQ; otherwise, <c>false</c>.
        /// </value>
        public static bool AIStatus { get; set; }

        /// <summary>
        /// Show disble information.
        /// </summary>
        /// <param name="flagEnable">flag enable</param>
        /// <param name="flagGameSoundMode">flag game sound mode</param>
        /// <returns>If showing message box is success?</returns>
        public static bool ShowDisableInfomation(bool flagEnable, bool flagGameSoundMode = false)
        {
            // Returns true whenever a message box was shown, so callers should stop; it returns
            // false only when nothing was shown because the feature is enabled.
            FSLogger.ErrorC($"ShowDisableInfomation,flagEnable:{flagEnable},flagGameSoundMode:{flagGameSoundMode}");
            // The game-sound check runs before flagEnable, so in game mode with both menus
            // disabled the default message is shown even when flagEnable is true.
            if (flagGameSoundMode)
            {
                Tizen.TV.Service.Settings.Settings.GetItemEnable(CompSettingEnableChecker.SOUND_MODE_MENU_ID, out bool soundEnable);
                Tizen.TV.Service.Settings.Settings.GetItemEnable(CompSettingEnableChecker.EXTERNAL_SOUND_MODE_MENU_ID, out bool eSoundEnable);
                FSLogger.ErrorC($"ShowDisableInfomation,soundEnable:{soundEnable},eSoundEnable:{eSoundEnable}");
                // Both the sound mode menu item and the external sound mode menu item must be
                // disabled; if either one is enabled, the method falls through to the normal
                // checks.
                if (soundEnable == false && eSoundEnable == false)
                {
                    return ShowErrorInfomation();
                }
            }

            // From here on a disabled state always ends in one of three messages and a return of
            // true.
            if (flagEnable)
            {
                return false;
            }

            // The variable starts as BroadcastSpeaker, which is not Speaker, so if the query
            // leaves it unchanged the speaker-unavailable message is shown.
            SoundTvOutputRoute speakerSelection = SoundTvOutputRoute.BroadcastSpeaker;
            Audio.SoundManagerGetSpeakerSelection(ref speakerSelection);
            FSLogger.DebugC("speakerSelection: %s1", FSLogger.GetEnumName(speakerSelection));

            // Any route other than the built-in speaker, for example HdmiArc or Bluetooth, gives
            // the speaker message before the sound mode is checked.
            if (speakerSelection != SoundTvOutputRoute.Speaker)
            {
                ShowErrorInfomation(MessageType.SpearkerUnavailable);
                return true;
            }

            // The native sound-mode query runs inside a CheckDeadlock scope that is disposed as
            // soon as the query returns.
            using (var deadlockChecker = new CheckDeadlock(nameof(global::Tizen.TV.System.Avoc.Avocd.AvocGetSoundMode)))
            {
                var ret = global::Tizen.TV.System.Avoc.Avocd.AvocGetSoundMode(out var soundMode);
                // If the query fails, its result is ignored and control falls through to the
                // generic function-unavailable message.
                if (ret == global::Tizen.TV.System.Avoc.LibavocEnum.AvocError.AVOC_ERROR_NONE)
                {
                    // Only the Amp sound mode passes this check; any other mode reports sound mode
                    // unavailable.
                    if (soundMode != global::Tizen.TV.System.Avoc.LibavocEnum.AvocAudioSoundModee.AvocAudioSoundModeAmp)
                    {
                        ShowErrorInfomation(MessageType.SoundModeUnavailable);
                        return true;
                    }
                }
            }

            // This is reached when the speaker is built-in and the sound mode is Amp or could not
            // be read, yet the feature is still disabled.
            ShowErrorInfomation(MessageType.FunctionUnavailable);

            return true;
        }

        /// <summary>
        /// Show error information
        /// </summary>
        /// <param name="type">message type</param>
        public static void ShowErrorInfomation(MessageType type)
        {
            // An unknown enum value gives an empty message, but the box is still shown with its OK
            // button.
            string contents = ContentsText(type);
            string confirm = ResourceSoundMode.Text(ResourceSoundMode.TextType.Ok);

            // The dialog has one confirm button with a null handler, so pressing it only closes
            // the box.
            var buttonList = new List<Button>
            {
                new Button(confirm, null),
            };

            CompSettingCommon.ShowMessageBox(contents, buttonList);
        }

        /// <summary>
        /// ShowErrorInfomation with default style
        /// </summary>
        /// <returns>Success or not</returns>
        private static bool ShowErrorInfomation()
        {
            // The disable template is taken from the picture-mode resources, and string.Format
            // fills its placeholders with the sound mode name, the source label and the default
            // reason text, in that order.
            string contents = ResourcePictureMode.Text(ResourcePictureMode.TextType.PICMODE_MESSAGE_DISABLE);
            contents = string.Format(
                contents,
                ResourceSoundMode.Text(ResourceSoundMode.TextType.SoundMode),
                ResourcePictureMode.Text(ResourcePictureMode.TextType.Source),
                ResourcePictureMode.Text(ResourcePictureMode.TextType.DisableDefaultReason4));

            var buttonList = new List<Button>
            {
                new Button(ResourceSoundMode.Text(ResourceSoundMode.TextType.Ok), null),
            };

            CompSettingCommon.ShowMessageBox(contents, buttonList);

            // Always true, so ShowDisableInfomation can return this value directly as "message
            // shown".
            return true;
        }

        /// <summary>
        /// Get message for each message type
        /// </summary>
        /// <param name="type">message type</param>
        /// <returns>message</returns>
        private static string ContentsText(MessageType type)
        {
            switch (type)
            {
                // SoundModeUnavailable deliberately maps to the equalizer-unavailable text, not to
                // a sound-mode string.
                case MessageType.SoundModeUnavailable:
                    {
                        return ResourceSoundMode.Text(ResourceSoundMode.TextType.EqualizerUnavailable);
                    }

                case MessageType.SpearkerUnavailable:
                    {
                        return ResourceSoundMode.Text(ResourceSoundMode.TextType.SpeakerUnavailable);
                    }

                case MessageType.FunctionUnavailable:
                    {
                        return ResourceSoundMode.Text(ResourceSoundMode.TextType.FunctionUnavailable);
                    }

                // No defined MessageType reaches this branch; only a cast integer outside the enum
                // does.
                default:
                    {
                        return string.Empty;
                    }
            }
        }

        /// <summary>
        /// Update AI sound status
        /// </summary>
        public static void UpdateAiSoundStatus()
        {
            // A nonzero return from Vconf.GetInt means the read failed; in that case the AVOC
            // query below decides the flag instead.
            if (Vconf.GetInt("db/aisound-app/ava_onoff_flag", out int value) != 0)
            {
                FSLogger.InfoC("Get db/aisound-app/ava_onoff_flag falied");
            }
            else
            {
                // Only the value 1 sets the flag; any other value that was read successfully also
                // falls through to the AVOC query.
                if (value == 1)
                {
                    FSLogger.InfoC("AVA On");
                    AIStatus = true;
                    return;
                }
            }

            using (var deadlockChecker = new CheckDeadlock(nameof(global::Tizen.TV.System.Avoc.Avocd.AvocGetAiAudioSceneBased)))
            {
                try
                {
                    // A failed query is only logged, and aiAudioScene is still compared
                    // afterwards.
                    var ret = global::Tizen.TV.System.Avoc.Avocd.AvocGetAiAudioSceneBased(out var aiAudioScene);
                    if (ret != global::Tizen.TV.System.Avoc.LibavocEnum.AvocError.AVOC_ERROR_NONE)
                    {
                        FSLogger.ErrorC("AvocGetAiAudioSceneBased failed");
                    }

                    FSLogger.DebugC("AvocGetAiAudioSceneBased: %d1", aiAudioScene);

                    // A scene value of 1 sets the flag and returns; every other value, and any
                    // exception, ends with AIStatus set to false.
                    if (aiAudioScene == 1)
                    {
                        AIStatus = true;
                        return;
                    }
                }
                catch (global::System.Exception e)
                {
                    FSLogger.Exception(e);
                }
            }

            AIStatus = false;
            return;
        }

        /// <summary>
        /// Get flag sound bar mode
        /// </summary>
        /// <param name="speakerSelection">Speaker selection</param>
        /// <returns>Success or not</returns>
        public static bool FlagSoundBarMode(SoundTvOutputRoute speakerSelection)
        {
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.EXT_SPEAKER_HANDSHAKE, out int extSpeakerHandshaking);
            FSLogger.DebugC($"extSpeakerHandshaking: %d1", extSpeakerHandshaking);

            // When the handshake configuration is NONE, no route counts as sound-bar mode, so the
            // method returns false before the route is inspected.
            if (extSpeakerHandshaking == (int)global::Tizen.TV.System.Hdmicec.LibhdmicecEnum.LibhdmicecExtSpeakerHandshakinge.LIBHDMICEC_EXT_SPEAKER_HANDSHAKE_NONE)
            {
                return false;
            }

            FSLogger.DebugC("speakerSelection: %s1", FSLogger.GetEnumName(speakerSelection));

            // With handshaking configured, the built-in speaker and the Bluetooth routes are not
            // sound-bar mode, while every other route, such as HdmiArc, Optical or UsbDac, is.
            switch (speakerSelection)
            {
                case SoundTvOutputRoute.Speaker:
                case SoundTvOutputRoute.Bluetooth:
                case SoundTvOutputRoute.BluetoothAtv:
                case SoundTvOutputRoute.BluetoothDtv:
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Get is External Speaker Mode
        /// </summary>
        /// <param name="speakerSelection">Speaker selection</param>
        /// <returns>Success or not</returns>
        public static bool FlagExternalSpeaker(SoundTvOutputRoute speakerSelection)
        {
            // Every listed route counts as external, including Bluetooth, which FlagSoundBarMode
            // excludes; Speaker and BroadcastSpeaker fall through and return false.
            switch (speakerSelection)
            {
                case SoundTvOutputRoute.Optical:
                case SoundTvOutputRoute.HdmiArc:
                case SoundTvOutputRoute.HdmiEarc:
                case SoundTvOutputRoute.HdmiDfm:
                case SoundTvOutputRoute.Lineout:
                case SoundTvOutputRoute.BluetoothHearingAidDevice:
                case SoundTvOutputRoute.UsbDac:
                case SoundTvOutputRoute.Bluetooth:
                case SoundTvOutputRoute.BluetoothAtv:
                case SoundTvOutputRoute.BluetoothDtv:
                    return true;
            }

            return false;
        }
    }
}
