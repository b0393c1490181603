// Stand-in for the TV picture and sound library (Tizen.TV.System.Avoc.Avocd) as the setting tiles (006) call it: every mode set is kept in the settings store (Vconf, under avoc/MODE: for every process started with the run folder, across restarts) and read back (none until set), every mode counts as supported, a set raises its change event.
using global::System.Collections.Generic;
using static Tizen.TV.System.Avoc.LibavocEnum;

namespace Tizen.TV.System.Avoc
{
    public static partial class Avocd
    {
        public static event global::System.EventHandler<AvocPictureModeChangedEventArgs> PictureModeChanged;
        public static event global::System.EventHandler<AvocPictureSettingPeriodEventArgs> PictureSettingPeriod;
        public static event global::System.EventHandler<AvocAiTechIlluminationStatusEventArgs> AiTechIlluminationStatus;
        public static event global::System.EventHandler<AvocHdrModeChangedEventArgs> HdrModeChanged;
        public static event global::System.EventHandler<AvocFmmSignalStatusEventArgs> FmmSignalStatus;
        public static event global::System.EventHandler<AvocGameItemChangedEventArgs> GameItemChanged;
        public static event global::System.EventHandler<AvocSoundModeChangedEventArgs> SoundModeChanged;
        public static event global::System.EventHandler<AvocAiAudioSceneBasedEventArgs> AiAudioSceneBased;

        private static void Keep(string key, int value) => Vconf.SetInt("avoc/" + key, value);

        private static int Kept(string key, int unset = 0) => int.TryParse(Vconf.GetString("avoc/" + key), out int value) ? value : unset;

        public static int AvocSetPictureMode(global::System.Enum mode, AvocSaveTypee saveType)
        {
            Keep("PictureMode", global::System.Convert.ToInt32(mode));
            PictureModeChanged?.Invoke(null, new AvocPictureModeChangedEventArgs());
            return (int)AvocError.AVOC_ERROR_NONE;
        }

        public static AvocError AvocCheckPictureModeByMode(AvocPictureModee mode) => AvocError.AVOC_ERROR_NONE;

        /// <summary>The input here is a plain (not HDR, PC or multiview) picture: the modes of that group (0x0001xxxx, as
        /// 006 numbers them) are available (1), the others not (0).</summary>
        public static AvocError AvocCheckPictureModeByGroup(ref Dictionary<int, int> modes)
        {
            foreach (int mode in new List<int>(modes.Keys))
            {
                modes[mode] = (mode >> 16) == 1 ? 1 : 0;
            }
            return AvocError.AVOC_ERROR_NONE;
        }

        /// <summary>No mode is calibrated here: the values are left as given.</summary>
        public static AvocError AvocGetEzcalStatusByPmodeGroup(ref Dictionary<int, int> modes) => AvocError.AVOC_ERROR_NONE;

        public static AvocError AvocGetHdrType(out AvocHDRTypee type)
        {
            type = AvocHDRTypee.None;
            return AvocError.AVOC_ERROR_NONE;
        }

        public static AvocError AvocGetHdrStatus(out AvocSettingOnOffe status)
        {
            status = AvocSettingOnOffe.Off;
            return AvocError.AVOC_ERROR_NONE;
        }

        public static AvocError AvocSetAiIllumination(int value, AvocSaveTypee saveType)
        {
            Keep("AiIllumination", value);
            AiTechIlluminationStatus?.Invoke(null, new AvocAiTechIlluminationStatusEventArgs());
            return AvocError.AVOC_ERROR_NONE;
        }

        public static AvocError AvocCheckColorToneMode(global::System.Enum mode) => AvocError.AVOC_ERROR_NONE;

        public static AvocError AvocSetColorToneMode(global::System.Enum mode, AvocSaveTypee saveType)
        {
            Keep("ColorTone", global::System.Convert.ToInt32(mode));
            return AvocError.AVOC_ERROR_NONE;
        }

        public static AvocError AvocSetColorSpace(Types.ColorSpaceType type, AvocSaveTypee saveType)
        {
            Keep("ColorSpace", (int)type);
            return AvocError.AVOC_ERROR_NONE;
        }

        public static AvocError AvocSetAutoMotionPlus(global::System.Enum mode, AvocSaveTypee saveType)
        {
            Keep("AutoMotionPlus", global::System.Convert.ToInt32(mode));
            return AvocError.AVOC_ERROR_NONE;
        }

        public static AvocError AvocSetDynamicContrast(global::System.Enum mode, AvocSaveTypee saveType)
        {
            Keep("DynamicContrast", global::System.Convert.ToInt32(mode));
            return AvocError.AVOC_ERROR_NONE;
        }

        public static AvocError AvocGetEnergySaving(out AvocEnergySaving energySaving, AvocSaveTypee saveType)
        {
            energySaving = (AvocEnergySaving)Kept("EnergySaving");
            return AvocError.AVOC_ERROR_NONE;
        }

        public static AvocError AvocSetEnergySaving(AvocEnergySaving energySaving, AvocSaveTypee saveType)
        {
            Keep("EnergySaving", (int)energySaving);
            return AvocError.AVOC_ERROR_NONE;
        }

        public static AvocError AvocSetGameMode(AvocSaveTypee saveType, AvocGameModee mode)
        {
            Keep("GameMode", (int)mode);
            GameItemChanged?.Invoke(null, new AvocGameItemChangedEventArgs());
            return AvocError.AVOC_ERROR_NONE;
        }

        public static AvocError AvocGetGameBoost(out AvocSettingOnOffe value)
        {
            value = AvocSettingOnOffe.Off;
            return AvocError.AVOC_ERROR_NONE;
        }

        /// <summary>No graphics card is connected: type 0.</summary>
        public static AvocError AvocGetGraphicCardType(out int type)
        {
            type = 0;
            return AvocError.AVOC_ERROR_NONE;
        }

        public static AvocError AvocGetSoundMode(out AvocAudioSoundModee mode, AvocSaveTypee saveType = AvocSaveTypee.AVOC_SAVE_TYPE_CURRENT)
        {
            mode = (AvocAudioSoundModee)Kept("SoundMode");
            return AvocError.AVOC_ERROR_NONE;
        }

        public static AvocError AvocSetSoundMode(AvocAudioSoundModee mode, AvocSaveTypee saveType)
        {
            Keep("SoundMode", (int)mode);
            SoundModeChanged?.Invoke(null, new AvocSoundModeChangedEventArgs());
            return AvocError.AVOC_ERROR_NONE;
        }

        public static AvocError AvocCheckSoundModeByMode(AvocAudioSoundModee mode) => AvocError.AVOC_ERROR_NONE;

        public static AvocError AvocGetAiAudioSceneBased(out int option)
        {
            option = Kept("AiAudioScene");
            return AvocError.AVOC_ERROR_NONE;
        }

        public static AvocError AvocCheckAudioFormat(AudioFormat format) => AvocError.AVOC_ERROR_NONE;

        public static AvocError AvocSetAudioFormat(AudioFormat format)
        {
            Keep("AudioFormat", (int)format);
            return AvocError.AVOC_ERROR_NONE;
        }

        public static AvocError AvocGetColorToneMode(out int mode)
        {
            mode = Kept("ColorTone");
            return AvocError.AVOC_ERROR_NONE;
        }

        public static AvocError AvocGetColorSpace(out int mode)
        {
            mode = Kept("ColorSpace");
            return AvocError.AVOC_ERROR_NONE;
        }

        public static AvocError AvocGetAutoMotionPlus(out int mode)
        {
            mode = Kept("AutoMotionPlus");
            return AvocError.AVOC_ERROR_NONE;
        }

        public static AvocError AvocGetDynamicContrast(out int mode)
        {
            mode = Kept("DynamicContrast");
            return AvocError.AVOC_ERROR_NONE;
        }

        public static AvocError AvocGetAudioFormat(out int format)
        {
            format = Kept("AudioFormat");
            return AvocError.AVOC_ERROR_NONE;
        }
    }
}
