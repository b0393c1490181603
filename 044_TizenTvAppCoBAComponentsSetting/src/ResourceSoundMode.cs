/*
 * Turns sound-mode choices into localized strings and into serialized preview JSON. Text maps each
 * message kind to a localized string key, while Data fills a ResourcePreview with the common title
 * and dim flag and then a mode-specific subtitle and icon path. Several TV and soundbar modes fall
 * through to one shared case and so render identically, and the AI sound flag changes the icon
 * only for Amplify and Standard. An enum value outside the defined members is logged and produces
 * an empty string instead of JSON.
 */
using System;
using System.Text.Json;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    /// <summary>
    /// @brief ResourceSoundMode Class
    /// @description ResourceSoundMode Sub class
    /// </summary>
    public sealed class ResourceSoundMode
    {
        /// <summary>
        /// Enum for sound mode text type.
        /// </summary>
        public enum TextType
        {
            SetupSoundMode,
            SoundMode,
            SpeakerUnavailable,
            EqualizerUnavailable,
            FunctionUnavailable,
            Ok
        }

        /// <summary>
        /// Enum for sound mode UI type.
        /// </summary>
        public enum UIType
        {
            /// <summary>
            /// Members with and without the SOUNDBAR part are handled by one switch in Data; where
            /// two members share a case label, both get the same subtitle and icon.
            /// </summary>
            SOUND_MODE_ELEMENT_AMPLIFY,
            SOUND_MODE_ELEMENT_CLEAR_VOICE,
            SOUND_MODE_ELEMENT_MOVIE,
            SOUND_MODE_ELEMENT_MUSIC,
            SOUND_MODE_ELEMENT_OPTIMIZED,
            SOUND_MODE_ELEMENT_ADAPTIVE,
            SOUND_MODE_ELEMENT_STANDARD,
            SOUND_MODE_ELEMENT_GAME,
            SOUND_MODE_ELEMENT_SOUNDBAR_STANDARD,
            SOUND_MODE_ELEMENT_SOUNDBAR_DTS_VIRTUALX,
            SOUND_MODE_ELEMENT_SOUNDBAR_MUSIC,
            SOUND_MODE_ELEMENT_SOUNDBAR_SPEECH,
            SOUND_MODE_ELEMENT_SOUNDBAR_SPORT,
            SOUND_MODE_ELEMENT_SOUNDBAR_MOVIE,
            SOUND_MODE_ELEMENT_SOUNDBAR_NIGHT,
            SOUND_MODE_ELEMENT_SOUNDBAR_SURROUND,
            SOUND_MODE_ELEMENT_SOUNDBAR_SMART,
            SOUND_MODE_ELEMENT_SOUNDBAR_GAME,
            SOUND_MODE_ELEMENT_SOUNDBAR_ADAPTIVE,
            SOUND_MODE_ELEMENT_SOUNDBAR_BASSBOOST,
            SOUND_MODE_ELEMENT_SOUNDBAR_ADAPTIVEPLUS
        }

        /// <summary>
        /// Each defined member returns its string directly; only a value cast from outside the enum
        /// reaches default, which logs the enum name and falls through to the empty-string return.
        /// </summary>
        public static string Text(TextType type)
        {
            switch (type)
            {
                // SetupSoundMode and SoundMode both display as Sound Mode but use different keys,
                // so changing one key does not affect the other.
                case TextType.SetupSoundMode:
                    return ResourceSettingHelper.Text("TV_SID_EQUALIZER_SETUP"); // Sound Mode

                case TextType.SoundMode:
                    return ResourceSettingHelper.Text("SID_SOUND_MODE"); // Sound Mode

                case TextType.SpeakerUnavailable:
                    return ResourceSettingHelper.Text("TV_SID_SOUND_MODE_UNAVAIL_SPEAKER");

                case TextType.EqualizerUnavailable:
                    return ResourceSettingHelper.Text("TV_SID_EDEN_EQUALIZER_AVAIL_SOUND_MODE_STANDARD");

                case TextType.FunctionUnavailable:
                    return ResourceSettingHelper.Text("COM_TV_SID_THIS_FUNCTION_ISNT_AVAILABLE");

                case TextType.Ok:
                    return ResourceSettingHelper.Text("COM_SID_OK");
                default:
                    FSLogger.DebugC("Wrong type !!! : %s1", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, FSLogger.GetEnumName(type));
                    break;
            }
            return "";
        }

        /// <summary>
        /// Builds the preview JSON for one mode; flagDim goes straight into extension.dim, and
        /// flagAiSoundStatus matters only in the Amplify and Standard branches, where it swaps in
        /// the AI icon file.
        /// </summary>
        public static string Data(UIType type, bool flagDim, bool flagAiSoundStatus)
        {
            var dataCss = new ResourcePreview();
            // Title and dim are set before the switch so every branch shares them; the default
            // branch returns early, and these values are then thrown away.
            dataCss.title = ResourceSettingHelper.Text("SID_SOUND_MODE");
            dataCss.extension.dim = flagDim;

            // Logs the inputs, with the flags as T or F, before any branching, so even an
            // undefined type leaves a record of its arguments; the default branch then logs a
            // second line.
            FSLogger.DebugC("UIType: %s1, flagDim: %s2, flagAiSoundStatus: %s3",
                    9999999L, 9999999L, 9999999L, 9999999L, 9999999L,
                    FSLogger.GetEnumName(type),
                    (flagDim ? "T" : "F"),
                    (flagAiSoundStatus ? "T" : "F"));

            switch (type)
            {
                // Amplify keeps the same subtitle whether or not AI sound is on; only the icon
                // file changes with flagAiSoundStatus.
                case UIType.SOUND_MODE_ELEMENT_AMPLIFY:
                    {
                        dataCss.subtitle = ResourceSettingHelper.Text("COM_SID_AMPLIFY"); // Amplify

                        if (flagAiSoundStatus)
                        {
                            dataCss.focused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/89_AI_sound mode_amplify.json");
                            dataCss.unfocused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/89_AI_sound mode_amplify.json");
                        }
                        else
                        {
                            dataCss.focused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/27_soundmode_Amplify.json");
                            dataCss.unfocused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/27_soundmode_Amplify.json");
                        }
                    }
                    break;

                // The TV clear voice mode and the soundbar speech mode fall into one case, so both
                // show the Clear Voice subtitle and icon.
                case UIType.SOUND_MODE_ELEMENT_CLEAR_VOICE:
                case UIType.SOUND_MODE_ELEMENT_SOUNDBAR_SPEECH:
                    {
                        dataCss.subtitle = ResourceSettingHelper.Text("COM_SID_CLEAR_VOICE"); // Clear Voice
                        dataCss.focused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/22_soundmode_Clear.json");
                        dataCss.unfocused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/22_soundmode_Clear.json");
                    }
                    break;

                // Movie, Music, Standard and Game each pair the TV member with the SOUNDBAR member
                // of the same name in one case, so neither can change its output without splitting
                // the labels.
                case UIType.SOUND_MODE_ELEMENT_MOVIE:
                case UIType.SOUND_MODE_ELEMENT_SOUNDBAR_MOVIE:
                    {
                        dataCss.subtitle = ResourceSettingHelper.Text("COM_SID_MOVIE_KR_SOUND"); // Movie
                        dataCss.focused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/24_soundmode_Movie.json");
                        dataCss.unfocused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/24_soundmode_Movie.json");
                    }
                    break;

                case UIType.SOUND_MODE_ELEMENT_MUSIC:
                case UIType.SOUND_MODE_ELEMENT_SOUNDBAR_MUSIC:
                    {
                        dataCss.subtitle = ResourceSettingHelper.Text("COM_TV_SID_MUSIC"); // Music
                        dataCss.focused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/25_soundmode_Music.json");
                        dataCss.unfocused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/25_soundmode_Music.json");
                    }
                    break;

                // Optimized uses the Smart Audio icon file, the same one the soundbar Smart case
                // uses, but with a different subtitle key.
                case UIType.SOUND_MODE_ELEMENT_OPTIMIZED:
                    {
                        dataCss.subtitle = ResourceSettingHelper.Text("TV_SID_SPEAKER_OPTIMIZED_MALEID"); // Optimize male id
                        dataCss.focused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/30_soundmode_Smart Audio.json");
                        dataCss.unfocused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/30_soundmode_Smart Audio.json");
                    }
                    break;

                // TV Adaptive and soundbar Adaptive share the subtitle key but not the icon: this
                // branch uses its own adaptive sound file, and the soundbar branch uses the
                // default AI file.
                case UIType.SOUND_MODE_ELEMENT_ADAPTIVE:
                    {
                        dataCss.subtitle = ResourceSettingHelper.Text("TV_SID_AITECH_ADAPTIVE_SOUND_KR_SETTINGS"); // Adaptive Sound

                        dataCss.focused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/130_soundmode_adaptive_sound.json");
                        dataCss.unfocused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/130_soundmode_adaptive_sound.json");
                    }
                    break;

                // The AI flag again selects only the icon; the soundbar standard member also
                // reaches this case, so its icon depends on flagAiSoundStatus too.
                case UIType.SOUND_MODE_ELEMENT_STANDARD:
                case UIType.SOUND_MODE_ELEMENT_SOUNDBAR_STANDARD:
                    {
                        dataCss.subtitle = ResourceSettingHelper.Text("COM_SID_STANDARD_KR_SOUND_MALEID"); // Standard male id

                        if (flagAiSoundStatus)
                        {
                            dataCss.focused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/87_AI_sound mode_standard.json");
                            dataCss.unfocused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/87_AI_sound mode_standard.json");
                        }
                        else
                        {
                            dataCss.focused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/21_soundmode_Standard.json");
                            dataCss.unfocused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/21_soundmode_Standard.json");
                        }
                    }
                    break;

                // This subtitle is a literal assigned directly rather than a key passed through
                // ResourceSettingHelper.Text, so it shows the same text in every language.
                case UIType.SOUND_MODE_ELEMENT_SOUNDBAR_DTS_VIRTUALX:
                    {
                        dataCss.subtitle = "DTS Virtual:X";
                        dataCss.focused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/126_soundmode_dts_virtualx.json");
                        dataCss.unfocused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/126_soundmode_dts_virtualx.json");
                    }
                    break;

                case UIType.SOUND_MODE_ELEMENT_GAME:
                case UIType.SOUND_MODE_ELEMENT_SOUNDBAR_GAME:
                    {
                        dataCss.subtitle = ResourceSettingHelper.Text("COM_SID_GAME"); // Game
                        dataCss.focused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/23_soundmode_Game.json");
                        dataCss.unfocused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/23_soundmode_Game.json");
                    }
                    break;

                // Sports, Night and Surround exist only as soundbar members, and each has its own
                // subtitle key and icon file.
                case UIType.SOUND_MODE_ELEMENT_SOUNDBAR_SPORT:
                    {
                        dataCss.subtitle = ResourceSettingHelper.Text("SID_SPORTS"); // Sports
                        dataCss.focused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/26_soundmode_Sports.json");
                        dataCss.unfocused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/26_soundmode_Sports.json");
                    }
                    break;

                case UIType.SOUND_MODE_ELEMENT_SOUNDBAR_NIGHT:
                    {
                        dataCss.subtitle = ResourceSettingHelper.Text("SID_NIGHT"); // Night
                        dataCss.focused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/29_soundmode_Night.json");
                        dataCss.unfocused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/29_soundmode_Night.json");
                    }
                    break;

                case UIType.SOUND_MODE_ELEMENT_SOUNDBAR_SURROUND:
                    {
                        dataCss.subtitle = ResourceSettingHelper.Text("COM_TV_SID_SURROUND_MODE"); // Surround Mode
                        dataCss.focused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/28_soundmode_Surround.json");
                        dataCss.unfocused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/28_soundmode_Surround.json");
                    }
                    break;

                // Soundbar Smart reuses the icon file of the TV Optimized case.
                case UIType.SOUND_MODE_ELEMENT_SOUNDBAR_SMART:
                    {
                        dataCss.subtitle = ResourceSettingHelper.Text("TV_SID_SPEAKER_SOUND_OPTION_SMART"); // Smart Audio
                        dataCss.focused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/30_soundmode_Smart Audio.json");
                        dataCss.unfocused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/30_soundmode_Smart Audio.json");
                    }
                    break;

                // Soundbar Adaptive and soundbar Adaptive Plus use the same default AI icon file,
                // so the two tiles differ only by subtitle key.
                case UIType.SOUND_MODE_ELEMENT_SOUNDBAR_ADAPTIVE:
                    {
                        dataCss.subtitle = ResourceSettingHelper.Text("TV_SID_AITECH_ADAPTIVE_SOUND_KR_SETTINGS"); // Adaptive Sound
                        dataCss.focused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/109_AI_soundmode_default.json");
                        dataCss.unfocused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/109_AI_soundmode_default.json");
                    }
                    break;

                // Bass Boost has its own subtitle key and icon file and no TV counterpart in the
                // enum.
                case UIType.SOUND_MODE_ELEMENT_SOUNDBAR_BASSBOOST:
                    {
                        dataCss.subtitle = ResourceSettingHelper.Text("TV_SID_SOUNDMODE_CAOCT_BASS_BOOST"); // Bass Boost
                        dataCss.focused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/137_soundmode_BassBoost.json");
                        dataCss.unfocused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/137_soundmode_BassBoost.json");
                    }
                    break;

                case UIType.SOUND_MODE_ELEMENT_SOUNDBAR_ADAPTIVEPLUS:
                    {
                        dataCss.subtitle = ResourceSettingHelper.Text("TV_SID_SETTINGS_ADAPTIVE_SOUND_PLUS"); // Adaptive Sound +
                        dataCss.focused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/109_AI_soundmode_default.json");
                        dataCss.unfocused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/109_AI_soundmode_default.json");
                    }
                    break;

                // All 21 defined members have cases, so only a value cast from outside the enum
                // lands here; the early return skips serialization and hands back an empty string.
                default:
                    {
                        FSLogger.DebugC("Wrong type !!! : %s1", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, FSLogger.GetEnumName(type));
                        return "";
                    }
            }

            // No branch here sets frame indices or counts, so every extension field except dim
            // keeps ResourcePreview's own initial value in the JSON.
            return JsonSerializer.Serialize(dataCss);
        }
    }
}
