/*
 * Maps VoiceId values to text SIDs and builds the sub-layer JSON. GetVoiceId returns the SID key
 * itself, not translated text; thirteen command members share one case that builds the key from
 * the enum name. Data produces a fixed Layer entry with item separators and reads no language or
 * state. An unknown VoiceId is logged and gives an empty string.
 */
using System.Text.Json;
using Tizen.TV.Service.CoBA.Common;

/**
 * @file ResourceSettingLayer.cs
 * @brief ResourceSettingLayer Class
 * */
namespace Tizen.Tv.App.CoBA.Components.Setting
{
    /**
     * @brief 설정 Sub 레이어 자원 구조체 클래스.
     */
    public sealed class ResourceSettingLayer
    {
        /// <summary>
        /// Members from SettingCommand down feed straight into the SID through their names, so
        /// renaming one changes the key it produces.
        /// </summary>
        public enum VoiceId
        {
            Dynamic,
            Standard,
            Movie,
            Natural,
            SoundBarStandard,
            Music,
            ClearVoice,
            Amplify,
            Optimize,
            TvSpeaker,
            DevicesList,
            AudioOutOptical,
            Off,
            On,
            QuickSetting,
            ToastMessage,
            // The setting voice commands: no file gives their SIDs (here TV_SID_VOICE_ and the member's name).
            SettingCommand,
            SettingMobileCommand,
            SettingLanguageCommand,
            SettingTimeCommand,
            SettingIrCommand,
            SettingGameCommand,
            SettingUpdateCommand,
            SettingAccessibilityCommand,
            SettingHotelCommand,
            SettingOneConnectLiteCommand,
            SettingDemoCommand,
            SettingGeneralCommnad,
            SettingHoldPress,
        }

        /// <summary>
        /// No ResourceSettingHelper.Text call is made here, so unlike the tile builders this never
        /// throws on a missing translation; callers receive the raw key.
        /// </summary>
        public static string GetVoiceId(VoiceId voiceId)
        {
            switch (voiceId)
            {
                case VoiceId.Dynamic:
                    return "COM_SID_DYNAMIC";
                // Standard and SoundBarStandard map to different SIDs, so the two cases must stay
                // separate.
                case VoiceId.Standard:
                    return "COM_SID_STANDARD_KR_PICTURE_MALEID";
                case VoiceId.Movie:
                    return "COM_SID_MOVIE";
                case VoiceId.Natural:
                    return "COM_SID_NATURAL";
                case VoiceId.SoundBarStandard:
                    return "COM_SID_STANDARD_KR_SOUND_MALEID";
                case VoiceId.Music:
                    return "COM_TV_SID_MUSIC";
                case VoiceId.ClearVoice:
                    return "COM_SID_CLEAR_VOICE";
                case VoiceId.Amplify:
                    return "COM_SID_AMPLIFY";
                case VoiceId.Optimize:
                    return "TV_SID_SPEAKER_OPTIMIZED_MALEID";
                case VoiceId.TvSpeaker:
                    return "SID_TV_SPEAKER";
                case VoiceId.DevicesList:
                    return "COM_TV_SID_BLUETOOTH_AUDIO_DEVICES_KR_LIST";
                case VoiceId.AudioOutOptical:
                    return "TV_SID_AUDIO_OUT_OPTICAL";
                case VoiceId.Off:
                    return "COM_SID_SECURITY_OFF";
                case VoiceId.On:
                    return "COM_SID_SECURITY_ON";
                case VoiceId.QuickSetting:
                    return "TV_SID_EDEN_QUICK_SETTINGS";
                case VoiceId.ToastMessage:
                    return "TV_SID_FIRST_SCREEN_SET_MENU_NAME_CHANGE_SETTING_PICTURE_MODE";
                case VoiceId.SettingCommand:
                case VoiceId.SettingMobileCommand:
                case VoiceId.SettingLanguageCommand:
                case VoiceId.SettingTimeCommand:
                case VoiceId.SettingIrCommand:
                case VoiceId.SettingGameCommand:
                case VoiceId.SettingUpdateCommand:
                case VoiceId.SettingAccessibilityCommand:
                case VoiceId.SettingHotelCommand:
                case VoiceId.SettingOneConnectLiteCommand:
                case VoiceId.SettingDemoCommand:
                case VoiceId.SettingGeneralCommnad:
                case VoiceId.SettingHoldPress:
                    // Concatenating an enum calls its ToString, which gives the member name:
                    // SettingGameCommand becomes TV_SID_VOICE_SettingGameCommand, and
                    // SettingGeneralCommnad keeps its spelling in the key.
                    return "TV_SID_VOICE_" + voiceId;
                default:
                    // Reached only for an integer cast outside the 29 members.
                    FSLogger.DebugC("Wrong type !!! : %s1", FSLogger.GetEnumName(voiceId));
                    return string.Empty;
            }
        }

        /**
         * @brief 서브 레이어 메뉴 자원을 Json 형태로 생성하여 반환하는 함수
         *
         * @return Json 형태의 자원
         */
        public static string Data()
        {
            // Takes no input: the entry is a Layer with item separators on, and all other fields
            // keep ResourceCommon's defaults.
            var data = new ResourceCommon();
            data.type = "Layer";
            data.item_separator = true;
            return JsonSerializer.Serialize(data);
        }
    }
}
